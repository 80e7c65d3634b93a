using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    /// <summary>
    /// Title bar shown over the comments of the open room.
    /// </summary>
    public class ChatRoomTitleView : MonoBehaviour
    {
        public Text textRoomTitle;

        public void SetUI(ChatRoomDataRecord room)
        {
            textRoomTitle.text = room != null ? room.roomName : string.Empty;
        }
    }
}
