/*
 * Wraps one guild member's server record together with the unit master record and guild name it
 * was built with. Most properties read straight through to the stored GuildUserInfo, so they
 * follow changes to that record. The unit icon data and colosseum class sprite are built once in
 * the constructor and keep the values from that moment.
 */
using System;

namespace Ralvizo
{
	/// <summary>
	/// ギルドユーザーデータ
	/// </summary>
	public class GuildUserDataEntity
	{
		public UnitIcon.UnitIconData UnitIconData{ get; private set; }
		public UnityEngine.Sprite ColosseumIcon { get; private set; }

		//================================================================================
		/// <summary>
		/// Properties
		//================================================================================
		/// <summary>
		/// Gets the data.
		/// </summary>
		/// <value>The data.</value>
		private GuildUserInfo info;
		/// <summary>
		/// This and the next four properties return the stored record's parts as they are.
		/// </summary>
		public GuildUserDataRecord GuildUserData{get{ return info.guildUserData; } }
		public UserDataRecord UserData{get{ return info.userData; } }
		public UserUnitDataRecord UserUnitData{get{ return info.userUnitData; } }
		public ColosseumUserDataRecord ColosseumUserData{get{ return info.colosseumUserData; } }
		public BattleUserCareerDataRecord BattleUserCareerData{get{ return info.battleUserCareerData; } }

		private UnitMstRecord unitMst;
		/// <summary>
		/// The master record passed in, which may differ from the one unitMstId would give if the
		/// caller looked up a different id.
		/// </summary>
		public UnitMstRecord UnitMst{get{ return unitMst; } }

		/// <summary>
		/// ギルド名
		/// </summary>
		public string GuildName{ get; private set; }

		/// <summary>
		/// ユーザーID
		/// </summary>
		public int UserId{get{ return info.userData.userId; }}

		/// <summary>
		/// ユーザー名
		/// </summary>
		public string UserName{ get { return info.userData.name; } }

		/// <summary>
		/// ユーザーユニットのID
		/// </summary>
		public Int64 UserUnitDataId{ get { return info.userUnitData.userUnitDataId; } }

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

		/// <summary>
		/// ギルド内でのロール
		/// </summary>
		public GuildCode.RoleType RoleType { get { return (GuildCode.RoleType)info.guildUserData.guildRoleType; } }

		//================================================================================
		/// <summary>
		/// Constractor
		/// </summary>
		//================================================================================
		public GuildUserDataEntity(string guildName, GuildUserInfo info, UnitMstRecord unitMst)
		{
			// The guild name is stored as passed in, not read from the member record.
			GuildName = guildName;
			this.info = info;
			this.unitMst = unitMst;

			// Needs a non-null unitMst, because GetUnitIconData reads its level and rarity fields.
			UnitIconData = GuildModel.GetUnitIconData(info.userUnitData, unitMst);
			// The sprite is chosen by the member's colosseum class master id.
			ColosseumIcon = ColosseumIconLoader.Instance.GetColosseumClassSprite(info.colosseumUserData.colosseumClassMstId);
		}
	}
}
