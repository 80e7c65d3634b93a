/*
 * Runs the local client's side of one battle, from setup to the result screen. Initialize stores
 * the clock, mission and team models and registers callbacks on each of them; those callbacks pick
 * the ending (time up, stock over, mission clear or fail). Each ending plays a direction and calls
 * battleEnd, which latches hasBattleEnded, turns off local input and starts polling the Photon
 * room until the result state reaches AllData. Only the master client uploads the results, and
 * only once. transitionToBattleResult then waits for OnEndAnimation before leaving the battle. App
 * pause, the back button, Pause and Retire each behave differently for the first tutorial, solo
 * and multi battles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Lorroren.Common;

namespace Ralvizo
{
	public class BattleController : PhotonSingletonMonoBehaviour<BattleController>
	{
		public BattleMatchType MatchType { get; private set; }
		public BattleRuleType Rule { get; private set; }
		public BattleFormat Format { get; private set; }
		public ClockModel Clock { get; private set; }
		public BattleMissionModel Mission { get; private set; }
		public TeamPointModel Team { get; private set; }

		/// <summary>
		/// Set by OnEndBattleStartAnimation, even when the battle has already ended.
		/// </summary>
		bool hasBattleStarted;
		public bool HasBattleStarted { get { return hasBattleStarted; } }

		/// <summary>
		/// Latched by battleEnd and never cleared here; the update callbacks check it so only the
		/// first end condition is acted on.
		/// </summary>
		bool hasBattleEnded;
		public bool HasBattleEnded { get { return hasBattleEnded; } }

		/// <summary>
		/// Set only by OnEndAnimation; transitionToBattleResult waits frame by frame until it is
		/// true.
		/// </summary>
		private bool finishedEndAnimation = false;
		/// <summary>
		/// Stops a second page switch if transitionToBattleResult runs again.
		/// </summary>
		private bool hasOrderTransitionToBattleResult = false;
		/// <summary>
		/// Set before this client disconnects from or leaves the room.
		/// </summary>
		public bool isRetire = false;
		/// <summary>
		/// Set once this client starts updateBattleResult and never cleared, so the polling loop
		/// starts the upload at most once per client.
		/// </summary>
		private bool isUpdatingResult;

		/// <summary>
		/// Must run before the other methods, since most of them read Clock, Mission or Team
		/// without a null check.
		/// </summary>
		public void Initialize(BattleMatchType matchType, BattleRuleType rule, BattleFormat format, PlayerModel myPlayer, List<PlayerModel> playerList, ClockModel clock, BattleMissionModel missionModel, TeamPointModel teamPointModel)
		{
			MatchType = matchType;
			Rule = rule;
			Format = format;
			Clock = clock;
			Mission = missionModel;
			Team = teamPointModel;
			// From here on the models call UpdateClock, UpdateMission and UpdateTeam whenever they
			// report a change.
			Clock.Register(UpdateClock);
			Mission.Register(UpdateMission);
			Team.Register(UpdateTeam);

			// FPS設定
			AppUtilty.SetFrameRate(BattleConfig.FrameRate);

			// photon送信レート設定
			setPhotonSendRate(BattleConfig.PhotonSendRate, BattleConfig.PhotonSendRateOnSerialize);
		}

		private void setPhotonSendRate(int photonSendRate, int photonSendRateOnSerialize)
		{
			PhotonNetwork.sendRate = photonSendRate;
			PhotonNetwork.sendRateOnSerialize = photonSendRateOnSerialize;
		}

		/// <summary>
		/// The camera is set up in every case, but a reconnected client returns before the player
		/// start, the unit cut-in and turning units toward the camera.
		/// </summary>
		public void BattleStart()
		{
			RalvizoSingletonMonoBehaviour<CameraMovePointController>.Instance.InitPoint();
			RalvizoSingletonMonoBehaviour<CameraController>.Instance.MoveStart();
			if (BattleDataEntity.Reconnected) return;

			PhotonSingletonMonoBehaviour<PlayerController>.Instance.MyPlayer.BattleStart();
			RalvizoSingletonMonoBehaviour<BattleDirection>.Instance.PlayStartUnitCutIn();
			foreach (var p in PhotonSingletonMonoBehaviour<PlayerController>.Instance.AllPlayerList)
				p.UnitModel.Unit.RotateFlont(); // 全ユニットをカメラに向ける
		}

		/// <summary>
		/// Does nothing until time is up and the battle has not ended. With a mission,
		/// Mission.TimeUp() runs first so that HasCleared, read next, reflects the final judgement.
		/// </summary>
		public void UpdateClock(ClockModel model)
		{
			if (!model.IsTimeUp) return;
			if (hasBattleEnded) return;
			if (!Mission.ExistsMission)
			{
				timeUp();
			}
			else
			{
				Mission.TimeUp();
				if (Mission.HasCleared)
					missionClear();
				else
					missionFail();
			}
		}

		/// <summary>
		/// Any mission update before the end hides the tutorial contents, even one that neither
		/// clears nor fails the mission.
		/// </summary>
		public void UpdateMission(BattleMissionModel model)
		{
			if (hasBattleEnded) return;

			RalvizoSingletonMonoBehaviour<BattleTutorialController>.Instance.SetActiveTutorialContents(false);
			if (model.HasCleared)
				missionClear();
			else if (model.HasFailed)
				missionFail();
		}

		/// <summary>
		/// Plain stock over is checked before conquest stock over. With a mission, stock over is
		/// settled the same way as a time-up.
		/// </summary>
		public void UpdateTeam(TeamPointModel model)
		{
			if (hasBattleEnded) return;

			if (model.IsStockOver())
			{
				if (!Mission.ExistsMission)
				{
					teamStockOver();
				}
				else
				{
					Mission.TimeUp();
					if (Mission.HasCleared)
						missionClear();
					else
						missionFail();
				}
			}
			else if (model.IsConquestStockOver())
			{
				conquestStockOver();
			}
		}

		private void timeUp()
		{
			RalvizoSingletonMonoBehaviour<BattleDirection>.Instance.PlayGameEnd();
			battleEnd();
		}

		private void teamStockOver()
		{
			// Win or lose is decided by comparing the winning team id on the local player's team
			// points with the local player's own team id.
			if (PhotonSingletonMonoBehaviour<PlayerController>.Instance.MyPlayer.TeamPoint.WinTeamId == PhotonSingletonMonoBehaviour<PlayerController>.Instance.MyPlayer.TeamId)
			{
				RalvizoSingletonMonoBehaviour<BattleDirection>.Instance.PlayStartTeamWin();
			}
			else
			{
				RalvizoSingletonMonoBehaviour<BattleDirection>.Instance.PlayStartTeamLose();
			}
			battleEnd();
		}

		/// <summary>
		/// Same win/lose choice as teamStockOver, reached through the conquest stock check.
		/// </summary>
		private void conquestStockOver()
		{
			if (PhotonSingletonMonoBehaviour<PlayerController>.Instance.MyPlayer.TeamPoint.WinTeamId == PhotonSingletonMonoBehaviour<PlayerController>.Instance.MyPlayer.TeamId)
			{
				RalvizoSingletonMonoBehaviour<BattleDirection>.Instance.PlayStartTeamWin();
			}
			else
			{
				RalvizoSingletonMonoBehaviour<BattleDirection>.Instance.PlayStartTeamLose();
			}
			battleEnd();
		}

		/// <summary>
		/// battleEnd runs before the clear animation starts. The animation's callback calls
		/// OnEndAnimation, which lets transitionToBattleResult continue. If BossHpZero is enabled,
		/// the boss camera animation on the boss unit plays instead of the clear direction.
		/// </summary>
		private void missionClear()
		{
			var onEndClearAnim = new System.Action(() =>
			{
				OnEndAnimation();
			});

			battleEnd();

			if (!Mission.BossHpZero.Enabled)
				RalvizoSingletonMonoBehaviour<BattleDirection>.Instance.PlayStartClear(onEndClearAnim);
			else
				RalvizoSingletonMonoBehaviour<BossCameraController>.Instance.StartAnim(Mission.BossHpZero.Boss.UnitModel.Unit, onEndClearAnim);
		}

		private void missionFail()
		{
			RalvizoSingletonMonoBehaviour<BattleDirection>.Instance.PlayStartFailed();
			battleEnd();
		}

		/// <summary>
		/// The flag is set first so that model callbacks arriving during the end sequence return
		/// early.
		/// </summary>
		private void battleEnd()
		{
			hasBattleEnded = true;

			// 自ユニット入力OFF
			var myUnit = PhotonSingletonMonoBehaviour<PlayerController>.Instance.MyPlayer.UnitModel.Unit;
			var inputCont = myUnit.GetComponent<SpringInput>();
			inputCont.isInput = false;

			// Every client starts the wait loop; only the master does the upload inside it.
			StartCoroutine(WaitungUpdateBattleResult());
		}


		// バトル結果が連合された事を確認して終了
		IEnumerator WaitungUpdateBattleResult()
		{
			// Checks the room property every 0.2 seconds. If the master role passes to this client
			// mid-battle, its own isUpdatingResult is still false, so it starts an upload itself.
			while (PhotonRoomContext.HasUpdatedBattleResult != (int)BattleResultUpdateState.AllData)
			{
				// マスターが更新してないとき
				if (PhotonNetwork.isMasterClient && !isUpdatingResult)
				{
					isUpdatingResult = true;
					StartCoroutine(updateBattleResult());
				}
				yield return new WaitForSeconds(0.2f);
			}
			if (BattleConfig.IsDebug)
				RalvizoSingletonMonoBehaviour<DebugBattleController>.Instance.Clear();

			// Runs only after the room reports AllData, so no client leaves before the results are
			// recorded.
			StartCoroutine(transitionToBattleResult());
		}


		IEnumerator updateBattleResult()
		{
			// The server copy is fetched first. If its status is already BattleEnd, the results
			// went out earlier, so the room is marked AllData and nothing is sent again.
			yield return StartCoroutine(BattleResultLogic.GetBattleDataForResultCheck(BattleDataEntity.BattleDataId));
			// 既に送られてたらしない
			if (BattleResultDataEntity.BattleData.status == (int)BattleStatus.BattleEnd)
			{
				PhotonRoomContext.SetHasUpdatedBattleResult(BattleResultUpdateState.AllData);
				yield break;
			}
			// チームバトル更新
			if (BattleRuleTypeExt.IsTeamBattleRule(PhotonRoomContext.RuleType))
			{
				// 全データ送られてなかったら最後にも送る
				if (PhotonRoomContext.HasUpdatedBattleResult == (int)BattleResultUpdateState.None)
				{
					// Team data is sent only while the room state is still None; once the state
					// has moved past None it is skipped.
					yield return StartCoroutine(BattleResultLogic.UpdateBattleResultTeamData(BattleDataEntity.BattleDataId, PhotonSingletonMonoBehaviour<PlayerController>.Instance.AllPlayerList, PhotonSingletonMonoBehaviour<PlayerController>.Instance.MyPlayer.TeamPoint.WinTeamId));
				}
			}
			else
			{
				// Non-team rules have no team data, so the state goes straight to TeamData.
				PhotonRoomContext.SetHasUpdatedBattleResult(BattleResultUpdateState.TeamData);
			}

			// ソロバトル
			if (BattleResultDataEntity.BattleData.matchType == (int)BattleMatchType.Solo)
			{
				// Solo battles send the elapsed time and the cleared flag first, then the
				// per-player data that multi battles also send.
				yield return StartCoroutine(BattleResultLogic.UpdateBattleResultSoloData(BattleDataEntity.BattleDataId, PhotonSingletonMonoBehaviour<PlayerController>.Instance.MyPlayer, Clock.SpentTime, Mission.HasCleared));
				yield return StartCoroutine(BattleResultLogic.UpdateBattleResultData(BattleDataEntity.BattleDataId, PhotonSingletonMonoBehaviour<PlayerController>.Instance.AllPlayerList));
			}
			// マルチ
			else
			{
				yield return StartCoroutine(BattleResultLogic.UpdateBattleResultData(BattleDataEntity.BattleDataId, PhotonSingletonMonoBehaviour<PlayerController>.Instance.AllPlayerList));
			}
			yield return StartCoroutine(BattleResultLogic.PushQuestEndLogger(BattleDataEntity.BattleDataId));
			// Set only after every upload has finished; this ends the polling loop on all clients.
			PhotonRoomContext.SetHasUpdatedBattleResult(BattleResultUpdateState.AllData);
			ValbeTec.StaticUnityLoggerT<Debug>.Log("バトル結果の送信完了");
		}

		/// <summary>
		/// Returns before the countdown if the battle ended during the start animation. Otherwise
		/// it starts the clock, enables input, offers each listed step to the tutorial controller
		/// (which ignores them outside tutorials) and turns on every CPU player's AI.
		/// </summary>
		public void OnEndBattleStartAnimation()
		{
			hasBattleStarted = true;
			if (hasBattleEnded) return;

			PhotonSingletonMonoBehaviour<ClockController>.Instance.CountDownStart();

			var myUnit = PhotonSingletonMonoBehaviour<PlayerController>.Instance.MyPlayer.UnitModel.Unit;
			var inputCont = myUnit.GetComponent<SpringInput>();
			inputCont.isInput = true;
			RalvizoSingletonMonoBehaviour<BattleUIMyUnit>.Instance.SetActiveClickSkillButton(false);
			// チュートリアル
			RalvizoSingletonMonoBehaviour<BattleTutorialController>.Instance.Step(BattleTutorialStepType.HowToMove);
			RalvizoSingletonMonoBehaviour<BattleTutorialController>.Instance.Step(BattleTutorialStepType.HowToAttack1);
			RalvizoSingletonMonoBehaviour<BattleTutorialController>.Instance.Step(BattleTutorialStepType.ItemBox);
			RalvizoSingletonMonoBehaviour<BattleTutorialController>.Instance.Step(BattleTutorialStepType.ItemBoxStep4);
			RalvizoSingletonMonoBehaviour<BattleTutorialController>.Instance.Step(BattleTutorialStepType.Trap);
			RalvizoSingletonMonoBehaviour<BattleTutorialController>.Instance.Step(BattleTutorialStepType.BattleRuleTeam);
			RalvizoSingletonMonoBehaviour<BattleTutorialController>.Instance.Step(BattleTutorialStepType.BattleRuleKillAllEnemy);
			RalvizoSingletonMonoBehaviour<BattleTutorialController>.Instance.Step(BattleTutorialStepType.BattleRuleBossBattle);
			RalvizoSingletonMonoBehaviour<BattleTutorialController>.Instance.Step(BattleTutorialStepType.BattleRuleColosseum);

			PhotonSingletonMonoBehaviour<PlayerController>.Instance.CpuPlayerList.ForEach(cpu =>
			{
				cpu.UnitModel.Unit.unitAI.SetActiveAI(true);
			});
		}

		public void OnEndAnimation()
		{
			finishedEndAnimation = true;
		}



		// バトルリザルトに移行
		IEnumerator transitionToBattleResult()
		{
			// Waits one frame at a time; OnEndAnimation must eventually be called or the result
			// screen is never reached.
			while (!finishedEndAnimation)
				yield return null; // 終了アニメーション終了を待つ

			if (hasOrderTransitionToBattleResult) yield break;

			// ダウンロードエフェクトが乗ってしまうので先に音をとめておく
			SoundManager.Instance.StopAll();

			// 1f落ちの可能性があるため
			AppUtilty.SetFrameRate(CommonConst.FRAME_RATE);

			// No yield comes between the check above and this assignment, so a second run of this
			// coroutine stops at the check.
			hasOrderTransitionToBattleResult = true;

			// 初回チュートリアル終了済みの場合リザルトへ遷移、未終了はLtv送信
			if (TutorialManager.Instance.Finished)
			{
				object[] param = new object[] { BattleDataEntity.BattleDataId };
				// The battle data id is the only parameter the result page gets.
				PageSwitcher.Instance.SwitchPage(BattleResult.SCENE, BattleResult.TOP_PAGE, param, LoadingWindow.LoadEffectType.FullScreenLoading);
			}
			else
			{
				// 初回チュートリアル終了Ltv送信
				FoxPlugin.sendLtv(8051);
				// When the first tutorial is unfinished, the result page is skipped: an LTV and a
				// tutorial event are sent and the tutorial advances to its next step.
				FoxPlugin.sendEvent("tutorial", null, null, 1);
				TutorialManager.Instance.NextStep();
			}
		}

		/// <summary>
		/// Unity calls this on pause and resume. The first tutorial battle is checked before the
		/// solo/multi split, so it overrides both.
		/// </summary>
		void OnApplicationPause(bool pauseStatus)
		{
			// 初回チュートリアル
			if (RalvizoSingletonMonoBehaviour<BattleTutorialController>.Instance.Tutorial.IsFirstTutorialBattle)
			{
				if (pauseStatus)
					onBackgroundFirstTutorialBattle();
				else
					onForegroundFirstTutorialBattle();
			}

			else
			{
				// ソロバトル
				if (MatchType == BattleMatchType.Solo)
				{
					if (pauseStatus)
						onBackgroundSoloBattle();
					else
						onForegroundSoloBattle();
				}
				// マルチバトル
				else
				{
					if (pauseStatus)
						onBackgroundMultiBattle();
					else
						onForegroundMultiBattle();
				}
			}
		}

		private void onBackgroundMultiBattle()
		{
			// A multi battle cannot be paused, so going to the background disconnects at once and
			// marks the client as retired.
			isRetire = true;
			PhotonNetwork.Disconnect();
		}

		private void onForegroundMultiBattle()
		{
			RalvizoSingletonMonoBehaviour<BattleUiController>.Instance.OpenPopupOnApplicationPause();
		}

		private void onBackgroundSoloBattle()
		{
			//ポップアップ表示
			RalvizoSingletonMonoBehaviour<BattleUiController>.Instance.OpenPopupResumeOrRetire();
		}

		private void onForegroundSoloBattle()
		{
			//自動ポーズ
			RalvizoSingletonMonoBehaviour<BattleTutorialController>.Instance.Pause(true);
		}

		private void onBackgroundFirstTutorialBattle()
		{
			// ポーズ処理強制
			Pause(true);
		}

		/// <summary>
		/// On return, the game stays paused only if a tutorial dialog is open; otherwise time
		/// resumes.
		/// </summary>
		private void onForegroundFirstTutorialBattle()
		{
			// チュートリアルダイアログが開いてる場合ポーズ
			if (RalvizoSingletonMonoBehaviour<BattleTutorialController>.Instance.GetIsOpen())
			{
				Pause(true);
			}
			else
			{
				Pause(false);
			}
		}

		public void OnNativeBackBtnClick()
		{
			// The back button does nothing while an error popup is open, if it just closed a
			// resume/retire popup, or during the first tutorial battle.
			if (RalvizoSingletonMonoBehaviour<BattleUiController>.Instance.IsOpenErrorPopup) return;
			if (RalvizoSingletonMonoBehaviour<BattleUiController>.Instance.ClosePopupResumeOrRetire()) return;
			if (RalvizoSingletonMonoBehaviour<BattleTutorialController>.Instance.Tutorial.IsFirstTutorialBattle) return;

			// Both branches currently open the same resume/retire popup.
			if (BattleDataEntity.MatchType != BattleMatchType.Solo)
				onNativeBackMultiBattle();
			else
				onNativeBackSoloBattle();
		}

		private void onNativeBackMultiBattle()
		{
			RalvizoSingletonMonoBehaviour<BattleUiController>.Instance.OpenPopupResumeOrRetire();
		}

		private void onNativeBackSoloBattle()
		{
			RalvizoSingletonMonoBehaviour<BattleUiController>.Instance.OpenPopupResumeOrRetire();
		}

		/// <summary>
		/// Pausing stops the battle clock and sets Unity's timeScale to 0; unpausing always sets it
		/// back to 1, not to any earlier value.
		/// </summary>
		public void Pause(bool enable)
		{
			Clock.Pause(enable);
			if (enable)
				Time.timeScale = 0f;
			else
				Time.timeScale = 1f;
		}

		/// <summary>
		/// Multi retire disconnects and goes straight home. Solo retire tells the mission model and
		/// unpauses, so the battle continues to its normal end.
		/// </summary>
		public void Retire()
		{
			SoundManager.Instance.StopAll();
			if (MatchType != BattleMatchType.Solo)
			{
				isRetire = true;
				PhotonNetwork.Disconnect();
				BattleEntryLogic.TransitToHomePage();
			}
			else
			{
				Mission.Retire();
				Pause(false);
			}
		}

		public void DisconnectNonPlayingUser()
		{
			isRetire = true;
			// Leaves the room instead of disconnecting, then shows the same popup as returning to
			// a multi battle.
			PhotonNetwork.LeaveRoom();
			RalvizoSingletonMonoBehaviour<BattleUiController>.Instance.OpenPopupOnApplicationPause();
		}
	}
}
