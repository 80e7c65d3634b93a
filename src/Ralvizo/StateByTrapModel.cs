/*
 * Tracks an on/off flag for each BattleTrapType of one player, in the same way as the item state
 * model. Here enabling or disabling also adds or removes the abnormal-state icon on the battle UI
 * when the player is the local one. ClearAll resets the flags directly, so it makes no UI calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Ralvizo
{
  [Serializable]
  public class StateByTrapModel
  {
    [Serializable]
    public struct StateEntity
    {
      public BattleTrapType trapType;

      public bool enable;

      public StateEntity ( BattleTrapType type )
      {
        trapType = type;
        enable = false;
      }
    }

    private PlayerModel player;

    [SerializeField]
    private List<StateEntity> stateList = new List<StateEntity>();

    public List<StateEntity> StateList { get { return stateList; } }

    public StateByTrapModel (PlayerModel player)
    {
      this.player = player;

      foreach ( BattleTrapType type in Enum.GetValues( typeof( BattleTrapType ) ) )
      {
        StateEntity state = new StateEntity( type );
        stateList.Add( state );
      }
    }

    public bool Check (BattleTrapType type)
    {
      // A type with no entry yields a default struct and so reads as false. Every declared value
      // has an entry from the constructor.
      return stateList.Where( entity => entity.trapType == type ).FirstOrDefault().enable;
    }

    public void ChangeState (BattleTrapType type, bool isActive)
    {
      if ( isActive )
      {
        enable( type );
      }
      else
      {
        disable( type );
      }
    }

    /// <summary>
    /// 全ての状態を解除する
    /// </summary>
    public void ClearAll ()
    {
      // Unlike disable, this makes no abnormal-removal UI calls.
      stateList = stateList.Select( entity => new StateEntity( entity.trapType ) ).ToList();
    }

    private void enable (BattleTrapType type)
    {
      // The UI add runs on every enable call for the local player, even when the flag was already
      // on.
      stateList = setState( stateList, type, true );

      if ( player.Myself )
      {
        RalvizoSingletonMonoBehaviour<BattleUIMyUnit>.Instance.SetUIAbnormalAdd( type );
      }
    }

    private void disable (BattleTrapType type)
    {
      stateList = setState( stateList, type, false );

      if ( player.Myself )
      {
        RalvizoSingletonMonoBehaviour<BattleUIMyUnit>.Instance.SetUIAbnormalRemove( type );
      }
    }

    /// <summary>
    /// Returns a new list from an array copy because the entries are structs; references taken
    /// earlier from StateList keep the old flags.
    /// </summary>
    private List<StateEntity> setState (List<StateEntity> list, BattleTrapType type, bool flag)
    {
      StateEntity[] entities = list.ToArray();
      for ( int i = 0; i < entities.Length; i++ )
      {
        if ( entities[ i ].trapType == type )
        {
          entities[ i ].enable = flag;
        }
      }
      return entities.ToList();
    }
  }
}
