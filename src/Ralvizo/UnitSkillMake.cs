/*
 * Spawns a unit's skill as a Photon scene object and then hooks it up to its player. The prefab
 * path is the base path plus the enum name of the skill id. For example, an id that maps to Meteor
 * loads ".../UnitSkillMeteor".
 */
using UnityEngine;

namespace Ralvizo
{
    public class UnitSkillMake : RalvizoSingletonMonoBehaviour<UnitSkillMake>
    {
        //仕込みパス
        string baseFilePath = "Prefabs/Battle/Unit/Skill/UnitSkill";

        public GameObject Instantiate(PlayerModel player)
        {
            //キャラ情報からスキルを判断
            BattleSkillType skillType = (BattleSkillType)player.UnitModel.UnitSkillParam.SkillId;

            //フォルダ分け
            string strPath = baseFilePath + skillType.ToString();

            // Placed at the origin with no rotation, group 0 and no instantiation data. setData
            // later moves it by reparenting.
            return PhotonNetwork.InstantiateSceneObject(strPath, Vector3.zero, Quaternion.identity, 0, null);
        }

        /// <summary>
        /// スキルPREFABのセット
        /// </summary>
        public void SetSkillObject(PlayerModel player, PhotonView skillView)
        {
            //各スキル機能クラスを呼び出して情報更新依頼。
            BaseUnitSkill skill = skillView.GetComponent<BaseUnitSkill>();
            // Initialize must run before the skill is handed to the player.
            skill.Initialize(player);

            player.SetUnitSkill(skill, skillView);
        }
    }
}
