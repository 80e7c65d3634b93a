/*
 * Runs the party-matching page that joins a friend party to an opposing party and starts a shared
 * battle over Photon. Show starts initialize, which downloads trap and unit resources, fills the
 * title UI and, on the master client, either enters server-side group matching or assigns teams
 * directly for Conquest. Photon callbacks and buffered RPCs then move every client through the
 * MatchingStatus stages: create battle data, download it, wait for all players, then load the
 * battle scene. The timeout coroutine and the run, leaveRoom and groupJoinFailed flags are shared
 * across these callbacks, and they decide whether a disconnect counts as an error.
 */
namespace Ralvizo
{
	using System;
	using Lorroren.Common;
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;
	using ValbeTec;
	using UnityEngine.UI;
	using System.Linq;

	public class BattleEntryPartyMatchingController : PageRoot, IAppNetworkErrorButton
	{
		public GameObject PupupInner;
		/// <summary>
		/// Added at Awake and wired by RegistCallback, so Photon events reach this page's handlers
		/// only after Awake has run.
		/// </summary>
		PhotonCallbacks photonCallbacks;
		PhotonPlayerContext myPhotonPlayerContext;
		[SerializeField] PhotonView photonView;
		/// <summary>
		/// Guards StartBattle so that battle data is requested at most once per page instance, even
		/// when StartBattle is reached again from a later callback or a master switch.
		/// </summary>
		bool                 doGetBattleData;


		[SerializeField] BattleEntryQuickMatchTitle battleEntryQuickMatchTitle;
		[SerializeField] PartyCounterView           timer;

		[SerializeField]
		GameObject objInnerMatchingFailed;
		[SerializeField]
		GameObject objQuitMatching;
		[SerializeField]
		GameObject objLoadingBlock;

		/// <summary>
		/// Set on any join failure and read by the next CbOnJoinedRoom, which then re-enters group
		/// matching before clearing it.
		/// </summary>
		bool groupJoinFailed = false;

		/// <summary>
		/// Marks a disconnect as deliberate; CbonDisconnectedFromPhoton throws a matching failure
		/// only while this is false, so every path that calls Disconnect on purpose sets it first.
		/// </summary>
		bool leaveRoom = false;

		/// <summary>
		/// Holds the running StartTimeoutError coroutine so it can be stopped once battle data is
		/// loaded or the connection drops.
		/// </summary>
		IEnumerator coroutineWork;

		/// <summary>
		/// Loop condition of StartTimeoutError; getBattleData clears it so the timeout stops after
		/// loading succeeds.
		/// </summary>
		bool run = true;

		void IAppNetworkErrorButton.OnOK()
		{
		}

		void IAppNetworkErrorButton.OnCancel()
		{
			BattleEntryLogic.TransitToBattleTopPage();
		}

		void IAppNetworkErrorButton.OnResume()
		{
		}

		void Awake()
		{
			photonCallbacks = gameObject.AddComponent<PhotonCallbacks>();
			RegistCallback();

			groupJoinFailed = false;
		}

		private void RegistCallback()
		{
			photonCallbacks.Clear();
			photonCallbacks.onConnectedToMaster        = CbOnConnectedToMaster;
			photonCallbacks.onPhotonJoinRoomFailed     = CbOnPhotonJoinRoomFailed;
			photonCallbacks.onPhotonCreateRoomFailed   = CbOnPhotonCreateRoomFailed;
			photonCallbacks.onJoinedRoom               = CbOnJoinedRoom;
			photonCallbacks.onPhotonPlayerConnected    = CbOnPhotonPlayerConnected;
			photonCallbacks.onConnectionFail           = CbOnConnectionFail;
			photonCallbacks.onDisconnectedFromPhoton   = CbonDisconnectedFromPhoton;
			photonCallbacks.onMasterClientSwitched     = CbOnMasterClientSwitched;
		}

		public override void OnLoad()
		{
			base.OnLoad();

			LoadingWindow.Instance.Show(LoadingWindow.LoadEffectType.BattleTips, null);
		}

