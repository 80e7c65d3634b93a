/*
 * Wraps server guild records in read-only entities for the UI. GuildDataEntity takes one GuildInfo
 * and the GuildUserInfo array of its members, looks up each member's unit master record in its
 * constructor and builds one GuildUserDataEntity per member. Role lookups, member counts and win
 * totals are worked out again on every property read. GuildJoinRequestUserDataEntity wraps one
 * join-request user the same way and builds its unit icon and colosseum sprite at construction.
 * Most properties read straight through to the stored records.
 */
#define ENABLE_VALBETEC
using System;
using System.Linq;
using System.Collections.Generic;

namespace Ralvizo
{
	/// <summary>
	/// ギルドデータ
	/// </summary>
	public class GuildDataEntity
	{
		//================================================================================
		/// <summary>
		// Public properties
		//================================================================================
		/// <summary>
		/// ギルドID
		/// </summary>
		public int GuildDataId
		{
			get 
			{
				return guildInfo.guildData.guildDataId;
			}
		}

		/// <summary>
		/// ギルド名
		/// </summary>
		public string GuildName
		{
			get 
			{
				return guildInfo.guildData.guildName;
			}
		}

		/// <summary>
		/// ギルドの概要
		/// </summary>
		public string GuildDescription
		{
			get 
			{
				return guildInfo.guildData.guildDescription;
			}
		}

		/// <summary>
		/// ギルドの承認方法
		/// </summary>
		public GuildCode.ApprovalType GuildApprovalType
		{
			get 
			{
				// The stored value is cast straight to the enum, so a number with no matching
				// member passes through unchanged.
				return (GuildCode.ApprovalType)guildInfo.guildData.guildApprovalType;
			}
		}

		/// <summary>
		/// 副ギルドマスター最大人数
		/// </summary>
		public int MaxSubMasterNum
		{
			get 
			{
				return guildInfo.maxSubMasterNum;
			}
		}

		/// <summary>
		/// ギルドの最大人数
		/// </summary>
		public int MaxMember
		{
			get
			{
				return guildInfo.maxMemberNum;
			}
		}

		/// <summary>
		/// ギルドユーザーデータ
		/// </summary>
		/// <value>The guild user data.</value>
		public List<GuildUserDataEntity> GuildUserDataList
		{
			get
			{
				return guildUserDataList;
			}
		}

		/// <summary>
		/// ギルドメンバー人数
		/// </summary>
		public int MemberNum
		{
			get
			{
				// Counts the entities built in the constructor, which is the length of the array
				// passed in.
				return guildUserDataList.Count;
			}
		}

		/// <summary>
		/// 自分以外のギルドユーザー一覧
		/// </summary>
		public List<GuildUserDataEntity> OtherUserDataList
		{
			get
			{
				// Compares each member with the current player's AppUtilty.UserId and returns a
				// new list on every read, so changing the result does not change this entity.
				return guildUserDataList.Where(u => u.UserId != AppUtilty.UserId).ToList();
			}
		}

		/// <summary>
		/// ギルドマスターデータ
		/// </summary>
		public GuildUserDataEntity GuildMasterData
		{
			get
			{
				// Returns the first Master in list order, or null when no member has that role.
				return guildUserDataList.Where(u => u.RoleType == GuildCode.RoleType.Master).FirstOrDefault();
			}
		}

		/// <summary>
		/// 副ギルドマスターデータ
		/// </summary>
		public List<GuildUserDataEntity> GuildSubMasterList
		{
			get
			{
				// Every SubMaster in list order, in a new list; an empty list if there are none.
				return guildUserDataList.Where(u => u.RoleType == GuildCode.RoleType.SubMaster).ToList();
			}
		}

		/// <summary>
		/// ギルド内のメンバーのトータルの勝利数
		/// </summary>
		public int TotalWinCount
		{
			get
			{
				// Sums over the raw infos, not the entities; an empty array gives 0, and an int
				// total beyond int.MaxValue throws OverflowException from Enumerable.Sum.
				return guildUserInfoList.Sum(u => u.battleUserCareerData.freeTotalWinCount);
			}
		}
		//================================================================================
		/// <summary>
		// Fields
		//================================================================================
		private GuildInfo guildInfo;
		/// <summary>
		/// Kept for TotalWinCount; guildUserDataList holds one entity per element, in the same
		/// order.
		/// </summary>
		private GuildUserInfo[] guildUserInfoList;

