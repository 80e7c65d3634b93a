/*
 * Holds the state of one player slot: who occupies it, which unit they chose and their readiness
 * flags. The data is copied from an EntryPlayerSync or reset to an empty slot. After each change
 * it checks, against the local Photon player, whether the slot is the viewer's own and on the
 * viewer's team, then asks the slot view to redraw the icon, background colour and finger hint.
 * The properties are read-only; SetData and Clear are the only writers.
 */
using UnityEngine;

namespace Ralvizo
{
    public class BattlePrivatePlayerButtonModel : MonoBehaviour
    {
      // プレイヤー情報
      [SerializeField]
      private int    userId;
      [SerializeField]
      private string userName;
      [SerializeField]
      private int    areaNum;
      [SerializeField]
      private BattleTeam team;
      [SerializeField]
      private BattleUnitPosition position;

      // ユニット情報
      [SerializeField]
      private int  unitMstId;
      [SerializeField]
      private long userUnitDataId;
      [SerializeField]
      private int  rarity;
      [SerializeField]
      private int  maxRarity;
      [SerializeField]
      private int  element;
      [SerializeField]
      private int  unitLevel;
      [SerializeField]
      private int  unitLevelMax;

      // バトルに関する状態
      [SerializeField]
      private bool entryReady;
      [SerializeField]
      private bool teamSelectReady;
      [SerializeField]
      private bool isCpu;
      [SerializeField]
      private bool cpuOn;

      // ビュー
      [SerializeField]
      private BattleEntryPrivatePlayerListPrefab view;
      [SerializeField]
      private bool isMine;

      [SerializeField]
      private int defaultUnitMstId = 30001030;

      #region プロパティ

      //=========================================================
      // Properties
      //=========================================================
      // user
      public int UserId
      {
        get { return userId; }
      }

      public string UserName
      {
        get { return userName; }
      }

      public int AreaNum
      {
        get { return areaNum; }
      }
      
      public BattleTeam Team
      {
        get { return team; }
      }

      public BattleUnitPosition Position
      {
        get { return position; }
      }

      public int DefaultUnitMstId
      {
        get { return defaultUnitMstId; }
      }
      // unit
      public int UnitMstId
      {
        get { return unitMstId; }
      }

      public long UserUnitDataId
      {
        get { return userUnitDataId; }
      }

      public int Rarity
      {
        get { return rarity; }
      }

      public int MaxRarity
      {
        get { return maxRarity; }
      }

      public int Element
      {
        get { return element; }
      }

      public int UnitLevel
      {
        get { return unitLevel; }
      }

      public int UnitLevelMax
      {
        get { return unitLevelMax; }
      }

      // status
      public bool EntryReady
      {
        get { return entryReady; }
      }

      public bool TeamSelectReady
      {
        get { return teamSelectReady; }
      }

      public bool IsCpu
      {
        get { return isCpu; }
      }

      public bool CpuOn
      {
        get { return cpuOn; }
      }

      public bool IsMine
      {
          get { return isMine; }
      }
      #endregion

      #region 機能

      //=========================================================
      // Methods
      //=========================================================