		/// <summary>
		/// Starts initialize before the master sets maxPlayers; the coroutine runs only up to its
		/// first yield here, so maxPlayers is set in this same frame.
		/// </summary>
		public override void Show(object[] parameters = null)
		{
			base.Show(null);

			PopupManager.Instance.SetObjInner(PupupInner);

			myPhotonPlayerContext = new PhotonPlayerContext(PhotonNetwork.player);

			StartCoroutine(initialize());

			if(PhotonNetwork.isMasterClient)
			{
				PhotonNetwork.room.maxPlayers = (byte)MatchingDataEntity.maxPlayers;

			}
		}

		/// <summary>
		/// Both downloads finish before the UI is filled, because the title's trap sprites and
		/// conquest unit chips come from those resources. Only the master starts matching and the
		/// counter; other clients follow through RPCs and room status.
		/// </summary>
		private IEnumerator initialize()
		{

			// バトル開催期間のチェック
			yield return StartCoroutine(BattleEntryTopLogic.IsBattleClose());

			yield return StartCoroutine(generateTrapViewSync());
			yield return StartCoroutine(generateConquestUnitViewSync());


			GameObject timeoutTimerObj = Resources.Load<GameObject>("Prefabs/BattleEntry/TimeoutTimer");
			Instantiate(timeoutTimerObj);

			battleEntryQuickMatchTitle.SetUI(MatchingDataEntity.battleScheduleDataEntity.battleTopStageMstDataEntity.stageName,
											 MatchingDataEntity.battleScheduleDataEntity.battleTopBattleMstDataEntity.ruleType.DisplayName(),
											 BattleEntryTopLogic.GetTrapSpriteList(MatchingDataEntity.battleScheduleDataEntity.stageTrapPriorityDataEntityList),
											 BattleFormat.Free,
											 false);

			battleEntryQuickMatchTitle.SetConquestUnit(MatchingDataEntity.battleScheduleDataEntity.battleConquestCpuUnitMstEntityList);

			MatchingDataEntity.partyMatchingStatus = PartyMatchingStatus.FriendMatchingComplete;

			if(PhotonNetwork.isMasterClient)
			{
				// ◇協力のみ抽選を行わない
				if(MatchingDataEntity.ruleId != (int)BattleRuleType.Conquest)
				{
					EntryPartyMatch(MatchingDataEntity.roomName);

				}
				else
				{
					SetFriendTeamAndPosition(true);
				}

				timer.StartCounter();
			}

		}

		IEnumerator generateTrapViewSync()
		{
			yield return StartCoroutine(BattleEntryTopLogic.AllDownloadBattleTrap(MatchingDataEntity.battleScheduleDataEntity.stageTrapPriorityDataEntityList));
		}

		IEnumerator generateConquestUnitViewSync()
		{
			yield return StartCoroutine(BattleEntryTopLogic.AllDownloadUnitChip(MatchingDataEntity.battleScheduleDataEntity.battleConquestCpuUnitMstEntityList));
		}

		/// <summary>
		/// Integer-averages PlayerSkill over everyone in the room: skills 10, 15 and 20 give 45/3 =
		/// 15, while 10 and 15 give 25/2 = 12 because the division truncates before FloorToInt.
		/// When the sum is 0 the result stays 0, which also keeps an empty room from dividing by
		/// zero.
		/// </summary>
		private int GetPlayerSkillAverage()
		{
			int average = 0;
			int sum     = 0;
			int count   = 0;

			//ルーム内のプレイヤーのunitLevelMaxの平均値算出
			foreach(PhotonPlayer player in PhotonNetwork.playerList)
			{
				PhotonPlayerContext photonPlayerContext = new PhotonPlayerContext(player);
				sum += photonPlayerContext.PlayerSkill;
				count++;
			}

			if(sum > 0)
			{
				average = Mathf.FloorToInt(sum / count);
			}

			return average;
		}

