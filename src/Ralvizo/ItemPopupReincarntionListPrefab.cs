/*
 * Drives one row in the rebirth list. InitData builds a unit icon and four hidden material slots
 * from prefabs, and SetUI and SetUIItemList fill them once their images load. A press held longer
 * than the shared long-tap time shows a mini popup until release: the press handler arms a
 * countdown, and Update runs it down each frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Ralvizo {
    public class ItemPopupReincarntionListPrefab : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
        public GameObject objUnitIconCommonPrefab;

        public GameObject objUnitCover;

        UnitIcon unitIcon;

        public GameObject objItemIconCommnPrefab;

        public List<GameObject> objListMaterialItem;

        public List<GameObject> objListMaterialItemCover;

        public List<Text> textListNum;

        public GameObject objMiniPopup;

        List<ItemIcon> itemIconList;

        /// <summary>
        /// Seconds left before a held press counts as long; it only counts down while isTap is
        /// true.
        /// </summary>
        public float fTimeCounter;
        public bool isTap;

        void Update () {
            if (isTap) {
                fTimeCounter -= Time.deltaTime;
                // Example: with fLongTapTime 0.5 at 60 frames per second, the popup opens after
                // about 30 frames, and clearing isTap makes it open once per press.
                if (fTimeCounter < 0.0f) {
                    SetActiveMiniPopup (true);
                    isTap = false;
                }
            }
        }

        public void OnPointerDown (PointerEventData eventData) {
            isTap = true;
            fTimeCounter = RalvizoSingletonMonoBehaviour<ViewElementEintity>.Instance.fLongTapTime;
        }

        /// <summary>
        /// Release both hides the popup and disarms the countdown, so a short tap never shows it.
        /// </summary>
        public void OnPointerUp (PointerEventData eventData) {
            SetActiveMiniPopup (false);
            isTap = false;
        }

        public void SetActiveMiniPopup (bool isActive) {
            objMiniPopup.SetActive (isActive);
        }

        /// <summary>
        /// Must run before SetUI or SetUIItemList, which use the icons created here.
        /// </summary>
        public void InitData () {
            GameObject objUnitIconCommon = Instantiate (objUnitIconCommonPrefab);
            Transform objUnitIconTransform = objUnitIconCommon.transform;

            objUnitIconTransform.SetParent (objUnitCover.transform);
            objUnitIconTransform.localPosition = Vector3.zero;
            objUnitIconTransform.localScale = Vector3.one;

            unitIcon = objUnitIconCommon.GetComponent<UnitIcon> ();
            unitIcon.SetActiveAll (false);

            itemIconList = new List<ItemIcon> ();
            // Builds exactly four material slots, each hidden until SetUIItemList shows it.
            for (int i = 0; i < 4; i++) {
                objListMaterialItem[i].SetActive (false);

                GameObject objItemIconCommon = Instantiate (objItemIconCommnPrefab);
                Transform objItemIconTransform = objItemIconCommon.transform;

                objItemIconTransform.SetParent (objListMaterialItemCover[i].transform);
                objItemIconTransform.localPosition = Vector3.zero;
                objItemIconTransform.localScale = Vector3.one;

                itemIconList.Add (objItemIconCommon.GetComponent<ItemIcon> ());

                itemIconList[i].SetActiveStar (false);
            }
        }

        public void SetUI (UnitIcon.UnitIconData data) {
            unitIcon.SetUI (data);
        }

        public void SetUIItemList (List<int> iRarity, List<int> iNum, List<int> iElement, List<Sprite> spriteListItemIcon) {
            // The four lists are read index by index and must line up. The sprite count drives the
            // loop and must not exceed four, the number of slots InitData builds; slots past the
            // count stay hidden.
            for (int i = 0, iMax = spriteListItemIcon.Count; i < iMax; i++) {
                itemIconList[i].SetUI (iRarity[i], iElement[i], spriteListItemIcon[i]);
                textListNum[i].text = iNum[i].ToString ();
                objListMaterialItem[i].SetActive (true);
            }
        }
    }
}
