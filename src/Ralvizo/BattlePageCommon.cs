/*
 * Defines the scene and page name strings used to move between the general pages, the battle entry
 * flows, the battle itself and the result screen. Each static class groups one scene: SCENE is the
 * scene path and the other fields name pages within it. Some scene paths are built by prefixing a
 * base directory from BattlePageCommon, while others are bare scene names.
 */
using System;

using UnityEngine;


namespace Ralvizo
{
  ///////// String Definitions /////////

  public static class BattlePageCommon
  {
    //BassBattleの基本的なパス
    public static readonly string BASE_DIR_BATTLE_ENTRY   = "Battle/BattleEntry/";
    /// <summary>
    /// Base directories end with a slash so that scene names can be appended directly.
    /// </summary>
    public static readonly string BASE_DIR_BATTLE_MAIN    = "Battle/BattleMain/";
    public static readonly string BASE_DIR_BATTLE_RESULT  = "Battle/BattleResult/";

    public static readonly string MYPAGE_SCENE    = "GeneralPage/MyPageScene";
    public static readonly string MYPAGE_PAGE     = "MyPage";

    public static readonly string UNIT_SCENE = "GeneralPage/UnitScene";
    public static readonly string UNIT_PARTY_EDIT_PAGE = "UnitPartyEditPage";
    public static readonly string UNIT_PARTY_EDIT_UNIT_LIST_PAGE = "UnitPartyEditUnitListPage";

  } // class

  /// <summary>
  /// The top scene and its page carry no base directory.
  /// </summary>
  public static class Top
  {
    public static readonly string SCENE     = "TopScene";
    public static readonly string TOP_PAGE  = "TopPage";
  } // class

  // Entryシーン用
  public static class BattleEntryTop
  {
    /// <summary>
    /// Built at type initialization: "Battle/BattleEntry/" plus "BattleEntryTop" gives
    /// "Battle/BattleEntry/BattleEntryTop".
    /// </summary>
    public static readonly string SCENE             = BattlePageCommon.BASE_DIR_BATTLE_ENTRY + "BattleEntryTop";
    public static readonly string TOP_PAGE          = "BattleEntryTopPage";
    public static readonly string DECK_PAGE = "BattleDeckPage";
    public static readonly string SELECT_RULE_PAGE  = "BattleEntrySelectRulePage";
    public static readonly string SCHEDULE_PAGE     = "BattleSchedulePage";
    public static readonly string STAGE_SELECT_PAGE = "BattleRoomStageSelectPage";
  } // class

  public static class BattleEntrySolo
  {
    public static readonly string SCENE             = BattlePageCommon.BASE_DIR_BATTLE_ENTRY + "BattleEntrySolo";
    public static readonly string TOP_PAGE          = "SoloStagePage";
    public static readonly string DECK_SELECT_PAGE  = "SoloDeckSelectPage";
  } // class
  
  public static class BattleEntryPartyMatching
  {
    /// <summary>
    /// Unlike the top and solo entry scenes, the matching scenes use bare names without the entry
    /// base directory.
    /// </summary>
    public static readonly string SCENE     = "BattleEntryPartyMatching";
    public static readonly string TOP_PAGE  = "MatchingPage";
  }
  
  public static class BattleEntryFreeMatching
  {
    public static readonly string SCENE     = "BattleEntryFreeMatching";
    public static readonly string TOP_PAGE  = "FreeMatchingPage";
  }
  
  public static class BattleEntryPrivateMatching
  {
    public static readonly string SCENE             = "BattleEntryPrivateMatching";
    public static readonly string TOP_PAGE          = "PrivateMatchingPage";
    public static readonly string TEAM_SELECT_PAGE  = "PrivateMatchingTeamSelectPage";

  } // class

  public static class BattleEntryQuickMatching
  {
    public static readonly string SCENE     = "BattleEntryQuickMatching";
    /// <summary>
    /// Same page name as BattleEntryPartyMatching.TOP_PAGE, told apart only by the scene it is
    /// paired with.
    /// </summary>
    public static readonly string TOP_PAGE  = "MatchingPage";

  }

  ///// Main /////

  public static class BattleMain
  {
    public static readonly string SCENE     = "BattleMainScene";
    public static readonly string TOP_PAGE  = "BattleBootstrap";
  }
  
  public static class BattleEntryTutorial 
  {
    /// <summary>
    /// Resolves to "Battle/BattleEntry/BattleEntryTutorialScene".
    /// </summary>
    public static readonly string SCENE     = BattlePageCommon.BASE_DIR_BATTLE_ENTRY + "BattleEntryTutorialScene";
    public static readonly string TOP_PAGE  = "BattleEntryTutorialPage";
  }

  ///// その他 /////

  public static class BattleResult
  {
    /// <summary>
    /// Resolves to "Battle/BattleResult/BattleResult"; SOLO_PAGE names a second page in this same
    /// scene.
    /// </summary>
    public static readonly string SCENE     = BattlePageCommon.BASE_DIR_BATTLE_RESULT + "BattleResult";
    public static readonly string TOP_PAGE  = "BattleResultPage";

    public static readonly string SOLO_PAGE = "BattleResultSoloPage"; 
  } // class

} // namespace Ralvizo