		/// <summary>
		/// Sends the room's average skill to group matching. An Entry result means this party is
		/// waiting and takes the home side (positions from 1). A Complete result means an opponent
		/// was found: this party takes the away side (positions from 4) and every client is told,
		/// by a buffered RPC, to move to the enemy's room.
		/// </summary>
		public void EntryPartyMatch(string roomName)
		{
			GroupMatchingService.EntryGroupMatching(roomName, GetPlayerSkillAverage(), res =>
				{
					MatchingDataEntity.partyMatchingStatus = res.result.partyMatchingStatus;
					MatchingDataEntity.playerDivision      = res.result.playerDivision;
					PhotonRoomContext.SetPlayerSkill(res.result.playerDivision);

					if(MatchingDataEntity.partyMatchingStatus == PartyMatchingStatus.PartyMatchingEntry)
					{
						Debug.LogFormat("[PartyMatchingEntry] 自分のルーム番号:{0}    相手のルーム番号:{1}", roomName, res.result.enemyRoomNo);

						PhotonRoomContext.SetStatus(MatchingStatus.PartyMatchingEntry);

						SetFriendTeamAndPosition(true);
					}
					else if(MatchingDataEntity.partyMatchingStatus == PartyMatchingStatus.PartyMatchingComplete)
					{
						Debug.LogFormat("[PartyMatchingComplete] 自分のルーム番号:{0}    相手のルーム番号:{1}", roomName, res.result.enemyRoomNo);

						PhotonRoomContext.SetStatus(MatchingStatus.PartyMatchingComplete);

						SetFriendTeamAndPosition(false);

						photonView.RPC("rpcLeaveRoomAndJoinGroupRoom", PhotonTargets.AllBuffered, res.result.enemyRoomNo);
					}
				});
		}

		/// <summary>
		/// On the master, outside Conquest, lowers the room capacity by the number of CPU-flagged
		/// players; for example, maxPlayers 6 with 2 CPU players gives a limit of 4.
		/// </summary>
		public void ChangeRoomProperty()
		{
			if(PhotonNetwork.isMasterClient)
			{
				if(MatchingDataEntity.battleScheduleDataEntity.battleTopBattleMstDataEntity.ruleType != (int)BattleRuleType.Conquest)
				{
					// マッチング中ポップアップ表示
					PartyMatchLogic.Instance.setVisible(true);

					int cpuCount = 0;
					foreach(PhotonPlayer player in PhotonNetwork.playerList)
					{
						PhotonPlayerContext photonPlayerContext = new PhotonPlayerContext(player);
						if(photonPlayerContext.CpuOn)
						{
							cpuCount++;
						}
					}
					PhotonNetwork.room.maxPlayers = MatchingDataEntity.maxPlayers - cpuCount;

				}

			}

		}

		[PunRPC]
		private void rpcLeaveRoomAndJoinGroupRoom(string enemyRoomNo)
		{
			// 全員退室はマスターが最後に取る
			if(PhotonNetwork.isMasterClient)
			{
				StartCoroutine(PartyMatchLogic.Instance.WaitUntilLastOneAndLeaveRoom());
			}
			else
			{
				PartyMatchLogic.Instance.LeaveRoom();
			}

			StartCoroutine(PartyMatchLogic.Instance.JoinPartyRoom(enemyRoomNo));
		}

		private void CbOnConnectedToMaster()
		{
			PartyMatchLogic.Instance.CbOnConnectedToMaster();
		}

		/// <summary>
		/// Each create failure is logged and then turned into a MatchingFailedException; the
		/// specific codes only change the log tag.
		/// </summary>
		private void CbOnPhotonCreateRoomFailed(object[] codeAndMsg)
		{
			int errorCode = Convert.ToInt32(codeAndMsg[0]);
			string message = (string)codeAndMsg[1];

			Debug.LogFormat("[error code]{0}    [error message] {1}", errorCode, message);

			if(errorCode == ErrorCode.InternalServerError)
			{
				Debug.LogError("[InternalServerError] サーバーへ接続できません。");
				throw MatchingFailedException.New("サーバーへ接続できません。");
			}
			else if(errorCode == ErrorCode.ServerFull)
			{
				Debug.LogError("[ServerFull] サーバーへ接続できません。");
				throw MatchingFailedException.New("サーバーへ接続できません。");
			}
			else if(errorCode == ErrorCode.UserBlocked)
			{
				Debug.LogError("[UserBlocked] サーバーへ接続できません。");
				throw MatchingFailedException.New("サーバーへ接続できません。");
			}
			else if(errorCode == ErrorCode.MaxCcuReached)
			{
				Debug.LogError("[MaxCcuReached] サーバーへ接続できません。");
				throw MatchingFailedException.New("サーバーへ接続できません。");
			}
			else if(errorCode == ErrorCode.GameIdAlreadyExists)
			{
				Debug.LogError("[GameIdAlreadyExists] サーバーへ接続できません。");
				throw MatchingFailedException.New("サーバーへ接続できません。");
			}
			else
			{
				throw MatchingFailedException.New("サーバーへ接続できません。");
			}
		}

