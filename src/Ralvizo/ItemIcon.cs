/*
 * Unity component that draws one item icon: rarity stars, a frame sprite chosen by star count, an
 * element icon and the item image. SetUI takes a raw star value, divides it by ten, and picks
 * sprites by index from lists on the ViewElementEintity singleton. Those lists therefore need an
 * entry for every index the data can produce. The smaller setters can also be called on their own.
 */
using Lorroren.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    /// <summary>
    /// アイテムアイコン
    /// </summary>
    public class ItemIcon : MonoBehaviour
    {

        // サブ属性を表示するアイコン
        public Image imageAttrIcon;
        // サブ属性枠を表示するアイコン
        public Image imageAttrFrame;
        // アイテムアイコン
        public Image imageItem;
        // 星を表示する親オブジェクト
        public GameObject objStar;
        // 属性を表示する親オブジェクト
        public GameObject objElement;
        // スター
        [SerializeField]
        private Image[] imageArrayStar;

        public class ItemIconData
        {
            // 星の数
            public int iStar;
            // 属性アイコン
            public int iElement;
            // アイテム画像
            public Sprite spriteItem;
        }

        /// <summary>
        /// アイコンをバインド
        /// </summary>
        /// <param name="iStar"></param>
        /// <param name="iElement"></param>
        /// <param name="spriteItem"></param>
        public void SetUI(int iStar, int iElement, Sprite spriteItem)
        {
            // Integer division: a raw value of 35 gives 3 stars, and anything below 10 gives 0,
            // which hides the stars.
            iStar /= 10;
            SetUIStarNum(iStar);
            if (iStar > 0)
            {
                SetActiveStar(true);
                // The frame index equals the star count, so spriteListElementFrame needs at least
                // stars + 1 entries; entry 0 is the frame used with no stars.
                SetUIAttrFrame(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.spriteListElementFrame[iStar]);
            }
            else
            {
                SetActiveStar(false);
                SetUIAttrFrame(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.spriteListElementFrame[0]);
            }

            // The element is activated first and hidden again below for any value of zero or less.
            SetActiveElement(true);
            // 99 maps to icon index 0, and other positive values index the list directly, so 2
            // uses entry 2.
            if (iElement <= 0) SetActiveElement(false);
            else if (iElement == 99) SetUIAttrIcon(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.spriteListElementIcon[0]);
            else SetUIAttrIcon(RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.spriteListElementIcon[iElement]);

            SetUIItem(spriteItem);
        }

        /// <summary>
        /// 星の数を任意の数表示させる
        /// </summary>
        /// <param name="iStarNum"></param>
        public void SetUIStarNum(int iStarNum)
        {
            for (int i = 0, max = imageArrayStar.Length; i < max; i++)
            {
                // Shows the first iStarNum star images and hides the rest. Every visible star gets
                // the same sprite, chosen by the total count: 3 stars all use
                // spriteListRareStar[3]. A count larger than the array lights every star.
                if (i < iStarNum) 
                {
                    imageArrayStar[i].gameObject.SetActive(true);
                    imageArrayStar[i].sprite = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.spriteListRareStar[iStarNum];
                }
                else imageArrayStar[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// サブ属性アイコンUI更新
        /// </summary>
        /// <param name="sprite"></param>
        public void SetUIAttrIcon(Sprite sprite)
        {
            imageAttrIcon.sprite = sprite;
        }

        /// <summary>
        /// サブ属性枠UI更新
        /// </summary>
        /// <param name="sprite"></param>
        public void SetUIAttrFrame(Sprite sprite)
        {
            imageAttrFrame.sprite = sprite;
        }

        /// <summary>
        /// アイテムアイコンUI更新
        /// </summary>
        /// <param name="sprite"></param>
        public void SetUIItem(Sprite sprite)
        {
            imageItem.sprite = sprite;
        }

        /// <summary>
        /// 属性と星の表示非表示
        /// </summary>
        /// <param name="isActive"></param>
        public void SetActiveAll(bool isActive)
        {
            SetActiveElement(isActive);
            SetActiveStar(isActive);
        }

        /// <summary>
        /// 属性表示更新
        /// </summary>
        /// <param name="isActive"></param>
        public void SetActiveElement(bool isActive)
        {
            objElement.SetActive(isActive);
        }

        /// <summary>
        /// 星表示更新
        /// </summary>
        /// <param name="isActive"></param>
        public void SetActiveStar(bool isActive)
        {
            objStar.SetActive(isActive);
        }
    }
}
