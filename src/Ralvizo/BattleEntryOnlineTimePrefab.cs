/*
 * Shows one time slot of the schedule. Initialize writes the time text, then the mode, which fills
 * the stage name, rule, reward icons and an optional class icon. The mode also switches the row
 * between the free look (green background, free icon, item list) and the colosseum look (red
 * background, colosseum icon, medal).
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class BattleEntryOnlineTimePrefab : MonoBehaviour
    {
        #region variable

        [SerializeField]
        private Text textTime, textStageName;

        [SerializeField]
        private GameObject objFreeIcon;

        [SerializeField]
        private GameObject objCollosseumIcon;

        [SerializeField]
        private GameObject objItemIconPrefab, objNoReward, objItemListBlock, objColosseumMedal; 

        [SerializeField]
        private Image imageBg;

        [SerializeField]
        private Sprite spriteBgRed;

        [SerializeField]
        private Sprite spriteBgGreen;

        [SerializeField]
        private Text textRule;

        [SerializeField]
        private Transform[] transItemCover;

        /// <summary>
        /// Paired by index with transItemCover: setUI uses the same index j in both arrays for each
        /// reward icon.
        /// </summary>
        [SerializeField]
        private ItemIcon[] arrayItemIcon = new ItemIcon[3]; // 最大３つまで

        [SerializeField]
        private Image imageClassIcon; // コロシアムクラスアイコンイメージ
        #endregion variable

        #region method

        public void Initialize(BattleEntryOnlineScheduleDayPrefab.TopModeDay topModeDay)
        {
            this.setUITime(topModeDay.strTime);
            this.setUIMode(topModeDay.topMode, topModeDay.isFree);
        }

        private void setUITime(string strTime)
        {
            this.textTime.text = strTime;
        }

        private void setUIMode(BattleEntryOnlineScheduleView.EntryTopMode topMode, bool isFree)
        {
            this.setUI(topMode);

            this.objFreeIcon.SetActive(isFree);
            this.objCollosseumIcon.SetActive(!isFree);
            // Both branches set every toggled object, so a pooled row that switches between free
            // and colosseum is fully updated.
            if (isFree)
            {
                this.imageBg.sprite = spriteBgGreen;
            }
            else
            {
                this.imageBg.sprite = spriteBgRed;
            }

            this.objItemListBlock.SetActive(isFree);
            this.objColosseumMedal.SetActive(!isFree);
        }

        void setUI(BattleEntryOnlineScheduleView.EntryTopMode topMode)
        {
            this.textStageName.text = topMode.strStageName;
            this.textRule.text = topMode.strRule;

            // All covers are hidden first, so a reused row that showed more rewards before does
            // not keep showing the extra ones.
            for (int j = 0, jlen = transItemCover.Length; j < jlen; j++)
            {
                this.transItemCover[j].gameObject.SetActive(false);
            }

            // 確率付き戦利品のアイコンを表示する
            if (topMode.itemSpriteClass != null)
            {
                // Covers are shown from index 0 up to the reward count, so each index in that
                // range must exist in both transItemCover and arrayItemIcon.
                for (int j = 0, jlen = topMode.itemSpriteClass.Count; j < jlen; j++)
                {
                    this.transItemCover[j].gameObject.SetActive(true);
                    this.arrayItemIcon[j].SetUI(topMode.itemSpriteClass[j].itemMstRecord.rarity, topMode.itemSpriteClass[j].itemMstRecord.element, topMode.itemSpriteClass[j].sprite);
                    this.arrayItemIcon[j].SetActiveStar(true);
                }
            }

            // コロシアムクラス変更
            if (imageClassIcon != null && topMode.spriteColloseumClass != null)
            {
                // The sprite is replaced only when both the image and the sprite are set;
                // otherwise a reused row keeps its earlier class icon.
                this.imageClassIcon.sprite = topMode.spriteColloseumClass;
            }
        }
        
        #endregion method
    }
}
