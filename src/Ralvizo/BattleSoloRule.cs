/*
 * Tracks progress toward the one solo battle rule chosen with SetBattleRule: a kill count, a
 * damage total, or surviving until the clock runs out. KillEnemy and DamageEnemy count only while
 * the matching rule is active. Update checks every frame whether the BattleUIClock singleton has
 * reached zero. Outcomes are only written to the log, and the setters are to be called on reset,
 * before counting starts.
 */
using UnityEngine;

namespace Ralvizo
{
    public class BattleSoloRule : MonoBehaviour
    {
        public enum EnumBattleRule
        {
            Kill,
            Damage,
            Survive,
            Goal,
        }

        /// <summary>
        /// These are the target and running count for the Kill rule; only KillEnemy increases the
        /// count.
        /// </summary>
        private int iRuleKillNum;
        private int iKillNum;
        /// <summary>
        /// These are the target and running total for the Damage rule; only DamageEnemy increases
        /// the total.
        /// </summary>
        private int iRuleDamage;
        private int iDamage;
        public EnumBattleRule enumBattleRule;

        // Update is called once per frame
        void Update()
        {
            TimeLimit();
        }

        //リセットと同時に呼忍ぶ
        public void SetBattleRule(EnumBattleRule battelRule)
        {
            enumBattleRule = battelRule;
        }


        //リセットと同時に呼ぶ
        public void SetRuleKill(int iValue)
        {
            iRuleKillNum = iValue;
        }

        //リセットと同時に呼ぶ
        public void SetRuleDamage(int iValue)
        {
            iRuleDamage = iValue;
        }

        //敵を倒した時に呼ぶ
        public void KillEnemy()
        {
            if (enumBattleRule == EnumBattleRule.Kill)
            {
                iKillNum++;
                // The comparison is inclusive. With a target of 3, the third kill logs success,
                // and every later kill logs it again.
                if (iRuleKillNum <= iKillNum)
                {
                    ValbeTec.StaticUnityLoggerT<Debug>.Log("倒し数のルール達成");
                }
            }
        }

        //毎回呼ぶが、enumBattleRuleがDamage以外ならスルーする
        public void DamageEnemy(int iDamage)
        {
            if (enumBattleRule == EnumBattleRule.Damage)
            {
                // The parameter shadows the field, so this.iDamage is the running total. With a
                // target of 100, hits of 60 and then 50 reach 110 and log success on the second
                // hit.
                this.iDamage += iDamage;
                if (iRuleDamage <= this.iDamage)
                {
                    ValbeTec.StaticUnityLoggerT<Debug>.Log("ダメージ量のルール達成");
                }
            }
        }


        //毎Upateで呼ぶ
        public void TimeLimit()
        {
            int iTime = PhotonSingletonMonoBehaviour<BattleUIClock>.Instance.GetTime();

            //ルールで設定された時間を残り時間が0以下になったら生き残ってたら勝利
            if (iTime <= 0)
            {
                if (enumBattleRule == EnumBattleRule.Survive)
                {
                    ValbeTec.StaticUnityLoggerT<Debug>.Log("ルールで設定された生き残り時間達成");
                }
                else if (enumBattleRule == EnumBattleRule.Kill)
                {
                    ValbeTec.StaticUnityLoggerT<Debug>.Log("倒し数のルール  失敗");
                }
                else if (enumBattleRule == EnumBattleRule.Damage)
                {
                    ValbeTec.StaticUnityLoggerT<Debug>.Log("ダメージ量のルール達成  失敗");
                }
            }
        }
    }
}
