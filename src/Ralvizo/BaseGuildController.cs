/*
 * Loads and keeps the guild data behind the guild pages, and runs every guild action against the
 * server. Show either takes a GuildModel handed in as a parameter or builds one: it asks for the
 * join status, then loads the data that status needs. Before the data goes into the model, it
 * caches the unit and colosseum class icons the views will draw. Each action (create, join,
 * resign, role changes and so on) takes the join status from its reply, then refreshes the
 * affected part of the shared guildModel and, where needed, the in-game chat room. Each action
 * then calls its callback. The coroutines wait on server replies by polling counters that the
 * reply lambdas count down.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Constants;

using UnityLoggerT = ValbeTec.StaticUnityLoggerT<Ralvizo.Debug>;

namespace Ralvizo
{
    public class BaseGuildController : PageRoot
    {
        /// <summary>
        /// Shared state for every method here and for subclasses. It is set in Show, before
        /// onInitializedBaseController runs, and the action methods below assume it is already
        /// filled.
        /// </summary>
        protected GuildModel guildModel;

        /// <summary>
        /// Hook for subclasses. It runs once guildModel holds the data for the current join status,
        /// on both the passed-in and the fetched path.
        /// </summary>
        protected virtual void onInitializedBaseController() { }

        public override void Show( object[] parameters = null )
        {
            // The parameters are not passed on to the base class; they are only searched here for
            // a GuildModel.
            base.Show( null );

            GuildModel hasGuildModel = null;

            if ( parameters != null )
            {
                // Every entry is checked, so if several GuildModels are passed, the last one wins.
                foreach ( object obj in parameters )
                {
                    if ( obj is GuildModel )
                    {
                        hasGuildModel = obj as GuildModel;
                    }
                }
            }

            if ( hasGuildModel != null )
            {
                this.guildModel = hasGuildModel;
                // Even with a ready model, the hook is deferred by one frame, so it never runs
                // inside Show itself, matching the fetch path.
                StartCoroutine( initialized() );
            }
            else
            {
                StartCoroutine( initialize() );
            }
        }

        private IEnumerator initialized()
        {
            yield return null;

            this.onInitializedBaseController();
        }

        private IEnumerator initialize()
        {
            bool done = false;


            GuildCode.JoinStatus joinStatus = GuildCode.JoinStatus.NotJoined;

            // One flag is reused for both waits. It is reset here and again before the switch, so
            // a reply from the first step cannot end the second wait early.
            done = false;
            GuildService.GetGuildJoinStatus( ( res ) =>
            {
                joinStatus = res.guildJoinStatus;

                done = true;
            } );

            while ( !done )
            {
                yield return null;
            }

            // The model starts from the join status alone; the branch below fills in the lists
            // that status needs.
            this.guildModel = new GuildModel( joinStatus );

            done = false;
            // Each branch gets the same completion lambda. The coroutine resumes only after the
            // chosen loader has cached its icons and written to the model.
            switch ( guildModel.MyJoinStatus )
            {
                case GuildCode.JoinStatus.NotJoined:
                    StartCoroutine( getDataWhenNotJoined( this.guildModel, () =>
                    {
                        done = true;
                    } ) );
                    break;
                case GuildCode.JoinStatus.JoinRequested:
                    StartCoroutine( getDataWhenJoinRequested( this.guildModel, () =>
                    {
                        done = true;
                    } ) );
                    break;
                case GuildCode.JoinStatus.Joined:
                    StartCoroutine( getDataWhenJoined( this.guildModel, () =>
                    {
                        done = true;
                    } ) );
                    break;
            }

            while ( !done )
            {
                yield return null;
            }

            this.onInitializedBaseController();
        }

        private IEnumerator getDataWhenNotJoined( GuildModel guildModel, Action callback )
        {
            GuildGetRecommendGuildDataListRes recommendGuildDataListRes = null;

            // Counter of outstanding server calls. Each reply lambda decrements it, and the loop
            // below yields frames until it reaches 0.
            int apiCount = 1;

            GuildService.GetRecommendGuildDataList( ( res ) =>
            {
                recommendGuildDataListRes = res;

                --apiCount;
            } );

            while ( apiCount > 0 )
            {
                yield return null;
            }


            List<UserUnitDataRecord> userUnitDataList = new List<UserUnitDataRecord>();
            foreach ( GuildUserInfo guildUserInfo in recommendGuildDataListRes.guildUserInfoList )
            {
                userUnitDataList.Add( guildUserInfo.userUnitData );
            }
            // Icons are cached before SetRecommendGuildDataList, so views reading the model find
            // the sprites already loaded.
            yield return StartCoroutine( this.addUnitIconDataDic( userUnitDataList ) );

            List<ColosseumUserDataRecord> colosseumUserDataList = new List<ColosseumUserDataRecord>();
            foreach ( GuildUserInfo guildUserInfo in recommendGuildDataListRes.guildUserInfoList )
            {
                colosseumUserDataList.Add( guildUserInfo.colosseumUserData );
            }
            yield return StartCoroutine( this.loadColosseumIcon( colosseumUserDataList ) );


            guildModel.SetRecommendGuildDataList( recommendGuildDataListRes.guildInfoList, recommendGuildDataListRes.guildUserInfoList );


            callback();
        }

        private IEnumerator getDataWhenJoinRequested( GuildModel guildModel, Action callback )
        {
            GuildGetRecommendGuildDataListRes recommendGuildDataListRes = null;
            GuildGetProgressJoinRequestDataListRes progressJoinRequestDataListRes = null;

            // Both requests are sent at once. With a counter of 2, the wait ends only after both
            // replies have decremented it, whichever arrives first.
            int apiCount = 2;

            GuildService.GetRecommendGuildDataList( ( res ) =>
            {
                recommendGuildDataListRes = res;

                --apiCount;
            } );

            GuildService.GetProgressJoinRequestDataList( ( res ) =>
            {
                progressJoinRequestDataListRes = res;

                --apiCount;
            } );

            while ( apiCount > 0 )
            {
                yield return null;
            }


            // The users from both replies go into one list. A unit id shared by both is loaded
            // once, because the cache check finds it on its second occurrence.
            List<UserUnitDataRecord> userUnitDataList = new List<UserUnitDataRecord>();
            foreach ( GuildUserInfo guildUserInfo in recommendGuildDataListRes.guildUserInfoList )
            {
                userUnitDataList.Add( guildUserInfo.userUnitData );
            }
            foreach ( GuildUserInfo guildUserInfo in progressJoinRequestDataListRes.guildUserInfoList )
            {
                userUnitDataList.Add( guildUserInfo.userUnitData );
            }
            yield return StartCoroutine( this.addUnitIconDataDic( userUnitDataList ) );

            List<ColosseumUserDataRecord> colosseumUserDataList = new List<ColosseumUserDataRecord>();
            foreach ( GuildUserInfo guildUserInfo in recommendGuildDataListRes.guildUserInfoList )
            {
                colosseumUserDataList.Add( guildUserInfo.colosseumUserData );
            }
            foreach ( GuildUserInfo guildUserInfo in progressJoinRequestDataListRes.guildUserInfoList )
            {
                colosseumUserDataList.Add( guildUserInfo.colosseumUserData );
            }
            yield return StartCoroutine( this.loadColosseumIcon( colosseumUserDataList ) );


            // The join status from the pending-request reply replaces the one the model was built
            // with.
            guildModel.SetJoinStatus( progressJoinRequestDataListRes.guildJoinStatus );
            guildModel.SetRecommendGuildDataList( recommendGuildDataListRes.guildInfoList, recommendGuildDataListRes.guildUserInfoList );
            guildModel.SetProgressJoinRequestDataList( progressJoinRequestDataListRes.guildInfoList, progressJoinRequestDataListRes.guildUserInfoList );


            callback();
        }

        private IEnumerator getDataWhenJoined( GuildModel guildModel, Action callback )
        {
            int guildDataId = 0;
            GuildGetMyGuildDataRes myGuildDataRes = null;
            GuildGetGuildReceivedRequestDataListRes receivedRequestDataListRes = null;

            // Unlike the other branches, these calls run one after the other. The received-request
            // call needs the guildDataId that only the first reply provides.
            int count = 1;

            GuildService.GetMyGuildData( ( res ) =>
            {
                // The guild id is copied out in the callback so the second request can use it once
                // the wait below ends.
                guildDataId = res.guildInfo.guildData.guildDataId;
                myGuildDataRes = res;

                --count;
            } );

            while ( count > 0 )
            {
                yield return null;
            }


            // The counter is set back to 1 before the second request; it was 0 after the first
            // wait.
            count = 1;

            GuildService.GetGuildReceivedJoinRequestDataList( guildDataId, ( res ) =>
            {
                receivedRequestDataListRes = res;

                --count;
            } );

            while ( count > 0 )
            {
                yield return null;
            }


            List<UserUnitDataRecord> userUnitDataList = new List<UserUnitDataRecord>();
            foreach ( GuildUserInfo guildUserInfo in myGuildDataRes.guildUserInfoList )
            {
                userUnitDataList.Add( guildUserInfo.userUnitData );
            }
            // Join-request entries carry their own userUnitData and colosseumUserData, so
            // applicants' icons are cached along with members'.
            foreach ( GuildJoinRequestUserInfo guildJoinRequestUserInfo in receivedRequestDataListRes.guildJoinRequestUserInfoList )
            {
                userUnitDataList.Add( guildJoinRequestUserInfo.userUnitData );
            }
            yield return StartCoroutine( this.addUnitIconDataDic( userUnitDataList ) );

            List<ColosseumUserDataRecord> colosseumUserDataList = new List<ColosseumUserDataRecord>();
            foreach ( GuildUserInfo guildUserInfo in myGuildDataRes.guildUserInfoList )
            {
                colosseumUserDataList.Add( guildUserInfo.colosseumUserData );
            }
            foreach ( GuildJoinRequestUserInfo guildJoinRequestUserInfo in receivedRequestDataListRes.guildJoinRequestUserInfoList )
            {
                colosseumUserDataList.Add( guildJoinRequestUserInfo.colosseumUserData );
            }
            yield return StartCoroutine( this.loadColosseumIcon( colosseumUserDataList ) );


            guildModel.SetMyGuildData( myGuildDataRes.guildInfo, myGuildDataRes.guildUserInfoList );
            guildModel.SetReceivedJoinRequestDataList( receivedRequestDataListRes.guildJoinRequestUserInfoList );


            callback();
        }

        /// <summary>
        /// Caches the icon once per unit master id in UnitIconLoader, where the guild views read
        /// it. Icons already in the cache are not loaded again.
        /// </summary>
        private IEnumerator addUnitIconDataDic( List<UserUnitDataRecord> userUnitDataList )
        {
            foreach ( UserUnitDataRecord userUnitData in userUnitDataList )
            {
                if ( UnitIconLoader.Instance.GetUnitSprite( userUnitData.unitMstId ) == null )
                {
                    // Loads run one at a time. Each finishes before the next entry is checked, so
                    // an id repeated later in the list hits the cache.
                    yield return StartCoroutine( UnitIconLoader.Instance.LoadUnitSpriteFromServer( userUnitData.unitMstId ) );
                }
            }
        }
        /// <summary>
        /// Null entries are skipped. Class icons already in the ColosseumIconLoader cache are not
        /// loaded again.
        /// </summary>
        private IEnumerator loadColosseumIcon( List<ColosseumUserDataRecord> colosseumUserDataList )
        {
            foreach ( ColosseumUserDataRecord colosseumUserData in colosseumUserDataList )
            {
                if ( colosseumUserData != null )
                {
                    var cache = ColosseumIconLoader.Instance.GetColosseumClassSprite( colosseumUserData.colosseumClassMstId );

                    if ( cache == null )
                    {
                        yield return StartCoroutine( ColosseumIconLoader.Instance.LoadColosseumClassSpriteFromServer( colosseumUserData.colosseumClassMstId ) );
                    }
                }
            }
        }


        public void CreateGuildData( string guildName, string guildDescription, GuildCode.ApprovalType guildApprovalType, Action callback, Action<AppResErrorContainer> errorCallback = null )
        {
            StartCoroutine( createGuildData( guildName, guildDescription, guildApprovalType, callback, errorCallback ) );
        }

        private IEnumerator createGuildData( string guildName, string guildDescription, GuildCode.ApprovalType guildApprovalType, Action callback, Action<AppResErrorContainer> errorCallback = null )
        {
            // Two steps share this counter. The guild data refresh takes it from 2 to 1, which
            // ends the first wait. The chat room creation takes it from 1 to 0, which ends the
            // second.
            int apiCount = 2;

            Action<GuildCreateGuildDataRes> onSuccess = ( res ) =>
            {
                guildModel.SetJoinStatus( res.guildJoinStatus );

                // Creation success alone does not end the first wait. The counter drops only after
                // updateMyGuildData has filled MyGuildData, which the room creation below reads.
                updateMyGuildData( () =>
                {
                    --apiCount;
                } );
            };

            GuildService.CreateGuildData( guildName, guildDescription, guildApprovalType, onSuccess, errorCallback );

            while ( apiCount > 1 )
            {
                yield return null;
            }

            // The new room is created with the current user as its only listed member.
            ChatUser chatUser = new ChatUser() { userId = AppUtilty.UserId };

            List<ChatUser> chatUsers = new List<ChatUser>() { chatUser };

            // The room gets the guild's name and id, and the room type constant is cast to the
            // chat category enum by its underlying value. The returned room becomes the current
            // chat room.
            InGameChat.Instance.CreateRoom(
                guildModel.MyGuildData.GuildName,
                guildModel.MyGuildData.GuildDataId,
                (EnumChatCategory)Constants.ROOM_TYPE.GUILD,
                chatUsers,
                ( roomdata ) =>
                {
                    InGameChat.Instance.CurrentRoom = roomdata;
                    --apiCount;
                }
            );

            while ( apiCount > 0 )
            {
                yield return null;
            }


            // The caller hears back only after both the guild data refresh and the chat room
            // creation have completed.
            callback();
        }

        public void SearchGuildData( string searchText, Action<GuildInfo[]> callback, Action<AppResErrorContainer> errorCallback = null )
        {
            StartCoroutine( searchGuildData( searchText, callback, errorCallback ) );
        }
        private IEnumerator searchGuildData( string searchText, Action<GuildInfo[]> callback, Action<AppResErrorContainer> errorCallback = null )
        {
            GuildSearchGuildDataRes guildSearchGuildDataRes = null;

            // The counter drops only in the success lambda; an error reply goes to errorCallback
            // instead.
            int count = 1;

            Action<GuildSearchGuildDataRes> onSuccess = ( res ) =>
            {
                guildSearchGuildDataRes = res;

                --count;
            };

            GuildService.SearchGuildData( searchText, onSuccess, errorCallback );

            while ( count > 0 )
            {
                yield return null;
            }


            List<UserUnitDataRecord> userUnitDataList = new List<UserUnitDataRecord>();
            foreach ( GuildUserInfo guildUserInfo in guildSearchGuildDataRes.guildUserInfoList )
            {
                userUnitDataList.Add( guildUserInfo.userUnitData );
            }
            yield return StartCoroutine( this.addUnitIconDataDic( userUnitDataList ) );

            List<ColosseumUserDataRecord> colosseumUserDataList = new List<ColosseumUserDataRecord>();
            foreach ( GuildUserInfo guildUserInfo in guildSearchGuildDataRes.guildUserInfoList )
            {
                colosseumUserDataList.Add( guildUserInfo.colosseumUserData );
            }
            yield return StartCoroutine( this.loadColosseumIcon( colosseumUserDataList ) );


            // The search results go into the model after their icons are cached, and the same
            // guild list is then handed to the caller.
            guildModel.SetSearchGuildDataList( guildSearchGuildDataRes.guildInfoList, guildSearchGuildDataRes.guildUserInfoList );


            callback( guildSearchGuildDataRes.guildInfoList );
        }

        public void JoinGuild( GuildDataEntity guildData, Action callback, Action<AppResErrorContainer> errorCallback = null )
        {
            // Success runs a chain: status from the reply, then a guild data refresh, then chat
            // room registration, then the caller's callback. RegisterRoom receives that callback.
            Action<GuildJoinGuildRes> onSuccess = ( res ) =>
            {
                guildModel.SetJoinStatus( res.guildJoinStatus );

                Action act = () =>
                {
                    ChatRoomDataRecord tempChatRoomDataRecord = new ChatRoomDataRecord();
                    tempChatRoomDataRecord.chatRoomDataId = 0;
                    // The guild id comes from MyGuildData, which is only current because this runs
                    // after updateMyGuildData completes.
                    tempChatRoomDataRecord.guildDataId = guildModel.MyGuildData.GuildDataId;
                    tempChatRoomDataRecord.roomType = 1;
                    InGameChat.Instance.RegisterRoom( tempChatRoomDataRecord, callback );
                };

                updateMyGuildData( act );
            };

            GuildService.JoinGuild(  guildData.GuildDataId, onSuccess, errorCallback );
        }

        /// <summary>
        /// After the status changes, the pending-request list is reloaded. That reload sets the
        /// join status again from its own reply before the callback runs.
        /// </summary>
        public void SendGuildJoinRequest( GuildDataEntity guildData, Action callback, Action<AppResErrorContainer> errorCallback = null )
        {
            Action<GuildSendGuildJoinRequestRes> onSuccess = ( res ) =>
            {
                guildModel.SetJoinStatus( res.guildJoinStatus );

                updateProgressJoinRequestDataList( callback );
            };

            GuildService.SendGuildJoinRequest( guildData.GuildDataId, onSuccess, errorCallback );
        }

        public void CancelGuildJoinRequest( GuildDataEntity guildData, Action callback, Action<AppResErrorContainer> errorCallback = null )
        {
            Action<GuildCancelGuildJoinRequestRes> onSuccess = ( res ) =>
            {
                guildModel.SetJoinStatus( res.guildJoinStatus );

                updateProgressJoinRequestDataList( callback );
            };

            GuildService.CancelGuildJoinRequest( guildData.GuildDataId, onSuccess, errorCallback );
        }

        public void ResignGuild( Action callback, Action<AppResErrorContainer> errorCallback = null )
        {
            Action<GuildResignGuildRes> onSuccess = ( res ) =>
            {
                guildModel.SetJoinStatus( res.guildJoinStatus );

                // With no current chat room, the callback runs right away; otherwise
                // UnregisterRoom receives it.
                if ( InGameChat.Instance.CurrentRoom != null )
                {
                    UnityLoggerT.Log( "ResignGuild InGameChat.Instance.CurrentRoom.chatRoomDataId: " + InGameChat.Instance.CurrentRoom.chatRoomDataId );
                    UnityLoggerT.Log( "MemberNum: " + guildModel.MyGuildData.MemberNum );

                    // MemberNum comes from the model as it was before the resignation, since the
                    // guild data is not refreshed here. With MemberNum 1, the else branch runs and
                    // also deletes all chat messages.
                    if ( guildModel.MyGuildData.MemberNum > 1 )
                    {
                        InGameChat.Instance.UnregisterRoom(
                            InGameChat.Instance.CurrentRoom.chatRoomDataId,
                            callback
                        );
                    }
                    else
                    {
                        InGameChat.Instance.UnregisterRoom(
                            InGameChat.Instance.CurrentRoom.chatRoomDataId,
                            callback
                        );

                        InGameChat.Instance.DeleteAllMessages();
                    }
                }
                else
                {
                    callback();
                }
            };

            GuildService.ResignGuild( onSuccess, errorCallback );
        }

        public void UpdateGuildData( string guildName, string guildDescription, GuildCode.ApprovalType guildApprovalType, Action callback, Action<AppResErrorContainer> errorCallback = null )
        {
            // Settings changes follow the same pattern as role changes: the status is taken from
            // the reply, then MyGuildData is reloaded before the callback.
            Action<GuildUpdateGuildDataRes> onSuccess = ( res ) =>
            {
                guildModel.SetJoinStatus( res.guildJoinStatus );

                updateMyGuildData( callback );
            };

            GuildService.UpdateGuildData( guildName, guildDescription, guildApprovalType, onSuccess, errorCallback );
        }

        public void AcceptGuildJoinRequest( GuildJoinRequestUserDataEntity userDataEntity, Action callback, Action<AppResErrorContainer> errorCallback = null )
        {
            Action<GuildAcceptGuildJoinRequestRes> onSuccess = ( res ) =>
            {
                guildModel.SetJoinStatus( res.guildJoinStatus );

                // The callback waits only on the two refreshes started here. AcceptRoom runs
                // alongside them with an empty completion, so the caller is not kept waiting on
                // the chat side.
                this.StartCoroutine( updateMyGuildDataAndGuildReceivedJoinRequestDataList( callback, errorCallback ) );

                Action act = () =>
                {
                };

                InGameChat.Instance.AcceptRoom(
                    userDataEntity.UserId,
                    guildModel.MyGuildData.GuildDataId,
                    act
                );
            };

            GuildService.AcceptGuildJoinRequest( userDataEntity.GuildJoinRequestDataId, onSuccess, errorCallback );
        }
        private IEnumerator updateMyGuildDataAndGuildReceivedJoinRequestDataList( Action callback, Action<AppResErrorContainer> errorCallback = null )
        {
            // Both refreshes start at once. Each decrements the counter, and the callback fires
            // only when both have replied. The errorCallback is passed to both.
            int count = 2;

            this.updateMyGuildData( () =>
            {
                --count;
            }, errorCallback );

            this.updateGuildReceivedJoinRequestDataList( () =>
            {
                --count;
            }, errorCallback );

            while ( count > 0 )
            {
                yield return null;
            }


            callback();
        }

        public void RejectGuildJoinRequest( GuildJoinRequestUserDataEntity userDataEntity, Action callback, Action<AppResErrorContainer> errorCallback = null )
        {
            Action<GuildRejectGuildJoinRequestRes> onSuccess = ( res ) =>
            {
                guildModel.SetJoinStatus( res.guildJoinStatus );

                // Only the received-request list is reloaded here; the member list is not touched.
                updateGuildReceivedJoinRequestDataList( callback );
            };

            GuildService.RejectGuildJoinRequest( userDataEntity.GuildJoinRequestDataId, onSuccess, errorCallback );
        }
        
        public void BanGuildMember( GuildUserDataEntity banUserData, Action callback, Action<AppResErrorContainer> errorCallback = null )
        {
            Action<GuildBanGuildMemberRes> onSuccess = ( res ) =>
            {
                guildModel.SetJoinStatus( res.guildJoinStatus );

                // The callback follows the guild data refresh alone. Removing the user from the
                // chat room runs separately, with an empty completion.
                updateMyGuildData( callback );

                Action act = () =>
                {
                };

                InGameChat.Instance.RemoveUserFromRoom( banUserData.UserId, act );
            };

            GuildService.BanGuildMember( banUserData.UserId, onSuccess, errorCallback );
        }

        public void DelegateRoleMaster( GuildUserDataEntity targetUserData, Action callback, Action<AppResErrorContainer> errorCallback = null )
        {
            // Role changes only reload MyGuildData, which is where member roles are read from.
            Action<GuildDelegateRoleMasterRes> onSuccess = ( res ) =>
            {
                guildModel.SetJoinStatus( res.guildJoinStatus );

                updateMyGuildData( callback );
            };

            GuildService.DelegateRoleMaster( targetUserData.UserId, onSuccess, errorCallback );
        }

        public void AppointRoleSubMaster( GuildUserDataEntity targetUserData, Action callback, Action<AppResErrorContainer> errorCallback = null )
        {
            Action<GuildAppointRoleSubMasterRes> onSuccess = ( res ) =>
            {
                guildModel.SetJoinStatus( res.guildJoinStatus );

                updateMyGuildData( callback );
            };

            GuildService.AppointRoleSubMaster( targetUserData.UserId, onSuccess, errorCallback );
        }

        public void DismissalRoleSubMaster( GuildUserDataEntity targetUserData, Action callback, Action<AppResErrorContainer> errorCallback = null )
        {
            Action<GuildDismissalRoleSubMasterRes> onSuccess = ( res ) =>
            {
                guildModel.SetJoinStatus( res.guildJoinStatus );

                updateMyGuildData( callback );
            };

            GuildService.DismissalRoleSubMaster( targetUserData.UserId, onSuccess, errorCallback );
        }


        /// <summary>
        /// Refreshes only the join status in the model, without reloading any lists.
        /// </summary>
        private void updateGuildJoinStatus( Action callback, Action<AppResErrorContainer> errorCallback = null )
        {
            Action<GuildGetGuildJoinStatusRes> onSuccess = ( res ) =>
            {
                guildModel.SetJoinStatus( res.guildJoinStatus );

                callback();
            };

            GuildService.GetGuildJoinStatus( onSuccess, errorCallback );
        }

        private void updateMyGuildData( Action callback, Action<AppResErrorContainer> errorCallback = null )
        {
            Action<GuildGetMyGuildDataRes> onSuccess = ( res ) =>
            {
                guildModel.SetMyGuildData( res.guildInfo, res.guildUserInfoList );

                callback();
            };

            GuildService.GetMyGuildData( onSuccess, errorCallback );
        }

        private void updateRecommendGuildDataList( Action callback, Action<AppResErrorContainer> errorCallback = null )
        {
            Action<GuildGetRecommendGuildDataListRes> onSuccess = ( res ) =>
            {
                guildModel.SetRecommendGuildDataList( res.guildInfoList, res.guildUserInfoList );

                callback();
            };

            GuildService.GetRecommendGuildDataList( onSuccess, errorCallback );
        }

        /// <summary>
        /// The reply updates both the join status and the lists of pending requests sent.
        /// </summary>
        private void updateProgressJoinRequestDataList( Action callback, Action<AppResErrorContainer> errorCallback = null )
        {
            Action<GuildGetProgressJoinRequestDataListRes> onSuccess = ( res ) =>
            {
                guildModel.SetJoinStatus( res.guildJoinStatus );

                guildModel.SetProgressJoinRequestDataList( res.guildInfoList, res.guildUserInfoList );

                callback();
            };

            GuildService.GetProgressJoinRequestDataList( onSuccess, errorCallback );
        }

        private void updateGuildReceivedJoinRequestDataList( Action callback, Action<AppResErrorContainer> errorCallback = null )
        {
            Action<GuildGetGuildReceivedRequestDataListRes> onSuccess = ( res ) =>
            {
                guildModel.SetReceivedJoinRequestDataList( res.guildJoinRequestUserInfoList );

                callback();
            };

            // Reads the guild id from MyGuildData when called, so my guild data must already be
            // loaded.
            GuildService.GetGuildReceivedJoinRequestDataList( guildModel.MyGuildData.GuildDataId, onSuccess, errorCallback );
        }

        /// <summary>
        /// Unlike the update methods, this leaves guildModel untouched and hands the user list
        /// straight to the caller.
        /// </summary>
        private void getGuildUserDataList( int guildDataId, Action<GuildUserInfo[]> callback, Action<AppResErrorContainer> errorCallback = null )
        {
            Action<GuildGetGuildUserDataListRes> onSuccess = ( res ) =>
            {
                callback( res.guildUserInfoList );
            };

            GuildService.GetGuildUserDataList( guildDataId, onSuccess, errorCallback );
        }
    }
}
