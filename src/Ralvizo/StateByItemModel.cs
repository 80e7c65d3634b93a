/*
 * Tracks an on/off flag for each BattleItemType of one player. The constructor creates one
 * disabled entry per enum value, ChangeState sets the matching entry, Check reads it, and ClearAll
 * turns every entry off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Ralvizo
{
  [Serializable]  
  public class StateByItemModel
  {
    [Serializable]
    public struct StateEntity
    {
      public BattleItemType itemType;

      public bool enable;

      public StateEntity ( BattleItemType type )
      {
        itemType = type;
        enable = false;
      }
    }

    private PlayerModel player;

    [SerializeField]
    private List<StateEntity> stateList = new List<StateEntity>();

    public List<StateEntity> StateList { get { return stateList; } }

    public StateByItemModel (PlayerModel player)
    {
      this.player = player;

      foreach ( BattleItemType type in Enum.GetValues( typeof( BattleItemType ) ) )
      {
        StateEntity state = new StateEntity( type );
        stateList.Add( state );
      }
    }

    public bool Check (BattleItemType type)
    {
      // When no entry matches, FirstOrDefault yields a default struct whose enable is false. Since
      // the constructor adds every declared value, only an undeclared enum value reaches that
      // case.
      return stateList.Where( entity => entity.itemType == type ).FirstOrDefault().enable;
    }

    public void ChangeState (BattleItemType type, bool isActive)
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
      // Rebuilds every entry through the constructor, keeping the types and their order with every
      // flag false.
      stateList = stateList.Select( entity => new StateEntity( entity.itemType ) ).ToList();
    }

    private void enable (BattleItemType type)
    {
      stateList = setState( stateList, type, true );
    }

    private void disable (BattleItemType type)
    {
      stateList = setState( stateList, type, false );
    }

    /// <summary>
    /// Works on an array copy because the entries are structs, and returns a new list that replaces
    /// stateList. A list obtained earlier from StateList therefore does not show the change.
    /// </summary>
    private List<StateEntity> setState (List<StateEntity> list, BattleItemType type, bool flag)
    {
      StateEntity[] entities = list.ToArray();
      for ( int i = 0; i < entities.Length; i++ )
      {
        if ( entities[ i ].itemType == type )
        {
          entities[ i ].enable = flag;
        }
      }
      return entities.ToList();
    }
  }
}
