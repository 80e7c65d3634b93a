/*
 * Controls the stone-exchange page. Show builds a model for every prize-exchange master record,
 * then refreshes user item data and user exchange data from the server. After that,
 * GenerateViewSync drops unusable models, loads the prize unit icons and hands the list to
 * StoneChangeList. Popups for confirmation and completion go through PopupManager. BackPage closes
 * the top overlay before it leaves the page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Lorroren.Common;
using Lorroren.ResourceManager;
using UnityEngine;

namespace Ralvizo
{
    public class StoneChangeController : PageRoot
    {
        public StoneChangeList stoneChangeList;

        public GameObject popupExchangeConfirmation;

        public GameObject popupExchangeCompletion;

        public GameObject popupMaxExchangeCompletion;

        public GameObject PopupInner;

        /// <summary>
        /// Rebuilt on every Show. GenerateViewSync removes invalid entries from this same list
        /// object.
        /// </summary>
        public List<StoneChangeListModel> stoneChangeModelList = new List<StoneChangeListModel>();

        public IDictionary<string, Texture2D> iconTexture;

        /// <summary>
        /// A one-shot callback run by OnClickOKButton and then cleared, so it fires at most once
        /// each time it is set.
        /// </summary>
        public Action onExchanged;

        public override void Show(object[] parameters = null)
        {
            base.Show();
            // The loading icon stays up until CreateList finishes initializing the list.
            SingletonGameObjectComponent<LoadingWindow>.Instance.Show(LoadingWindow.LoadEffectType.LoadingIcon);
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetObjInner(PopupInner);
            stoneChangeModelList.Clear();
            // Models are built before the server calls, so they read user data as it was cached at
            // that moment.
            stoneChangeModelList = GetStoneChangeModelList(stoneChangeModelList);
            // The calls are nested so that the view is built only after both item data and
            // exchange data have returned.
            ItemService.GetUserItemData(delegate
            {
                ShopService.GetUserPrizeExchangeDataList(delegate
                {
                    StartCoroutine(GenerateViewSync(stoneChangeModelList));
                });
            });
        }

        private IEnumerator GenerateViewSync(List<StoneChangeListModel> stoneChangeModelList)
        {
            List<string> prefabNames = new List<string>();
            // This is the same list object passed in (the controller's field), so removals below
            // also change the controller's list.
            List<StoneChangeListModel> tempList = stoneChangeModelList;
            // Iterates over a copy so entries can be removed from tempList during the loop.
            foreach (StoneChangeListModel current in new List<StoneChangeListModel>(tempList))
            {
                string text;
                if (current.PrizeExchangeMst == null)
                {
                    Debug.LogWarning("stone change prizeExchangeMst is null");
                    tempList.Remove(current);
                }
                else
                {
                    text = current.PrizeExchangeMst.prizeExchangeMstId.ToString();
                    // Entries with no source item master are dropped. The icon file name still
                    // comes from the prize unit's image.
                    if (current.SourceMst != null)
                    {
                        prefabNames.Add(current.PrizeMst.image + ".png");
                        continue;
                    }
                    Debug.LogWarning(text);
                    tempList.Remove(current);
                }
            }
            using (TextureLoader textureLoader = new TextureLoader())
            {
                yield return StartCoroutine(textureLoader.LoadMultipleData(CommonConst.UNIT_ICON_PATH, prefabNames));
                foreach (StoneChangeListModel current2 in tempList)
                {
                    // Looked up by the same "<image>.png" name passed to the loader, so every kept
                    // model must have had its name requested.
                    Texture2D texture2D = textureLoader.texture2Ds[current2.PrizeMst.image + ".png"];
                    // A texture that did not load yields a null sprite, and the model is still
                    // kept. The pivot is the sprite's centre.
                    Sprite unitIconSprite = (texture2D != null) ? Sprite.Create(texture2D, new Rect(0f, 0f, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f)) : null;
                    SetCreateUnitCell(unitIconSprite, current2);
                }
            }
            StartCoroutine(CreateList(tempList));
        }

        public void SetCreateUnitCell(Sprite unitIconSprite, StoneChangeListModel stoneChangeModel)
        {
            stoneChangeModel.unitIconSprite = unitIconSprite;
        }

        private IEnumerator CreateList(List<StoneChangeListModel> stoneChangeModelList)
        {
            yield return StartCoroutine(stoneChangeList.Initialize(stoneChangeModelList));
            SingletonGameObjectComponent<LoadingWindow>.Instance.Hide(LoadingWindow.LoadEffectType.LoadingIcon);
        }

        /// <summary>
        /// Throws on the first record whose prize unit master cannot be found, which stops Show
        /// before any server call.
        /// </summary>
        public List<StoneChangeListModel> GetStoneChangeModelList(List<StoneChangeListModel> tempOriginalStoneChangelList)
        {
            PrizeExchangeMstAccess prizeExchangeMstAccess = new PrizeExchangeMstAccess();
            List<PrizeExchangeMstRecord> prizeExchangeMstList = prizeExchangeMstAccess.GetPrizeExchangeMstList();
            PrizeExchangeMstRecord prizeExchangeMstRecord;
            foreach (PrizeExchangeMstRecord current in prizeExchangeMstList)
            {
                StoneChangeListModel stoneChangeListModel = new StoneChangeListModel();
                stoneChangeListModel.Initialize(current);
                if (stoneChangeListModel.PrizeMst == null)
                {
                    prizeExchangeMstRecord = current;
                    string text = "Prize unit data missing: PrizeExchangeMst.prizeMstId=" + prizeExchangeMstRecord.prizeMstId;
                    text = text + ", PrizeExchangeMst.sourceMstId=" + prizeExchangeMstRecord.sourceMstId;
                    throw new Exception(text);
                }
                tempOriginalStoneChangelList.Add(stoneChangeListModel);
            }
            return tempOriginalStoneChangelList;
        }

        public void OpenPopUpExchangeConfirmation(StoneChangeListModel stoneChangeModel, UnitMstRecord PrizeMst, string sourceName, int sourceHasCnt, int sourceRequiredNum)
        {
            popupExchangeConfirmation.GetComponent<StoneChangePopupView>().SetUI(PrizeMst.name, sourceName, sourceHasCnt.ToString(), sourceRequiredNum.ToString());
            popupExchangeConfirmation.GetComponent<StoneChangeUnitIconView>().SetUnitIcon(stoneChangeModel);
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, popupExchangeConfirmation, PopupManager.EnumTitle.Off, null);
        }

        public void OpenPopUpExchangeCompletion()
        {
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, popupExchangeCompletion, PopupManager.EnumTitle.Off, null);
        }

        public void OpenPopUpMaxExchangeCompletion()
        {
            RalvizoSingletonMonoBehaviour<PopupManager>.Instance.MakePopup(null, popupMaxExchangeCompletion, PopupManager.EnumTitle.Off, null);
        }

        /// <summary>
        /// Only the OK button on the confirmation popup triggers this, through
        /// StoneChangePopupView.
        /// </summary>
        public void OnClickOKButton()
        {
            if (onExchanged != null)
            {
                onExchanged();
                onExchanged = null;
            }
        }

        /// <summary>
        /// Back handling goes in order: ignore it while an error popup exists, then close unit
        /// detail, then close the topmost active popup. Only if none of these applies does it play
        /// a sound and switch to the menu top page.
        /// </summary>
        public override void BackPage()
        {
            if (FindObjectsOfType<AppErrorPopupController>().Length > 0)
            {
                return;
            }
            PopupUnitDetail popupUnitDetail = (PopupUnitDetail)FindObjectOfType(typeof(PopupUnitDetail));
            if (popupUnitDetail != null && popupUnitDetail.isOpen)
            {
                popupUnitDetail.CloseTweenScale();
                popupUnitDetail.SetActiveUnitBackEffCover(false);
                return;
            }
            // Walks from the last opened popup down, so only the most recent active one is closed
            // on each press.
            for (int num = RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup.Count; num > 0; num--)
            {
                if (RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup[num - 1].GetComponent<PopupInner>().isActiveAndEnabled)
                {
                    RalvizoSingletonMonoBehaviour<PopupManager>.Instance.objListViewingPopup[num - 1].GetComponent<PopupInner>().ClosePopup();
                    return;
                }
            }
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Decide);
            SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(CommonConst.GENERAL_PAGE_PATH + "MenuScene", "MenuTopPage", null, LoadingWindow.LoadEffectType.FullScreenLoading);
        }
    }
}
