/*
 * Wraps the chat server's operations as Unity coroutines that each send one request and then wait
 * until its reply or error has been handled. Most routines build a request object and pass it to
 * AppMsgPackDataApi.Post with a success and a failure callback. A few go through FriendService,
 * UserService or AppUtilty instead. Each routine then polls a local finished flag once per frame
 * until a callback sets it. Results reach the caller only through the onFinish delegate, and
 * whether onFinish also runs on failure differs per routine. Status strings go out through
 * OnOutput to the shared OutputEvent delegate.
 */
namespace Ralvizo
{
	using System.Collections;

	using System.Collections.Generic;

	using System;

	using Lorroren.Http;


	using UnityEngine;

	using UnityEngine.UI;

	using System.Linq;






	/// <summary>
	/// The only static state is OutputEvent. Every finished flag and result list is a local of one
	/// call and is captured by that call's own callbacks, so each running routine waits on its own
	/// flag.
	/// </summary>
	public static class ChatService {



        /// <summary>
        /// One static delegate is shared by every routine, so any subscriber receives the status
        /// text of all of them. Assigning with = rather than += replaces earlier subscribers.
        /// </summary>
        public static Action<string> OutputEvent;

        /// <summary>
        /// Forwards a status string to OutputEvent and does nothing when no subscriber is attached,
        /// so routines can report progress without a listener.
        /// </summary>
        static void OnOutput(string txt)
        {
            if (OutputEvent != null)
                OutputEvent(txt);
        }




		//-------------------------------------------------------Register Device



		public static IEnumerator RegisterDeviceRoutine(string dtoken, Action<ChatSettings> onFinish){

			// A fixed OS type that is copied unchanged into the settings sent with the device
			// token.
			int dtype = 2;

			ChatSettings s = new ChatSettings{
				deviceToken = dtoken,
				osType = dtype
			};

			RegisterDeviceReq req = new RegisterDeviceReq{ settings=s };

			bool finished = false;

			// Post is called before the "Send" text is output. If a callback runs synchronously,
			// its success or failure text appears first, and finished is already true when the
			// loop is reached, so the routine ends without yielding. On failure onFinish is not
			// called.
			AppMsgPackDataApi.Post<RegisterDeviceReq,RegisterDeviceRes>("/api/chat/register_device" , req , res => {

				OnOutput( "Register device succeed!" );
				// The caller gets res.settings from the response, not the object s built above.
				onFinish( res.settings );

				finished = true;
			},(AppResErrorContainer res) => {
				OnOutput( "Register device failed!" );

				finished = true;
			});


			// The loop below yields once per frame. The routine completes only after one of the
			// two callbacks has set finished.
			OnOutput( "Send Register device!" );

			while( !finished )yield return new WaitForEndOfFrame();

		}


		//-------------------------------------------------------Get chat settings



		public static IEnumerator GetChatSettingsRoutine(Action<ChatSettings> onFinish){



			// The request carries no fields; the only result passed on is res.settings from the
			// response.
			GetChatSettingsReq req = new GetChatSettingsReq();


			bool finished = false;

			AppMsgPackDataApi.Post<GetChatSettingsReq,GetChatSettingsRes>("/api/chat/get_chat_settings" , req , res => {

				OnOutput( "Get Chat Settings succeed!" );
				// onFinish runs only here, on success. A failed call ends the coroutine without
				// calling it.
				onFinish( res.settings );

				finished = true;
			},(AppResErrorContainer res) => {
				OnOutput( "Get Chat Settings failed!" );

				finished = true;
			});


			OnOutput( "Send Get Chat Settings!" );

			while( !finished )yield return new WaitForEndOfFrame();

		}


		//-------------------------------------------------------Change chat settings



		public static IEnumerator ChangeChatSettingsRoutine(ChatSettings sts, Action<SimpleChatRes> onFinish){

			// The settings object is sent as given. The whole SimpleChatRes response, rather than
			// one field of it, is passed to onFinish.
			ChangeChatSettingsReq req = new ChangeChatSettingsReq { settings = sts };

			bool finished = false;



			AppMsgPackDataApi.Post<ChangeChatSettingsReq,SimpleChatRes>("/api/chat/change_chat_settings" , req , res => {

				OnOutput( "Change Chat Settings succeed!" );
				onFinish( res );

				finished = true;
			},(AppResErrorContainer res) => {
				OnOutput( "Change Chat Settings failed!" );

				finished = true;
			});


			OnOutput( "Send Change Chat Settings!" );

			while( !finished )yield return new WaitForEndOfFrame();
		}


