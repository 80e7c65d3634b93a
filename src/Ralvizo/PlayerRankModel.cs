/*
 * Component that, each frame while the battle runs, sorts the shared player list by
 * TotalPointCache and stores this player's rank. Tied scores share a rank, and the next distinct
 * score skips ahead. Initialize must run before the first Update, because Update reads playerList.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Ralvizo
{
  [System.Serializable]
  public class PlayerRankModel : MonoBehaviour
  {
    private int userId;

    private List<PlayerModel> playerList;
    private List<PlayerModel> sortedPlayerList = new List<PlayerModel>();
    private bool updateRanking;

    public int Ranking { get; private set; }

    public void Initialize (PlayerModel myPlayer, List<PlayerModel> playerList)
    {
      userId = myPlayer.UserId;
      this.playerList = playerList;
    }

    void Update ()
    {
      if ( PhotonSingletonMonoBehaviour<BattleController>.Instance.Clock.IsTimeUp )
      {
        return;
      }

      if ( PhotonSingletonMonoBehaviour<BattleController>.Instance.HasBattleEnded )
      {
        return;
      }

      updateRanking = !updateRanking;

      int oldPoint = -1;
      int actualRank = 0;
      int index = 0;

      // OrderByDescending is stable, so tied players keep their order from the shared list.
      sortedPlayerList = playerList.OrderByDescending( player => player.PlayerPoint.TotalPointCache ).ToList();

      foreach ( PlayerModel player in sortedPlayerList )
      {
        index++;

        PlayerPointModel point = player.PlayerPoint;

        // A new rank starts only when the score changes. Caches of 5000, 3000, 3000 and 1000 give
        // ranks 1, 2, 2 and 4.
        if ( oldPoint != point.TotalPointCache )
        {
          actualRank = index;
        }

        oldPoint = point.TotalPointCache;

        if ( player.UserId != userId )
        {
          continue;
        }

        Ranking = actualRank;
        break;
      }
    }
  }
}