		private void CbOnPhotonJoinRoomFailed(object[] codeAndMsg)
		{
			int errorCode = Convert.ToInt32(codeAndMsg[0]);
			string message = (string)codeAndMsg[1];

			Debug.LogFormat("[error code]{0}    [error message] {1}", errorCode, message);

			// Set before the code is examined, so whichever room is joined next triggers a new
			// group-matching entry in CbOnJoinedRoom.
			groupJoinFailed = true;

			if(errorCode == ErrorCode.InternalServerError)
			{
				Debug.LogError("[InternalServerError] サーバーへ接続できません。");
				throw MatchingFailedException.New("サーバーへ接続できません。");
			}
			else if(errorCode == ErrorCode.ServerFull)
			{
				Debug.LogError("[ServerFull] サーバーへ接続できません。");
				throw MatchingFailedException.New("サーバーへ接続できません。");
			}
			else if(errorCode == ErrorCode.UserBlocked)
			{
				Debug.LogError("[UserBlocked] サーバーへ接続できません。");
				throw MatchingFailedException.New("サーバーへ接続できません。");
			}
			else if(errorCode == ErrorCode.MaxCcuReached)
			{
				Debug.LogError("[MaxCcuReached] サーバーへ接続できません。");
				throw MatchingFailedException.New("サーバーへ接続できません。");
			}
			else if(errorCode == ErrorCode.GameFull
				 || errorCode == ErrorCode.GameClosed
				 || errorCode == ErrorCode.NoRandomMatchFound
				 || errorCode == ErrorCode.GameDoesNotExist)
			{
				// When the target room is full, closed, missing or unmatched, the client falls
				// back to joining or creating its own party room.
				PartyMatchLogic.Instance.JoinOrCreateRoom(MatchingDataEntity.roomName);
			}

		}

		private void CbOnJoinedRoom()
		{
			// This branch fires only on the master client when the room was rejoined after a failed group join.
			if(groupJoinFailed && PhotonNetwork.isMasterClient)
			{
				EntryPartyMatch(MatchingDataEntity.roomName);
			}
			groupJoinFailed = false;

			// A join can complete the party, so readiness is checked here as well as when another
			// player connects.
			if(PartyMatchLogic.Instance.ReadyToPartyBattle())
			{
				StartBattle();
			}
		}

		private void CbOnPhotonPlayerConnected(PhotonPlayer newPlayer)
		{
			PartyMatchLogic.Instance.CbOnPhotonPlayerConnected(newPlayer);

			// 実際は入ってすぐにバトルスタートはしない
			if(PartyMatchLogic.Instance.ReadyToPartyBattle())
			{
				StartBattle();
			}
		}

		public void OnClickMatchingFailed()
		{
			leaveRoom = true;
			PartyMatchLogic.Instance.Disconnect();

			BattleEntryLogic.TransitToBattleTopPage();
		}

		public void CbOnConnectionFail(DisconnectCause cause){
			throw MatchingFailedException.New("通信が切断されました。");
		}

		/// <summary>
		/// Hides the loading overlay and stops the timeout before deciding; only an unexpected drop
		/// (leaveRoom false) is raised as a matching failure.
		/// </summary>
		public void CbonDisconnectedFromPhoton()
		{
			PopupManager.Instance.SetActiveLoading(false, false);

			if(coroutineWork != null)
			{
				StopCoroutine(coroutineWork);
			}
			if(!leaveRoom)
			{
				throw MatchingFailedException.New("通信が切断されました。");
			}
		}

