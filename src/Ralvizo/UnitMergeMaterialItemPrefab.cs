/*
 * Material-item icon for the merge panel. SetUIIcon sets its sprite, and TweenStart plays anim
 * after fAnimDelay × iMaterialNo seconds. TweenEnd tells UnitMergeMaterialItem.EndMergeAnim that
 * the animation has finished.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace Ralvizo
{
    public class UnitMergeMaterialItemPrefab : ItemIcon
    {
        public Animation anim;

        public float fAnimDelay;

        public Image imageItemIcon;

        // アイコンのセット
        public void SetUIIcon(Sprite spriteIcon)
        {
            imageItemIcon.sprite = spriteIcon;
        }

        public void TweenStart(int iMaterialNo)
        {
            StartCoroutine(AnimStartDelay(iMaterialNo));
        }

        IEnumerator AnimStartDelay(int iMaterialNo)
        {
            // Index 0 starts at once; with a delay of 0.2, index 3 waits 0.6 seconds.
            yield return new WaitForSeconds(fAnimDelay * iMaterialNo);
            anim.Play();
        }

        public void TweenEnd()
        {
            RalvizoSingletonMonoBehaviour<UnitMergeMaterialItem>.Instance.EndMergeAnim();
        }
    }
}
