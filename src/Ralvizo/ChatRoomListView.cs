using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    /// <summary>
    /// One room row of a ChatRoomCategoryList. A tap opens the room through ChatBlockManager.
    /// </summary>
    public class ChatRoomListView : MonoBehaviour
    {
        public Text textRoomTitle;
        public Text textRoomComment;

        public ChatRoomDataRecord Room { get; private set; }

        public void SetUI(ChatRoomDataRecord room)
        {
            Room = room;
            textRoomTitle.text = room.roomName;
            textRoomComment.text = room.lastMessage;
        }

        public void OnClick()
        {
            RalvizoSingletonMonoBehaviour<ChatBlockManager>.Instance.OpenChatRoomByView(this);
        }
    }
}
