/*
 * Slides the invite panel in or out, and on each toggle fetches the user's chat rooms, then fills
 * the group and direct lists from the callback.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ralvizo {

    public class BattleEntryInvite : MonoBehaviour {

        [SerializeField] uTools.uTweenPosition tweenPosition;
        public BattleEntryInviteList DirectChatList;
        public BattleEntryInviteList GroupChatList;

        void OnChatRoomsChanged (List<ChatRoomDataRecord> groups, List<ChatRoomDataRecord> directs) {
            GroupChatList.InitUI(groups);
            DirectChatList.InitUI(directs);
        }

        public void ToggleInviteBlock () {
            tweenPosition.Toggle();
            InGameChat.Instance.GetUserRooms(OnChatRoomsChanged);
        }

    }

}
