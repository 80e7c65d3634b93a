/*
 * Holds the state of one unit merge as plain public fields: the unit record before and after the
 * merge, the master, user and status data, the skill identity, experience targets and ratios for
 * the unit and its skill, and the gold cost and item limit. It has no behavior of its own.
 */
using UnityEngine;

namespace Ralvizo
{
    public class UnitMergeData
    {
        //在のユニットデータ
        public UserUnitDataRecord beforeUserUnitDataRecord;
        //マージ後のユニットデータ
        public UserUnitDataRecord afterUserUnitDataRecord;
        //Masterのユニットデータ
        public UnitMstRecord unitMstRecord;
        public UserDataRecord userDataRecord;

        //主に計算に使用するユニットステータス
        public MergeStatusGroup mergeStatusGroup;
        public int skillId;
        public string skillName;
        //必要なEXP
        public int unitNextExp;
        //EXP割合
        public float beforeUnitNextExpRatio;
        public float unitNextExpRatio;
        //スキル経験値振り分けがレベルアップまでに必要な経験値
        public int skillNextExp;
        public float beforeSkillNextExpRatio;
        public float skillNextExpRatio;

        //消費ゴールド
        public int useGold;
        public int useItemMaxCount;
    }
}
