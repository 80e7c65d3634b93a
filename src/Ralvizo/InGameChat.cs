/*
 * A lazily created singleton MonoBehaviour that fronts the chat backend: each public method starts
 * a ChatService or UserService call as a coroutine and passes the result to a callback. Some
 * methods also cache results in Settings, Rooms, the per-category room lists and CurrentRoom, or
 * raise onRoomsChanged, onRoomMessagesChanged and onNotify. Instance creates the object and runs
 * Initialize. Initialize fetches the user's own data and only then attaches a NotificationListener
 * and sets IsReady. Incoming notifications go through OnReceiveNotifications, which picks what to
 * reload from IsActive, IsMinimized and CurrentRoom. Methods that read CurrentRoom.chatRoomDataId
 * without a check need a current room to be set first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Lorroren.Common;
using Lorroren.Localize;
using Lorroren.Http;
using Ralvizo;
using ValbeTec;

namespace Ralvizo {
  public class InGameChat : MonoBehaviour {
    public const int MaxUserCountInGroup = 50;
    public const int MaxUserCountInDirect = 2;

    public const int MaxGroupTitleLength = 24;
    public const int MaxLastMessageLength = 30;
    public const int MaxMessageLength = 279;

    /// <summary>
    /// Backing field for Instance; it stays null until Instance is first read.
    /// </summary>
    private static InGameChat instance;

    /// <summary>
    /// Receives the current room and its message list after messages are fetched or sent;
    /// DeleteAllMessages passes an empty list instead.
    /// </summary>
    public Action<ChatRoomDataRecord, List<ChatMessageDataRecord>> onRoomMessagesChanged;
    /// <summary>
    /// Raised by GetUserRooms with the guild rooms first and the direct rooms second; the group
    /// room list is not passed.
    /// </summary>
    public Action<List<ChatRoomDataRecord>, List<ChatRoomDataRecord>> onRoomsChanged;
    /// <summary>
    /// Raised by GetNewMessages only when its notify argument is true.
    /// </summary>
    public Action<List<ChatMessageDataRecord>> onNotify;

    public bool IsNotificationEnable {
      get {
        return true;
      }
    }

    /// <summary>
    /// The first read builds a GameObject named "InGameChat", adds this component and calls
    /// Initialize. Initialize finishes asynchronously, so IsReady can still be false when the
    /// instance is returned.
    /// </summary>
    public static InGameChat Instance {
      get {
        if (instance == null) {
          GameObject moduleContainer = new GameObject("InGameChat");
          var appRoot = LorrorenRootObject.Instance();
          // When no root object is available, parenting is skipped and the container stays at the
          // scene root.
          if (appRoot) {
            moduleContainer.transform.parent = appRoot.transform;
          }
          instance = moduleContainer.AddComponent< InGameChat >();
          instance.Initialize();
        }
        return instance;
      }
    }

    /// <summary>
    /// Set to true inside the Initialize callback, after UserData has arrived.
    /// </summary>
    public bool IsReady { get; set; }
    /// <summary>
    /// IsActive and IsMinimized are not set in this class; OnReceiveNotifications and the
    /// null-notification handler read them to choose what to reload.
    /// </summary>
    public bool IsActive { get; set; }
    public bool IsMinimized { get; set; }

    public UserDataRecord UserData { get; set; }

    public ChatSettings Settings { get; set; }

    /// <summary>
    /// Target of every room-scoped call. GetUserRooms sets it to the first guild room when at least
    /// one exists.
    /// </summary>
    public ChatRoomDataRecord CurrentRoom { get; set; }
    public List<ChatRoomDataRecord> Rooms { get; set; }
    public List<ChatRoomDataRecord> GuildChatRooms { get; set; }
    public List<ChatRoomDataRecord> GroupChatRooms { get; set; }
    public List<ChatRoomDataRecord> DirectChatRooms { get; set; }

    public List<ChatUser> RoomUsers { get; set; }

    public ChatUser SelectedUser { get; set; }

    /// <summary>
    /// The listener is created inside the user-data callback, so no notification is handled before
    /// UserData is set. RoomUsers starts empty, but Rooms and the category lists stay null until
    /// GetUserRooms completes.
    /// </summary>
    void Initialize() {
      IsReady = false;
      IsActive = false;
      IsMinimized = false;

      RoomUsers = new List<ChatUser>();
      UserService.GetUserDataOwn((UserDataOwnRes res) => {
          UserData = res.userDataRecord;
          var obj = new GameObject("NotificationListener");
          obj.transform.parent = this.transform;
          var listener = obj.AddComponent<NotificationListener>();
          // The device token is forwarded to RegisterDevice, which stores the returned
          // ChatSettings in Settings.
          listener.onRegister += (string token) => { RegisterDevice(token); };
          listener.onReceiveNotifications += OnReceiveNotifications;
        // A notification without content refreshes the room list only when chat is open, not
        // minimized and no room is selected.
        listener.onReceiveNullNotification += () => {
          if(IsActive && !IsMinimized && CurrentRoom == null) {
            GetUserRooms();
          }
        };
          IsReady = true;
      });
    }

    public void Launch() {
      // Goes through Instance, so calling Launch also creates and initializes the singleton if it
      // doesn't exist yet.
      Instance.SetAllowNotification(ChatCode.AllowPushNotifacation.On);
    }

    /// <summary>
    /// Each call sends all four flags, so allowChat, acceptGroup and acceptDirect are set to On
    /// every time notifications are toggled. Only allowNotification varies.
    /// </summary>
    public void SetAllowNotification(ChatCode.AllowPushNotifacation allowNotification) {
      ChatSettings settings = new ChatSettings();
      settings.allowChat = (int)ChatCode.AllowChat.On;
      settings.allowNotification = (int)allowNotification;
      settings.acceptGroup = (int)ChatCode.AcceptGroup.On;
      settings.acceptDirect = (int)ChatCode.AcceptDirect.On;
      ChangeChatSettings(settings, () => { });
    }

    void OnApplicationPause(bool pause)
    {
      // On resume, the chat state is refreshed before notifications are turned back on; on pause,
      // they are turned off.
      if (!pause) {
        OnReceiveNotifications();
        SetAllowNotification(ChatCode.AllowPushNotifacation.On);
      } else {
        SetAllowNotification(ChatCode.AllowPushNotifacation.Off);
      }
    }

    /// <summary>
    /// Chooses a reload from the UI state. Active and minimized fetches new messages; active with
    /// no room reloads rooms; active with a room reloads its messages. Inactive does nothing.
    /// </summary>
    void OnReceiveNotifications() {
      if (IsActive) {
        if (IsMinimized) {
            GetNewMessages();
        }
        else if (CurrentRoom == null) {
            GetUserRooms();
        }
        else {
          GetRoomMessages();
        }
      }
    }

    /// <summary>
    /// Clears only the room-messages handler; onRoomsChanged and onNotify keep their subscribers.
    /// </summary>
    void Dispose() {
      onRoomMessagesChanged = null;
    }

    public void RegisterDevice(string token) {
      StartCoroutine(ChatService.RegisterDeviceRoutine(token, (ChatSettings s) => { Settings = s; }));
    }

    public void GetChatSettings() {
      StartCoroutine(ChatService.GetChatSettingsRoutine((ChatSettings s) => { Settings = s; }));
    }

    /// <summary>
    /// onFinished is invoked directly, so it must not be null; the SimpleChatRes response is
    /// ignored.
    /// </summary>
    public void ChangeChatSettings(ChatSettings settings, Action onFinished) {
      StartCoroutine
      (
          ChatService.ChangeChatSettingsRoutine
          (
              settings, 
              (SimpleChatRes s) => {
                  onFinished.Invoke();
              }
          )
      );
    }

    public void GetRoomUsers(int roomid, Action<List<ChatUser>> onFinish) {
      StartCoroutine(ChatService.GetRoomUsersRoutine(roomid, (List<ChatUser> us) => { onFinish(us); }));
    }

    public void GetRoomUsers(Action<List<ChatUser>> onFinish) {
      // Without a current room this does nothing, and onFinish is never called.
      if(CurrentRoom != null) {
        GetRoomUsers(CurrentRoom.chatRoomDataId, (List<ChatUser> us) => { onFinish(us); });
      }
    }

    /// <summary>
    /// Reads CurrentRoom without a check. On success, all entries with the invited userId are
    /// dropped from RoomUsers before onFinish runs.
    /// </summary>
    public void InviteUserToRoom(int tuid, Action onFinish) {
      StartCoroutine(ChatService.InviteUserToRoomRoutine
          (tuid,
          CurrentRoom.chatRoomDataId, () => {
            RoomUsers.RemoveAll((ChatUser user) => user.userId == tuid);
            onFinish();
          })); 
    }

    public void RemoveUserFromRoom(int tuid, Action onFinish) {
      StartCoroutine(ChatService.RemoveUserFromRoomRoutine(tuid,
          CurrentRoom.chatRoomDataId, 
          () => { onFinish(); }));
    }

    public void FindAcceptGroupUsers(string keyword, Action<List<ChatUser>> onFinish) {
      StartCoroutine(FindAcceptGroupUsersRoutine(keyword, onFinish));
    }

    /// <summary>
    /// Runs the two searches one after the other. The list holds the group-accepting users first
    /// and the relation results after them, with duplicates kept. onFinish is called once, after
    /// both have finished.
    /// </summary>
    IEnumerator FindAcceptGroupUsersRoutine(string keyword, Action<List<ChatUser>> onFinish) {
      List<ChatUser> resultlist = new List<ChatUser>();
      yield return StartCoroutine(ChatService.FindAcceptGroupUsersRoutine(keyword,
      (List<ChatUser> list) => { resultlist.AddRange(list); }));

      yield return StartCoroutine(ChatService.LoadRelationRoutine(keyword,
      (List<ChatUser> list) => { resultlist.AddRange(list); }));

      onFinish(resultlist);
    }

    public void FindAcceptDirectUsers(string keyword, Action<List<ChatUser>> onFinish) {
      StartCoroutine(FindAcceptDirectUsersRoutine(keyword, onFinish));
    }

    /// <summary>
    /// Same sequence as the group search, but the first query is for users accepting direct chats.
    /// </summary>
    IEnumerator FindAcceptDirectUsersRoutine(string keyword, Action<List<ChatUser>> onFinish) {
      List<ChatUser> resultlist = new List<ChatUser>();
      yield return StartCoroutine(ChatService.FindAcceptDirectUsersRoutine(keyword,
      (List<ChatUser> list) => { resultlist.AddRange(list); }));

      yield return StartCoroutine(ChatService.LoadRelationRoutine(keyword,
      (List<ChatUser> list) => { resultlist.AddRange(list); }));

      onFinish(resultlist);
    }

    public void GetChatUserDetail(int tuid, Action<UserDataRes> onFinish) {
      UserService.GetUserDataNoSave(new UserDataReq { userId = tuid }, onFinish);
    }

    public void GetBlockUsers(Action<List<RelationshipDataRecord>> onFinish) {
      StartCoroutine(ChatService.GetBlockUsersRoutine((List<RelationshipDataRecord> bs) => { onFinish(bs); }));
    }

    public void BlockUser(int tuid, Action onFinish) {
      // The room unregistration starts only after the block succeeds; onFinish runs after both
      // steps.
      StartCoroutine(ChatService.BlockUserRoutine(tuid, () => {
        StartCoroutine(ChatService.UnregisterRoomByBlockUserRoutine(tuid, 
        	() => { onFinish(); }));
      }));
    }

    public void UnblockUser(int tuid, Action onFinish) {
      // Unblocking uses the same RemoveFriendRoutine call as RemoveFriend.
      StartCoroutine(ChatService.RemoveFriendRoutine(tuid, () => { onFinish(); }));
    }

    public void RequestFriend(int tuid, Action onFinish) {
      StartCoroutine(ChatService.RequestFriendRoutine(tuid, onFinish));
    }

    public void RemoveFriend(int tuid, Action onFinish) {
      StartCoroutine(ChatService.RemoveFriendRoutine(tuid, () => { onFinish(); }));
    }

    public void CreateRoom(string rname, int gid, EnumChatCategory rtype, List<ChatUser> users,
      Action<ChatRoomDataRecord> onFinish) {
      StartCoroutine(ChatService.CreateRoomRoutine(rname, gid, rtype, users, (ChatRoomDataRecord room) => { onFinish(room); }));
    }

    /// <summary>
    /// Rooms keeps the raw array, null entries included, while each category list drops nulls.
    /// Guild rooms are sorted by chatUserJoinedRoomDataId descending; group and direct rooms by
    /// updatedTime descending.
    /// </summary>
    public void GetUserRooms(Action<List<ChatRoomDataRecord>, List<ChatRoomDataRecord>> onFinish = null) {
      StartCoroutine(ChatService.GetUserRoomsRoutine((ChatRoomDataRecord[] rs) => {
        Rooms = rs.ToList();

        GuildChatRooms = rs.Where(rl => rl != null && rl.isGuildChat).OrderByDescending(rl => rl.chatUserJoinedRoomDataId).ToList();
        GroupChatRooms = rs.Where(rl => rl != null && rl.isGroupChat).OrderByDescending(rl => rl.updatedTime).ToList();
        DirectChatRooms = rs.Where(rl => rl != null && rl.isDirectChat).OrderByDescending(rl => rl.updatedTime).ToList();

        if(GuildChatRooms != null){
          // With no guild rooms, CurrentRoom is left as it was. With one, it becomes that room.
          // With more, the first is kept and every other one is unregistered and logged.
          if(GuildChatRooms.Count == 0){
          }else if(GuildChatRooms.Count == 1){
            CurrentRoom = GuildChatRooms.ElementAt(0);
          }else{
            //ギルドルーム 複数件エラー報告後、削除
            CurrentRoom = GuildChatRooms.ElementAt(0);

            ValbeTec.StaticUnityLoggerT<Debug>.LogErrorFormat("データ２件以上、UserId: {0}, chatRoomDataId: {1}", AppUtilty.UserId, GuildChatRooms.ElementAt(0).chatRoomDataId);
            ChatRoomDataRecord unregistRecord = null;
            // For example, guild rooms with joined ids 9, 5 and 2 keep room 9 as current and
            // unregister 5 and 2. Each unregistration is started without waiting for the result.
            for(int i = 1; i < GuildChatRooms.Count; i++){
              unregistRecord = GuildChatRooms.ElementAt(i);
              UnregisterRoom(unregistRecord.chatRoomDataId, () => {} );
              ValbeTec.StaticUnityLoggerT<Debug>.LogErrorFormat("チャット削除 UserId: {0}, chatRoomDataId: {1}", AppUtilty.UserId, unregistRecord.chatRoomDataId);
            }
          }
        }

        // Both callbacks run after CurrentRoom has been updated, so handlers see the selected
        // guild room.
        if(onRoomsChanged != null) {
          onRoomsChanged(GuildChatRooms, DirectChatRooms);
        }

        if (onFinish != null) {
          onFinish(GuildChatRooms, DirectChatRooms);
        }
      }));
    }

    /// <summary>
    /// ギルドルーム取得ルーチンのみ
    /// </summary>
    public void GetGuildRoom(Action<List<ChatRoomDataRecord>, List<ChatRoomDataRecord>> onFinish = null) {
      StartCoroutine(ChatService.GetUserRoomsRoutine((ChatRoomDataRecord[] rs) => {
      }));
    }

    public void AcceptRoom(int uid, int guildDataId, Action onFinish) {
      StartCoroutine(ChatService.AcceptRoomRoutine(uid, guildDataId, () => { onFinish(); }));
    }

    public void RegisterRoom(ChatRoomDataRecord room, Action onFinish) {
      // The footer's new-message count is reset right after the coroutine starts, not when
      // registration completes.
      StartCoroutine(ChatService.RegisterRoomRoutine(room, () => { onFinish(); }));
      if (FooterManager.Instance != null) {
        RalvizoSingletonMonoBehaviour<FooterManager>.Instance.ResetNewMessageCount();  
      }
      
    }

    public void UnregisterRoom(int rid, Action onFinish) {
      StartCoroutine(ChatService.UnregisterRoomRoutine(rid, () => { onFinish(); }));
    }

    public void UnregisterRoom(Action onFinish) {
      // Requires a current room; the id is read when this is called.
      StartCoroutine(ChatService.UnregisterRoomRoutine(CurrentRoom.chatRoomDataId, () => { onFinish(); }));
    }

    public void ChangeRoomName(string rname, Action<ChatRoomDataRecord> onFinish) {
      // On success, the local room gets the requested name rather than a value from the returned
      // record.
      StartCoroutine(ChatService.ChangeRoomNameRoutine(CurrentRoom.chatRoomDataId, rname, (ChatRoomDataRecord room) => {
        CurrentRoom.roomName = rname; onFinish(CurrentRoom);
      }));
    }

    public void ProtectRoom(Action<ChatRoomDataRecord> onFinish) {
      // Sends the toggled flag. 0 becomes 1 and any nonzero value becomes 0, so protect 1 sends 0.
      // The same flip is applied to CurrentRoom on success.
      StartCoroutine(ChatService.ProtectRoomRoutine(CurrentRoom.chatRoomDataId, CurrentRoom.protect == 0 ? 1 : 0, (ChatRoomDataRecord room) => {
        CurrentRoom.protect = (short)(CurrentRoom.protect == 0 ? 1 : 0); onFinish(CurrentRoom);
      }));
    }

    /// <summary>
    /// With notify false, messages are fetched but no handler is told.
    /// </summary>
    public void GetNewMessages(bool notify = true) {
      StartCoroutine(ChatService.GetNewMessagesRoutine((ChatMessageDataRecord[] msgs) => { if (onNotify != null) { if(notify) { onNotify(msgs.ToList()); } } }));
    }

    public void GetRoomMessages() {
      if(CurrentRoom != null) {
        StartCoroutine(ChatService.GetRoomMessagesRoutine(CurrentRoom.chatRoomDataId, (ChatMessageDataRecord[] ms) => {
          var msgs = ms.ToList(); if(onRoomMessagesChanged != null) { onRoomMessagesChanged(CurrentRoom, msgs); }
        }));
      }
    }

    /// <summary>
    /// The messages returned by the send are passed to onRoomMessagesChanged; without a current
    /// room, nothing is sent.
    /// </summary>
    public void SendRoomMessage(string msg) {
      if(CurrentRoom != null) {
        StartCoroutine(ChatService.SendRoomMessageRoutine(CurrentRoom.chatRoomDataId, msg, (ChatMessageDataRecord[] ms) => {
          var msgs = ms.ToList(); if(onRoomMessagesChanged != null) { onRoomMessagesChanged(CurrentRoom, msgs); }
        }));
      }
    }

    public void SendInvitationMessage(List<ChatRoomDataRecord> rooms, string stageName, string photonRoomId) {
      // Only the room ids are sent. Afterwards the state is reloaded through the same routing as a
      // notification.
      StartCoroutine(ChatService.SendInvitationMessageRoutine(
          rooms.Select(room => room.chatRoomDataId).ToList(), stageName, photonRoomId, 
          () => { OnReceiveNotifications(); }));
    }

    /// <summary>
    /// Reads CurrentRoom without a check; a reload through OnReceiveNotifications follows
    /// completion.
    /// </summary>
    public void InviteMultiUser(bool accepted, int userCount) {
      ValbeTec.StaticUnityLoggerT<Debug>.Log("Invite multiple user, count = " + userCount);
      StartCoroutine(ChatService.InviteMultiUserRoutine(CurrentRoom.chatRoomDataId, userCount, accepted, 
          () => { OnReceiveNotifications(); }));
    }

    /// <summary>
    /// After the rooms are added, the chat state reloads through OnReceiveNotifications.
    /// </summary>
    public void AddMultiGroup(int groupCount) {
      ValbeTec.StaticUnityLoggerT<Debug>.Log("Add multiple group, count = " + groupCount);
      StartCoroutine(ChatService.AddMultiGroupRoutine(groupCount,
          () => { OnReceiveNotifications(); }));
    }

    /// <summary>
    /// After the direct chats are added, the chat state reloads through OnReceiveNotifications.
    /// </summary>
    public void AddMultiDirect(int directCount) {
      ValbeTec.StaticUnityLoggerT<Debug>.Log("Add multiple direct, count = " + directCount);
      StartCoroutine(ChatService.AddMultiDirectRoutine(directCount, 
          () => { OnReceiveNotifications(); }));
    }

    /// <summary>
    /// Once every chat has been deleted, the chat state reloads through OnReceiveNotifications.
    /// </summary>
    public void DeleteAllChats() {
      ValbeTec.StaticUnityLoggerT<Debug>.Log("Delete all chats!");
      StartCoroutine(ChatService.DeleteAllChatsRoutine(
          () => { OnReceiveNotifications(); }));
    }

    public void DeleteAllMessages() {
      ValbeTec.StaticUnityLoggerT<Debug>.Log("Delete all messages!");
      if (CurrentRoom != null) {
        // The handler always receives an empty list, whatever the response array holds.
        StartCoroutine(ChatService.DeleteAllMessagesRoutine(CurrentRoom.chatRoomDataId, (ChatMessageDataRecord[] ms) => {
          if (onRoomMessagesChanged != null) { onRoomMessagesChanged(CurrentRoom, new List<ChatMessageDataRecord>()); }
        }));
      }
    }

	/// <summary>
	/// reason is treated as a localization key; the popup title is the localized fetch-failure
	/// text.
	/// </summary>
	public void showErrorPopupErrorWithReason(string reason)
	{
		string popupTitle = T.Get().GetString("データ取得失敗");
		string popupBody = string.Format(T.Get().GetString(reason));
		OpenErrorPopup(popupTitle, popupBody);
	}

	/// <summary>
	/// Builds a popup with a single close button and error code 9999. The body is formatted with a
	/// newline as argument {0}, so a body string can mark line breaks with {0}. The popup is opened
	/// as a network error type.
	/// </summary>
	public void OpenErrorPopup(string popupTitle, string popupBody)
	{
		AppErrorButton[] buttons = new AppErrorButton[1]{ SingletonMonoBehaviour<AppErrorHandler>.Instance.CreateButton(AppErrorHandler.PopupButtonStyle.Cancel, T.Get().GetString("閉じる"), null) };
		TelvonexResError telvonexResError = new TelvonexResError();
		telvonexResError.code = 9999;
		telvonexResError.domain = T.Get().GetString(popupTitle);
		telvonexResError.reason = T.Get().GetString(string.Format(popupBody, System.Environment.NewLine));
		TelvonexResError error = telvonexResError;
		SingletonMonoBehaviour<AppErrorHandler>.Instance.CreateAndOpenPopup(error, buttons, AppErrorHandler.ErrorType.NetwokError, null);
	}
  }
}
