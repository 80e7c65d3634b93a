/*
 * One icon in the quick unit list: it shows a sprite and a check mark. On click it passes its
 * UnitMstId to the current page controller, which must be a QuickTrialController for the cast to
 * succeed.
 */
using Lorroren.Common;
using ValbeTec;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class QuickUnitSelectListPrefab : MonoBehaviour
    {
        public Image imageUnitIcon;
        public GameObject objCheckIcon;

        public int UnitMstId;
        private QuickTrialController controller { get { return (QuickTrialController)SingletonGameObjectComponent<PageSwitcher>.Instance.currentPageController; } }

        /// <summary>
        /// テクスチャ変更
        /// </summary>
        /// <param name="spriteIcon"></param>
        public void SetUIUnitIcon(Sprite spriteIcon)
        {
            imageUnitIcon.sprite = spriteIcon;
        }

        /// <summary>
        /// イネーブル設定
        /// </summary>
        /// <param name="isActive"></param>
        public void SetActiveCheck(bool isActive)
        {
            objCheckIcon.SetActive(isActive);
        }

        /// <summary>
        /// クリック時
        /// </summary>
        public void OnClick()
        {
            controller.OnClickUnit(UnitMstId);
            // Toggles rather than sets, so clicking a checked icon unchecks it.
            objCheckIcon.SetActive(!objCheckIcon.GetActive());
        }
    }
}
