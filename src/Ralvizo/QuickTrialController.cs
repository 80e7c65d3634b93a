/*
 * Drives a quick-match page on Photon. Awake routes Photon callbacks to this class. Show connects,
 * fetches lobby data and matching parameters, and picks a random stage and the team-battle rule.
 * OnClickStart records the player's name and unit and joins a room. A room join or a newly arrived
 * player refreshes the player count label and calls StartBattle once QuickMatchLogic reports the
 * room ready. In StartBattle each caller broadcasts rpcStopTimer. The master client then assigns
 * teams and positions, creates battle data and broadcasts its id through rpcGetBattleData. Each
 * client fetches the data and reports to the master through rpcReadyForGameStart. Once
 * PhotonRoomContext counts every player, the master sends rpcTransitionToGameScene.
 */
using UnityEngine;
using Lorroren.Common;
using System;
using System.Collections;

namespace Ralvizo{
	public class QuickTrialController : PageRoot {

		// UI4: 押すと暗くなるパネル
		public GameObject PupupInner = null;


		/// <summary>
		/// Added in Awake; its handler fields are the only way Photon events reach this page.
		/// </summary>
		PhotonCallbacks photonCallbacks;
		PhotonPlayerContext myPhotonPlayerContext = null;
		public PhotonView photonView;

		/// <summary>
		/// Set on the master's first StartBattle call, so team assignment and battle data creation
		/// run once even though StartBattle can be reached from both join and player-connected
		/// callbacks.
		/// </summary>
		bool doGetBattleData = false;

		[SerializeField]
		/** マルチマッチ進捗UIパネル */
		private GameObject matchingProgress;

		[SerializeField]
		private UnityEngine.UI.Text roomStatus;

	

		void Awake() {
			photonCallbacks = gameObject.AddComponent<PhotonCallbacks>();
			RegistCallback();

		}	

		void RegistCallback () {
			// Clears any handlers set earlier before assigning this page's own handlers.
			photonCallbacks.Clear ();

			photonCallbacks.onConnectedToMaster         = CbOnConnectedToMaster;
			photonCallbacks.onJoinedLobby               = CbOnJoinedLobby;
			photonCallbacks.onPhotonRandomJoinFailed    = CbOnPhotonRandomJoinFailed;
			photonCallbacks.onLeftRoom                  = CbOnLeftRoom;
			photonCallbacks.onJoinedRoom                = CbOnJoinedRoom;
			photonCallbacks.onPhotonPlayerConnected     = CbOnPhotonPlayerConnected;
			photonCallbacks.onPhotonPlayerDisconnected  = CbOnPhotonPlayerDisconnected;
			photonCallbacks.onMasterClientSwitched      = CbOnMasterClientSwitched;
		}


		public override void OnLoad(){

			base.OnLoad ();
		}

		public override void Show(object[] parameters = null){
			
			// Any parameters given to Show are dropped; the base class always receives null.
			base.Show (null);


			// マッチング速度は + ボタンなしが比較的早い
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetObjInner(PupupInner);

			// こっちがconnectするだけなのに対して...
			RalvizoSingletonMonoBehaviour<QuickMatchLogic>.Instance.Connect();

			// ロビーでも必要なパラメータ
			StartCoroutine(BattleEntryLogic.GetDataOnLobby());

			// マルチのマッチング用パラメータ
			GroupMatchingService.GetMatchingParameters(BattleFormat.Free, (MatchingParameterRes res)=>
				{
					// These static values are filled only when the response arrives, which may be
					// after Show has returned.
					MatchingDataEntity.maxRetryCount = res.maxRetryCount;
					MatchingDataEntity.playerDivision = res.playerDivision;
					MatchingDataEntity.timeLimit = res.timeLimit;
					MatchingDataEntity.maxPlayers = res.maxPlayers;

				}
			);


			RalvizoSingletonMonoBehaviour<QuickMatchLogic>.Instance.LeaveRoom();

			// The upper bound of the integer Range is exclusive, so stage ids 1 through 7 can be
			// drawn.
			int tmpStageMstId=UnityEngine.Random.Range(1,8);
			MatchingDataEntity.StageType=(PreBattleDefine.Stage)tmpStageMstId;

			// ルールはバトル開始時に1VS1に変更することも可能。
			MatchingDataEntity.RuleType = BattleRuleType.TeamBattle;

			RalvizoSingletonMonoBehaviour<QuickUnitListView>.Instance.Inititialize();

		}
	
		public void OnClickStart(){
			if(RalvizoSingletonMonoBehaviour<QuickMatchLogic>.Instance.CanJoinRoom()) {

				// This needs myPhotonPlayerContext, which is created only in CbOnJoinedLobby. An
				// empty UserName falls back to UserId plus "さん", so "u12" becomes "u12さん".
				myPhotonPlayerContext.SetMatchingData(BattleDataEntity.UserId, string.IsNullOrEmpty(BattleDataEntity.UserName) ? BattleDataEntity.UserId+ "さん" : BattleDataEntity.UserName);
				// UnitMstIdは複数編成なら第一只の変数に代入する感じで
				myPhotonPlayerContext.SetUnitMstId(MatchingDataEntity.UnitMstId);

				RalvizoSingletonMonoBehaviour<QuickMatchLogic>.Instance.JoinRoom();

				matchingProgress.SetActive(true);

			}
		}

