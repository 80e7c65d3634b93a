/*
 * Scene-assigned references to battle effect prefabs and materials, reached through
 * RalvizoSingletonMonoBehaviour<EffectEntity>.Instance. The class has no logic; a reference left
 * empty in the inspector stays null for whatever script reads it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ralvizo
{
	/// <summary>
	/// Holds battle effect prefabs and materials for other scripts to reach. The objListSkill*
	/// lists are indexed by element - 1.
	/// </summary>
	public class EffectEntity : RalvizoSingletonMonoBehaviour<EffectEntity>
	{
		public GameObject objAbnormalPrefabBurn;
		public GameObject objAbnormalPrefabFreeze;
		public GameObject objAbnormalPrefabGravity;
		public GameObject objAbnormalPrefabDarkness;
		public GameObject objAbnormalPrefabTornado;

		public GameObject objUnitBlastS;
		public GameObject objUnitBlastL;
		public GameObject objItemJumpS;
		public GameObject[] objArrayCesspoolEffPrefab;

		public GameObject objUnitAttrAuraFire;
		public GameObject objUnitAttrAuraWater;
		public GameObject objUnitAttrAuraWind;
		public GameObject objUnitAttrAuraLight;
		public GameObject objUnitAttrAuraDark;
		public GameObject objUnitSkillHave;
		public GameObject objUnitInfiniteJump;
		public GameObject objSkillCharge;

		public GameObject objItemSignEffPrefab;
		public GameObject objItemGetEffPrefab;
		public GameObject objTrapSignEffPrefab;

		public Material materialInvicible;
		public Material materialInvisible;

		/// <summary>
		/// An element value of 1 reads index 0, so each list needs one prefab for every element
		/// value from 1 upward, in that order.
		/// </summary>
		public List<GameObject> objListSkillAura;
		public List<GameObject> objListSkillBomb;
		public List<GameObject> objListSkillFlame;
		public List<GameObject> objListSkillHoming;
		public List<GameObject> objListSkillLaser;
		public List<GameObject> objListSkillMeteor;
		public List<GameObject> objListSkillMeteorExplosion;
		public List<GameObject> objListSkillSonicStart;
		public List<GameObject> objListSkillSonicWave;
	}
}