		//-------------------------------------------------------Get room users

		public static IEnumerator GetRoomUsersRoutine(int rid, Action<List<ChatUser>> onFinish){

			bool finished = false;

			GetRoomUsersReq req = new GetRoomUsersReq{

				roomId = rid

			};

			AppMsgPackDataApi.Post<GetRoomUsersReq,GetRoomUsersRes>("/api/chat/get_room_users" , req , res => {

				OnOutput( "Get room users succeed!" );

				// ToList copies the users array into a new list, so the caller can change that
				// list without touching the response object.
				onFinish(res.users.ToList());

				finished = true;
			},(AppResErrorContainer res) => {
				OnOutput( "Get room users failed!" );

				finished = true;
			});


			OnOutput( "Send get room users!" );

			while( !finished )yield return new WaitForEndOfFrame();
		}


		//-------------------------------------------------------Invite and Remove

		public static IEnumerator InviteUserToRoomRoutine(int tuid, int rid, Action onFinish){

			bool finished = false;

			InviteUserToRoomReq req = new InviteUserToRoomReq{
				userId = tuid,
				roomId = rid
			};


			// Invite and remove both call onFinish whether the request succeeds or fails. A caller
			// cannot tell the outcome from onFinish alone; only the OutputEvent text differs.
			AppMsgPackDataApi.Post<InviteUserToRoomReq,InviteUserToRoomRes>("/api/chat/invite_user_to_room" , req , res => {

				OnOutput( "InviteUserToRoomRoutine succeed!" );
				onFinish();

				finished = true;
			},(AppResErrorContainer res) => {
				OnOutput( "InviteUserToRoomRoutine failed!" );

				// onFinish is called here too, so code after the invite runs the same way after an
				// error.
				onFinish();

				finished = true;
			});


			OnOutput( "InviteUserToRoomRoutine!" );

			while( !finished )yield return new WaitForEndOfFrame();
		}

		public static IEnumerator RemoveUserFromRoomRoutine(int tuid, int rid, Action onFinish){

			bool finished = false;

			RemoveUserFromRoomReq req = new RemoveUserFromRoomReq{
				userId = tuid,
				roomId = rid
			};


			// Mirrors the invite routine with the same user id and room id fields, but posts to
			// the removal path.
			AppMsgPackDataApi.Post<RemoveUserFromRoomReq,RemoveUserFromRoomRes>("/api/chat/remove_user_from_room" , req , res => {

				OnOutput( "RemoveUserFromRoomReq succeed!" );
				onFinish();

				finished = true;
			},(AppResErrorContainer res) => {
				OnOutput( "RemoveUserFromRoomReq failed!" );

				// As with invite, failure still calls onFinish, so the caller always gets its
				// continuation.
				onFinish();

				finished = true;
			});


			OnOutput( "RemoveUserFromRoomReq!" );

			while( !finished )yield return new WaitForEndOfFrame();
		}




		//-------------------------------------------------------Find users


		public static IEnumerator LoadRelationRoutine(string keyword, Action<List<ChatUser>> onFinish){

			bool finished = false;
			// The list is created before the request so that both callbacks hand the same list to
			// onFinish. It stays empty on failure or when the response has no
			// relationshipDataList.
			List<ChatUser> list = new List<ChatUser> ();

			Action<RelationshipDataSelectRes> onSuccess = delegate(RelationshipDataSelectRes res) {
			
				if( res.relationshipDataList!=null ){

					// Keeps non-null records whose relationship is exactly "ACCEPT" and whose name
					// contains keyword as a case-sensitive substring. For example, with keyword
					// "An", records (ACCEPT, "Ann"), (PENDING, "Anna") and (ACCEPT, "Bob") yield
					// only Ann. Each kept record is converted by ChatUser.FromRelation.
					var l2 = (from rec in res.relationshipDataList.ToList()
					          where rec!=null && rec.relationship=="ACCEPT" && rec.name.Contains(keyword)
					          select ChatUser.FromRelation(rec)).ToList();

					list.AddRange(l2);

				}


				// onFinish runs whether or not the list was present, so the caller always gets a
				// list, possibly empty.
				onFinish(list);

				finished = true;

			};

			Action<AppResErrorContainer> onFail = (AppResErrorContainer res) => {

				OnOutput( "LoadRelationRoutine failed!" );

				onFinish(list);

				finished = true;
			};

			// The relationship data comes from FriendService and not from a chat path. Filtering
			// happens in the success callback above, and this routine outputs no "Send" text.
			FriendService.GetRelationshipData(onSuccess, onFail);


			while( !finished )yield return new WaitForEndOfFrame();
		}



