/*
 * Keeps a scrollable list of guild chat bubbles in step with the room messages pushed by
 * InGameChat, and sends typed text back to the room. While the component is enabled it subscribes
 * to the room-change event and marks the chat active. Each change fetches the room's users. A
 * coroutine then appends bubbles for messages newer than the last one shown, destroys bubbles
 * whose message left the list, stores the new list and scrolls. AddList picks one of three prefabs
 * by comment type and parents it under the grid, whose RectTransform OnEnable caches for
 * ScrollTop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
	public class GuildChatCommentList : MonoBehaviour
	{
		/// <summary>
		/// Last message list applied; its final entry marks where the next update starts appending.
		/// Null until the first update arrives.
		/// </summary>
		private List<ChatMessageDataRecord> messages;

		public GameObject objCommentPartnerPrefab;
		public GameObject objCommentMyPrefab;
		public GameObject objCommentSystemPrefab;
		public InputField textInputFieldComment;
		public InputField textInputFieldCommentForUnity;
		public ScrollRect scrollRect;
		public GameObject objGrid;

		private RectTransform rectGrid;

		private void OnEnable()
		{
			if (InGameChat.Instance != null)
			{
				InGameChat.Instance.onRoomMessagesChanged += OnRoomMessagesChanged;
				InGameChat.Instance.IsActive = true;
			}

			rectGrid = objGrid.GetComponent<RectTransform>();
		}

		private void OnDisable()
		{
			if (InGameChat.Instance != null)
			{
				// Unsubscribing mirrors OnEnable, so a disabled list gets no updates and the chat
				// is marked inactive.
				InGameChat.Instance.onRoomMessagesChanged -= OnRoomMessagesChanged;
				InGameChat.Instance.IsActive = false;
			}
		}

		private void OnRoomMessagesChanged(ChatRoomDataRecord room, List<ChatMessageDataRecord> msgs)
		{
			// The list is rebuilt only once the room's users arrive, inside this callback.
			InGameChat.Instance.GetRoomUsers(room.chatRoomDataId, delegate(List<ChatUser> users)
			{
				StartCoroutine(MakeListSync(room, msgs, users));
			});
		}

		private IEnumerator MakeListSync(ChatRoomDataRecord room, List<ChatMessageDataRecord> msgs, List<ChatUser> users)
		{
			if (msgs != null)
			{
				// Incremental path: find the previously last shown message in the new list by id
				// and append only what follows it. Example: shown ids 1 to 3 and new ids 1 to 5
				// give index 2, so ids 4 and 5 are added.
				if(messages != null && messages.Count > 0)
				{
						// 追加されたメッセージ位置
						ChatMessageDataRecord findMessage = msgs.Find(msg => msg.chatMessageDataId == this.messages[this.messages.Count - 1].chatMessageDataId);
						// If the last shown message is no longer in the new list, the index falls
						// back to -1, so appending starts at index 0.
						int findIndex = findMessage != null ? msgs.IndexOf(findMessage) : -1;
			
						for(int i = findIndex + 1; i < msgs.Count; ++i)
						{
							AddList(msgs[i], null);
						}

						// Includes inactive children. Any bubble whose message id is missing from
						// the new list is destroyed.
						var views = objGrid.transform.GetComponentsInChildren<ChatCommentListParterView>(true);

						views.ToList().ForEach(v => {
							if(!msgs.Exists(msg => v.MessageData.chatMessageDataId == msg.chatMessageDataId))
							{
								Destroy(v.gameObject);
							}
						});
				}
				else
				{
					foreach (ChatMessageDataRecord msg in msgs)
					{
						AddList(msg, null);
					}
				}

				// The stored list becomes the reference for the next incremental update.
				this.messages = msgs;
				StartCoroutine(ScrollTop());

				yield return null;
			}
		}

		// メッセージ追加(過去、自分、パートナー共通)
		public void AddList(ChatMessageDataRecord msg, ChatUser user)
		{
			GameObject comment = null;

			// Comment types other than these three leave comment null, and the message is skipped.
			switch (msg.commentType)
			{
				case ChatCommentList.EnumComment.Myself:
					{
						comment = GameObject.Instantiate(objCommentMyPrefab);
					}
					break;
				case ChatCommentList.EnumComment.Partner:
					{
						comment = GameObject.Instantiate(objCommentPartnerPrefab);
					}
					break;
				case ChatCommentList.EnumComment.System:
					{
						comment = GameObject.Instantiate(objCommentSystemPrefab);
					}
					break;
			}

			if (!comment)
			{
				return;
			}

			comment.name = "Comment" + msg.chatMessageDataId;
			var parent = comment.transform;
			parent.SetParent(objGrid.transform, false);
			// Size starts at zero. The view's SetHeight coroutine runs on this component after
			// SetUI fills the bubble.
			comment.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
			var script = comment.GetComponent<ChatCommentListParterView>();
			script.SetUI(msg);
			StartCoroutine(script.SetHeight());
		}

		// メッセージ送信
		public void OnClickSend()
		{
			// 入力テキストの取得
			string chat = textInputFieldComment.text;
			// Empty input sends nothing, and the field is cleared only after a send.
			if(chat == string.Empty) return;
			chat = TextUtilty.CutString(chat); 

			InGameChat.Instance.SendRoomMessage( chat );
			textInputFieldComment.text = string.Empty;
		}

		// メッセージ送信
		public void OnClickSendForUnity()
		{
			// 入力テキストの取得
			string chat = textInputFieldCommentForUnity.text;
			if(chat == string.Empty) return;
			chat = TextUtilty.CutString(chat); 

			InGameChat.Instance.SendRoomMessage( chat );
			textInputFieldCommentForUnity.text = string.Empty;
		}

		public void OnInputEndEdit()
		{
			string txt = textInputFieldComment.text;
			txt = TextUtilty.CutString(txt);
			textInputFieldComment.text = txt;
		}

		// 最上部へスクロール
		public IEnumerator ScrollTop()
		{
			// Stopping scroll inertia first keeps it from moving the list after the reset, and two
			// frames pass before positions are set. A normalized position of 0 is the bottom edge
			// in Unity's ScrollRect.
			scrollRect.velocity = Vector2.zero;
			yield return null;
			yield return null;

			rectGrid.anchoredPosition = Vector2.zero;
			scrollRect.verticalNormalizedPosition = 0;

			if (RalvizoSingletonMonoBehaviour<FooterManager>.Instance != null)
			{
				// Each time the list scrolls here, the footer's new-message count is cleared.
				RalvizoSingletonMonoBehaviour<FooterManager>.Instance.ResetNewMessageCount();
			}
		}

		// テキスト自動入力
		public void InputMessageText(string txt)
		{
			txt = TextUtilty.CutString(txt);
			textInputFieldComment.text = txt;
		}
	}
}
