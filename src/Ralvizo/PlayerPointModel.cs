/*
 * Keeps one player's score as per-opponent tallies of kills, deaths by, damage dealt and damage
 * taken, plus a count of deaths with no attacker. TotalPoint adds the base points, the damage
 * dealt, 1000 per kill, and minus 1000 per death. Each scoring method then copies it into
 * TotalPointCache, which ranking reads. Every public mutator returns unchanged once the clock has
 * timed up or the battle has ended, which freezes the score. UpDeadCount also credits the killer's
 * own point model and posts a kill or self-defeat message to the battle UI.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Ralvizo
{
  [System.Serializable]
  public class PlayerPointModel
  {
    /// <summary>
    /// One counter for one opponent. Because it is a struct, a List hands out copies of it, which
    /// is why updates rebuild the lists instead of editing entries in place.
    /// </summary>
    [System.Serializable]
    public struct PointEntity
    {
      public int UserId;

      public string UserName;

      public int Value;

      public PointEntity ( int uid, string name )
      {
        UserId = uid;
        UserName = name;
        Value = 0;
      }
    }

    public static readonly int BONUS_POINT_KILL = 1000;

    public static readonly int BONUS_POINT_DIE = -1000;

    [SerializeField]
    private int totalPoint;

    /// <summary>
    /// Read only by TotalPoint; nothing in this class assigns it.
    /// </summary>
    private int basePoint;

    [SerializeField]
    private int userId;

    /// <summary>
    /// Zero means no attacker is recorded, and UpDeadCount then counts a self-defeat.
    /// </summary>
    [SerializeField]
    private int lastAttackerUserId;

    [SerializeField]
    private int suicideCount;

    [SerializeField]
    private List<PointEntity> killList;

    [SerializeField]
    private List<PointEntity> beKilledList;

    [SerializeField]
    private List<PointEntity> damageList;

    [SerializeField]
    private List<PointEntity> beDamagedList;

    public int TotalPoint
    {
      get
      {
        // Recomputed on every read, and the serialized totalPoint field is overwritten each time.
        // Example: damage 2500, 3 kills and 2 deaths give 0 + 2500 + 3000 - 2000 = 3500.
        totalPoint = basePoint;
        totalPoint += DamagePoint;
        totalPoint += ( KillCount * BONUS_POINT_KILL );
        totalPoint += ( DeadCount * BONUS_POINT_DIE );
        return totalPoint;
      }
    }

    /// <summary>
    /// Starts at 0 and changes only through updateTotalPointCache, so it holds the value from the
    /// last scoring call rather than a live total.
    /// </summary>
    public int TotalPointCache { get; private set; }

    public int UserId { get { return userId; } }

    public int LastAttackerUserId { get { return lastAttackerUserId; } }

    public int SuicideCount { get { return suicideCount; } }

    public List<PointEntity> KillList { get { return killList; } }

    public int KillCount { get { return killList.Sum( entity => entity.Value ); } }

    public List<PointEntity> BeKilledList { get { return beKilledList; } }

    public int BeKilledCount { get { return beKilledList.Sum( entity => entity.Value ); } }

    /// <summary>
    /// Deaths by an attacker and self-defeats both count, so each one costs BONUS_POINT_DIE.
    /// </summary>
    public int DeadCount { get { return BeKilledCount + suicideCount; } }

    public int DamagePoint { get { return damageList.Sum( entity => entity.Value ); } }

    public int BeDamagedPoint { get { return beDamagedList.Sum( entity => entity.Value ); } }

    /// <summary>
    /// Every list gets one zeroed entry per other player, skipping this player's own id. Points
    /// aimed at an id with no entry are dropped by addPointToList.
    /// </summary>
    public PlayerPointModel (int userId, List<PlayerModel> allPlayerList)
    {
      killList = new List<PointEntity>();
      beKilledList = new List<PointEntity>();
      damageList = new List<PointEntity>();
      beDamagedList = new List<PointEntity>();

      this.userId = userId;

      foreach ( PlayerModel player in allPlayerList )
      {
        if ( player.UserId == userId )
        {
          continue;
        }

        killList.Add( new PointEntity( player.UserId, player.UserName ) );
        beKilledList.Add( new PointEntity( player.UserId, player.UserName ) );
        damageList.Add( new PointEntity( player.UserId, player.UserName ) );
        beDamagedList.Add( new PointEntity( player.UserId, player.UserName ) );
      }
    }

    public void SetLastAttacker (PlayerModel attackPlayer)
    {
      if ( PhotonSingletonMonoBehaviour<BattleController>.Instance.Clock.IsTimeUp )
      {
        return;
      }

      if ( PhotonSingletonMonoBehaviour<BattleController>.Instance.HasBattleEnded )
      {
        return;
      }
      lastAttackerUserId = attackPlayer.UserId;
    }
    public void ClearLastAttacker ()
    {
      if ( PhotonSingletonMonoBehaviour<BattleController>.Instance.Clock.IsTimeUp )
      {
        return;
      }

      if ( PhotonSingletonMonoBehaviour<BattleController>.Instance.HasBattleEnded )
      {
        return;
      }
      lastAttackerUserId = 0;
    }

    /// <summary>
    /// Called on the dead player's model. A non-zero attacker id takes the kill path; zero takes
    /// the self-defeat path.
    /// </summary>
    public void UpDeadCount (int lastAttackerUserId)
    {
      if ( PhotonSingletonMonoBehaviour<BattleController>.Instance.Clock.IsTimeUp )
      {
        return;
      }

      if ( PhotonSingletonMonoBehaviour<BattleController>.Instance.HasBattleEnded )
      {
        return;
      }

      if ( lastAttackerUserId != 0 )
      {
        addBeKilledCount( lastAttackerUserId );

        PlayerModel attackPlayer = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayerByUserId( lastAttackerUserId );
        PlayerModel defencePlayer = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayerByUserId( userId );

        // The kill is recorded in the attacker's own model, which also refreshes that model's
        // cache.
        attackPlayer.PlayerPoint.AddKillCount( userId );

        string attackPlayerName = convertPlayerName( attackPlayer, attackPlayer.UserName );
        string defencePlayerName = convertPlayerName( defencePlayer, defencePlayer.UserName );

        // The message is marked as own-team when the attacker is the local player or shares the
        // local player's team. A local attacker also triggers the kill-point effect at effect
        // spawn point index 2 of its unit.
        bool isOwnTeamPlayer = false;
        if ( !attackPlayer.Myself )
        {
          if ( attackPlayer.TeamId == PhotonSingletonMonoBehaviour<PlayerController>.Instance.MyPlayer.TeamId )
          {
            isOwnTeamPlayer = true;
          }
        }
        else
        {
          RalvizoSingletonMonoBehaviour<BattleDirection>.Instance.SetActiveKillPoint( attackPlayer.UnitModel.Unit.colliderBlock.objListEffSponePoint[ 2 ].transform );
          isOwnTeamPlayer = true;
        }

        RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.SetUIMessagePlayerKill( attackPlayerName, defencePlayerName, isOwnTeamPlayer );
      }
      else
      {
        addSucideKilledCount();
        PlayerModel defencePlayer = PhotonSingletonMonoBehaviour<PlayerController>.Instance.GetPlayerByUserId( userId );
        string defencePlayerName = convertPlayerName( defencePlayer, defencePlayer.UserName );
        RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>.Instance.SetUIMessageSuicide( defencePlayerName );
      }

      // Runs after either path, because DeadCount changed in both.
      updateTotalPointCache();
    }

    public void AddKillCount (int deadUserId)
    {
      if ( PhotonSingletonMonoBehaviour<BattleController>.Instance.Clock.IsTimeUp )
      {
        return;
      }

      if ( PhotonSingletonMonoBehaviour<BattleController>.Instance.HasBattleEnded )
      {
        return;
      }
      killList = addPointToList( killList, deadUserId, 1 );
      updateTotalPointCache();
    }

    public void AddDamagePoint (int defenderUserId, int damagePoint)
    {
      if ( PhotonSingletonMonoBehaviour<BattleController>.Instance.Clock.IsTimeUp )
      {
        return;
      }

      if ( PhotonSingletonMonoBehaviour<BattleController>.Instance.HasBattleEnded )
      {
        return;
      }
      damageList = addPointToList( damageList, defenderUserId, damagePoint );
      updateTotalPointCache();
    }

    public void AddBeDamagedPoint (int attackerUserId, int damagePoint)
    {
      if ( PhotonSingletonMonoBehaviour<BattleController>.Instance.Clock.IsTimeUp )
      {
        return;
      }

      if ( PhotonSingletonMonoBehaviour<BattleController>.Instance.HasBattleEnded )
      {
        return;
      }
      beDamagedList = addPointToList( beDamagedList, attackerUserId, damagePoint );
      updateTotalPointCache();
    }

    private void addSucideKilledCount ( )
    {
      suicideCount++;
    }

    private void addBeKilledCount (int lastAttackerUserId)
    {
      beKilledList = addPointToList( beKilledList, lastAttackerUserId, 1 );
    }

    /// <summary>
    /// Copies the list to an array so the struct fields can be changed, then adds the point to
    /// every entry with the target id. Example: entries {7:0, 9:2}, target 9, point 1 gives {7:0,
    /// 9:3}. An unknown id returns an unchanged copy.
    /// </summary>
    private List<PointEntity> addPointToList (List<PointEntity> list, int targetUserId, int point)
    {
      PointEntity[] entities = list.ToArray();
      for ( int i = 0; i < entities.Length; i++ )
      {
        if ( entities[ i ].UserId == targetUserId )
        {
          entities[ i ].Value += point;
        }
      }
      return entities.ToList();
    }

    /// <summary>
    /// Only an empty name is replaced. A fixed label is chosen by checking, in order, whether this
    /// is the local player, then whether it is an enemy or boss, and otherwise using a general
    /// player label. A null name is returned as it is.
    /// </summary>
    private string convertPlayerName (PlayerModel player, string playerName)
    {
      if ( playerName == string.Empty )
      {
        if ( player.Myself )
        {
          playerName = "自分";
        }
        else if ( player.UnitModel.IsEnemy || player.UnitModel.IsBoss )
        {
          playerName = "敵";
        }
        else
        {
          playerName = "プレーヤー";
        }
      }
      return playerName;
    }

    private void updateTotalPointCache ( )
    {
      TotalPointCache = TotalPoint;
    }
  }
}