		public static IEnumerator FindAcceptGroupUsersRoutine(string keyword, Action<List<ChatUser>> onFinish){

			// The keyword goes to the server as searchUserName, and the returned users are passed
			// on without any local filter, unlike LoadRelationRoutine.
			FindUsersReq req = new FindUsersReq{ searchUserName = keyword };

			bool finished = false;
			// The list is shared by both callbacks, so a failed search still calls onFinish, with
			// an empty list.
			List<ChatUser> list = new List<ChatUser> ();

			AppMsgPackDataApi.Post<FindUsersReq,FindUsersRes>("/api/chat/find_accept_group_users" , req , res => {

				// The returned users array is appended into the local list, so onFinish gets a
				// List rather than the response array.
				list.AddRange( res.users.ToList() );

				onFinish(list);

				finished = true;
			},(AppResErrorContainer res) => {
				OnOutput( "find_accept_group_users failed!" );

				onFinish(list);

				finished = true;
			});


			OnOutput( "Send find_accept_group_users!" );

			while( !finished )yield return new WaitForEndOfFrame();
		}


		public static IEnumerator FindAcceptDirectUsersRoutine(string keyword, Action<List<ChatUser>> onFinish){

			// Identical to the group search except for the request path.
			FindUsersReq req = new FindUsersReq{ searchUserName = keyword };

			bool finished = false;
			List<ChatUser> list = new List<ChatUser> ();

			AppMsgPackDataApi.Post<FindUsersReq,FindUsersRes>("/api/chat/find_accept_direct_users" , req , res => {

				// As in the group search, the users are appended to the shared list, and a failure
				// passes that list to onFinish empty.
				list.AddRange( res.users.ToList() );

				onFinish(list);

				finished = true;
			},(AppResErrorContainer res) => {
				OnOutput( "Create room failed!" );

				onFinish(list);

				finished = true;
			});


			OnOutput( "Send create room!" );

			while( !finished )yield return new WaitForEndOfFrame();
		}




		//-------------------------------------------------------User detail and relationship



		public static IEnumerator GetChatUserDetailRoutine(int tuid, Action<RelationshipDataRecord> onFinish){

			bool finished = false;

			Action<RelationshipDataSelectRes> onSuccess = delegate(RelationshipDataSelectRes res) {
			
				// The first record whose userId matches is used, and any later duplicates are
				// ignored. The matching record is taken from the existing relationship list
				// without a second request. A response with no list has no match.
				var recs = res.relationshipDataList!=null ? res.relationshipDataList.Where(rec=>rec.userId==tuid).ToList() : new List<RelationshipDataRecord>();
				// With a match, finished is set at once. Otherwise finished stays false until the
				// nested user-data request's callbacks run, so the coroutine keeps waiting across
				// both requests.
				if( recs.Count>0 ){
					onFinish( recs[0] );
					finished = true;
				}else{
					
					// The profile request starts from inside the first request's success callback,
					// so it is issued only after the relationship list has arrived and held no
					// match.
					UserDataReq uboReq = new UserDataReq{
						userId = tuid
					};
					Action<UserDataRes> onUBOSuccess = delegate(UserDataRes udres) {

						// Profile fields are copied into a RelationshipDataRecord so that callers
						// get the same type on both paths. The relationship "NO_STATUS" marks a
						// user who was found only through the profile lookup.
						RelationshipDataRecord nrec = new RelationshipDataRecord{

							userId = udres.userDataRecord.userId,
							rank = udres.userDataRecord.rank,
							lastLoginTime = udres.userDataRecord.lastLoginTime,
							unitMstId = udres.userDataRecord.unitMstId,
							name = udres.userDataRecord.name,
							comment = udres.userDataRecord.comment,
							relationship = "NO_STATUS"

						};

						onFinish( nrec );
						finished = true;

					};

					// On this failure, as on the outer one below, only finished is set and
					// onFinish is never called.
					Action<AppResErrorContainer> onUBOFail = delegate(AppResErrorContainer udres) {

						OnOutput( "GetChatUserDetail failed!" );
						finished = true;

					};
					UserService.GetUserDataNoSave( uboReq,onUBOSuccess,onUBOFail ); 

				} 
			};

			Action<AppResErrorContainer> onFail = (AppResErrorContainer res) => {

				OnOutput( "GetChatUserDetail failed!" );

				finished = true;
			};

			// The outer request starts the chain. Its failure ends the wait without trying the
			// profile lookup.
			FriendService.GetRelationshipData(onSuccess, onFail);


			while( !finished )yield return new WaitForEndOfFrame();
		}


