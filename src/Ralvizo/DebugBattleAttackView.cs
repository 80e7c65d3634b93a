/*
 * Debug page that fixes the damage the player deals. The toggle decides whether fixing is on, and
 * the input text gives the value; empty or non-numeric text reads as 0, while negative numbers are
 * accepted as typed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    /// <summary>
    /// デバッグ用攻撃ビュー (自分の与えるダメージを固定値にする).
    /// </summary>
    public class DebugBattleAttackView : MonoBehaviour
    {
        public Toggle DamegeFixedToggle;
        public InputField DamegeFixedValueInput;

        /// <summary>ダメージ固定が有効か.</summary>
        public bool EnabledDamegeFixed
        {
            get { return DamegeFixedToggle.isOn; }
        }

        /// <summary>固定ダメージ (数値でなければ 0).</summary>
        public int DamegeFixedValue
        {
            get
            {
                int value;
                return int.TryParse(DamegeFixedValueInput.text, out value) ? value : 0;
            }
        }

        public void Initialize()
        {
            // ページは DebugBattleController.OpenWindowBlock で開く.
            gameObject.SetActive(false);
        }
    }
}
