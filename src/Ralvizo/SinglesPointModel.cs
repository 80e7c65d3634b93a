/*
 * Under the battle royal rule only, each frame copies every player's Ranking into RankingList in
 * playerList order and passes this model to every registered observer. Initialize notifies once,
 * so observers registered after it miss that call but receive the per-frame ones. Under other
 * rules canCalculate stays false and Update does nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ralvizo
{
  public class SinglesPointModel : MonoBehaviour
  {
    private bool canCalculate;
    private List<PlayerModel> playerList;
    private List<Action<SinglesPointModel>> observerList = new List<Action<SinglesPointModel>>();
    private List<int> rankingList = new List<int>();

    public List<int> RankingList { get { return rankingList; } }

    public void Initialize (BattleRuleType rule, List<PlayerModel> playerList)
    {
      if ( rule != BattleRuleType.BattleRoyal )
      {
        return;
      }
      canCalculate = true;

      this.playerList = playerList;

      notify();
    }

    public void Register (Action<SinglesPointModel> observer)
    {
      observerList.Add( observer );
    }

    private void Update()
    {
      if ( !canCalculate )
      {
        return;
      }

      // The same list object is cleared and refilled, so a reference held by an observer sees new
      // contents. Entry i belongs to playerList[i].
      rankingList.Clear();
      playerList.ForEach( delegate ( PlayerModel player )
      {
        rankingList.Add( player.Rank.Ranking );
      } );
      notify();
    }

    private void notify ( )
    {
      observerList.ForEach( delegate ( Action<SinglesPointModel> observer )
      {
        observer.Invoke( this );
      } );
    }
  }
}
