/*
 * Runs the party-choice stage of a free-matching room. MakeParty builds the scrollable deck list
 * and records the party match data, and OnScrollFinished moves a highlight marker to the centred
 * party. SetActivePartyBlock switches the instruction text and buttons between the party-choice
 * phase and the waiting-for-ready phase, with the room owner and guests getting different button
 * sets as decided through the page controller. Deciding a party is passed to the controller.
 */
using System.Collections.Generic;
using Lorroren.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo {
    public class BattleEntryFreePartyList : MonoBehaviour {
        [SerializeField] GameObject objListPrefab;
        [SerializeField] GameObject objListIconPrefab;
        [SerializeField] GameObject objButtonPartyJudge;
        [SerializeField] GameObject objButtonReady;
        [SerializeField] GameObject objButtonReset;
        [SerializeField] GameObject objButtonRemove;
        [SerializeField] GameObject objButtonGetOut;
        [SerializeField] GameObject objButtonInvite;
        [SerializeField] Transform transGridParty;
        [SerializeField] Transform transGridIcon;
        [SerializeField] Transform transListIconOn;
        [SerializeField] Text textComment;
        [SerializeField] CenterOnChild centerOnchild;

        [SerializeField] BattleEntryDeckListView battleEntryDeckListView;

        List<Transform> transListParty = new List<Transform>();
        public GameObject[] playerListObj = new GameObject[6];

        BattleEntryFreeMatchingController controller { get { return (BattleEntryFreeMatchingController)SingletonGameObjectComponent<PageSwitcher>.Instance.currentPageController; } }
        //==========================================================================================
        //パーティ選択画面を作る

        public void MakeParty (UnitDeck unitDeck) {
            // The deck view is reset before it is regenerated. View generation starts only when
            // the deck yields at least one unit model list, but the match data below is set even
            // for an empty deck.
            battleEntryDeckListView.ResetData();
            var list = new List<UnitIconButtonModel[]>();
            unitDeck.InitializeBattleTop();
            list = unitDeck.GetMyUnitModelList(unitDeck.UnitDeckList);
            if (list.Count > 0) {
                // Runs as a coroutine on this component, so it stops if this GameObject is
                // deactivated or destroyed.
                StartCoroutine(battleEntryDeckListView.GenerateViewSync(list, unitDeck, BattleFormat.Private, BattleDeckDisplayMode.PrivateMatchMaster));
            }

            // A fresh rule model supplies the free-match data entity, which is passed together
            // with the deck list under the Party match type.
            var onlineRuleModel = new BattleEntryOnlineRuleModel();
            onlineRuleModel.Initialize();
            BattleEntryTopLogic.SetQuickAndPartyMatchData(onlineRuleModel.FreeDataEntity, unitDeck.UnitDeckList, BattleMatchType.Party);
        }

        //==========================================================================================
        //パーティ選択画面の下の青い部分を作る

    
        private void MakeListIcon () {
            // Adds one icon under transGridIcon for each entry in transListParty, then shows the
            // highlight marker; calling it again adds another full set.
            for (int i = 0, l = transListParty.Count; i < l; i++) {

                var newObj = Instantiate(objListIconPrefab);
                var newTrans = newObj.transform;
                newTrans.SetParent(transGridIcon);
                newTrans.localPosition = Vector3.zero;
                newTrans.localScale = Vector3.one;

                newObj.SetActive(true);
            }
            transListIconOn.gameObject.SetActive(true);
        }

        //==========================================================================================
        // スクロールの終わりに呼ばれる

        public void OnScrollFinished () {
            ValbeTec.StaticUnityLoggerT<Debug>.Log("スクロール終わり   中央: " + centerOnchild.targetObjTrans.gameObject.name);
            // The centred transform's position in transListParty becomes the marker's sibling
            // index, so the third party puts the marker at index 2. If no entry matches, the
            // marker stays where it is.
            for (int i = 0, l = transListParty.Count; i < l; i++) {
                if (transListParty[i] == centerOnchild.targetObjTrans) {
                    transListIconOn.SetSiblingIndex(i);
                    break;
                }
            }
        }


        //==========================================================================================
        // 設定

        /// <summary>
        /// 青Blockのアクティブを設定
        /// </summary>
        /// <param name="isActive">パーティ決定ならtrue、準備完了ならfalse</param>
        public void SetActivePartyBlock (bool isActive , bool ready) {
            if (isActive) {

                textComment.text = "スワイプでユニットを決めてください";
            }
            else {

                textComment.text = "全員が準備完了になるとバトル開始です";
            }
            objButtonPartyJudge.SetActive(isActive);


            // While choosing a party (isActive true), every room button is hidden and only the
            // decide button shows. In the waiting phase the owner gets remove and invite, a guest
            // gets get-out, and for both, ready shows when ready is false and reset shows when it
            // is true.
            if (isActive) {
                //パーティ編成


                objButtonRemove.SetActive(!isActive);
                objButtonGetOut.SetActive(!isActive);
                objButtonInvite.SetActive(!isActive);

                objButtonReady.SetActive(!isActive && !ready);
                objButtonReset.SetActive(isActive ? false : ready);
            }
            else {

                if (controller.IsRoomOwner()) {
                    objButtonRemove.SetActive(!isActive);
                    objButtonGetOut.SetActive(isActive);
                    objButtonInvite.SetActive(!isActive);

                    objButtonReady.SetActive(!isActive && !ready);
                    objButtonReset.SetActive(isActive ? false : ready);
                }
                else {
                    objButtonRemove.SetActive(isActive);
                    objButtonGetOut.SetActive(!isActive);
                    objButtonInvite.SetActive(isActive);

                    objButtonReady.SetActive(!isActive && !ready);
                    objButtonReset.SetActive(isActive ? false : ready);
                }

                
            }

        }

        /// <summary>
        /// Shows exactly one of the pair: true shows ready, false shows reset.
        /// </summary>
        public void ToggleReadyButton (bool isActive) {
            objButtonReady.SetActive(isActive);
            objButtonReset.SetActive(!isActive);
        }

        /// <summary>
        /// Sets both buttons to the same interactable state; each object must carry a Button
        /// component or GetComponent returns null.
        /// </summary>
        public void SetInteractableButtons (bool ready) {
            objButtonReady.GetComponent<Button>().interactable = ready;
            objButtonReset.GetComponent<Button>().interactable = ready;
        }

        //==========================================================================================
        // ボタンアクション
        
        public void OnClickPartyJudge () {
            // Logs the centred party and plays the select sound, leaving the actual decision to
            // the controller.
            ValbeTec.StaticUnityLoggerT<Debug>.Log("パーティ決定 :  " + centerOnchild.targetObjTrans);
            SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Select);
            controller.OnClickDeckDecideButton();
        }
    }
}