		/// <summary>
		/// Lets a newly promoted master resume from the room's recorded status. A pending data
		/// creation restarts StartBattle. Created data leads to waiting for downloads if this
		/// client already has its data, and to StartBattle otherwise. Finished downloads move
		/// straight to the scene. Any earlier stage starts the battle either at once or, while the
		/// counter still runs, only when the party is ready.
		/// </summary>
		private void CbOnMasterClientSwitched(PhotonPlayer newMasterClient)
		{
			if(!PhotonNetwork.isMasterClient)
			{
				return;
			}

			timer.StartCounter();

			// BattleDataパート
			if(PhotonRoomContext.Status == MatchingStatus.CreateBattleData)
			{
				StartBattle();
			}
			else if(PhotonRoomContext.Status == MatchingStatus.CreateBattleDataComplete)
			{
				if(myPhotonPlayerContext.BattleDataReady)
				{
					StartCoroutine(WaitOtherPlayers());
				}
				else
				{
					StartBattle();
				}
			}
			else if(PhotonRoomContext.Status == MatchingStatus.BattleDataDownloadCompete)
			{
				photonView.RPC("rpcTransitionToGameScene", PhotonTargets.All);
			}
			else if(PhotonRoomContext.Status != MatchingStatus.BattleStarted)
			{
				if(timer.IsRunning())
				{
					// 実際は入ってすぐにバトルスタートはしない
					if(PartyMatchLogic.Instance.ReadyToBattle())
					{
						StartBattle();
					}
				}
				else
				{
					StartBattle();
				}
			}

			Debug.Log("CbOnMasterClientSwitched > PhotonRoomContext.Status: " + PhotonRoomContext.Status + " タイマー停止：" + timer.IsRunning());

		}

		/// <summary>
		/// Runs when the wait after a player leaves ends: with at least MINIMUM_PARTY_PLAYERS in
		/// the room the battle starts, otherwise this client disconnects on purpose and shows the
		/// opponent-left error.
		/// </summary>
		public void ShowPopup()
		{
			if(PhotonNetwork.playerList.Length >= BattleCommonConst.MINIMUM_PARTY_PLAYERS)
			{
				StartBattle();
			}
			else
			{
				// 相手が抜けて１０秒以内に人が入った場合は最初からバトル開始するので１０秒経過してバトル条件に満たない場合はエラー
				leaveRoom = true;
				PartyMatchLogic.Instance.Disconnect();
				BattleEntryLogic.OpenErrorPopupOtherPlayerDisconnected();
			}
		}

		/// <summary>
		/// The quit action is handed to the popup as its callback, so leaving and returning to the
		/// battle top page happen only if the user confirms.
		/// </summary>
		public void ShowPopupQuitMatching()
		{
			Action otherCallBack = delegate
				{
					leaveRoom = true;
					PartyMatchLogic.Instance.Disconnect();
					BattleEntryLogic.TransitToBattleTopPage();
				};

			LoadingWindow.Instance.Hide(LoadingWindow.LoadEffectType.BattleTips, null);
			PopupManager.Instance.MakePopup(string.Empty, objQuitMatching, PopupManager.EnumTitle.Off, otherCallBack);
		}

