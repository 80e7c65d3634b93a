/*
 * Exposes, through a singleton, the effect prefabs the battle result screen uses for its appear,
 * win, item and rank effects.
 */
using Ralvizo;
using Lorroren.Common;
using UnityEngine;

namespace Ralvizo
{
	public class BattleResultEffectEntity : RalvizoSingletonMonoBehaviour<BattleResultEffectEntity>
	{
		public GameObject objAppearEffPrefab;
		public GameObject objWinEffPrefab;
		public GameObject[] objItemEffPrefab;
		public GameObject[] objRankEffPrefab;
	}
}
