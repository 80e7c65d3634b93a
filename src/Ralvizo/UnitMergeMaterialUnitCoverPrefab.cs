/*
 * Cover that holds one unit icon in the merge list. InitData instantiates objUnitPrefab as a child
 * and keeps its UnitIcon, which SetUIUnit fills, so InitData must run first. TweenStart plays the
 * cover animation after fAnimDelay × index seconds, and TweenEnd reports to
 * UnitMergeMaterialUnitList.EndMergeAnim.
 */
using System.Collections;
using UnityEngine;

namespace Ralvizo
{
    public class UnitMergeMaterialUnitCoverPrefab : MonoBehaviour
    {
        public GameObject objUnitPrefab;

        public GameObject objEndParticle;

        public Animation anim;

        public float fAnimDelay;


        public UnitIcon unitIcon;


        public void InitData()
        {
            GameObject item = Instantiate(this.objUnitPrefab);

            Transform itemTransform = item.transform;
            itemTransform.SetParent(this.transform);
            itemTransform.localPosition = UnityEngine.Vector3.zero;
            itemTransform.localScale = UnityEngine.Vector3.one;

            this.unitIcon = item.GetComponent<UnitIcon>();
        }

        public void SetUIUnit(UnitIcon.UnitIconData data)
        {
            unitIcon.SetUI(data);
        }

        public void TweenStart(int iMaterialNo)
        {
            StartCoroutine(AnimStartDelay(iMaterialNo));
        }

        /// <summary>
        /// Staggers the covers by index: with a 0.1-second delay, index 2 starts after 0.2 seconds.
        /// </summary>
        IEnumerator AnimStartDelay(int iMaterialNo)
        {
            yield return new WaitForSeconds(this.fAnimDelay * iMaterialNo);
            this.anim.Play();
        }

        public void TweenEnd()
        {
            RalvizoSingletonMonoBehaviour<UnitMergeMaterialUnitList>.Instance.EndMergeAnim();
        }

        /// <summary>
        /// Turns the end particle on or off, separately from the animation.
        /// </summary>
        public void SetActiveEndParticle(bool isActive)
        {
            this.objEndParticle.SetActive(isActive);
        }
    }
}