		public static IEnumerator GetBlockUsersRoutine(Action<List<RelationshipDataRecord>> onFinish){


			bool finished = false;

			// AppUtilty.GetData is given two null arguments and reports failure as an Exception
			// rather than an AppResErrorContainer. From the records it returns, only those whose
			// relationship equals "BLOCK" are passed on.
			AppUtilty.GetData<RelationshipDataRecord>(null,null,(List<RelationshipDataRecord> recs) => {

				onFinish( recs.Where(rec=>rec.relationship=="BLOCK").ToList() );
				finished = true;

			},(Exception res) => {
				OnOutput( "GetBlockUser failed!" );
				finished = true;
			});



			OnOutput( "GetBlockUser Settings!" );

			while( !finished )yield return new WaitForEndOfFrame();


		}


		public static IEnumerator BlockUserRoutine(int blockuid, Action onFinish){


			bool finished = false;


			// Only targetUserId is set. The FriendService method called below chooses the kind of
			// change: SetRelationshipDataBlock here and SetRelationshipDataReject in
			// RemoveFriendRoutine.
			RelationshipUpdateReq request = new RelationshipUpdateReq {
			
				targetUserId = blockuid
			
			};


			Action<RelationshipUpdateRes> onSuccess = (RelationshipUpdateRes res) => {

				OnOutput( "BlockUser succeed!" );

				onFinish();

				finished = true;
			};


			// A failed block ends the wait without calling onFinish.
			Action<AppResErrorContainer> onFail = (AppResErrorContainer res) => {

				OnOutput( "BlockUser failed!" );

				finished = true;
			};


			FriendService.SetRelationshipDataBlock(request,onSuccess, onFail);

			OnOutput( "BlockUser Settings!" );

			while( !finished )yield return new WaitForEndOfFrame();

		}


		public static IEnumerator RequestFriendRoutine(int tuid, Action onFinish){

			bool finished = false;

			// A null second argument is passed. Both callbacks end the wait, but onFinish runs
			// only on success, and no result text is output either way.
			FriendService.SetRelationshipDataRequest(tuid, null, res => { onFinish(); finished = true; }, res => { finished = true; });

			OnOutput( "RequestFriend Settings!" );

			while( !finished )yield return new WaitForEndOfFrame();
		}



		public static IEnumerator RemoveFriendRoutine(int tid, Action onFinish){

			bool finished = false;

			RelationshipUpdateReq request = new RelationshipUpdateReq {
				
				targetUserId = tid
				
			};


			Action<RelationshipUpdateRes> onSuccess = (RelationshipUpdateRes res) => {
				
				OnOutput( "RemoveFriend succeed!" );

				onFinish();

				finished = true;
			};


			Action<AppResErrorContainer> onFail = (AppResErrorContainer res) => {
				
				OnOutput( "RemoveFriend failed!" );

				finished = true;
			};


			// Removal reuses the same request shape as blocking but goes through the reject call.
			// onFinish again runs only on success.
			FriendService.SetRelationshipDataReject(request,onSuccess, onFail);

			OnOutput( "RemoveFriend Settings!" );

			while( !finished )yield return new WaitForEndOfFrame();
		}