      /// <summary>
      /// データ全更新
      /// </summary>
      public void SetData(EntryPlayerSync player)
      {
        userId                 = player.UserId;
        if (player.IsCpu)
        {
          // A CPU slot shows no name when CpuOn is set and a fixed waiting label otherwise; human
          // slots keep the synced name.
          userName = player.CpuOn ? string.Empty : "参加受付中...";
        }
        else
        {
          userName             = player.UserName;
        }
        areaNum                = player.AreaNum;
        // TeamId is cast straight to BattleTeam with no range check.
        team                   = (BattleTeam)player.TeamId;

        unitMstId              = player.UnitMstId;
        userUnitDataId         = player.UserUnitDataId;
        rarity                 = player.Rarity;
        maxRarity              = player.MaxRarity;
        element                = player.Element;
        unitLevel              = player.UnitLevel;
        unitLevelMax           = player.UnitLevelMax;

        entryReady             = player.EntryReady;
        teamSelectReady        = player.TeamSelectReady;
        isCpu                  = player.IsCpu;
        cpuOn                  = player.CpuOn;

        // 自分のチームかどうか
        bool    isMyTeam       = true;
        var     info           = new PhotonPlayerContext(PhotonNetwork.player);

        // isMine compares the synced UserId with the local Photon player's UserId.
        isMine                 = info.UserId == player.UserId ? true : false;

        // Under both team rules, a slot is on the viewer's team when the team ids match. In
        // BattleRoyal only the viewer's own slot counts, and any other rule leaves isMyTeam true.
        if (PhotonRoomContext.RuleType == BattleRuleType.TeamBattle)
        {
          isMyTeam             = (info.TeamId == player.TeamId) ? true : false;
        }
        else if (PhotonRoomContext.RuleType == BattleRuleType.TeamStock)
        {
          isMyTeam             = (info.TeamId == player.TeamId) ? true : false;
        }
        else if (PhotonRoomContext.RuleType == BattleRuleType.BattleRoyal)
        {
          isMyTeam             = (info.UserId == player.UserId) ? true : false;
        }

        // ユニット選択済みかどうか
        var unitModel          = info.EntryReady ? this : null;

        // view
        view.SetUIALL          (player.UserName, unitModel, isMyTeam, isMine);
        // Until the local player is entry-ready, slots are in the choosing phase (mutual is true)
        // and a slot counts as occupied when its UserId is above 0. The model handed to SetUIALL
        // in that phase is null, so units stay hidden.
        view.SetTeamColor      (!info.EntryReady, player.UserId > 0 ? true : false, isMyTeam);
        view.SetFinger         (!info.EntryReady, player.UserId > 0 ? true : false, isMine);
      }

      /// <summary>
      /// クリア
      /// </summary>
      public void Clear()
      {
        // 部屋にいないならクリアしない
        if (!PhotonNetwork.inRoom)
        {
          // Outside a room the slot keeps its current data and view.
          return;
        }

        userId          = 0;
		// The empty slot is labelled CPU once everyone is ready for battle, otherwise with the
		// waiting label. Area number, team, position, unit data id and max rarity are kept, so the
		// slot stays in place and its team can still be compared below.
		userName = PhotonRoomContext.IsAllPlayerReadyToBattle() ? "CPU" : "参加受付中...";
        unitMstId       = 0;
        rarity          = 0;
        element         = 0;
        unitLevel       = 0;
        unitLevelMax    = 0;
        entryReady      = false;
        teamSelectReady = false;
        isCpu           = false;
        cpuOn           = false;
        isMine          = false;

        // 自分のチームかどうか
        bool    isMyTeam       = true;
        var     info           = new PhotonPlayerContext(PhotonNetwork.player);

        if (PhotonRoomContext.RuleType == BattleRuleType.TeamBattle)
        {
          // The team comparison uses the Team value kept from the last SetData.
          isMyTeam             = (info.TeamId == (int)Team) ? true : false;
        }
        else if (PhotonRoomContext.RuleType == BattleRuleType.TeamStock)
        {
          isMyTeam             = (info.TeamId == (int)Team) ? true : false;
        }
        else if (PhotonRoomContext.RuleType == BattleRuleType.BattleRoyal)
        {
          isMyTeam             = (info.UserId == UserId) ? true : false;
        }


        // The view is redrawn with no model, which blanks the icon, and with occupied false, so
        // the slot reads as free during the choosing phase.
        view.SetUIALL         (userName, null, isMyTeam, false);
        view.SetTeamColor     (!info.EntryReady, false, isMyTeam);
        view.SetFinger        (!info.EntryReady, false, false);
      }
      #endregion
    }
}
