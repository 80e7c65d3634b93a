using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using uTools;
namespace Ralvizo
{
	/// <summary>
	/// バトル中チャット機能マネージャー
	/// シーンに配置、設定を行い使用
	/// </summary>
	public class ChatBlockManager : RalvizoSingletonMonoBehaviour<ChatBlockManager>
	{
		/// <summary>
		/// バトル中にメッセージを表示する
		/// </summary>
		public MiniChatPanel[] miniChatList;
		/// <summary>
		/// 現在表示しているルーム
		/// </summary>
		private ChatRoomListView currentroom;

		/// <summary>
		/// チャット欄展開用
		/// </summary>
		public uTweenPosition tweenPosition;

		/// <summary>
		/// チャットルーム一覧ビュー
		/// </summary>
		public GameObject objRoomListViewBlock;

		/// <summary>
		/// コメント一覧ビュー
		/// </summary>
		public GameObject objChatListViewBlock;

		/// <summary>
		/// チャットルーム名
		/// </summary>
		public GameObject objChatCommentTitle;

		/// <summary>
		/// チャットルーム一覧
		/// </summary>
		public GameObject objRoomListTitle;

		/// <summary>
		/// 招待を受け入れるボタン
		/// </summary>
		public PopupButton InvitationConfirmButton;

		/// <summary>
		/// グループチャットのリスト
		/// </summary>
		public ChatRoomCategoryList GroupChatCategory;

		/// <summary>
		/// ダイレクトチャットのリスト
		/// </summary>
		public ChatRoomCategoryList DirectChatCategory;

		/// <summary>
		/// チャットユーザー詳細ポップアップ
		/// </summary>
		public ChatPopupUserDetail ChatPopupUserDetail;

		/// <summary>
		/// アカウントブロックポップアップ
		/// </summary>
		public ChatPopupBlackList ChatPopupBlackList;

		/// <summary>
		/// フレンド登録、削除ポップアップ
		/// </summary>
		public ChatPopupGroupAddDeleteList ChatPopupGroupAddDeleteList;

		/// <summary>
		/// グループユーザー選択ポップアップ
		/// </summary>
		public ChatPopupGroupSelectList ChatPopupGroupSelectList;

		/// <summary>
		/// チャットコメント入力蘭
		/// </summary>
		public ChatCommentList ChatCommentList;

		/// <summary>
		/// 通知内容正誤用内部
		/// </summary>
		public GameObject PopupInner;

		/// <summary>
		/// 通知内容ポップアップを開くボタン
		/// </summary>
		public GameObject objNotes;

		/// <summary>
		/// 通知内容
		/// </summary>
		public PopupButton notesButton;

		public ChatPopupNotificationNotes notes;

		/// <summary>
		/// 現在選択中のチャット
		/// </summary>
		public InGameChat chat { get; set; }

		/// <summary>
		/// 現在表示しているルームデータ(ルーム部分ソート後現在位置取得用)
		/// </summary>
		public ChatRoomListView CurrentRoom
		{
			get { return currentroom; }
		}

		/// <summary>
		/// 初期化
		/// </summary>
		private IEnumerator Start()
		{
			// Chat needs a login session. The coroutine polls once per frame until a session id
			// exists.
			while (!Lorroren.Login.LoginInfo.HasSessionId)
			{
				yield return new WaitForEndOfFrame();
			}

			chat = InGameChat.Instance;

			// The notice button shows only while notifications are off. The notice popup opens
			// automatically just once, guarded by PlayedOnce.
			objNotes.SetActive(!chat.IsNotificationEnable);
			//初回ならお知らせを表示
			if (!chat.IsNotificationEnable && !notes.PlayedOnce)
			{
				OnChatNotificationNotes(notesButton); 
			}

			// Handlers are registered only after chat reports ready. Before that, OnEnable and
			// OnDisable can toggle IsActive on a chat that is not yet ready.
			while (!chat.IsReady)
			{
				yield return new WaitForEndOfFrame();
			}

			// チャット開始
			chat.IsActive = true;
			chat.onRoomsChanged += OnRoomsChanged;
			chat.onNotify += OnNotify;
			// The first message fetch runs only after both handlers are attached, so its results
			// reach the UI.
			chat.GetNewMessages(false);
		}

