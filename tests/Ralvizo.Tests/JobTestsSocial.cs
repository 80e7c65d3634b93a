using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Ralvizo.Tests
{
    // J12 friends, J13 guild, J14 chat.
    public class JobTestsSocial : JobTest
    {
        static RelationshipDataRecord Relation(int id, int target, string relationship, string name = "u")
        {
            return new RelationshipDataRecord { relationshipDataId = id, userId = target, targetUserId = target, relationship = relationship, name = name, lastLoginTime = new DateTime(2020, 1, id, 0, 0, 0, DateTimeKind.Utc) };
        }

        [Fact]
        public void FriendRequestIsSentUnstoredAndAnAcceptMovesTheStoredRelationToAccept()
        {
            Job(() =>
            {
                Serve("/api/relationship/get_relationship_data", new RelationshipDataSelectRes { relationshipDataList = new[] { Relation(1, 88, "REQUEST"), Relation(2, 89, "REQUEST") } });
                Serve("/api/relationship/set_relationship_data_request", new RelationshipUpdateRes { result = true, relationshipDataList = new[] { Relation(3, 90, "REQUEST") } });
                Serve("/api/relationship/set_relationship_data_accept", new RelationshipUpdateRes { result = true, relationshipDataList = new[] { Relation(1, 88, "ACCEPT") } });
                var access = new FriendDataAccess();

                RelationshipDataSelectRes list = null;
                FriendService.GetRelationshipData(res => list = res, null);
                Wait(() => list != null);
                Assert.Equal(2, access.GetRelationshipDataCount("REQUEST"));

                RelationshipUpdateRes requested = null;
                FriendService.SetRelationshipDataRequest(90, null, res => requested = res);
                Wait(() => requested != null);
                Assert.Equal(90, Request("/api/relationship/set_relationship_data_request").PayloadAs<RelationshipUpdateReq>().targetUserId);
                Assert.Null(access.GetRelationshipDataByUserId(90));

                RelationshipUpdateRes accepted = null;
                FriendService.SetRelationshipDataAccept(new RelationshipUpdateReq { targetUserId = 88 }, res => accepted = res, null);
                Wait(() => accepted != null);
                Assert.Equal(88, Request("/api/relationship/set_relationship_data_accept").PayloadAs<RelationshipUpdateReq>().targetUserId);
                Assert.Equal(1, access.GetRelationshipDataCount("REQUEST"));
                Assert.Equal(new[] { 88 }, access.GetFriendDataListSortPager("ACCEPT", 0, 10).Select(r => r.targetUserId));
            });
        }

        [Fact]
        public void FriendSearchSendsTheNameAndItsRowsReachTheCaller()
        {
            Job(() =>
            {
                // SearchUserDataRecord has no primary key, so its constructor throws: the rows decode only
                // when the packer makes them without running it; the server sends them as plain maps.
                var login = new DateTime(2024, 5, 1, 3, 34, 56, DateTimeKind.Utc);
                Serve("/api/relationship/search_user_data", new { searchUserDataList = new object[] { new { userId = 88, name = "Alice", relationship = "NO_STATUS", lastLoginTime = login }, new { userId = 89, name = "Alfred", relationship = "REQUEST", lastLoginTime = login } } });
                SearchUserDataSelectRes found = null;
                FriendService.SearchUserData(new SearchUserDataSelectReq { searchUserName = "Al" }, res => found = res, null);
                Wait(() => found != null);
                Assert.Equal("Al", Request("/api/relationship/search_user_data").PayloadAs<SearchUserDataSelectReq>().searchUserName);
                Assert.Equal(new[] { (88, "Alice", "NO_STATUS"), (89, "Alfred", "REQUEST") }, found.searchUserDataList.Select(r => (r.userId, r.name, r.relationship)));
                // Server times are device times: the same instant, in local time.
                Assert.Equal((login, DateTimeKind.Local), (found.searchUserDataList[0].lastLoginTime.ToUniversalTime(), found.searchUserDataList[0].lastLoginTime.Kind));
            });
        }

        [Fact]
        public void GuildCreateSendsTheApprovalTypeAndMyGuildStoresItsMembers()
        {
            Job(() =>
            {
                Serve("/api/guild/create_guild_data", new GuildCreateGuildDataRes { guildDataId = 5, guildJoinStatus = GuildCode.JoinStatus.Joined });
                Serve("/api/guild/get_my_guild_data", new GuildGetMyGuildDataRes
                {
                    guildInfo = new GuildInfo { maxMemberNum = 30, guildData = new GuildDataRecord { guildDataId = 5, guildName = "Hawks" } },
                    guildUserInfoList = new[] { new GuildUserInfo { guildUserData = new GuildUserDataRecord { userId = UserId, guildDataId = 5, guildRoleType = (int)GuildCode.RoleType.Master } } },
                });
                GuildCreateGuildDataRes created = null;
                GuildService.CreateGuildData("Hawks", "fly", GuildCode.ApprovalType.Approval, res => created = res);
                Wait(() => created != null);
                var sent = Request("/api/guild/create_guild_data").PayloadAs<GuildCreateGuildDataReq>();
                Assert.Equal(new object[] { "Hawks", "fly", 1 }, new object[] { sent.guildName, sent.guildDescription, sent.guildApprovalType });
                Assert.Equal(GuildCode.JoinStatus.Joined, created.guildJoinStatus);

                GuildGetMyGuildDataRes mine = null;
                GuildService.GetMyGuildData(res => mine = res);
                Wait(() => mine != null);
                Assert.Equal("Hawks", mine.guildInfo.guildData.guildName);
                var member = AppUtilty.GetData<GuildUserDataRecord>(this, w => w.guildDataId == 5).Single();
                Assert.Equal(UserId, member.userId);
                Assert.Equal((int)GuildCode.RoleType.Master, member.guildRoleType);
            });
        }

        [Fact]
        public void ChatSendsRoomMessagesAndFallsBackToUserDataForAUserWithoutRelation()
        {
            Job(() =>
            {
                Serve("/api/chat/send_room_message", new SendRoomMessageRes { messages = new[] { new ChatMessageDataRecord { chatMessageDataId = 1, chatRoomDataId = 4, messageData = "hi" } } });
                Serve("/api/relationship/get_relationship_data", new RelationshipDataSelectRes { relationshipDataList = new[] { Relation(1, 88, "ACCEPT", "Alice"), Relation(2, 89, "ACCEPT", "Bob"), Relation(3, 90, "BLOCK", "Alfred") } });
                Serve("/api/user_data/get_user_data", new UserDataRes { userDataRecord = new UserDataRecord { userId = 91, name = "Carol", rank = 12 } });

                ChatMessageDataRecord[] sent = null;
                RunRoutine(ChatService.SendRoomMessageRoutine(4, "hi", m => sent = m));
                var req = Request("/api/chat/send_room_message").PayloadAs<SendRoomMessageReq>();
                Assert.Equal(4, req.chatMessageDataRecord.chatRoomDataId);
                Assert.Equal("hi", req.chatMessageDataRecord.messageData);
                Assert.Equal(1, sent.Single().chatMessageDataId);

                List<ChatUser> found = null;
                RunRoutine(ChatService.LoadRelationRoutine("Al", users => found = users));
                Assert.Equal(new[] { "Alice" }, found.Select(u => u.name));

                RelationshipDataRecord friend = null, stranger = null;
                RunRoutine(ChatService.GetChatUserDetailRoutine(89, r => friend = r));
                RunRoutine(ChatService.GetChatUserDetailRoutine(91, r => stranger = r));
                Assert.Equal("ACCEPT", friend.relationship);
                Assert.Equal(91, Request("/api/user_data/get_user_data").PayloadAs<UserDataReq>().userId);
                Assert.Equal(new object[] { "Carol", 12, "NO_STATUS" }, new object[] { stranger.name, stranger.rank, stranger.relationship });
                Assert.Null(new FriendDataAccess().GetRelationshipDataByUserId(91));
            });
        }
    }
}
