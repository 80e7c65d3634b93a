/*
 * Holds one battle entry player's data, copied from an EntryPlayerSync, and exposes it as
 * read-only properties for button logic. SetData overwrites the fields and then asks the linked
 * view to redraw with this model.
 */
namespace Ralvizo
{
	using UnityEngine;

	public class BattlePlayerButtonModel: MonoBehaviour
	{
		/// <summary>
		/// Serialized default exposed unchanged through DefaultUnitMstId; SetData does not change
		/// it.
		/// </summary>
		[SerializeField] int defaultUnitMstId = 30001030;

		// Mine
		[SerializeField] int           userId;
		[SerializeField] string        userName;
		[SerializeField] int           areaNum;
		[SerializeField] BattleTeam    team;
		[SerializeField] BattleUnitPosition position;

		//ユニット
		[SerializeField] int  unitMstId;
		/// <summary>
		/// Starts at 0 until SetData copies the player's value in.
		/// </summary>
		[SerializeField] long userUnitDataId = 0;
		[SerializeField] int  rarity;
		[SerializeField] int  maxRarity;
		[SerializeField] int  element;
		[SerializeField] int  unitLevel;
		[SerializeField] int  unitLevelMax;

		[SerializeField] bool entryReady;
		[SerializeField] bool teamSelectReady;
		[SerializeField] bool isCpu;

		[SerializeField] bool cpuOn;

		[SerializeField] BattleEntryFreeMatchingPlayerPrefab view;

		public int UserId { get { return this.userId; } }
		public string UserName { get { return this.userName; } }
		public int AreaNum { get { return this.areaNum; } }
		public BattleTeam Team { get { return this.team; } }
		public BattleUnitPosition Position { get { return this.position; } }

		public int DefaultUnitMstId { get { return this.defaultUnitMstId; } }
		public int UnitMstId { get { return this.unitMstId; } }
		public long UserUnitDataId { get { return this.userUnitDataId; } }
		public int Rarity { get { return this.rarity; } }
		public int MaxRarity { get { return this.maxRarity; } }
		public int Element { get { return this.element; } }
		public int UnitLevel { get { return this.unitLevel; } }
		public int UnitLevelMax { get { return this.unitLevelMax; } }

		public bool EntryReady { get { return this.entryReady; } }
		public bool TeamSelectReady { get { return this.teamSelectReady; } }
		public bool IsCpu { get { return this.isCpu; } }

		public bool CpuOn { get { return this.cpuOn; } }

		/// <summary>
		/// Copies every synced field, converting the numeric TeamId to BattleTeam, and only then
		/// calls view.SetUI. The view therefore reads a fully updated model.
		/// </summary>
		public void SetData(EntryPlayerSync player)
		{
			userId       = player.UserId;
			userName     = player.UserName;
			areaNum      = player.AreaNum;
			team         = (BattleTeam)player.TeamId;
			unitMstId    = player.UnitMstId;
			userUnitDataId = player.UserUnitDataId;
			rarity       = player.Rarity;
			maxRarity    = player.MaxRarity;
			element      = player.Element;
			unitLevel    = player.UnitLevel;
			unitLevelMax = player.UnitLevelMax;
			entryReady   = player.EntryReady;
			isCpu  = player.IsCpu;
			cpuOn = player.CpuOn;
			view.SetUI(userName, this);
		}
	}

}
