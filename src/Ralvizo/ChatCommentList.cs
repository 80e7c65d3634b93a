/*
 * Shows a chat room's messages as a scrolling grid of comment rows. While the object is enabled it
 * listens for the room-message event on InGameChat. Each event fetches the room's users and then
 * starts MakeListSync, which compares the new list with the one shown last: it destroys rows whose
 * message is gone and appends rows only after the last message already shown. AddList picks a
 * prefab by comment type, parents it under the grid and leaves its height to the row view. Input
 * is cut to InGameChat.MaxMessageLength when editing ends and when text is set from code.
 */
using System.Collections;
using System.Collections.Generic;
using ValbeTec;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public partial class ChatCommentList : MonoBehaviour
    {
        /// <summary>
        /// The list rendered last; the id of its final entry is the anchor for appending. It is
        /// replaced by the incoming list after each sync.
        /// </summary>
        private List<ChatMessageDataRecord> messages;

        /// <summary>
        /// Matched against msg.commentType in AddList, where each value selects one of the three
        /// comment prefabs.
        /// </summary>
        public enum EnumComment
        {
            Partner = 0,
            Myself = 1,
            System = 2,
        }

        public GameObject objCommentPartnerPrefab;
        public GameObject objCommentMyPrefab;
        public GameObject objCommentSystemPrefab;

        public InputField textInputFieldComment;

        public ScrollRect scrollRect;

        public GameObject objGrid;

        public GameObject objPopupInnerUserDetail;

        public IDictionary<string, Texture2D> IconTexture;

        private UnitMstAccess unitMstAccess = new UnitMstAccess();

        private void OnEnable()
        {
            if (InGameChat.Instance != null)
            {
                // Paired with the removal in OnDisable so the handler is attached only while the
                // list is active. If InGameChat.Instance is null at enable, this list gets no
                // updates until it is enabled again.
                InGameChat.Instance.onRoomMessagesChanged += OnRoomMessagesChanged;
            }
        }

        private void OnDisable()
        {
            if (InGameChat.Instance != null)
            {
                InGameChat.Instance.onRoomMessagesChanged -= OnRoomMessagesChanged;
            }
            // Clearing with an empty list on disable means the next enable starts from an empty
            // grid rather than stale rows. The object is inactive by now, so no coroutine can start
            // here; the routine is stepped directly, and clears the rows before its first yield.
            MakeListSync(null, new List<ChatMessageDataRecord>(), null).MoveNext();
        }

        private void OnRoomMessagesChanged(ChatRoomDataRecord room, List<ChatMessageDataRecord> msgs)
        {
            StaticUnityLoggerT<Debug>.LogWarning("OnRoomMessagesChanged");
            // Users arrive asynchronously, so the sync coroutine starts inside the callback once
            // the user list is available.
            InGameChat.Instance.GetRoomUsers(room.chatRoomDataId, users =>
            {
                StartCoroutine(MakeListSync(room, msgs, users));
            });
        }

        /// <summary>
        /// Appends the messages after the last one shown and destroys the rows whose message is no
        /// longer in msgs, so an empty list clears the grid.
        /// </summary>
        private IEnumerator MakeListSync(ChatRoomDataRecord room, List<ChatMessageDataRecord> msgs, List<ChatUser> users)
        {
            if (msgs == null)
            {
                yield break;
            }
            // Example: rows shown for ids 5,6,7 and msgs holds 6,7,8,9. lastId 7 is found at index
            // 1, the loop appends 8 and 9, and the row for 5 is destroyed. If lastId is not in
            // msgs, lastIndex stays -1 and every message in msgs is appended.
            int lastIndex = -1;
            if (messages != null && messages.Count > 0)
            {
                int lastId = messages[messages.Count - 1].chatMessageDataId;
                lastIndex = msgs.FindIndex(msg => msg.chatMessageDataId == lastId);
                // The true argument includes inactive rows in the comparison; Destroy takes effect
                // at the end of the frame.
                foreach (ChatCommentListParterView view in objGrid.transform.GetComponentsInChildren<ChatCommentListParterView>(true))
                {
                    if (!msgs.Exists(msg => msg.chatMessageDataId == view.MessageData.chatMessageDataId))
                    {
                        Destroy(view.gameObject);
                    }
                }
            }
            for (int i = lastIndex + 1; i < msgs.Count; i++)
            {
                // A message whose userId matches no user, or a call with a null users list, passes
                // a null user.
                AddList(msgs[i], users != null ? users.Find(user => user.userId == msgs[i].userId) : null);
            }
            messages = msgs;
            // StartCoroutine needs an active object, and the clear from OnDisable runs while
            // inactive, so the scroll is skipped there.
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(ScrollTop());
            }
            // The single yield makes the method an iterator; all work is done before it, so one
            // MoveNext call completes it.
            yield return null;
        }

        public void AddList(ChatMessageDataRecord msg, ChatUser user)
        {
            GameObject objComment = null;
            switch (msg.commentType)
            {
                case EnumComment.Myself:
                    objComment = Instantiate(objCommentMyPrefab);
                    break;
                case EnumComment.Partner:
                    objComment = Instantiate(objCommentPartnerPrefab);
                    break;
                case EnumComment.System:
                    objComment = Instantiate(objCommentSystemPrefab);
                    break;
            }

            // A commentType outside the three cases leaves objComment null, and the message gets
            // no row.
            if (!objComment)
            {
                return;
            }
            objComment.name = "Comment" + msg.chatMessageDataId;
            Transform t = objComment.transform;
            // Local position and scale are reset after parenting because SetParent keeps the world
            // transform by default.
            t.SetParent(objGrid.transform);
            t.localPosition = Vector3.zero;
            t.localScale = Vector3.one;

            (objComment.GetComponent<RectTransform>()).sizeDelta = Vector2.zero;

            ChatCommentListParterView parterView = objComment.GetComponent<ChatCommentListParterView>();
            parterView.SetUI(msg);
            // The row measures its text a frame later and sets its own preferred height.
            StartCoroutine(parterView.SetHeight());
        }

        public void OnClickSend()
        {
            string input = textInputFieldComment.text;
            // Only an exactly empty string is rejected; whitespace-only text is sent.
            if (input == string.Empty)
            {
                return;
            }
            InGameChat.Instance.SendRoomMessage(input);
            // The field is cleared right after the send call, without waiting for any result.
            textInputFieldComment.text = string.Empty;
        }

        public void OnInputEndEdit()
        {
            textInputFieldComment.text = TextUtilty.CutString(textInputFieldComment.text, InGameChat.MaxMessageLength, null);
        }

        public IEnumerator ScrollTop()
        {
            scrollRect.velocity = Vector2.zero;
            yield return new WaitForSeconds(0.1f);
            // In a ScrollRect a vertical value of 0 is the bottom end, where appended rows appear;
            // the 0.1 second wait lets the layout settle first.
            scrollRect.verticalNormalizedPosition = 0;
        }

        public void InputMessageText(string txt)
        {
            textInputFieldComment.text = TextUtilty.CutString(txt, InGameChat.MaxMessageLength, null);
        }
    }
}
