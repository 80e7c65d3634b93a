/*
 * Checks each frame whether a player's unit parameters changed without notice. Initialize must run
 * first: it records the unit's current, default and skill parameters as references for comparison.
 * Legitimate changes are announced through the ChangeUnitParameter overloads, which replace the
 * recorded value and make the next check pass. On the first mismatch the component latches
 * isFalsification, logs a warning and adds the player's UserId to the PhotonRoomContext list.
 * ChecFalsificationPlayer answers by searching that shared list.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// メモリ不正検知クラス
/// </summary>
namespace Ralvizo
{
    [Serializable]
    public class MemoryDetection : MonoBehaviour
    {
        /// <summary>
        /// Latched true on the first failed check, after which Update stops checking.
        /// </summary>
        [SerializeField]
        private bool isFalsification;

        public bool IsFalsification => isFalsification;

        private PlayerModel player;

        // ユニット関連
        private BattleUnitModel unitModel;
        /// <summary>
        /// Set by the matching ChangeUnitParameter overload so that the next validate call returns
        /// true without comparing.
        /// </summary>
        private bool changeUnitParam;
        private BattleUnitModel.UnitParameter preUnitParameter;
        private BattleUnitModel.UnitParameter defalutUnitParam;
        private bool changeUnitSkillParam;
        private BattleUnitModel.UnitSkillParameter preUnitSkillParameter;

        private void Update()
        {
            if (this.isFalsification)
            {
                return;
            }

            if (!this.validate())
            {
                isFalsification = true;
                // The UserId is added only once, because the latched flag makes later Updates
                // return early.
                PhotonRoomContext.AddMemoryFalsificationPlayer(player.UserId);
            }
        }

        /// <summary>
        /// メモリ不正判定クラス初期化
        /// </summary>
        public void Initialize(PlayerModel player)
        {
            this.player = player;
            this.unitModel = player.UnitModel;
            this.preUnitParameter = player.UnitModel.UnitParam;
            this.defalutUnitParam = player.UnitModel.DefalutUnitParam;
            this.preUnitSkillParameter = player.UnitModel.UnitSkillParam;
        }

        /// <summary>
        /// 不正者情報取得
        /// </summary>
        public bool ChecFalsificationPlayer()
        {
            // Looks up this player's UserId in the shared room list rather than reading the local
            // flag.
            return PhotonRoomContext.MemoryFalsificationPlayerList.Any(userId => userId == this.player.UserId);
        }

        /// <summary>
        /// ユニットステータス変更
        /// </summary>
        public void ChangeUnitParameter(BattleUnitModel.UnitParameter unitParam)
        {
            this.changeUnitParam = true;
            this.preUnitParameter = unitParam;
        }

        /// <summary>
        /// スキルパラメータ変更
        /// </summary>
        public void ChangeUnitParameter(BattleUnitModel.UnitSkillParameter unitSkillParam)
        {
            this.changeUnitSkillParam = true;
            this.preUnitSkillParameter = unitSkillParam;
        }

        /// <summary>
        /// 不正値確認
        /// </summary>
        private bool validate()
        {
            // 変更フラグ
            if (changeUnitParam)
            {
                // Only one flag is consumed per call. If both are set, the unit flag clears this
                // frame and the skill flag clears the next, with no comparison in either frame.
                changeUnitParam = false;
                return true;
            }
            if (changeUnitSkillParam)
            {
                changeUnitSkillParam = false;
                return true;
            }

            // ユニットパラメータ不正検知
            if (!validateUnitParameter(unitModel.UnitParam, preUnitParameter, defalutUnitParam))
            {
                ValbeTec.StaticUnityLoggerT<Debug>.LogWarningFormat("不正なユニットパラメータ変更が行われました: {0}", player.UserId);
                return false;
            }

            // ユニットデフォルトパラメータ不正検知
            if (!unitModel.DefalutUnitParam.Equals((object)defalutUnitParam))
            {
                ValbeTec.StaticUnityLoggerT<Debug>.LogWarningFormat("不正なユニットデフォルトパラメータ変更が行われました: {0}", player.UserId);
                return false;
            }

            // ユニットスキルパラメータ不正検知
            if (!unitModel.UnitSkillParam.Equals((object)preUnitSkillParameter))
            {
                ValbeTec.StaticUnityLoggerT<Debug>.LogWarningFormat("不正なユニットスキルパラメータ変更が行われました: {0}", player.UserId);
                return false;
            }
            return true;
        }

        /// <summary>
        /// ユニットパラメータの不正値判定
        /// </summary>
        private bool validateUnitParameter(BattleUnitModel.UnitParameter nowParam, BattleUnitModel.UnitParameter preParam, BattleUnitModel.UnitParameter defalutParam)
        {
            if (nowParam.UnitSize != preParam.UnitSize) return false;
            if (nowParam.Element != preParam.Element) return false;
            // Hp is checked against the default MaxHp rather than the previous value, so damage
            // and healing need no notice. With a default MaxHp of 100, Hp 50 passes, while 120 or
            // -1 fails.
            if (nowParam.Hp > defalutParam.MaxHp) return false;
            if (nowParam.Hp < 0) return false;
            if (nowParam.MaxHp != defalutParam.MaxHp) return false;
            if (nowParam.Power != preParam.Power) return false;
            if (nowParam.Attack != preParam.Attack) return false;
            if (nowParam.Defense != preParam.Defense) return false;
            if (nowParam.Breaks != preParam.Breaks) return false;
            if (nowParam.Jump != preParam.Jump) return false;
            if (nowParam.ElementCorrection != preParam.ElementCorrection) return false;
            if (nowParam.Bounce != preParam.Bounce) return false;
            return true;
        }
    }
}
