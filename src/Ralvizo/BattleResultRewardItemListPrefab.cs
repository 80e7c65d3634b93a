/*
 * Builds one reward item cell whose effects appear when its scale tween ends. SetUI creates the
 * ItemIcon once, then instantiates hidden effect objects: a rarity effect taken from
 * BattleResultEffectEntity when that slot is filled, and an appear effect. SetUI then fills the
 * icon. SetUITween staggers the tween by list position, PlayAnim starts it, and EndAnim shows the
 * hidden effects, so SetUI must run before EndAnim.
 */
using UnityEngine;
using uTools;

namespace Ralvizo
{
    public class BattleResultRewardItemListPrefab : MonoBehaviour
    {
        [SerializeField]
        private GameObject objItemIconBasePrefab;
        [SerializeField]
        private Transform transIconCover;

        [SerializeField]
        private uTweenScale tweenScale;
        [SerializeField]
        private float fDelaySpan;

        private GameObject objEffRare;
        private GameObject objEffAppear;

        private bool isInitIcon;
        private ItemIcon itemIcon;


        /// <summary>
        /// アイコン生成
        /// </summary>
        private void MakeIcon()
        {
            if (!isInitIcon)
            {
                GameObject objItem = Instantiate(objItemIconBasePrefab);
                var transItem = objItem.transform;
                transItem.SetParent(transIconCover);
                transItem.localPosition = Vector3.zero;
                transItem.localScale = Vector3.one;

                itemIcon = objItem.GetComponent<ItemIcon>();

                isInitIcon = true;
            }
        }


        /// <summary>
        /// 演出生成
        /// </summary>
        private void MakeEffect(int iItemRare)
        {
            // Integer division groups rarities by tens to index objItemEffPrefab, for example rare
            // 35 gives slot 3 and rare 9 gives slot 0, so rare / 10 must stay within that array.
            iItemRare /= 10;

            GameObject objItem = null;
            Transform transItem = null;

            // A null slot means this rarity has no effect; objEffRare then stays null, which
            // EndAnim checks before using it.
            if (RalvizoSingletonMonoBehaviour<BattleResultEffectEntity>.Instance.objItemEffPrefab[iItemRare] != null)
            {
                objItem = Instantiate(RalvizoSingletonMonoBehaviour<BattleResultEffectEntity>.Instance.objItemEffPrefab[iItemRare]);
                transItem = objItem.transform;
                transItem.SetParent(transIconCover);
                transItem.localPosition = Vector3.zero;
                transItem.localScale = Vector3.one;
                // Effects are created inactive so they stay hidden until EndAnim turns them on.
                objItem.SetActive(false);

                objEffRare = objItem;
            }

            objItem = Instantiate(RalvizoSingletonMonoBehaviour<BattleResultEffectEntity>.Instance.objAppearEffPrefab);
            transItem = objItem.transform;
            transItem.SetParent(transIconCover);
            transItem.localPosition = Vector3.zero;
            transItem.localScale = Vector3.one;
            objItem.SetActive(false);

            objEffAppear = objItem;
        }


        /// <summary>
        /// UI反映
        /// </summary>
        public void SetUI(int iItemRare, int iItemElement, Sprite spriteItemIcon)
        {
            MakeIcon();
            // MakeEffect has no first-call guard like MakeIcon, so each SetUI call instantiates
            // new effect objects and the fields then point at the newest ones.
            MakeEffect(iItemRare);

            SetUIItemIcon(iItemRare, iItemElement, spriteItemIcon);
        }


        /// <summary>
        /// UI反映
        /// </summary>
        /// <param name="iNo">リスト表示順</param>
        public void SetUITween(int iNo)
        {
            // The delay grows with the cell's position, for example fDelaySpan 0.1 and iNo 4 give
            // 0.4, so the cells pop in one after another and index 0 starts at once.
            tweenScale.delay = fDelaySpan * iNo;
        }


        /// <summary>
        /// アニメスタート
        /// </summary>
        public void PlayAnim()
        {
            tweenScale.Play(PlayDirection.Forward);
        }


        /// <summary>
        /// ItemIcon
        /// </summary>
        private void SetUIItemIcon(int iItemRare, int iItemElement, Sprite spriteItemIcon)
        {
            itemIcon.SetUI(iItemRare, iItemElement, spriteItemIcon);
        }



        /// <summary>
        /// アニメエンド
        /// </summary>
        public void EndAnim()
        {
            // objEffAppear is only assigned in MakeEffect, so this call needs SetUI to have run,
            // while the rarity effect is optional and is null-checked.
            objEffAppear.SetActive(true);

            if (objEffRare != null)
            {
                objEffRare.SetActive(true);
            }
        }
    }
}