		/// <summary>
		/// Every client records PlayerReady, but only the master goes on. It stops all timers with
		/// a buffered RPC, which also starts each client's timeout. It then requests battle data
		/// once and, when the request finishes, broadcasts the id with a buffered RPC so that
		/// clients joining later also receive it.
		/// </summary>
		void StartBattle()
		{
			PhotonRoomContext.SetStatus(MatchingStatus.PlayerReady);

			if(!PhotonNetwork.isMasterClient)
			{
				return;
			}

			// マッチング中ポップアップの非表示
			PartyMatchLogic.Instance.setVisible(false);

			photonView.RPC("rpcStopTimer", PhotonTargets.AllBuffered);

			PhotonRoomContext.SetStatus(MatchingStatus.BeforeCreateBattleData);

			// シングルのバトルデータ取得
			if(!doGetBattleData)
			{
				doGetBattleData = true;

				// Skips the RPC when the connection has dropped, because there is no room to send
				// it to.
				var cbAfterCreateBattleData = new Action<int>((battleDataId) =>
				{
					PhotonRoomContext.SetStatus(MatchingStatus.CreateBattleDataComplete);
					if(PhotonNetwork.connected)
					{
						photonView.RPC("rpcGetBattleData", PhotonTargets.AllBuffered, battleDataId);
					}
					else
					{
						UnityEngine.Debug.LogError("オフラインのためRPC送信中止");
					}
				});

				PhotonRoomContext.SetStatus(MatchingStatus.CreateBattleData);
				BattleEntryLogic.CreateBattleDataPartyMatch(cbAfterCreateBattleData, MatchingDataEntity.battleScheduleDataEntity.battleTopBattleMstDataEntity.ruleType, MatchingDataEntity.matchType, MatchingDataEntity.battleScheduleDataEntity);
			}

			MatchingDataEntity.ClearRoomName();
		}

		[PunRPC]
		void rpcGetBattleData(int battleDataId)
		{
			StartCoroutine(getBattleData(battleDataId));
		}

		/// <summary>
		/// Polls every 0.1 seconds until all players report their download, then records the stage
		/// and sends everyone to the game scene.
		/// </summary>
		IEnumerator WaitOtherPlayers()
		{
			while(!PhotonRoomContext.IsAllPlayerCompleteDataDownload())
			{
				yield return new WaitForSeconds(0.1f);
			}

			PhotonRoomContext.SetStatus(MatchingStatus.BattleDataDownloadCompete);

			photonView.RPC("rpcTransitionToGameScene", PhotonTargets.AllBuffered);

		}

		/// <summary>
		/// マスターのタイマーをバッファリウで他クライアントに同期
		/// </summary>
		public void synchronizeTimer()
		{
			if(PhotonNetwork.isMasterClient)
			{
				photonView.RPC("rpcSetTimer", PhotonTargets.OthersBuffered, timer.GetCount());
			}
		}

		[PunRPC]
		void rpcSetTimer(float count)
		{
			timer.count = count;
			timer.SetUI(count.ToString());
		}

		[PunRPC]
		void rpcStartTimer()
		{
			timer.StartCounter();
			objLoadingBlock.GetComponentInChildren<Text>().text = "マッチング中";
		}

		[PunRPC]
		void rpcStopTimer()
		{
			timer.StopCounter();

			objLoadingBlock.GetComponentInChildren<Text>().text = "マッチング完了";

			coroutineWork = StartTimeoutError();
			StartCoroutine(coroutineWork);
		}

		/// <summary>
		/// Counts whole seconds: with matchingTimeout 30 it throws on the 31st check, about 30
		/// seconds after start, unless getBattleData clears run first or the coroutine is stopped.
		/// </summary>
		IEnumerator StartTimeoutError()
		{
			float count = 0;

			while(run)
			{
				if(count >= MatchingDataEntity.matchingTimeout)
				{
					run = false;
					// Set before disconnecting, so the disconnect callback does not raise a second
					// failure on top of the timeout.
					leaveRoom = true;
					PhotonNetwork.Disconnect();
					throw MatchingFailedException.New("サーバー接続がタイムアウトしました。");
				}

				yield return new WaitForSeconds(1);
				count++;
			}
		}

		[PunRPC]
		void rpcTransitionToGameScene()
		{
			PhotonRoomContext.SetStatus(MatchingStatus.BattleStarted);

			BattleEntryLogic.TransitBattleSceneAsNewGame(this, MatchingDataEntity.battleScheduleDataEntity.battleTopStageMstDataEntity.sceneName);
		}