		void CbOnConnectedToMaster() {
			RalvizoSingletonMonoBehaviour<QuickMatchLogic>.Instance.CbOnConnectedToMaster();
		}

			void CbOnJoinedLobby() {
				// A fresh context is built and cleared on every lobby join, replacing the previous
				// one.
				myPhotonPlayerContext = new PhotonPlayerContext(PhotonNetwork.player);
				myPhotonPlayerContext.Clear();

				MatchingDataEntity.lobbyName=PhotonNetwork.lobby.Name;

				myPhotonPlayerContext.SetMatchingData(BattleDataEntity.UserId, string.IsNullOrEmpty(BattleDataEntity.UserName) ? BattleDataEntity.UserId + "さん" : BattleDataEntity.UserName);
			}

			void CbOnPhotonRandomJoinFailed(object[] codeAndMsg) {
				RalvizoSingletonMonoBehaviour<QuickMatchLogic>.Instance.CbOnPhotonRandomJoinFailed();
			}

		void CbOnLeftRoom() {
			RalvizoSingletonMonoBehaviour<QuickMatchLogic>.Instance.CbOnLeftRoom();

			// After leaving, the label shows "0 / 6" because PhotonNetwork.inRoom is false.
			UpdateRoomStatus();


		}

		void CbOnJoinedRoom() {
			UpdateRoomStatus();

			// Readiness is checked both here and on player arrival, so whichever event completes
			// the room triggers StartBattle.
			if(RalvizoSingletonMonoBehaviour<QuickMatchLogic>.Instance.ReadyToBattle()) {
					StartBattle();

			}

		}



		void CbOnPhotonPlayerDisconnected(PhotonPlayer player) {
			UpdateRoomStatus();

		}

		void CbOnPhotonPlayerConnected(PhotonPlayer newPlayer) {
			RalvizoSingletonMonoBehaviour<QuickMatchLogic>.Instance.CbOnPhotonPlayerConnected(newPlayer);
			UpdateRoomStatus();


			if(RalvizoSingletonMonoBehaviour<QuickMatchLogic>.Instance.ReadyToBattle()) {
					StartBattle();

			}

		}
			

			void CbOnMasterClientSwitched(PhotonPlayer newMasterClient) {

			}


		// ロビーから抜ける(UIから)
		public void LeaveRoom() {
			RalvizoSingletonMonoBehaviour<QuickMatchLogic>.Instance.LeaveRoom();

			matchingProgress.SetActive(false);

		}


		// Roomの人数更新(Playerが増減した時)
		public void UpdateRoomStatus() {
			if(PhotonNetwork.inRoom) {
				// For example, 3 players in a 6-player room shows "3 / 6".
				roomStatus.text = string.Format("{0} / {1}", PhotonNetwork.room.playerCount, PhotonNetwork.room.maxPlayers);

			}
			else {
				// Outside a room the label always shows 6 as the capacity, whatever maxPlayers is
				// set to.
				roomStatus.text = string.Format("0 / 6");
			}
		}


		// Room内(同じルームに入っている)にいるMasterClientがバトル開始判定
		void StartBattle() {
			// バトル判定が出たらとりあえず時間制限を止める(バトルに行く時間を止めたい)
			photonView.RPC("rpcStopTimer",  PhotonTargets.AllBuffered);

			// 乱数生成なのでサーバーを最初にたてたクライアントが生成する)
			if(!PhotonNetwork.isMasterClient) {
					// Non-master callers stop here after broadcasting rpcStopTimer; only the
					// master sets up the battle and waits for the other players.
					return;
			}

			// マスターの処理が終わった後からクライアントも通る敬意のために使用するフラグ
			if(!doGetBattleData) {
				doGetBattleData = true;

				// Stage and rule are written to the room context before battle data is created.
				PhotonRoomContext.SetStage(MatchingDataEntity.StageType,MatchingDataEntity.StageName);
				PhotonRoomContext.SetRule(MatchingDataEntity.RuleType, MatchingDataEntity.RuleName); 

				// Passed to CreateBattleDataForDebug as its callback; the id it receives is
				// broadcast buffered, so players who join later also get it.
				Action<int> showBattleScene = (int id) => {
					photonView.RPC("rpcGetBattleData", PhotonTargets.AllBuffered,id);
				};

				// Teams are assigned before the battle data is created.
				ShufflTeamAndPosition();

					// サーバーを最初にたてたクライアントからのみ実行
				PreBattleLogic.CreateBattleDataForDebug(showBattleScene);

			}

			// Runs even after the one-time setup, so a later StartBattle call on the master starts
			// another wait.
			StartCoroutine(WaitOtherPlayers());
		}