		//-------------------------------------------------------Create room


		public static IEnumerator CreateRoomRoutine(string rname, int gid, EnumChatCategory rtype, List<ChatUser> users, Action<ChatRoomDataRecord> onFinish){

			// The new room is described with chatRoomDataId 0, the current AppUtilty.UserId as
			// owner and the category cast to short. Members are sent only as their ids, so users
			// with userId 5 and 9 become userIds [5, 9]. A null users list makes Select throw
			// before anything is posted.
			CreateRoomReq req = new CreateRoomReq {

				room = new ChatRoomDataRecord {

				chatRoomDataId = 0 ,guildDataId = gid, roomType = (short)rtype, roomName = rname, ownerId=AppUtilty.UserId },

				userIds = users.Select(user=>user.userId).ToArray()
			};

			bool finished = false;

			AppMsgPackDataApi.Post<CreateRoomReq,CreateRoomRes>("/api/chat/create_room" , req , res => {

				OnOutput( "Room \"" + res.room.roomName +"\" created!"  );
				onFinish(res.room);

				finished = true;
			},(AppResErrorContainer res) => {
				OnOutput( "Create room failed!" );

				// Failure is reported by calling onFinish with null, so callers must check the
				// room for null.
				onFinish(null);

				finished = true;
			});


			OnOutput( "Send create room!" );

			while( !finished )yield return new WaitForEndOfFrame();

		}


		//-------------------------------------------------------Get User rooms

		public static IEnumerator GetUserRoomsRoutine(Action<ChatRoomDataRecord[]> onFinish){

			GetUserRoomsReq req = new GetUserRoomsReq();
			bool finished = false;

			AppMsgPackDataApi.Post<GetUserRoomsReq,GetUserRoomsRes>("/api/chat/get_user_rooms" , req , res => {

				OnOutput( "Get user rooms succeed!" );

				// The rooms array from the response is handed over as is, without copying. On
				// failure onFinish is not called.
				onFinish(res.rooms);
				finished = true;
			},(AppResErrorContainer res) => {
				OnOutput( "Get user rooms failed!" );

				finished = true;
			});


			OnOutput( "Send get user rooms!" );

			while( !finished )yield return new WaitForEndOfFrame();

		}


		//-------------------------------------------------------Register room


		public static IEnumerator RegisterRoomRoutine(ChatRoomDataRecord room, Action onFinish){

			// Only the id, guild id and room type are copied from the record; no other field of
			// room is sent.
			RegisterRoomReq req = new RegisterRoomReq {
				roomId = room.chatRoomDataId,
				guildDataId = room.guildDataId,
				roomType = room.roomType
			};

			bool finished = false;

			AppMsgPackDataApi.Post<RegisterRoomReq,RegisterRoomRes>("/api/chat/register_room" , req , res => {

				// Success outputs no text of its own; only the failure branch reports.
				onFinish();

				finished = true;
			},(AppResErrorContainer res) => {
				OnOutput( "RegisterRoom failed!" );

				finished = true;
			});


			OnOutput( "RegisterRoom room!" );

			while( !finished )yield return new WaitForEndOfFrame();

		}



		public static IEnumerator AcceptRoomRoutine(int uid, int guildDataId, Action onFinish){

			// This reuses RegisterRoomReq but fills userId instead of roomId and always sets
			// roomType to the Guild category, then posts to the accept_room path.
			RegisterRoomReq req = new RegisterRoomReq {
				userId = uid,
				guildDataId = guildDataId,
				roomType = (short)EnumChatCategory.Guild
			};

			bool finished = false;

			AppMsgPackDataApi.Post<RegisterRoomReq,RegisterRoomRes>("/api/chat/accept_room" , req , res => {

				onFinish();

				finished = true;
			},(AppResErrorContainer res) => {
				OnOutput( "RegisterRoom failed!" );

				finished = true;
			});


			OnOutput( "RegisterRoom room!" );

			while( !finished )yield return new WaitForEndOfFrame();

		}


		//-------------------------------------------------------Unregister room


