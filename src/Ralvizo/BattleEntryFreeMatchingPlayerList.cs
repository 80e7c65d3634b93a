/*
 * Drives the player-slot panel of a free-matching room: it fills up to three slot objects from
 * player sync data, shows the stage, rule, room number and gimmick icons, switches the room
 * buttons between master and guest layouts, and fills the enemy CPU unit strip. SetPlayer and
 * SetReady reach each slot's BattlePlayerButtonModel and BattleEntryFreeMatchingPlayerPrefab
 * through GetComponent. Button clicks are passed to the page controller, which is read from the
 * PageSwitcher singleton on every access.
 */
using System.Collections.Generic;
using Lorroren.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo {
    public class BattleEntryFreeMatchingPlayerList : MonoBehaviour {
        [SerializeField] Text textStageName;
        [SerializeField] Text textRule;
        [SerializeField] Text textRoomNumber;
        [SerializeField] GameObject objListPrefab;
        [SerializeField] GameObject objNoTrap;
        [SerializeField] GameObject objTrapRandom;

        [SerializeField] GameObject objButtonRemove;
        [SerializeField] GameObject objButtonGetOut;
        [SerializeField] GameObject objButtonLine;
        [SerializeField] GameObject objButtonReady;
        [SerializeField] GameObject objButtonReset;

        [SerializeField] GameObject objEnemyList;
        [SerializeField] List<UnitIcon> listEnemyUnitIcon;
        [SerializeField] List<GameObject> listObjEnemyCover;

        [SerializeField] Image[] imageGimmick;

        [SerializeField] BattleEntryDeckListView battleEntryDeckListView;

        /// <summary>
        /// Awake, SetPlayer and SetReady index these slots directly, so each entry must hold a slot
        /// object carrying both slot components.
        /// </summary>
        public GameObject[] playerListObj = new GameObject[3];

        /// <summary>
        /// The cast throws InvalidCastException if the current page controller is some other type.
        /// </summary>
        BattleEntryFreeMatchingController controller { get { return (BattleEntryFreeMatchingController)SingletonGameObjectComponent<PageSwitcher>.Instance.currentPageController; } }

        //==========================================================================================

        void Awake () {
            // Integer division sets the last visible index: with maxPlayers 4 the limit is 4 / 2 -
            // 1 = 1, so slot 2 is hidden; with 6 the limit is 2 and no slot is hidden.
            for (var i = 0; i < 3; i++) {
                if (i > MatchingDataEntity.maxPlayers / 2 - 1) {
                    playerListObj[i].SetActive(false);
                }
            }
        }

        //==========================================================================================
        // 選手リスト表示

        public void SetPlayer (int i, EntryPlayerSync player) {
            var obj = playerListObj[i];
            var button = obj.GetComponent<BattlePlayerButtonModel>();
            button.SetData(player);
            var ui = obj.GetComponent<BattleEntryFreeMatchingPlayerPrefab>();

            // Only the local user's slot can show the edit button, and only while not ready; CPU
            // and other human players get the ready icon alone.
            if (BattleDataEntity.UserId == player.UserId) {
                ui.SetActiveReady(player.EntryReady);
                ui.SetActiveEdit(!player.EntryReady);
            }
            else if (player.IsCpu) {
                ui.SetActiveReady(player.EntryReady);
                ui.SetActiveEdit(false);
            }
            else {
                ui.SetActiveReady(player.EntryReady);
                ui.SetActiveEdit(false);
            }

            // COM and reset always start hidden for a slot set through here.
            ui.SetActiveCom(false);
            ui.SetActiveReset(false);

            obj.SetActive(true);
        }

        //==========================================================================================
        // UI設定

        public void SetUI (string strStageName, string strRule, string strRoomNumber, Sprite[] spriteGimmickIcon, bool isRandom) {
            // All gimmick images are hidden first, so icons left over from an earlier call with
            // more sprites do not remain.
            for (int i = 0, il = imageGimmick.Length; i < il; i++) {
                imageGimmick[i].gameObject.SetActive(false);
            }

            textStageName.text = strStageName;
            textRule.text = strRule;
            textRoomNumber.text = strRoomNumber;
            // When isRandom is true the sprite array is ignored: every gimmick image stays hidden
            // and only the random marker shows.
            if (!isRandom) {
                if (spriteGimmickIcon != null) {

                    // Sprite i goes to image i, so the array must have no more entries than
                    // imageGimmick.
                    for (var i = 0; i < spriteGimmickIcon.Length; i++) {
                        imageGimmick[i].gameObject.SetActive(true);
                        imageGimmick[i].sprite = spriteGimmickIcon[i];
                    }

                }
                // A null array and an empty array both count as no traps.
                if (spriteGimmickIcon == null || spriteGimmickIcon.Length == 0) {
                    objNoTrap.SetActive(true);
                }
                else {
                    objNoTrap.SetActive(false);
                }
                objTrapRandom.SetActive(false);
            }
            else {
                objTrapRandom.SetActive(true);
                objNoTrap.SetActive(false);
            }
        }

        public void SetActiveButtons (bool isMaster) {
            // Once every player is ready for team select, all five room buttons are hidden.
            // Otherwise the master gets remove and line, a guest gets get-out, both get ready, and
            // reset keeps whatever state it already had.
            if (PhotonRoomContext.IsAllPlayerReadyToTeamSelect()) {
                objButtonRemove.SetActive(false);
                objButtonGetOut.SetActive(false);
                objButtonLine.SetActive(false);
                objButtonReady.SetActive(false);
                objButtonReset.SetActive(false);
            }
            else {
                objButtonRemove.SetActive(isMaster);
                objButtonGetOut.SetActive(!isMaster);
                objButtonLine.SetActive(isMaster);
                objButtonReady.SetActive(true);
            }
        }

        //==========================================================================================
        // ボタン

        public void OnClickRemove () {
            ValbeTec.StaticUnityLoggerT<Debug>.Log("ルーム解散");
            // Delegates straight to the controller's ShowPopup; the get-out button uses
            // ShowPopupSub instead.
            controller.ShowPopup();
        }
        public void OnClickReady () {
            ValbeTec.StaticUnityLoggerT<Debug>.Log("準備完了");
            controller.OnClickReady();
        }
        public void OnClickReset () {
            ValbeTec.StaticUnityLoggerT<Debug>.Log("準備解除");
            controller.OnClickReset();
        }
        public void OnClickGetOut () {
            ValbeTec.StaticUnityLoggerT<Debug>.Log("退出");
            controller.ShowPopupSub();
        }
        public void OnClickInvite () {
            // Only writes a log entry; no controller call is made.
            ValbeTec.StaticUnityLoggerT<Debug>.Log("誰か誘う");
        }

        //==========================================================================================

        public void SetReady (int AreaNum) {
            // Scans every slot, hidden ones included, and marks each slot whose AreaNum matches;
            // if nothing matches, all slots stay unchanged.
            foreach (var obj in playerListObj) {
                var button = obj.GetComponent<BattlePlayerButtonModel>();
                if (button.AreaNum == AreaNum) {
                    var ui = obj.GetComponent<BattleEntryFreeMatchingPlayerPrefab>();
                    ui.SetActiveReady(true);
                    ui.SetActiveEdit(false);
                }
            }
        }

        //==========================================================================================

        public void SetConquestUnit (List<BattleConquestCpuUnitMstRecord> battleConquestCpuUnitMstEntityList) {
            // A null or empty record list hides the enemy strip without touching its icons.
            if (battleConquestCpuUnitMstEntityList != null && battleConquestCpuUnitMstEntityList.Count > 0) {
                setActiveEnemyList(true);
                setUIEnemyList(BattleEntryTopLogic.GetConquestUnitIconDataList(battleConquestCpuUnitMstEntityList));
            }
            else {
                setActiveEnemyList(false);
            }

        }

        private void setActiveEnemyList (bool isActive) {
            objEnemyList.SetActive(isActive);
        }
        private void setUIEnemyList (List<UnitIcon.UnitIconData> unitIconData) {
            var i = 0;
            var icon = listEnemyUnitIcon.Count;
            var data = unitIconData.Count;
            // Walks the fixed icon slots rather than the data. With five icons and three records,
            // slots 0 to 2 get their cover shown and their icon filled with all parts hidden,
            // while slots 3 and 4 only have their cover hidden. Records beyond the icon count are
            // dropped, and listObjEnemyCover needs at least as many entries as listEnemyUnitIcon.
            for (; i < icon; i++) {

                listObjEnemyCover[i].SetActive(false);
                if (i < data) {
                    listObjEnemyCover[i].SetActive(true);
                    listEnemyUnitIcon[i].SetUI(unitIconData[i]);
                    listEnemyUnitIcon[i].SetActiveAll(false);
                }
            }
        }
    }
}