		/// <summary>
		/// 更新状態に移行
		/// </summary>
		private void OnEnable()
		{
			if (chat != null)
			{
				chat.IsActive = true;
			}
		}

		/// <summary>
		/// 停止状態に移行
		/// </summary>
		private void OnDisable()
		{
			if (chat != null)
			{
				chat.IsActive = false;
			}
		}

		// 解放、デリゲートの削除
		private void OnDestroy()
		{

			// The handlers are removed because the chat instance can outlive this manager. Without
			// this, it would keep calling into a destroyed object.
			if (chat != null)
			{
				chat.onRoomsChanged -= OnRoomsChanged;
				chat.onNotify -= OnNotify;
			}
		}

		/// <summary>
		/// ルームの情報を更新する
		/// </summary>
		/// <param name="groupchats">グループチャットの一覧</param>
		/// <param name="directchats">ダイレクトチャットの一覧</param>
		void OnRoomsChanged(System.Collections.Generic.List<ChatRoomDataRecord> groupchats, System.Collections.Generic.List<ChatRoomDataRecord> directchats)
		{
			SetUI(groupchats, directchats);
		}

		/// <summary>
		/// 渡されたメッセージをマイクロチャットで流す
		/// </summary>
		/// <param name="msgs">ポップアップメッセージ</param>
		void OnNotify(System.Collections.Generic.List<ChatMessageDataRecord> msgs)
		{
			for (int i = 0, max = miniChatList.Length; i < max; ++i)
			{
				// Every mini panel receives the same batch, each with a 2.5 s display time.
				miniChatList[i].ShowPromptMessages(msgs, 2.5f);
			}
		}

		/// <summary>
		/// グループチャット、ダイレクトチャットの情報を渡す
		/// </summary>
		/// <param name="groupchat">グループチャットの一覧</param>
		/// <param name="privatechat">ダイレクトチャットの一覧</param>
		private void SetUI(List<ChatRoomDataRecord> groupchat, List<ChatRoomDataRecord> privatechat)
		{
			GroupChatCategory.MakeList(groupchat); //グループチャットのリストを更新
			// An open category replays its open tween after MakeList so its layout fits the new
			// row count.
			if (GroupChatCategory.isOpen)
			{
				StartCoroutine(GroupChatCategory.ResetOpenTween());
			}
			DirectChatCategory.MakeList(privatechat); //ダイレクトチャットのリストを更新
			if (DirectChatCategory.isOpen)
			{
				StartCoroutine(DirectChatCategory.ResetOpenTween());
			}
		}

		/// <summary>
		/// ルーム内コメント欄を表示する
		/// </summary>
		void ShowChatList()
		{
			objRoomListViewBlock.SetActive(false);
			objChatListViewBlock.SetActive(true);
			this.SetActiveChatCommentTitle(currentroom.Room);
		}

		/// <summary>
		/// ルーム内コメント欄を隠す
		/// </summary>
		void HideChatList()
		{
			// Clearing the current room before refreshing the room list means later updates are
			// not tied to the closed room.
			chat.CurrentRoom = null;
			chat.GetUserRooms(null);
			objChatListViewBlock.SetActive(false);
			objRoomListViewBlock.SetActive(true);
			this.SetActiveChatRoomListTitle();
		}

		/// <summary>
		/// チャットルーム一覧タイトル表示
		/// </summary>
		void SetActiveChatRoomListTitle()
		{
			objChatCommentTitle.SetActive(false);
			objRoomListTitle.SetActive(true);
		}

		/// <summary>
		/// チャットを開く
		/// </summary>
		public void OpenChat()
		{
			if (chat != null)
			{
				// Room data is refreshed before the panel slides, so the list is current when
				// shown.
				chat.IsMinimized = false;
				chat.GetUserRooms(null);		//ルーム情報を更新しておく
			}
			// Toggle flips the slide, so OpenChat and CloseChat each reverse whatever state the
			// panel is in.
			tweenPosition.Toggle();
		}