		/// <summary>
		/// ギルドメンバーのユーザーデータ
		/// </summary>
		private List<GuildUserDataEntity> guildUserDataList = new List<GuildUserDataEntity>();

		//================================================================================
		/// <summary>
		// Constructor
		//================================================================================
		/// <summary>
		/// Initializes a new instance of the <see cref="Ralvizo.GuildDataEntity"/> class.
		/// </summary>
		public GuildDataEntity(GuildInfo guildInfo, GuildUserInfo[] guildUserInfoList)
		{
			this.guildInfo = guildInfo;
			this.guildUserInfoList = guildUserInfoList;

			// One access object serves every member lookup in the loop.
			var unitMstAccess = new UnitMstAccess();
			// ギルドユーザーデータの作成
			foreach (GuildUserInfo info in guildUserInfoList) {
				var unitMst = unitMstAccess.GetDataByUnitMstId(info.userUnitData.unitMstId);

				// this.GuildName reads guildInfo, so guildInfo must be assigned before this loop
				// runs.
				GuildUserDataEntity userData = new GuildUserDataEntity(guildName: this.GuildName, info: info, unitMst: unitMst);
				guildUserDataList.Add(userData);
			}
		}
		public GuildUserDataEntity GetGuildUserData(int userId)
		{
			// The first member with that id, or null if there is none.
			return guildUserDataList.Where(u => u.UserId == userId).FirstOrDefault();
		}
	}

	/// <summary>
	/// ギルド参加申請ユーザーデータ
	/// </summary>
	public class GuildJoinRequestUserDataEntity
	{
		/// <summary>
		/// Built once in the constructor, so later changes to the record are not reflected here.
		/// </summary>
		public UnitIcon.UnitIconData UnitIconData{ get; private set; }
		public UnityEngine.Sprite ColosseumIcon { get; private set; }

		private GuildJoinRequestUserInfo info;
		private UnitMstRecord unitMst;
		//================================================================================
		/// <summary>
		/// Properties
		//================================================================================
		public GuildJoinRequestDataRecord GuildJoinRequestData{get{ return info.guildJoinRequestData; } }
		public UserDataRecord UserData{get{ return info.userData; } }
		public UserUnitDataRecord UserUnitData{get{ return info.userUnitData; } }
		public UnitMstRecord UnitMst{get{ return unitMst; } }
		public ColosseumUserDataRecord ColosseumUserData{get{ return info.colosseumUserData; } }
		public BattleUserCareerDataRecord BattleUserCareerData{get{ return info.battleUserCareerData; } }

		/// <summary>
		/// ギルド参加申請ID
		/// </summary>
		public int GuildJoinRequestDataId{ get { return info.guildJoinRequestData.guildJoinRequestDataId; } }

		/// <summary>
		/// ユーザーID
		/// </summary>
		public int UserId{get{ return info.userData.userId; }}

		/// <summary>
		/// ユーザー名
		/// </summary>
		public string UserName{ get { return info.userData.name; } }

		/// <summary>
		/// ユーザーユニットのマスターID
		/// </summary>
		public int UnitMstId{ get { return info.userUnitData.unitMstId; } }

		/// <summary>
		/// ユーザーランク
		/// </summary>
		public int Rank{get{ return info.userData.rank; } }

		/// <summary>
		/// 最後にログインした時間
		/// </summary>
		public DateTime LastLoginTime { get { return info.userData.lastLoginTime; } }

		/// <summary>
		/// カオティックマッチの勝利回数
		/// </summary>
		public int WinCount { get { return info.battleUserCareerData.freeTotalWinCount; } }

		//================================================================================
		/// <summary>
		/// Constractor
		/// </summary>
		//================================================================================
		public GuildJoinRequestUserDataEntity(GuildJoinRequestUserInfo info, UnitMstRecord unitMst)
		{
			this.info = info;
			this.unitMst = unitMst;
			UnitIconData = GuildModel.GetUnitIconData(info.userUnitData, unitMst);
			ColosseumIcon = ColosseumIconLoader.Instance.GetColosseumClassSprite(info.colosseumUserData.colosseumClassMstId);
			// Logs the join request id as a warning each time an entity is built.
			ValbeTec.StaticUnityLoggerT<Debug>.LogWarning(GuildJoinRequestDataId);
		}
	}
}
