/*
 * Renders one player slot of the private-match entry screen: unit icon, name, ready and CPU marks,
 * finger hint, change marker and slot background. The model on the slot calls SetUIALL,
 * SetTeamColor and SetFinger after each data update or clear. Tap and long tap on the icon are
 * forwarded to the page controller together with that model. The unit icon is created lazily on
 * the first SetUIALL.
 */
using Lorroren.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo
{
    public class BattleEntryPrivatePlayerListPrefab : MonoBehaviour
    {
      [SerializeField]
      private GameObject objUnitIconPrefab;
      [SerializeField]
      private Transform transCover;
      [SerializeField]
      private Text textUserName;
      [SerializeField]
      private GameObject objReady;
      [SerializeField]
      private GameObject objCom;
      [SerializeField]
      private GameObject objFinger;
      [SerializeField]
      private GameObject objChange;
      [SerializeField]
      private Image imageBg;
      [SerializeField]
      private Sprite colorGreen;
      [SerializeField]
      private Sprite colorRed;
      [SerializeField]
      private Sprite colorDefault;
      [SerializeField]
      private UnitIcon unitIcon;
      [SerializeField]
      private UnitIconLongTap longtap;
      [SerializeField]
      private BattlePrivatePlayerButtonModel model;
      #region 機能

      //=========================================================
      // Methods
      //=========================================================

      /// <summary>
      /// コントローラー
      /// </summary>
      private BattleEntryPrivateMatchingController controller
      {
        get { return (BattleEntryPrivateMatchingController)SingletonGameObjectComponent<PageSwitcher>.Instance.currentPageController; }
      }

      //-------------------------------------------------------------------------
      // UI

      /// <summary>
      /// ユニットアイコン作成
      /// </summary>
      private void MakeUnitIcon()
      {
        // The icon is built once and reused afterwards. The tap and long-tap handlers are
        // subscribed only inside this branch, so when unitIcon is already assigned they are not
        // hooked up here.
        if (unitIcon == null)
        {
          var obj = Instantiate(objUnitIconPrefab);
          var trans = obj.transform;
          trans.SetParent(transCover);
          // Zero local position and unit local scale place the new icon exactly on the cover,
          // wherever the prefab was authored.
          trans.localPosition = Vector3.zero;
          trans.localScale = Vector3.one;

          unitIcon = obj.GetComponent<UnitIcon>();
longtap.OnLongTapStart += UnitIconLogTap;
longtap.OnTapFinish += OnClick;
        }
      }

      /// <summary>
      /// 名前更新
      /// </summary>
      public void SetUIName(string strName)
      {
        textUserName.text = strName;
      }

      /// <summary>
      /// 指マーク表示切替
      /// </summary>
      public void SetActiveFinger(bool isActive)
      {
        objFinger.SetActive(isActive);
      }

      /// <summary>
      /// 変更可能表示切替
      /// </summary>
      public void SetActiveChange(bool isActive)
      {
        objChange.SetActive(isActive);
      }


      /// <summary>
      /// クリック状態 表示切替
      /// </summary>
      public void SetActiveOnClick(bool isActive)
      {
        // Only the tint changes here; the sprite chosen by SetTeamColor is kept.
        if (isActive)
        {
          imageBg.color = Color.white;
        }
        else
        {
          imageBg.color = Color.gray;
        }
      }

      /// <summary>
      /// 全更新
      /// </summary>
      public void SetUIALL(string strUserName, BattlePrivatePlayerButtonModel model, bool isMyTeam, bool isMine)
      {
        MakeUnitIcon();

        // A null model means no unit is shown. Clear passes null, and so does SetData until the
        // local player is entry-ready.
        if (model != null)
        {
          //ユニットの色
          if (isMyTeam)
          {
            // The viewer's team, or in BattleRoyal only the viewer's own slot, gets the full icon
            // with element, stars and level; the level is hidden for CPU slots.
            var sprite = RalvizoSingletonMonoBehaviour<UnitIconLoader>.Instance.GetUnitSprite(model.UnitMstId);

            var data        = new UnitIcon.UnitIconData();
            data.iLv        = model.UnitLevel;
            data.iLvMax     = model.UnitLevelMax;
            data.iStar      = model.Rarity;
            data.iStarMax   = model.MaxRarity;
            data.iElement   = model.Element;
            data.spriteUnit = sprite;

            unitIcon.SetUI(data);

            unitIcon.SetActiveAll      (false);
            unitIcon.SetActiveElement  (true);
            unitIcon.SetActiveLv       (!model.IsCpu);
            unitIcon.SetActiveStar     (true);

            objReady.SetActive(model.TeamSelectReady);

            // The change marker shows only on the local player's own slot, and only while that
            // slot is not yet team-ready.
            if (isMine)
            {
              if (model.TeamSelectReady)
              {
                SetActiveChange(false);
              }
              else
              {
                SetActiveChange(true);
              }
            }
            else
            {
              SetActiveChange(false);
            }
          }
          else
          {
            // For other teams only a blank, element-less icon is shown, so their unit stays hidden
            // while their ready mark still shows.
            var data      = new UnitIcon.UnitIconData();
            data.iElement = (int)ElementType.None;

            unitIcon.SetUI(data);

            unitIcon.SetActiveAll(false);

            objReady.SetActive(model.TeamSelectReady);
          }
        }
        else
        {
          var data = new UnitIcon.UnitIconData();
          data.iElement = (int)ElementType.None;

          unitIcon.SetUI(data);

          unitIcon.SetActiveAll(false);
          SetActiveChange(false);

          // With no unit to show, the ready mark reflects whether every player in the room is
          // ready for battle, not this slot alone.
          bool isReady = PhotonRoomContext.IsAllPlayerReadyToBattle() ? true : false;
          objReady.SetActive(isReady);
        }

        SetUIName(strUserName);
      }

      /// <summary>
      /// 指マーク更新
      /// </summary>
      public void SetFinger(bool mutual, bool occupied, bool isMine)
      {
        // 使用済みはじく前
        if (mutual)
        {
          // はじいたら以降の処理はしない
          if (occupied)
          {
            // While slots are still being chosen (mutual true), the finger marks free slots and is
            // hidden on occupied ones. Afterwards only the local player's slot shows it: mutual
            // false with isMine true shows it, isMine false hides it.
            SetActiveFinger(false);
            return;
          }

          // 描画処理
          SetActiveFinger(true);
          return;
        }

        // 選択はじいた後(あくまで指示は自分だけ)
        if (isMine)
        {
          SetActiveFinger(true);
          return;
        }
        SetActiveFinger(false);
      }

      /// <summary>
      /// チームカラー更新
      /// </summary>
      public void SetTeamColor(bool mutual, bool occupied, bool isMyTeam)
      {
          // 使用済みはじく前
          if (mutual)
          {
            // While slots are being chosen, every slot uses the default sprite, gray when taken
            // and white when free. Afterwards the tint returns to white and the sprite is green
            // for the viewer's team and red for others.
            imageBg.sprite = colorDefault;

            if (occupied)
            {
              imageBg.color = Color.gray;
              return;
            }
            else
            {
              imageBg.color = Color.white;
              return;
            }
          }

          // 選択はじいた後(あくまで指示は自分だけ)
          imageBg.color = Color.white;
          if (isMyTeam)
          {
            imageBg.sprite = colorGreen;
            return;
          }

          imageBg.sprite = colorRed;
      }

      /// <summary>
      /// 準備完了 表示切替
      /// </summary>
      public void SetActiveReady(bool isActive)
      {
        objReady.SetActive(isActive);
      }

      /// <summary>
      /// CP 表示切替
      /// </summary>
      public void SetActiveCom(bool isCom)
      {
        objCom.SetActive(isCom);
      }

      //-------------------------------------------------------------------------
      // Button

      /// <summary>
      /// ボタン"プレイヤーSlot"押下
      /// </summary>
      public void OnClick()
      {
        // Both tap handlers pass this slot's model, so the controller gets the slot's area, team
        // and player.
        controller.OnClickPlayerButton(model);
      }

      public void UnitIconLogTap()
      {
          controller.OnLongTab(model);
      }

      #endregion
    }
}