		/// <summary>
		/// チャットを閉じる
		/// </summary>
		public void CloseChat()
		{
			if (chat != null)
			{
				// Closing marks chat minimized but does not deactivate it. Updates continue while
				// the panel is hidden.
				chat.IsMinimized = true;
			}
			tweenPosition.Toggle();
		}

		/// <summary>
		/// ルーム内タイトルのUI上をセット
		/// </summary>
		/// <param name="roomdata">ルーム情報</param>
		public void SetActiveChatCommentTitle(ChatRoomDataRecord roomdata)
		{
			this.objChatCommentTitle.GetComponent<ChatRoomTitleView>().SetUI(roomdata);
			objChatCommentTitle.SetActive(true);
			objRoomListTitle.SetActive(false);
		}

		/// <summary>
		/// チャットの設定をするボタンタッチ時の処理
		/// </summary>
		/// <param name="button">ボタン</param>
		public void OnChatSettingButtonClick(PopupButton button)
		{
			// Settings are null until chat has loaded them, and the popup does not open until
			// then.
			if (chat.Settings == null)
			{
				return;
			}

			var popindata = button.objPopupInner.GetComponent<ChatPopupChatSettings>();
			popindata.SetUI(chat.Settings);
			button.PopupOpen();
		}

		/// <summary>
		/// チャットのお知らせを開くボタンタッチ時の処理
		/// </summary>
		/// <param name="button">ボタン</param>
		public void OnChatNotificationNotes(PopupButton button)
		{
			notes.PlayedOnce = true;
			button.PopupOpen();
		}
		/// <summary>
		/// 現在のルームを閉じる
		/// </summary>
		public void CloseChatRoom()
		{
			HideChatList();
		}

		/// <summary>
		/// 指定したルームを開く(ビュー指定)
		/// </summary>
		/// <param name="roomview">ルームビュー</param>
		public void OpenChatRoomByView(ChatRoomListView roomview)
		{
			currentroom = roomview;
			// A null view closes the room, and currentroom stays null afterwards.
			if (currentroom == null)
			{
				CloseChatRoom();
				return;
			}
			chat.CurrentRoom = currentroom.Room;
			chat.GetRoomMessages(); //コメント情報を更新
			ShowChatList();
		}

		/// <summary>
		/// 指定したルームを開く(ルームデータ指定)
		/// </summary>
		/// <param name="roomdata">ルームデータ</param>
		public void OpenChatRoomByData(ChatRoomDataRecord roomdata)
		{
			if (roomdata == null)
			{
				currentroom = null;
				CloseChatRoom();
				return;
			}

			// Room types other than Private and Group do nothing. The current room is left as it
			// was.
			switch ((EnumChatCategory)roomdata.roomType)
			{
				case EnumChatCategory.Private:
					// AddRoomList returns the view that is opened, so the room gets a list entry
					// before it opens.
					OpenChatRoomByView(RalvizoSingletonMonoBehaviour<ChatBlockManager>.Instance.DirectChatCategory.AddRoomList(roomdata));
					break;
				case EnumChatCategory.Group:
					OpenChatRoomByView(RalvizoSingletonMonoBehaviour<ChatBlockManager>.Instance.GroupChatCategory.AddRoomList(roomdata));
					break;
			}
		}

		/// <summary>
		/// 指定したルームを開く(イベントルーム用)
		/// </summary>
		/// <param name="roomId">ルームに対応するID</param>
		public void OpenChatRoomById(int roomId)
		{
			// An id that is not found gives null, which closes any open room. The panel toggles
			// either way.
			OpenChatRoomByData(InGameChat.Instance.Rooms.Find(r => r.chatRoomDataId == roomId));
			OpenChat();
		}

		public void InputMessageText(string txt)
		{
			this.ChatCommentList.InputMessageText(txt);
		}
	}
}
