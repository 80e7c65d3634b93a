/*
 * A row in the list of rooms chosen for invitation, showing the room name beside a blank unit
 * icon; clicking it unticks that room in both invite lists.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo {
    public class BattleEntryInviteTransmitListPrefab : MonoBehaviour {
        [SerializeField] GameObject objUnitIconPrefab;
        [SerializeField] Transform transCover;
        [SerializeField] Text textPlayeName;

        BattleEntryInviteTransmitList playerList;
        UnitIcon unitIcon;

        public ChatRoomDataRecord roomData;

        //==========================================================================================
        // 生成

        void MakeIcon () {
            // The icon is created once under transCover and reused.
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

        public void SetUI (ChatRoomDataRecord rd) {
            roomData = rd;

            MakeIcon();
            textPlayeName.text = roomData.roomName;
            var icon = new UnitIcon.UnitIconData();

            unitIcon.SetUI(icon);
            unitIcon.SetActiveAll(false);
        }

        //==========================================================================================

        public void OnClick () {

            // Looks up BattleEntryInvite among its parents, so the row must sit under that object.
            // Both lists are called because the room may appear in either, and ToggleOff changes
            // only rows whose id matches.
            var invite = GetComponentInParent<BattleEntryInvite>();
            invite.GroupChatList.ToggleOff(roomData);
            invite.DirectChatList.ToggleOff(roomData);
        }
    }
}
