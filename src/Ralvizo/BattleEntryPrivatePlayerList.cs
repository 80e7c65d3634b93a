/*
 * Drives the private-match entry screen. It fills in the stage, rule, room number and trap icons,
 * and routes each synced player to the slot whose AreaNum matches. It also switches the bottom
 * buttons, party picker, background and enemy preview as the player moves between team select,
 * party select and ready. Button handlers play a sound, update this view and then hand off to the
 * page controller, which is read as the current page of the PageSwitcher singleton. SetPlayer and
 * ResetUnusedSlot both work on the same playerListObj slots through their
 * BattlePrivatePlayerButtonModel components.
 */
using System.Collections.Generic;
using Lorroren.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class BattleEntryPrivatePlayerList : MonoBehaviour
    {
      [SerializeField]
      private Text textStageName;
      [SerializeField]
      private Text textRule;
      [SerializeField]
      private Text textRoomNumaber;
      [SerializeField]
      private Text textBattleComment;
      [SerializeField]
      private GameObject objListPrefab;
      [SerializeField]
      private GameObject objNoTrap;
      [SerializeField]
      private GameObject objTrapRandom;
      [SerializeField]
      private GameObject objPartyBlock;
      [SerializeField]
      private GameObject objButtonParty;
      [SerializeField]
      private GameObject objButtonReady;
      [SerializeField]
      private GameObject objButtonReset;
      [SerializeField]
      private GameObject objPartyPrefab;
      [SerializeField]
      private GameObject objVsBlock;
      [SerializeField]
      private GameObject objButtonGetOut;
      [SerializeField]
      private GameObject objButtonInvite;
      [SerializeField]
      private GameObject objBgAll;
      [SerializeField]
      private GameObject objBgTeam;
	  [SerializeField]
	  private GameObject objVsIcon;
      [SerializeField]
      private GameObject[] objArraySub;
      [SerializeField]
      private GameObject[] objArrayMaster;
      [SerializeField]
      private GameObject objEnemyList;
      [SerializeField]
      private List<UnitIcon> listEnemyUnitIcon;
      [SerializeField]
      private List<GameObject> listObjEnemyCover;
      [SerializeField]
      private Image[] imageGimmick;
      [SerializeField]
      private Transform transGridParty;
      [SerializeField]
      private CenterOnChild centerOnChild;
      [SerializeField]
      private BattleEntryDeckListView battleEntryDeckListView;
      /// <summary>
      /// Player slots in AreaNum order: slot i holds area i + 1. Each slot must carry a
      /// BattlePrivatePlayerButtonModel, because SetPlayer and ResetUnusedSlot fetch it without a
      /// null check.
      /// </summary>
      public GameObject[] playerListObj = new GameObject[6];
      public GameObject[] objPlayerListLeft;
      public GameObject[] objPlayerListRight;
      [SerializeField]
      private GameObject objNeedToSpecifySubUnit;

      #region 機能

      //=========================================================
      // Methods
      //=========================================================

      /// <summary>
      /// コントローラー
      /// </summary>
      private BattleEntryPrivateMatchingController controller
      {
        // The cast assumes the active page is the private matching controller; with any other page
        // controller the cast throws InvalidCastException on each use.
        get { return (BattleEntryPrivateMatchingController)SingletonGameObjectComponent<PageSwitcher>.Instance.currentPageController; }
      }

      //-------------------------------------------------------------------------
      // Player

      /// <summary>
      /// プレイヤー情報更新
      /// </summary>
      public void SetPlayer(EntryPlayerSync player)
      {
        // AreaNum is 1-based. With 6 slots, areas 1 to 6 map to indexes 0 to 5, and anything else,
        // such as 0 or 7, is dropped silently.
        if (player.AreaNum < 1 || player.AreaNum > this.playerListObj.Length)
        {
          return;
        }
        var playerListObj = this.playerListObj[player.AreaNum - 1];
        var button        = playerListObj.GetComponent<BattlePrivatePlayerButtonModel>();
        button.SetData(player);
      }

      //-------------------------------------------------------------------------
      // UI

      /// <summary>
      /// UI更新
      /// </summary>
      public void SetUI(string strStageName, string strRule, BattleRuleType ruleId, string strRoomNumber, Sprite[] spriteGimmickIcon, bool isRandom)
      {
        // All gimmick images are hidden first, so icons from the previous stage do not stay
        // visible when the new stage has fewer icons, none, or random traps.
        if (imageGimmick != null)
        {
          for (int i = 0, imax = imageGimmick.Length; i < imax; i++)
          {
            imageGimmick[i].gameObject.SetActive(false);
          }
        }
        textStageName  .text = strStageName;
        textRule       .text = strRule;
        textRoomNumaber.text = strRoomNumber;

        // Both team rules show the team background and VS icon; BattleRoyal and any other rule
        // fall back to the shared background.
        if (ruleId.Equals(BattleRuleType.TeamBattle))
        {
          SetActiveBg(true);
        }
        else if (ruleId.Equals(BattleRuleType.TeamStock))
        {
          SetActiveBg(true);
        }
        else if (ruleId.Equals(BattleRuleType.BattleRoyal))
        {
          SetActiveBg(false);
        }
        else
        {
          SetActiveBg(false);
        }

        if (!isRandom)
        {
          if (spriteGimmickIcon != null)
          {
            // One image is turned on per sprite, in order, so imageGimmick needs at least as many
            // entries as spriteGimmickIcon.
            for (int i = 0, imax = spriteGimmickIcon.Length; i < imax; i++)
            {
              imageGimmick[i].gameObject.SetActive(true);
              imageGimmick[i].sprite = spriteGimmickIcon[i];
            }
          }

          // トラップがない (ギミック配置なしの画像も存在するが)
          if (spriteGimmickIcon == null || spriteGimmickIcon.Length == 0)
          {
            objNoTrap.SetActive(true);
          }
          else
          {
            objNoTrap.SetActive(false);
          }
          objTrapRandom.SetActive(false);
        }
        // ランダム
        else
        {
          // In random mode the gimmick images stay hidden from the reset above, and only the
          // random marker shows.
          objTrapRandom.SetActive(true);
          objNoTrap.SetActive(false);
        }
      }

      /// <summary>
      /// ボタン表示切替
      /// </summary>
      public void SetActiveButtons(bool isMaster)
      {
        // Exactly one group is visible: the sub group when not master, the master group when
        // master.
        for (int i = 0, imax = objArraySub.Length; i < imax; i++)
        {
          objArraySub[i].SetActive(!isMaster);
        }
        for (int i = 0, imax = objArrayMaster.Length; i < imax; i++)
        {
          objArrayMaster[i].SetActive(isMaster);
        }
      }

      //-------------------------------------------------------------------------
      // Button

      /// <summary>
      /// ボタン"ルーム解散"押下
      /// </summary>
      public void OnClickRemove()
      {
        ValbeTec.StaticUnityLoggerT<Debug>.Log("ルーム解散");
        SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Close);

        controller.ShowPopup();
      }

      /// <summary>
      /// Set while OnClickReady or OnClickReset is handling a press, so a second press in that
      /// window is ignored; every exit path clears it again.
      /// </summary>
      bool onClickFlg = false;
      /// <summary>
      /// ボタン"準備完了"押下
      /// </summary>
      public void OnClickReady()
      {
        ValbeTec.StaticUnityLoggerT<Debug>.Log("準備完了");

        if (onClickFlg)
        {
          ValbeTec.StaticUnityLoggerT<Debug>.Log("連打禁止");
          return;
        }
        onClickFlg = true;


        // When a sub unit still has to be specified, a popup is shown and the handler leaves
        // before the decide sound or any state change, clearing the flag so the player can press
        // again.
        if (controller.IsNeedToSpecifySubUnit())
        {
            Ralvizo.RalvizoSingletonMonoBehaviour<Ralvizo.PopupManager>.Instance.MakePopup(string.Empty, objNeedToSpecifySubUnit, Ralvizo.PopupManager.EnumTitle.Off, null);
            onClickFlg = false;
            return;
        }


        SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Decide);

        // The view switches to the ready state before the controller is told: ready hint text,
        // ready and leave buttons hidden, reset button shown.
        SetUIBattleComment(false, false, true);
        SetActiveBottomButtons(false, true);
        controller.OnClickReady();

        onClickFlg = false;
      }

      /// <summary>
      /// ボタン"中止する"押下
      /// </summary>
      public void OnClickGetOut()
      {
        ValbeTec.StaticUnityLoggerT<Debug>.Log("退出");
        controller.rpcShowPopupWhenExit();
      }

      /// <summary>
      /// ボタン"誰か誘う"押下
      /// </summary>
      public void OnClickInvite()
      {
        SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Open);
        ValbeTec.StaticUnityLoggerT<Debug>.Log("誰か誘う");
      }

      /// <summary>
      /// ボタン"パーティ決定"押下
      /// </summary>
      public void OnClickPartySelect()
      {
        // Logs the object currently centered by centerOnChild, which is the party being confirmed.
        ValbeTec.StaticUnityLoggerT<Debug>.Log("パーティ決定 " + centerOnChild.targetObjTrans.gameObject);
        SetUIBattleComment(false, true, false);
        SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Select);

        controller.OnClickDeckDecideButton();
      }

      /// <summary>
      /// ボタン"準備解除"押下
      /// </summary>
      public void OnClickReset()
      {
        ValbeTec.StaticUnityLoggerT<Debug>.Log("準備解除");
        if (onClickFlg)
        {
          ValbeTec.StaticUnityLoggerT<Debug>.Log("連打禁止");
          return;
        }
        onClickFlg = true;

        SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Close);

        // Unlike OnClickReady, the controller is notified first; the view then returns to the
        // not-ready state with ready shown and reset hidden.
        controller.OnClickReset();
        SetUIBattleComment(false, false, true);
        SetActiveBottomButtons(true, false);

        onClickFlg = false;
      }

      /// <summary>
      /// バトルコメントのテキスト更新
      /// </summary>
      public void SetUIBattleComment(bool isSelectTeam, bool isSelectParty = false, bool isReady = false)
      {
        // Flags are checked in priority order team, party, ready; when all three are false the
        // existing text is left unchanged.
        if (isSelectTeam)
        {
          textBattleComment.text = "空いている枠をタップしてください";
        }
        else if (isSelectParty)
        {
          textBattleComment.text = "横にスライドでユニットを変更できます";
        }
        else if (isReady)
        {
          textBattleComment.text = "全員が準備完了になるとバトル開始です";
        }
      }

      /// <summary>
      /// デッキを一覧で並べる
      /// </summary>
      public void MakeParty(UnitDeck unitDeck)
      {
        // The deck view is cleared first so decks from an earlier call do not remain; a coroutine
        // rebuilds it only when the deck yields at least one entry.
        battleEntryDeckListView.ResetData();

        var deckModelList = new List<UnitIconButtonModel[]>();
        deckModelList     = unitDeck.GetMyUnitModelList(unitDeck.UnitDeckList);

        if (deckModelList.Count > 0)
        {
          StartCoroutine(battleEntryDeckListView.GenerateViewSync(deckModelList, unitDeck, BattleFormat.Private, BattleDeckDisplayMode.PrivateMatchMaster));
        }

        // Private match data is recorded even when the deck list is empty, using the schedule of a
        // freshly initialized rule model.
        var rule = new BattleEntryOnlineRuleModel();
        rule.Initialize();
        BattleEntryTopLogic.SetPrivateMatchData(rule.PrivateMatchSchedule, unitDeck.UnitDeckList);
      }

      //-------------------------------------------------------------------------
      // Buttons

      /// <summary>
      /// ボタン表示更新
      /// </summary>
      public void SetActiveBottomButtons(bool isReady, bool isReset = false)
      {
        objButtonReady .SetActive(isReady);
        objButtonReset .SetActive(isReset);
        // Leave follows the ready button. Invite shows only for the room owner and only when
        // isReady is true, so a guest never sees it.
        objButtonGetOut.SetActive(isReady);
        objButtonInvite.SetActive(controller.IsRoomOwner() ? isReady : false);
      }

      /// <summary>
      /// パーティ選択中表示切替
      /// </summary>
      public void SetActivePartyList(bool isActive)
      {
        objPartyBlock .SetActive(isActive);
        objButtonParty.SetActive(isActive);
        // Ready and reset are forced off only while the party list is open. Closing it leaves them
        // as they were, so SetActiveBottomButtons must set them again.
        if (isActive)
        {
          objButtonReady.SetActive(false);
          objButtonReset.SetActive(false);
        }
        objButtonGetOut.SetActive(!isActive);
        objButtonInvite.SetActive(!isActive);
      }

      #endregion

      #region 機能:バトル背景

      //-------------------------------------------------------------------------
      // Properties

      /// <summary>
      /// バトル背景 表示切替
      /// </summary>
      public void SetActiveBg(bool isTeamBattle)
      {
		// The shared and team backgrounds are mutually exclusive, and the VS icon appears only
		// with the team background.
		objBgAll.SetActive(!isTeamBattle);
        objBgTeam.SetActive(isTeamBattle);
		objVsIcon.SetActive(isTeamBattle);
      }

      #endregion

      #region 機能:プレイヤー枠 (空き枠処理)

      //=========================================================
      // Methods
      //=========================================================

      /// <summary>
      /// リストに存在しない枠を初期化
      /// リストに居続ける場合は色さえ同じなら作り変える必要なし
      /// </summary>
      public void ResetUnusedSlot(List<int> areaNumList)
      {
        for (int i = 0; i < this.playerListObj.Length; i++)
        {
          var playerListObj = this.playerListObj[i];
          var playerModel   = playerListObj.GetComponent<BattlePrivatePlayerButtonModel>();

          // Slots whose AreaNum is in the list are left untouched. Every other slot is cleared,
          // which does nothing while the client is not in a room.
          if (!areaNumList.Contains(playerModel.AreaNum))
          {
            playerModel.Clear();
          }
        }
      }

      #endregion

      #region 機能:敵一覧
      //=========================================================
      // Methods
      //=========================================================

      /// <summary>
      /// 敵一覧 表示切替
      /// </summary>
      public void SetActiveEnemyList(bool isActive)
      {
        objEnemyList.SetActive(isActive);
      }

      /// <summary>
      /// 敵一覧 表示更新
      /// </summary>
      public void SetUIEnemyList(List<UnitIcon.UnitIconData> unitIconData)
      {
        // The loop runs over the icon list, not the data. With 4 icons and 2 entries, covers 0 and
        // 1 are shown with data and covers 2 and 3 stay hidden; data beyond the icon count is
        // ignored. listObjEnemyCover must be at least as long as listEnemyUnitIcon.
        int iListCount = listEnemyUnitIcon.Count;
        int dataCount  = unitIconData.Count;

        for (int iEnemy = 0; iEnemy < iListCount; iEnemy++)
        {
          // Each cover is hidden first, so a slot filled by an earlier, longer list is emptied.
          listObjEnemyCover[iEnemy].SetActive(false);

          if (iEnemy < dataCount)
          {
            listObjEnemyCover [iEnemy].SetActive(true);
            listEnemyUnitIcon [iEnemy].SetUI(unitIconData[iEnemy]);
            listEnemyUnitIcon [iEnemy].SetActiveAll(false);
          }
        }
      }
      #endregion
    }
}
