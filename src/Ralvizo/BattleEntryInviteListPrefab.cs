/*
 * One chat-room row in the invite list: it shows the room name beside a blank unit icon and
 * reports its toggle state to the owning list when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo {
    public class BattleEntryInviteListPrefab : MonoBehaviour {
        [SerializeField] GameObject objUnitIconPrefab;
        [SerializeField] Text textPlayerName;
        [SerializeField] Transform transCover;
        [SerializeField] public Toggle toggleThis;

        BattleEntryInviteList invitePlayerList;
        UnitIcon unitIcon;

        public ChatRoomDataRecord roomData;
        //==========================================================================================
        // 生成

        void MakeIcon () {
            // The icon is instantiated once under transCover and reused on later SetUI calls.
            if (unitIcon == null) {
                var iconObj = Instantiate(objUnitIconPrefab);
                var iconTransform = iconObj.transform;
                iconTransform.SetParent(transCover);
                iconTransform.localPosition = Vector3.zero;
                iconTransform.localScale = Vector3.one;
                unitIcon = iconObj.GetComponent<UnitIcon>();
            }
        }

        //==========================================================================================
        // 設定

        public void SetUI (ChatRoomDataRecord room, bool isSelect) {
            roomData = room;
            MakeIcon();

            textPlayerName.text = room.roomName;
            SetUISelect(isSelect);
            // Empty icon data is applied and all icon parts are hidden, leaving a blank
            // placeholder.
            var icon = new UnitIcon.UnitIconData();

            unitIcon.SetUI(icon);
            unitIcon.SetActiveAll(false);
        }

        public void SetData (BattleEntryInviteList invitePlayerList) {
            this.invitePlayerList = invitePlayerList;
        }

        //==========================================================================================
        // 選択更新

        public void SetUISelect (bool isSelect) {

            toggleThis.isOn = isSelect;
        }

        //==========================================================================================
        // ボタンなど。コールバック

        public void OnClick () {
            // Sends the toggle's state as it is at click time. SetData must have been called
            // first, or invitePlayerList is null and this throws.
            invitePlayerList.OnClickInvite(toggleThis.isOn, roomData);
        }
    }
}