		/// <summary>
		/// パーティーのチーム、ポジション設定
		/// </summary>
		/// <param name="homeOrAway">true = Home, false = Away</param>
		private void SetFriendTeamAndPosition(bool homeOrAway)
		{
			int index = 1;
			int team = (int)BattleTeam.LeftTeam;

			if(!homeOrAway)
			{
				index = 4;
				team  = (int)BattleTeam.RightTeam;
			}

			foreach(PhotonPlayer player in PhotonNetwork.playerList)
			{
				PhotonPlayerContext photonPlayerContext = new PhotonPlayerContext(player);
				photonPlayerContext.SetTeam(team, index);
				index++;
			}
		}

		/// <summary>
		/// バトルデータの取得
		/// </summary>
		/// <param name="battleDataId">Battle data identifier.</param>
		IEnumerator getBattleData(int battleDataId)
		{
			Debug.Log("GetBattleDataEntity開始");
			yield return StartCoroutine(BattleEntryLogic.SetBattleDataEntity(this));
			Debug.Log("GetBattleDataEntity終了");

			// Starts at 1 because exactly one callback, from PreLoadBattleMst, ends the first
			// phase.
			int countDown = 1;
			Action otherCallBack = () =>
			{
				countDown--;
			};

			// バトルリソースのロード
			StartCoroutine(BattleEntryLogic.PreLoadBattleMst(this, otherCallBack));

			// ユーザーユニットのロードを同時に走らせてしまおう
			while(countDown > 0)
			{
				yield return null;
			}
			countDown = BattleDataEntity.BattleUserUnitDataList.Count;
			otherCallBack = () =>
			{
				countDown--;
			};

			foreach(var battleUserUnitData in BattleDataEntity.BattleUserUnitDataList)
			{
				UnitMstRecord unitMstRecord = BattleDataEntity.UnitMstList.Where(record => record.unitMstId == battleUserUnitData.unitMstId).FirstOrDefault();
				StartCoroutine(BattleEntryLogic.PreLoadUnitResource(this, unitMstRecord.unitMstId, unitMstRecord.unitUniqueId, unitMstRecord.image, otherCallBack));
			}

			while(countDown > 0)
			{
				yield return null;
			}

			SoundManager.Instance.SetBattleSound(MatchingDataEntity.battleScheduleDataEntity.battleTopStageMstDataEntity.soundBattleMstId);

			// ロードの前にマスタークライアントがバトルデータを作成
			if(PhotonNetwork.isMasterClient)
			{
				yield return StartCoroutine(BattleEntryLogic.UpdateBattleData(BattleStatus.BattleStart));
				yield return StartCoroutine(BattleEntryLogic.PushQuestStartLogger(battleDataId));
			}

			run = false;
			if(coroutineWork != null)
			{
				StopCoroutine(coroutineWork);
			}

			myPhotonPlayerContext.SetBattleDataReady(true);

			if(PhotonNetwork.isMasterClient)
			{
				StartCoroutine(WaitOtherPlayers());
			}

			objLoadingBlock.GetComponentInChildren<Text>().text = "バトルデータ取得中";
		}

		public override void Hide()
		{
			base.Hide();
			LoadingWindow.Instance.Hide(LoadingWindow.LoadEffectType.BattleTips, null);
		}

		public override void OnUnload()
		{
			base.OnUnload();

		}

		/// <summary>
		/// Back navigation offers to quit only while the party is not battle-ready and the counter
		/// is above zero; the global timeout timer is paused so that it cannot fire while the popup
		/// is open.
		/// </summary>
		public override void BackPage()
		{
			if(!PartyMatchLogic.Instance.ReadyToBattle())
			{
				if(timer.count > 0)
				{
					if(TimeoutTimerController.Instance != null)
					{
						TimeoutTimerController.Instance.StopTimer();
					}

					ShowPopupQuitMatching();
				}
			}
		}

		/// <summary>
		/// 最終ルームマスターがアプリ放置のまま回線オフなどでマッチング不能が発生
		/// </summary>
		/// <param name="pauseStatus">If set to <c>true</c> pause status.</param>
		private void OnApplicationPause(bool pauseStatus)
		{
			//　ほぼ同時に放置をやめる人が多い
			if(pauseStatus && !PhotonNetwork.isMasterClient)
			{
				PhotonNetwork.Disconnect();
			}
		}
	}
}