		public static IEnumerator UnregisterRoomRoutine(int rid, Action onFinish){

			bool finished = false;

			UnregisterRoomReq req = new UnregisterRoomReq{

				roomId = rid

			};

			// Unregistering calls onFinish on success and on failure alike, so the caller's
			// cleanup always runs.
			AppMsgPackDataApi.Post<UnregisterRoomReq,UnregisterRoomRes>("/api/chat/unregister_room" , req , res => {

				OnOutput( "Unregister Room succeed!" );

				onFinish();

				finished = true;
			},(AppResErrorContainer res) => {
				OnOutput( "Unregister Room failed!" );

				onFinish();

				finished = true;

			});


			OnOutput( "Unregistered Room!" );

			while( !finished )yield return new WaitForEndOfFrame();

		}


		public static IEnumerator UnregisterRoomByBlockUserRoutine(int tid, Action onFinish){

			bool finished = false;

			UnregisterRoomByBlockUserReq req = new UnregisterRoomByBlockUserReq{

				targetUserId = tid

			};

			// Uses the same response type as UnregisterRoomRoutine, but the request names a target
			// user instead of a room.
			AppMsgPackDataApi.Post<UnregisterRoomByBlockUserReq,UnregisterRoomRes>("/api/chat/unregister_room_by_block_user" , req , res => {

				OnOutput( "Unregister Room by user succeed!" );

				onFinish();

				finished = true;
			},(AppResErrorContainer res) => {
				OnOutput( "Unregister Room by user failed!" );

				onFinish();

				finished = true;

			});


			OnOutput( "Unregistered Room by user!" );

			while( !finished )yield return new WaitForEndOfFrame();

		}



		//-------------------------------------------------------Change Room name


		public static IEnumerator ChangeRoomNameRoutine(int rid, string rname, Action<ChatRoomDataRecord> onFinish){

			bool finished = false;

			ChangeRoomNameReq req = new ChangeRoomNameReq{

				roomId = rid,
				roomName = rname

			};

			AppMsgPackDataApi.Post<ChangeRoomNameReq,ChangeRoomNameRes>("/api/chat/change_room_name" , req , res => {

				OnOutput( "Change Room Name succeed!" );
				// The room record from the response is passed on. A failed rename ends the wait
				// without calling onFinish.
				onFinish(res.room);

				finished = true;
			},(AppResErrorContainer res) => {
				OnOutput( "Change Room Name failed!" );


				finished = true;

			});


			OnOutput( "Unregistered Room!" );

			while( !finished )yield return new WaitForEndOfFrame();

		}



		//-------------------------------------------------------Protect Room


		public static IEnumerator ProtectRoomRoutine(int rid, int pflag, Action<ChatRoomDataRecord> onFinish){

			// pflag is sent unchanged as an int; nothing here limits it to particular values.
			ProtectRoomReq req = new ProtectRoomReq {
				roomId = rid,
				protect = pflag
			};

			bool finished = false;

			AppMsgPackDataApi.Post<ProtectRoomReq,ProtectRoomRes>("/api/chat/protect_room" , req , res => {

				// res.room supplies both the name in the status text and the record passed to
				// onFinish.
				OnOutput( "Room \"" + res.room.roomName +"\" protected!"  );
				onFinish(res.room);

				finished = true;
			},(AppResErrorContainer res) => {
				OnOutput( "Protect room failed!" );

				finished = true;
			});


			OnOutput( "Send protect room!" );

			while( !finished )yield return new WaitForEndOfFrame();

		}


		//-------------------------------------------------------Send room message


		public static IEnumerator SendRoomMessageRoutine(int rid, string msg, Action<ChatMessageDataRecord[]> onFinish){

			// Only the room id and the text are set in the message record; its other fields keep
			// their defaults.
			ChatMessageDataRecord record = new ChatMessageDataRecord { chatRoomDataId = rid, messageData = msg };

			SendRoomMessageReq req = new SendRoomMessageReq {

				chatMessageDataRecord = record

			};

			bool finished = false;

			AppMsgPackDataApi.Post<SendRoomMessageReq,SendRoomMessageRes>("/api/chat/send_room_message" , req , res => {

				OnOutput( "Room message sent!" );

				// onFinish gets res.messages, an array, rather than a single record for the
				// message just sent. On failure it is not called.
				onFinish(res.messages);

				finished = true;
			},(AppResErrorContainer res) => {
				OnOutput( "Send room message failed!" );

				finished = true;
			});


			OnOutput( "Sending room message!" );

			while( !finished )yield return new WaitForEndOfFrame();

		}