		// アプリ/通信環境差で遅い人を吸収。遅い人は遅いまま。
		IEnumerator WaitOtherPlayers() {
				

				// MasterはrpcでIncrementPlayerNumFinishedApi()で+1しておく。
				while(!PhotonRoomContext.HasApiFinishedAllPlayer) {
						// Polls every 0.1 s. The count grows through rpcReadyForGameStart, which
						// every client, the master included, sends after fetching battle data.
						yield return new WaitForSeconds(0.1f);
				}

				photonView.RPC ("rpcTransitionToGameScene",  PhotonTargets.AllBuffered);
			}
				

			[PunRPC]
				void rpcStopTimer() {
				Debug.Log("rpcStopTimer PhotonNetwork.isMessageQueueRunning: " + PhotonNetwork.isMessageQueueRunning);

			}



				// バトルシーンに遷移
				[PunRPC]
					void rpcTransitionToGameScene() {

						// The stage enum's name is passed as a string to the battle scene
						// transition.
						BattleEntryLogic.TransitBattleSceneAsNewGame(this, PhotonRoomContext.StageType.ToString());

						}

			// チーム・立位置を設定
		private void ShufflTeamAndPosition()
		{
			// One-based counter over PhotonNetwork.playerList order.
			int num = 1;

			BattleTopEntity.BattleTopOnlineDataEntity battleTopOnlineDataEntity = MatchingDataEntity.battleScheduleDataEntity;

			//一対一の場合
			if(battleTopOnlineDataEntity.battleTopBattleMstDataEntity.ruleType==(int)BattleRuleType.BattleRoyal){
				// Each player gets the next counter value, 1, 2, 3 and so on, paired with their
				// own UserId.
				foreach (PhotonPlayer pp in PhotonNetwork.playerList) {
						PhotonPlayerContext PlayerContext = new PhotonPlayerContext(pp);
						PlayerContext.SetTeam(PlayerContext.UserId,num);

						num++;
				}

			}else{
				//総力戦の場合
				foreach(PhotonPlayer pp in PhotonNetwork.playerList) {
					PhotonPlayerContext PlayerContext = new PhotonPlayerContext(pp);
					// Players alternate sides by list order: odd counts go left and even counts go
					// right.
					if (num%2 == 1)
					{
						// Counts 1, 3 and 5 map to left positions 1, 2 and 3.
						PlayerContext.SetTeam((int)BattleTeam.LeftTeam, (num + 1) / 2);
					}else
					{
						// Counts 2, 4 and 6 map to right positions 4, 5 and 6, which keeps them
						// apart from the left team's numbers.
						PlayerContext.SetTeam((int)BattleTeam.RightTeam, num / 2 + 3);
					}
					num++;
				}

			}
		}
		private IEnumerator getBattleData(int battleDataId) {
			// Waits for the battle data to be fetched before reading the sound id for the room's
			// stage.
			yield return StartCoroutine(PreBattleLogic.GetBattleDataEntity(this));

			int soundBattleMstId = BattleDataEntity.GetSoundBattleMstId((int)PhotonRoomContext.StageType);
			SingletonMonoBehaviour<SoundManager>.Instance.SetBattleSound(soundBattleMstId);

			// Masterは状態をBattleStartに更新
			if(PhotonNetwork.isMasterClient) {
				// Only the master marks the battle as started, and it finishes doing so before
				// reporting ready.
				yield return StartCoroutine(BattleEntryLogic.UpdateBattleData(BattleStatus.BattleStart));
			}

			// Each client reports to the master, and the master's WaitOtherPlayers counts these
			// reports.
			photonView.RPC("rpcReadyForGameStart", PhotonTargets.MasterClient);

		}

					[PunRPC]
				void rpcGetBattleData(int battleDataId) {

						StartCoroutine(getBattleData(battleDataId));
					}
			
				[PunRPC]
					void rpcReadyForGameStart() {
						// Raises the count that WaitOtherPlayers polls and hides the matching
						// view.
						PhotonRoomContext.IncrementPlayerNumFinishedApi();
						RalvizoSingletonMonoBehaviour<QuickMatchLogic>.Instance.setVisible(false);
					}

		public override void Hide(){

			base.Hide ();

		}

		public override void OnUnload(){
			base.OnUnload ();
		}

		public override void BackPage() {
			SingletonGameObjectComponent<PageSwitcher>.Instance.BackPage();
		}

		// クリックされたユニットのMstIdをもらう
		public void OnClickUnit(int UnitMstId){
			
			// Clears the icon before storing the new choice; OnClickStart later sends
			// MatchingDataEntity.UnitMstId to the room.
			RalvizoSingletonMonoBehaviour<QuickUnitListView>.Instance.ClearIcon();

			Debug.Log("UnitMstId"+UnitMstId);

			MatchingDataEntity.UnitMstId=UnitMstId;
		}
	}

}
