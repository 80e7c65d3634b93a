/*
 * Acts as the single entry point for the battle HUD, forwarding each call to a UI block set in the
 * inspector. The blocks cover the clock, boss, player list, enemies, subjugation, damage numbers,
 * messages and popups. SetUIViewMode decides which mode block is visible and where the clock sits.
 * The time-stop popup methods also pause and resume the battle through BattleController: solo
 * matches pause, while other match types get a retire popup. Start enables every canvas in
 * canvasView.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Ralvizo
{
	public class BattleUIMainCanvas : RalvizoSingletonMonoBehaviour<BattleUIMainCanvas>
	{
		/// <summary>
		/// Each value selects one HUD block in SetUIViewMode; None shows no block.
		/// </summary>
		public enum EnumBattelUIMode
		{
            Team,
			Boss,
			PlayerList,
			EnemyList,
			Subjugation,
            None,
		};

		#region ui
		public BattleUIClock Clock;
		public GameObject TeamPoint;
		[SerializeField] BattleUIItemThunder thunderEff;
		/// <summary>
		/// All four abnormal-state overlays use the BattleUIAbnormalIce component, each on its own
		/// scene object.
		/// </summary>
		[SerializeField] BattleUIAbnormalIce abnormalBurn;
		[SerializeField] BattleUIAbnormalIce abnormalIce;
		[SerializeField] BattleUIAbnormalIce abnormalGravity;
		[SerializeField] BattleUIAbnormalIce abnormalConfusion;
		[SerializeField] BattleUIBossBlock bossBlock;
		[SerializeField] BattleUIPlayerListBlock playerListBlock;
		[SerializeField] BattleUIEnemyBlock enemyBlock;
		[SerializeField] BattleUISubjugationBlock subjugationBlock;
		[SerializeField] BattleUIUnitOrbit unitOrbit;
		[SerializeField] BattleUIDamagePoint damagePoint;
		[SerializeField] BattleUITopMessage topMessage;
		[SerializeField] BattleUIPopup battlePopup;
		[SerializeField] GameObject objTeamBattle;
		[SerializeField] GameObject objClockCenter;
		[SerializeField] GameObject objClockLeft;
		[SerializeField] Transform transMyDamagePoint;
		/// <summary>
		/// Public flag; this class only writes it, through SetOnUI.
		/// </summary>
		public bool isOnUI = false;
		#endregion

		[SerializeField] Camera cameraMainUI;
		[SerializeField] Canvas[] canvasView;

		private void Start()
		{
			// Every listed canvas is switched on at Start, so canvases left disabled in the scene
			// become visible once this object starts.
			for (int i = 0, max = canvasView.Length; i < max; i++)
			{
				canvasView[i].enabled = true;
			}
		}

		public void SetOnUI(bool isActive)
		{
			isOnUI = isActive;
		}

		public void SetStartThunder()
		{
			thunderEff.SetStartEff();
		}

		public void SetAbnormalBurn(bool isActive)
		{
			abnormalBurn.SetActiveEff(isActive);
		}

		public void SetAbnormalIce(bool isActive)
		{
			abnormalIce.SetActiveEff(isActive);
		}

		public void SetAbnormalGravity(bool isActive)
		{
			abnormalGravity.SetActiveEff(isActive);
		}

		public void SetAbnormalConfusion(bool isActive)
		{
			abnormalConfusion.SetActiveEff(isActive);
		}

		public void SetUIBossIcon(PlayerModel boss)
		{
			Sprite spriteIcon = BattleLogic.GetUnitIcon(boss.UnitModel.UnitMstId);
			int iElement = boss.UnitModel.UnitParam.Element;
			bossBlock.SetUI(spriteIcon, iElement);
		}

		public void SetUIBossHp(int iHp, int iHpMax)
		{
			bossBlock.SetUIHp(iHp, iHpMax);
		}

		public void SetUIPlayerList(PlayerModel myPlayer, List<PlayerModel> playerList)
		{
			// Builds one ranking entry per player in list order; isMyTeam compares team ids, so
			// myPlayer's own entry is marked as its team too.
			List<BattleUIPlayerListBlock.PlayerRanking> playerRanking = new List<BattleUIPlayerListBlock.PlayerRanking>();
			foreach (PlayerModel player in playerList)
			{
				BattleUIPlayerListBlock.PlayerRanking list = new BattleUIPlayerListBlock.PlayerRanking();
				list.spriteUnit = BattleLogic.GetUnitIcon(player.UnitModel.UnitMstId);
				list.strName = player.UserName;
				list.isMyTeam = (player.TeamId == myPlayer.TeamId);
				playerRanking.Add(list);
			}
			playerListBlock.SetUIList(playerRanking);
		}

		public void SetPlayerRanking(List<int> iListRank)
		{
			playerListBlock.SetPlayerRanking(iListRank);
		}

		public void SetUIEnemyList(List<PlayerModel> enemyPlayerList)
		{
			List<BattleUIEnemyBlock.EnemyList> enemyList = new List<BattleUIEnemyBlock.EnemyList>();
			foreach (PlayerModel player in enemyPlayerList)
			{
				BattleUIEnemyBlock.EnemyList list = new BattleUIEnemyBlock.EnemyList();
				list.spriteUnit = BattleLogic.GetUnitIcon(player.UnitModel.UnitMstId);
				list.iElement = player.UnitModel.UnitParam.Element;
				// Each enemy's count starts at the unit's initial life points; later changes go
				// through SetUICount.
				list.iCount = player.UnitModel.InitialLifePoint;
				enemyList.Add(list);
			}
			enemyBlock.SetUI(enemyList);
		}

		public void SetUICount(int iCount, int iEnemyNo, bool canRevival)
		{
			enemyBlock.SetUICount(iCount, iEnemyNo, canRevival);
		}

		public void SetUISubJugationTeamColor(bool isMyTeamLeft)
		{
			subjugationBlock.InitData(isMyTeamLeft);
		}

		public void SetUISubJugationPointLeft(int iPoint)
		{
			subjugationBlock.SetUIPointLeft(iPoint);
		}

		public void SetUISubJugationPointRight(int iPoint)
		{
			subjugationBlock.SetUIPointRight(iPoint);
		}

		/// <summary>
		/// Only turns the infinite marker on; nothing here turns it off.
		/// </summary>
		public void SetUISubJugationInfinitePoint(bool isLeftTeam)
		{
			if (isLeftTeam)
			{
				subjugationBlock.SetActiveInfiniteLeft(true);
			}
			else
			{
				subjugationBlock.SetActiveInfiniteRight(true);
			}
		}

		public void SetUIViewMode(EnumBattelUIMode enumMode)
		{
			// Hides every mode block first so that at most one stays shown after the switch.
			bossBlock.gameObject.SetActive(false);
			objTeamBattle.SetActive(false);
			playerListBlock.gameObject.SetActive(false);
			enemyBlock.gameObject.SetActive(false);
			subjugationBlock.gameObject.SetActive(false);
			switch (enumMode)
			{
				case BattleUIMainCanvas.EnumBattelUIMode.Team:
					objTeamBattle.SetActive(true);
					break;
				case BattleUIMainCanvas.EnumBattelUIMode.Boss:
					bossBlock.gameObject.SetActive(true);
					break;
				case BattleUIMainCanvas.EnumBattelUIMode.PlayerList:
					playerListBlock.gameObject.SetActive(true);
					break;
				case BattleUIMainCanvas.EnumBattelUIMode.EnemyList:
					enemyBlock.gameObject.SetActive(true);
					break;
				case BattleUIMainCanvas.EnumBattelUIMode.Subjugation:
					subjugationBlock.gameObject.SetActive(true);
					break;
				default:
					break;
			}

			// Team puts the clock in the center and Subjugation puts it at the top; every other
			// mode, including None, puts it on the left.
			if (enumMode == BattleUIMainCanvas.EnumBattelUIMode.Team)
			{
				Clock.SetActiveClockCenter();
			}
			else if(enumMode == BattleUIMainCanvas.EnumBattelUIMode.Subjugation)
			{
				Clock.SetActiveClockTop();
			}
			else
			{
				Clock.SetActiveClockLeft();
			}
		}

		public void SetActiveUnitOrbit(bool isActve)
		{
			unitOrbit.SetActiveGrid(isActve);
		}

		public float GetSlopeOrbit()
		{
			return unitOrbit.GetSlopeOrbit();
		}

		public void SetUIDamagePoint(int iDamage, Vector3 v3Pos, BattleUnitElementModel.ElementRelation elementRelation)
		{
			// Passes false for own damage, so the number uses the other-damage color and keeps its
			// draw order.
			damagePoint.SetUIDamage(iDamage, v3Pos, false, elementRelation);
		}

		public void SetUIDamagePointMyself(int iDamage, Vector3 v3Pos, BattleUnitElementModel.ElementRelation elementRelation)
		{
			damagePoint.SetUIDamage(iDamage, v3Pos, true, elementRelation);
		}

		public void SetDamagePointMyUnit(PlayerModel player)
		{
			damagePoint.SetDataMyUnit(player);
		}

		public void SetUIMessagePlayerKill(string strAttakerName, string strDefenderName, bool isAttackerMyTeam)
		{
			topMessage.SetUIMessagePlayerKill(strAttakerName, strDefenderName, isAttackerMyTeam);
		}

		public void SetUIMessageSuicide(string strPlayerName)
		{
			topMessage.SetUIMessageSuicide(strPlayerName);
		}

		public void SetUIMessageNormal(string strMessage)
		{
			topMessage.SetUIMessageNormal(strMessage);
		}

		public void PopupOpenTimeStop()
		{
            // Solo matches pause the battle and open the stop popup; other match types go through
            // PopupOpenTimeStopMulti, which opens the retire popup without pausing.
            if (PhotonSingletonMonoBehaviour<BattleController>.Instance.MatchType == BattleMatchType.Solo)
            {
                PhotonSingletonMonoBehaviour<BattleController>.Instance.Pause(true);
                battlePopup.OpenStopTime();
            }
            else
            {
                PopupOpenTimeStopMulti();
            }
		}

		public void PopupOpenTimeStopMulti()
		{
            // The solo check is repeated so that calling this method directly behaves the same as
            // PopupOpenTimeStop.
            if (PhotonSingletonMonoBehaviour<BattleController>.Instance.MatchType == BattleMatchType.Solo)
            {
                PhotonSingletonMonoBehaviour<BattleController>.Instance.Pause(true);
                battlePopup.OpenStopTime();
            }
            else
            {
                battlePopup.OpenRetireMulti();
            }
		}

		public bool PopupCloseTimeStop()
		{
            // Unpauses whatever the match type, then returns what ClosePopupAll reports.
            PhotonSingletonMonoBehaviour<BattleController>.Instance.Pause(false);
			return battlePopup.ClosePopupAll();
		}

        public bool GetIsOpen()
        {
            return battlePopup.GetIsOpen();
        }

		public Camera GetCamera()
		{
			return cameraMainUI;
		}
	}
}