		public static IEnumerator SendInvitationMessageRoutine(List<int> rids, string sName, string pId, Action onFinish){

			// ToArray copies rids, so changing the list after this point does not alter the
			// request. The stage name and pId travel alongside the room ids.
			SendInvitationMessageReq req = new SendInvitationMessageReq {

				chatRoomIds = rids.ToArray(),
				stageName = sName,
				photonRoomId = pId

			};

			bool finished = false;

			AppMsgPackDataApi.Post<SendInvitationMessageReq,SendInvitationMessageRes>("/api/chat/send_invitation_message" , req , res => {

				OnOutput( "Invite message sent!" );

				onFinish();

				finished = true;
			},(AppResErrorContainer res) => {
				OnOutput( "Send Invite message failed!" );

				finished = true;
			});


			OnOutput( "Sending Invite message!" );

			while( !finished )yield return new WaitForEndOfFrame();

		}

		//-------------------------------------------------------Get new messages

		public static IEnumerator GetNewMessagesRoutine(Action<ChatMessageDataRecord[]> onFinish){

			// The request carries no fields; the messages returned come only from the response.
			GetNewMessagesReq req = new GetNewMessagesReq();

			bool finished = false;

			AppMsgPackDataApi.Post<GetNewMessagesReq,GetNewMessagesRes>("/api/chat/get_new_messages" , req , res => {

				OnOutput( "Get new messages succeed!" );

				onFinish(res.messages);

				finished = true;
			},(AppResErrorContainer res) => {
				OnOutput( "Get new messages failed!" );

				finished = true;
			});


			OnOutput( "Send get new messages!" );

			while( !finished )yield return new WaitForEndOfFrame();

		}

		//-------------------------------------------------------Get room messages

		public static IEnumerator GetRoomMessagesRoutine(int rid, Action<ChatMessageDataRecord[]> onFinish){

			bool finished = false;

			// Only the room id is sent; the array of records from the response is passed on
			// uncopied.
			GetRoomMessagesReq req = new GetRoomMessagesReq{

				roomId = rid
			};

			AppMsgPackDataApi.Post<GetRoomMessagesReq,GetRoomMessagesRes>("/api/chat/get_room_messages" , req , res => {

				OnOutput( "Get room messages succeed!" );

				onFinish(res.messages);

				finished = true;
			},(AppResErrorContainer res) => {
				OnOutput( "Get room messages failed!" );

				finished = true;
			});


			OnOutput( "Send get room messages!" );

			while( !finished )yield return new WaitForEndOfFrame();

		}


        /// <summary>
        /// Nested request type for clearing one room's messages. Like the other nested requests, it
        /// lists ReqBase, TelvonexReqBase and AppReqBase as its bases.
        /// </summary>
        public class DeleteAllMessagesReq : ReqBase, TelvonexReqBase, AppReqBase
        {
            public int roomId;
        }
        /// <summary>
        /// Each nested response type carries the MsgpackTypemap attribute; the nested requests do
        /// not.
        /// </summary>
        [MsgpackTypemap]
        public class DeleteAllMessagesRes : AppResBase
        {
            public ChatMessageDataRecord[] messages;
        }



		//-------------------------------------------------------Delete room messages


        public static IEnumerator DeleteAllMessagesRoutine(int rid, Action<ChatMessageDataRecord[]> onFinish)
        {

            var req = new DeleteAllMessagesReq
            {
                roomId = rid
            };

            bool finished = false;

            AppMsgPackDataApi.Post<DeleteAllMessagesReq, DeleteAllMessagesRes>("/api/chat/delete_all_room_messages", req, res =>
            {

                OnOutput("Delete room messages succeed!");

                // The messages array in the response is what the caller receives. On failure
                // onFinish is skipped.
                onFinish(res.messages);

                finished = true;
            }, res =>
            {
                OnOutput("Delete room messages failed!");

                finished = true;
            });


            OnOutput("Send delete room messages!");

            while (!finished) yield return new WaitForEndOfFrame();

        }

