/*
 * Holds guild state for the current player: join status, the player's own guild, join requests
 * that guild has received, guilds the player has applied to, recommended guilds and search
 * results. Each list setter clears its list and rebuilds it, splitting the flat member array by
 * guildDataId into one GuildDataEntity per guild. Getters return the same List instances every
 * time, so a reference taken earlier sees the contents of later Set calls. The static
 * GetUnitIconData builds icon data for both member and join-request entities.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace Ralvizo
{
	/// <summary>
	/// ギルドモデル
	/// </summary>
	public class GuildModel
	{
		/// <summary>
		/// Level comes from the player's own unit; the level cap and the rarity values come from
		/// the master record; the sprite is looked up by unitMstId. Both records must be non-null.
		/// </summary>
		public static UnitIcon.UnitIconData GetUnitIconData(UserUnitDataRecord userUnitData, UnitMstRecord unitMst)
		{
			var unitData = new UnitIcon.UnitIconData();
			unitData.iLv 			= userUnitData.unitLevel;
			unitData.iLvMax 		= unitMst.maxLevel;
			unitData.iStar 			= unitMst.rarity;
			unitData.iStarMax 		= unitMst.maxRarity;
			unitData.iElement 		= unitMst.element;
			unitData.spriteUnit 	= UnitIconLoader.Instance.GetUnitSprite(userUnitData.unitMstId);

			return unitData;
		}
		public GuildModel(GuildCode.JoinStatus status)
		{
			myJoinStatus = status;
		}
		private GuildCode.JoinStatus myJoinStatus = GuildCode.JoinStatus.NotJoined;
		public GuildCode.JoinStatus MyJoinStatus{
			get{ return myJoinStatus; }
		}
		/// <summary>
		/// SetMyGuildData must have run first. A player not found among the members is reported as
		/// Member.
		/// </summary>
		public GuildCode.RoleType MyRole{ get {
				var guildUserData = myGuildData.GuildUserDataList.Where(e => e.UserId == AppUtilty.UserId).FirstOrDefault();
					return (guildUserData == null) ? GuildCode.RoleType.Member : guildUserData.RoleType;
			}
		}
		public GuildCode.ApprovalType MyGuildApproval{
			// Needs SetMyGuildData to have run first, as MyRole does.
			get{ return myGuildData.GuildApprovalType; }
		}
		/// <summary>
		/// 自分のギルドデータ
		/// </summary>
		GuildDataEntity myGuildData;
		public GuildDataEntity MyGuildData {
			get { return this.myGuildData; }
		}

		/// <summary>
		/// 参加申請リストが存在するか
		/// </summary>
		/// <value><c>true</c> if exists join request; otherwise, <c>false</c>.</value>
		public bool ExistsReceivedJoinRequestDatad {
			get { return receivedJoinRequestDataList.Count > 0; }
		}

		/// <summary>
		/// 申請のあったユーザーリスト
		/// </summary>
		private List<GuildJoinRequestUserDataEntity> receivedJoinRequestDataList = new List<GuildJoinRequestUserDataEntity>();

		/// <summary>
		/// 申請のあったユーザーリストを取得
		/// </summary>
		public List<GuildJoinRequestUserDataEntity> ReceivedJoinRequestDataList {
			get { return receivedJoinRequestDataList; }
		}

		/// <summary>
		/// 申請中のギルドが存在するか
		/// </summary>
		/// <value><c>true</c> if exists requested guild; otherwise, <c>false</c>.</value>
		public bool ExistsJoinRequestDatad {
			get { return requestedGuildDataList.Count > 0; }
		}

		/// <summary>
		/// Gets the requested guild data.
		/// </summary>
		/// <value>The requested guild data.</value>
		public GuildDataEntity RequestedGuildData {
			// Callers should check ExistsJoinRequestDatad first, because an empty list throws
			// ArgumentOutOfRangeException here.
			get { return requestedGuildDataList [0]; }
		}

		/// <summary>
		/// 申請中のギルドリスト
		/// </summary>
		private List<GuildDataEntity> requestedGuildDataList = new List<GuildDataEntity>();

		/// <summary>
		/// 申請中のギルドリストを取得
		/// </summary>
		/// <value>The requested guild data list.</value>
		public List<GuildDataEntity> RequestedGuildDataList {
			get { return requestedGuildDataList; }
		}

		/// <summary>
		/// おすすめのギルドが存在するか
		/// ギルド一覧のリクエストをし直さないと、他のギルドで申請中の状態の場合に検索しに行けなくなるので、
		/// リトライが必要となる処理のためにリストを作成
		/// </summary>
		/// <value><c>true</c> if exists recommended guild; otherwise, <c>false</c>.</value>
		public bool ExistsRecommendGuild {
			get { return recommendGuildDataList.Count > 0; }
		}

		/// <summary>
		/// おすすめのギルドデータリスト
		/// </summary>
		private List<GuildDataEntity> recommendGuildDataList = new List<GuildDataEntity>();

		/// <summary>
		/// おすすめのギルドリストを取得
		/// </summary>
		public List<GuildDataEntity> RecommendGuildDataList {
			get { return recommendGuildDataList; }
		}

		/// <summary>
		/// ギルド検索したギルドが存在するか
		/// ギルド一覧のリクエストをし直さないと、他のギルドで申請中の状態の場合に検索しに行けなくなるので、
		/// リトライが必要となる処理のためにリストを作成
		/// </summary>
		/// <value><c>true</c> if exists searched guild; otherwise, <c>false</c>.</value>
		public bool ExistsSearchGuildDataList {
			get { return searchGuildDataList.Count > 0; }
		}

		/// <summary>
		/// ギルド検索したギルドデータリスト
		/// </summary>
		private List<GuildDataEntity> searchGuildDataList = new List<GuildDataEntity>();

		/// <summary>
		/// ギルド検索したギルドリストを取得
		/// </summary>
		public List<GuildDataEntity> SearchGuildDataList {
			get { return searchGuildDataList; }
		}

		public void SetJoinStatus(GuildCode.JoinStatus guildJoinStatus)
		{
			myJoinStatus = guildJoinStatus;
		}
		public void SetMyGuildData(GuildInfo guildInfoList, GuildUserInfo[] guildUserInfoList)
		{
			// Replaces the whole entity; references to the old MyGuildData keep the old data.
			myGuildData = new GuildDataEntity(guildInfoList, guildUserInfoList);
		}

		public void SetReceivedJoinRequestDataList(GuildJoinRequestUserInfo[] infoList)
		{
			// Clearing first means an empty array leaves the list empty rather than keeping stale
			// requests.
			receivedJoinRequestDataList.Clear();
			var unitMstAccess = new UnitMstAccess();

			foreach (GuildJoinRequestUserInfo info in infoList) {
				var unitMst = unitMstAccess.GetDataByUnitMstId(info.userUnitData.unitMstId);
				GuildJoinRequestUserDataEntity data = new GuildJoinRequestUserDataEntity(info, unitMst);
				receivedJoinRequestDataList.Add(data);
			}

		}

		public void SetProgressJoinRequestDataList(GuildInfo[] guildInfoList, GuildUserInfo[] guildUserInfo )
		{
			requestedGuildDataList.Clear();
			foreach(GuildInfo guildInfo in guildInfoList){
				// Example: guilds 5 and 7 with members whose guild ids are 5, 7 and 5 give guild 5
				// two members and guild 7 one; a member whose id matches no guild is dropped. The
				// member array is scanned once for each guild.
				var guildUserData = guildUserInfo.Where(i => i.guildUserData.guildDataId == guildInfo.guildData.guildDataId).ToArray();
				var guildDataEntity  = new GuildDataEntity(guildInfo, guildUserData);
				requestedGuildDataList.Add(guildDataEntity);
			}
		}

		public void SetRecommendGuildDataList(GuildInfo[] guildInfoList, GuildUserInfo[] guildUserInfo)
		{
			recommendGuildDataList.Clear();
			foreach(GuildInfo guildInfo in guildInfoList){

				// Same per-guild split as for requested guilds.
				var guildUserData = guildUserInfo.Where(i => i.guildUserData.guildDataId == guildInfo.guildData.guildDataId).ToArray();
				var guildDataEntity = new GuildDataEntity(guildInfo, guildUserData);
				recommendGuildDataList.Add(guildDataEntity);
			}
		}

		public void SetSearchGuildDataList(GuildInfo[] guildInfoList, GuildUserInfo[] guildUserInfo)
		{
			searchGuildDataList.Clear();
			foreach(GuildInfo guildInfo in guildInfoList){
				
				// Same per-guild split as for requested guilds.
				var guildUserData = guildUserInfo.Where(i => i.guildUserData.guildDataId == guildInfo.guildData.guildDataId).ToArray();
				var guildDataEntity = new GuildDataEntity(guildInfo, guildUserData);
				searchGuildDataList.Add(guildDataEntity);
			}
		}
	}
}
