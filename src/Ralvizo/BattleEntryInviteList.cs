/*
 * Fills one looping scroll list of chat rooms for invitations and forwards each row's tick or
 * untick to the transmit list, which holds the rooms an invitation will be sent to.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ralvizo {
    public class BattleEntryInviteList : MonoBehaviour {
        [SerializeField] GameObject objListPrefab;
        [SerializeField] ListScrollViewLoop scrollLoop;

        [SerializeField] BattleEntryInviteTransmitList transmitList;

        public void InitUI (List<ChatRoomDataRecord> chatRooms) {
            var scrollUp = new System.Action<GameObject>(obj => {
                ScrollUp(obj);
            });
            var scrollDown = new System.Action<GameObject>(obj => {
                ScrollDown(obj);
            });

            // iDataNum is set before InitScrollLoop runs, and SetData reads the pooled rows from
            // GetObjList only after that call.
            scrollLoop.iDataNum = chatRooms.Count;
            scrollLoop.InitScrollLoop(objListPrefab, scrollUp, scrollDown);
            SetData(chatRooms);
        }

        /// <summary>
        /// Unticks the matching room row. Every pooled row, including hidden ones, is made active
        /// first and then returned to its previous active state.
        /// </summary>
        public void ToggleOff (ChatRoomDataRecord roomData) {
            var objList = scrollLoop.GetObjList();
            for (int i = 0, il = objList.Count; i < il; i++) {
                bool wasActive = objList[i].activeSelf;
                objList[i].SetActive(true);
                var inviteList = objList[i].GetComponent<BattleEntryInviteListPrefab>();
                // Rows without room data are skipped; matching is by chatRoomDataId, so every row
                // for that room is unticked.
                if (inviteList.roomData != null && (inviteList.roomData.chatRoomDataId == roomData.chatRoomDataId)) {
                    inviteList.toggleThis.isOn = false;
                }
                objList[i].SetActive(wasActive);
            }
        }

        //==========================================================================================
        // ボタンなど。コールバック

        public void OnClickInvite (bool isInvite, ChatRoomDataRecord roomData) {

            // Ticking adds a row for the room to the transmit list; unticking removes every
            // transmit row with that room's id.
            if (isInvite) {
                transmitList.AddList(roomData);
            }
            else {
                transmitList.RemoveList(roomData);
            }
        }

        //==========================================================================================
        // 設定

        void SetData (List<ChatRoomDataRecord> chatRooms) {
            var objList = scrollLoop.GetObjList();
            // Row i shows room i with its toggle off. Rows beyond the room count are hidden: five
            // rows and two rooms hide rows 2 to 4. Rooms beyond the row count get no row.
            for (int i = 0, il = objList.Count; i < il; i++) {
                if (i < chatRooms.Count) {
                    objList[i].SetActive(true);
                    var inviteList = objList[i].GetComponent<BattleEntryInviteListPrefab>();
                    inviteList.SetUI(chatRooms[i], false);
                    inviteList.SetData(this);
                }
                else {
                    objList[i].SetActive(false);
                }
            }
        }

        void ScrollUp (GameObject obj) {
        }

        void ScrollDown (GameObject obj) {
        }
    }
}