        public class InviteMultiUserReq : ReqBase, TelvonexReqBase, AppReqBase
        {
            public int roomId;
            public int userCount;
            public int accepted;
        }
        [MsgpackTypemap]
        public class InviteMultiUserRes : AppResBase
        {
        }





        public static IEnumerator InviteMultiUserRoutine(int rid, int ucount, bool acc, Action onFinish)
        {

            // The bool acc is sent as an int flag, so true becomes 1 and false becomes 0. ucount
            // is passed unchanged.
            var req = new InviteMultiUserReq
            {
                roomId = rid,
                userCount = ucount,
                accepted = acc ? 1 : 0
            };

            bool finished = false;

            AppMsgPackDataApi.Post<InviteMultiUserReq, InviteMultiUserRes>("/api/chat/invite_multi_user", req, res =>
            {

                OnOutput("invite_multi_user succeed!");

                // onFinish takes no data because InviteMultiUserRes declares no fields. Failure
                // ends the wait without calling it.
                onFinish();

                finished = true;
            }, res =>
            {
                OnOutput("invite_multi_user failed!");

                finished = true;
            });


            OnOutput("Send invite_multi_user!");

            while (!finished) yield return new WaitForEndOfFrame();

        }

        public class AddMultiGroupReq : ReqBase, TelvonexReqBase, AppReqBase
        {
            public int groupCount;
            
        }
        [MsgpackTypemap]
        public class AddMultiGroupRes : AppResBase
        {
        }


        





        public static IEnumerator AddMultiGroupRoutine(int gcount, Action onFinish)
        {

            // gcount is sent unchanged as groupCount. The response type declares no fields, so
            // success only triggers onFinish.
            var req = new AddMultiGroupReq
            {
                groupCount = gcount
            };

            bool finished = false;

            AppMsgPackDataApi.Post<AddMultiGroupReq, AddMultiGroupRes>("/api/chat/add_multi_group", req, res =>
            {

                OnOutput("add_multi_group succeed!");

                onFinish();

                finished = true;
            }, res =>
            {
                OnOutput("add_multi_group failed!");

                finished = true;
            });


            OnOutput("Send add_multi_group!");

            while (!finished) yield return new WaitForEndOfFrame();

        }

        public class AddMultiDirectReq : ReqBase, TelvonexReqBase, AppReqBase
        {
            public int directCount;
        }
        [MsgpackTypemap]
        public class AddMultiDirectRes : AppResBase
        {
        }






        public static IEnumerator AddMultiDirectRoutine(int dcount, Action onFinish)
        {

            // The same pattern as the group variant, with dcount sent as directCount to the
            // add_multi_direct path.
            var req = new AddMultiDirectReq
            {
                directCount = dcount
            };

            bool finished = false;

            AppMsgPackDataApi.Post<AddMultiDirectReq, AddMultiDirectRes>("/api/chat/add_multi_direct", req, res =>
            {

                OnOutput("add_multi_direct succeed!");

                // Only success calls onFinish; the failure callback just sets finished.
                onFinish();

                finished = true;
            }, res =>
            {
                OnOutput("add_multi_direct failed!");

                finished = true;
            });


            OnOutput("Send add_multi_direct!");

            while (!finished) yield return new WaitForEndOfFrame();

        }

        public class DeleteAllChatsReq : ReqBase, TelvonexReqBase, AppReqBase
        {
          
        }
        [MsgpackTypemap]
        public class DeleteAllChatsRes : AppResBase
        {
        }







        public static IEnumerator DeleteAllChatsRoutine(Action onFinish)
        {

            // The request declares no fields, so the path alone selects the operation.
            var req = new DeleteAllChatsReq
            {
                
            };

            bool finished = false;

            AppMsgPackDataApi.Post<DeleteAllChatsReq, DeleteAllChatsRes>("/api/chat/delete_all_rooms", req, res =>
            {

                OnOutput("Delete room messages succeed!");

                // onFinish runs only after a successful reply. A failure ends the coroutine with
                // no callback to the caller.
                onFinish();

                finished = true;
            }, res =>
            {
                OnOutput("Delete room messages failed!");

                finished = true;
            });


            OnOutput("Send delete room messages!");

            while (!finished) yield return new WaitForEndOfFrame();

        }



    }
}
