/*
 * Trigger zone that tracks units entering and leaving it, tagged with the side of the field it is
 * placed on. Both handlers ignore contacts until BattleBootstrap.Initialized is set and react only
 * to objects tagged TagName.UNIT. AI units get this zone's side written to UnitAI.enumEscapeLine
 * on entry and None on exit. Other units are added to or removed from EscapeLineController.
 */
using UnityEngine;

/// <summary>
/// 退避エリア
/// </summary>
namespace Ralvizo
{
    public class EscapeLine : MonoBehaviour
    {
        [EnumLabel("置き場所")]
        public EnumLineSide enumLineSide;

        /// <summary>
        /// None is written back to an AI unit when it leaves a zone; the other four values name the
        /// side a zone is placed on.
        /// </summary>
        public enum EnumLineSide
        {
            [EnumLabel("NONE")]
            None,
            [EnumLabel("上側")]
            Top,
            [EnumLabel("下側")]
            Bottom,
            [EnumLabel("左側")]
            Left,
            [EnumLabel("右側")]
            Right,
        }

        public void OnTriggerEnter2D(Collider2D collision)
        {
            if (!BattleBootstrap.Initialized)
            {
                return;
            }
            // UNITに触れた場合
            if (collision.gameObject.tag == TagName.UNIT)
            {
                var player = PlayerController.Instance.GetPlayer(collision);

                // AIの場合、ステータス設定して終了
                if (player.UnitModel.UnitAI.isAI)
                {
                    player.UnitModel.UnitAI.enumEscapeLine = this.enumLineSide;
                    return;
                }

                // 退避しているユニットをセット
                EscapeLineController.Instance.SetEnterUnit(player);
            }
        }

        public void OnTriggerExit2D(Collider2D collision)
        {
            if (!BattleBootstrap.Initialized)
            {
                return;
            }
            // UNITに触れた場合
            if (collision.gameObject.tag == TagName.UNIT)
            {
                var player = PlayerController.Instance.GetPlayer(collision);

                // AIの場合、ステータス設定して終了
                if (player.UnitModel.UnitAI.isAI)
                {
                    player.UnitModel.UnitAI.enumEscapeLine = EnumLineSide.None;
                    return;
                }

                // 退避しているユニットを遠ざける
                EscapeLineController.Instance.RemoveEnterUnit(player);
            }
        }
    }
}
