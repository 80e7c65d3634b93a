/*
 * Unit-select page for a Photon room. Each player takes an area, picks a unit and presses start,
 * which notifies the master through an RPC. Once every player has pressed start, the master's
 * Update sets roles once and creates battle data once. The created id is broadcast so that every
 * client runs getBattleData, which loads data and resources and then reports ready to the master.
 * Once every client has reported, the master sends the scene transition once. Two boolean flags
 * make these one-shot steps happen a single time even though Update keeps polling.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Lorroren.Common;
using ValbeTec;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo {
	/// <summary>ユニットセレクトページ.</summary>
	public class PreBattleUnitSelectController : PageRoot {

		public GameObject PupupInner;

		public GameObject StageSelect;
		
		/// <summary>
		/// Taken from this object in Show, so every RPC sent from this page assumes Show has
		/// already run.
		/// </summary>
		private PhotonView photonView;
		/// <summary>
		/// Wraps the local Photon player; this client's area, unit and ready state are read from
		/// and written through it.
		/// </summary>
		private DebugPhotonPlayerContext myPhotonPlayerContext;
		/// <summary>
		/// Master-side one-shot guard: it is set when battle data creation is requested, so later
		/// frames do not request it again.
		/// </summary>
		private bool doGetBattleData = false;
		/// <summary>
		/// Master-side one-shot guard: the transition RPC is sent once even though Update keeps
		/// seeing every player finished.
		/// </summary>
		private bool doneOrderTransitionToGameScene = false;
		/// <summary>
		/// Default unit of the area this player last picked; OnClickStart falls back to it when no
		/// unit was chosen.
		/// </summary>
		private int defaultUnitId;

		/// <summary>強制スタートボタン</summary>
		public Button forceStartButton;

		/// <summary>キーユニットIconマスターキーとスプライト対応を格納</summary>
		public Dictionary<string, Sprite> IconSpriteDic =
			new Dictionary<string, Sprite> ();


		//--------------------------------------------------------------------------------
		// MonoBehaviour
		//--------------------------------------------------------------------------------
		public override void Show (object[] parameters = null)
		{
			base.Show (null);
			// The context is recreated and cleared on every show, and the user id and name are
			// written only afterwards, at the end of Show.
			myPhotonPlayerContext = new DebugPhotonPlayerContext (PhotonNetwork.player);
			myPhotonPlayerContext.Clear ();
			RalvizoSingletonMonoBehaviour<PreBattleUnitSelectList>.Instance.ClearIcon ();
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetObjInner(PupupInner);

			photonView = gameObject.GetComponent<PhotonView> ();
			// While this is false, Photon holds incoming messages, including the RPCs this page
			// depends on; the scene transition in PrivateMatchLogic sets it false.
			PhotonNetwork.isMessageQueueRunning = true;

		    // A null or empty user name is replaced by the id plus さん, so id 42 is shown as
		    // "42さん".
		    myPhotonPlayerContext.SetPrivateMatchingData(BattleDataEntity.UserId, 
		        string.IsNullOrEmpty(BattleDataEntity.UserName) ? 
		            BattleDataEntity.UserId + "さん" : BattleDataEntity.UserName);
		}

		private void Update ()
		{
			// Runs for every client, before the master-only checks below.
			setForceStartButtonActive ();

			// Only the master drives the start sequence; other clients act only on the RPCs it
			// sends.
			if (!PhotonNetwork.isMasterClient) {
				return;
			}

			// Waits until every player's start press has been counted.
			if (!PhotonRoomContext.HasPressedStartAllPlayer) {
				return;
			}

			// The flag is set before the asynchronous request so that frames running while it is
			// pending skip this block.
			if (!doGetBattleData) {
				doGetBattleData = true;
				Action<int> callback = battleDataId => {
					// AllBuffered delivers the call to every client, the master included, and to
					// players who join later, so all of them load the same battle data id.
					photonView.RPC ("rpcGetBattleData", PhotonTargets.AllBuffered, battleDataId);
				};
				// Roles are written to each player before battle data creation is requested.
				setUserRole ();
			    PreBattleLogic.CreateBattleDataForDebug(callback);
			}
			
			// Each client reports through rpcReadyForGameStart when its loading coroutine ends;
			// the transition waits until all have reported.
			if (!PhotonRoomContext.HasApiFinishedAllPlayer) {
				return;
			}

			if (doneOrderTransitionToGameScene) {
				return;
			}

			// The flag is set before sending so the transition RPC goes out only once.
			doneOrderTransitionToGameScene = true;
			photonView.RPC ("rpcTransitionToGameScene", PhotonTargets.AllBuffered);
		}


		private void setForceStartButtonActive()
        {
			if (!PhotonNetwork.isMasterClient || !doGetBattleData)
            {
				return;
            }
			
		}


		//--------------------------------------------------------------------------------
		// MonoBehaviour
		//--------------------------------------------------------------------------------
		public override void BackPage ()
		{
			PreBattleLogic.TransitionBackPage ();
		}


		//--------------------------------------------------------------------------------
		// OnClickイベント
		//--------------------------------------------------------------------------------
		public void OnClickSelectArea (PreBattleUnitSelectPlayerButtonModel selecteModel)
		{
			// Area choice is locked once this player has pressed start, and an area already held
			// by a player cannot be taken.
			if (myPhotonPlayerContext.HasPressedStartButton) {
				return;
			}
			if (selecteModel.HasSelected) {
				return;
			}

			// 選択したエリア
			myPhotonPlayerContext.SetPrivateMatchingData ((int)selecteModel.Team, selecteModel.Position,
			                                              selecteModel.AreaNum, myPhotonPlayerContext.UnitMstId);
			// Stored so that OnClickStart can fall back to this area's default unit.
			defaultUnitId = selecteModel.DefaultUnitMstId;
		}

		public void OnClickUnitSelect (PreBattleUnitSelectListPrefab prefab)
		{
			if (myPhotonPlayerContext.HasPressedStartButton) {
				return;
			}
			// A negative area number means no area has been taken yet, so unit picks are ignored
			// until one is.
			if (myPhotonPlayerContext.AreaNum < 0) {
				return;
			}

			// SelectIcon clears every check mark first, so only this icon shows as checked.
			RalvizoSingletonMonoBehaviour<PreBattleUnitSelectList>.Instance.SelectIcon (prefab.gameObject);
			myPhotonPlayerContext.SetUnitMstId (prefab.UnitMstId);
			myPhotonPlayerContext.SetUnitUniqueId (prefab.UnitUniqueId);
		}

		/// <summary>ステージ選択時。</summary>
		public void OnClickSelectStage(string buttonText, PreBattleDefine.Stage stageType)
		{
			PhotonRoomContext.SetStage(stageType, buttonText);
		}

		/// <summary>ルール選択時。</summary>
		public void OnClickSelectRule(string buttonText, BattleRuleType ruleType)
		{
			PhotonRoomContext.SetRule(ruleType, buttonText);
		}

		/// <summary>制限時間選択時。</summary>
		public void OnClickSelectTime(string buttonText, PreBattleDefine.Time time)
		{
			// The button text is ignored; only the enum value cast to int is stored as remaining
			// time.
			PhotonRoomContext.SetRemainingTime((int)time);
		}

		/// <summary>
		/// ゲームスタートボタンをタッチ.
		/// </summary>
		/// <remarks>ゲーム開始、ボタンを押したタイミングで、
		/// 意図したユニットが設定できていない場合は、
		/// デフォルトユニットを設定する。</remarks>
		public void OnClickStart ()
		{
			// Starting requires a chosen area and is ignored when start was already pressed.
			if (myPhotonPlayerContext.AreaNum < 0) {
				return;
			}
			if (myPhotonPlayerContext.HasPressedStartButton) {
				return;
			}
			// A unit id of zero or less means none was picked, so the area default is used (100001
			// unless the scene overrides it).
			if (myPhotonPlayerContext.UnitMstId <= 0) {
				myPhotonPlayerContext.SetUnitMstId (defaultUnitId);
			}
			// The player is marked ready before the master is notified to count the press.
			myPhotonPlayerContext.SetPressedButton (true);

			photonView.RPC ("rpcSelectGameStart", PhotonTargets.MasterClient);
		}

        
		public void OnClickForceStart ()
		{
			// Sends the transition straight to all clients, without the start and loading checks
			// that Update waits on.
			photonView.RPC ("rpcTransitionToGameScene", PhotonTargets.AllBuffered);
		}

        
		//--------------------------------------------------------------------------------
		// RPC
		//--------------------------------------------------------------------------------
		private IEnumerator getBattleData (int battleDataId)
		{
			// The steps run one after another: the battle data entity first, then the master
			// preload, then the unit resources.
			yield return StartCoroutine (PreBattleLogic.GetBattleDataEntity (this));

            // Pending-load counter; each preload calls reduceFunc when it finishes, which
            // decrements the counter.
            int ended = 1;
            System.Action reduceFunc = () => ended--;
            yield return StartCoroutine(BattleEntryLogic.PreLoadBattleMst(this, reduceFunc));

            // Reassigned to the number of battle units, so four units need four reduceFunc calls
            // before the wait loop ends.
            ended = BattleDataEntity.BattleUserUnitDataList.Count;
            reduceFunc = () => ended--;
		    foreach (var record in BattleDataEntity.BattleUserUnitDataList)
		    {
		        // Finds the unit's master record by unitMstId to get the unique id and image used
		        // for the preload.
		        var unitMstRecord = BattleDataEntity.UnitMstList.Where(record2 => record2.unitMstId == record.unitMstId)
		            .FirstOrDefault();
		        yield return
		            StartCoroutine(BattleEntryLogic.PreLoadUnitResource(this, unitMstRecord.unitMstId,
                        unitMstRecord.unitUniqueId, unitMstRecord.image, reduceFunc));
		    }
            // Yields frame by frame until every unit preload has reported through reduceFunc.
            while (ended > 0)
            {
                yield return null;
            }

            // The battle sound is chosen from the room's stage type cast to int.
            var soundBattleMstId = BattleDataEntity.GetSoundBattleMstId((int)PhotonRoomContext.StageType);

            SingletonMonoBehaviour<SoundManager>.Instance.SetBattleSound(soundBattleMstId);

		    // Only the master updates the battle status to started, and it does so before
		    // reporting ready.
		    if (PhotonNetwork.isMasterClient) {
				yield return StartCoroutine (BattleEntryLogic.UpdateBattleData (BattleStatus.BattleStart));
			}
			// Tells the master that this client has finished loading.
			photonView.RPC ("rpcReadyForGameStart", PhotonTargets.MasterClient);
			yield break;

		}

		[PunRPC]
		private void rpcSelectGameStart (PhotonMessageInfo info)
		{
			// Called on the master for each player's start press, because OnClickStart targets
			// MasterClient.
			PhotonRoomContext.IncrementPlayerNumPressedStartButton ();
		}

		[PunRPC]
		private void rpcGetBattleData (int battleDataId)
		{
			// Each client that receives the broadcast starts its own loading coroutine with the
			// shared battle data id.
			StartCoroutine (getBattleData (battleDataId));
		}

		[PunRPC]
		private void rpcReadyForGameStart ()
		{
			// Called on the master once for each client that has finished loading.
			PhotonRoomContext.IncrementPlayerNumFinishedApi ();
		}

		[PunRPC]
		private void rpcTransitionToGameScene ()
		{
			//デバッグメニューからの遷移場合
			if (PhotonNetwork.room.name == PreBattleDefine.Stage.GvGTest_Distance.ToString())
			{
				// A room named after GvGTest_Distance goes to the distance scene instead of the
				// normal battle.
				PreBattleLogic.TransitionDistanceScene ();
				return;
			}

			//ゲーム本編へ
			BattleEntryLogic.TransitBattleSceneAsNewGame(this, PhotonRoomContext.StageType.ToString() );
		}

		/// <summary>ユーザーの役割を決定.</summary>
		/// <remarks>1:Master2:Visitor</remarks>
		private void setUserRole ()
		{
			foreach (PhotonPlayer photonPlayer in PhotonNetwork.playerList) {
				// A fresh context is built for each player, and the role is written to that player
				// through it.
				var userContext = new PhotonPlayerContext (photonPlayer);
				
				// The role depends on whether each player is the master client.
				if (photonPlayer.isMasterClient) {
					userContext.SetUserRole ((int)BattleUserRole.Master);
				} else {
					userContext.SetUserRole ((int)BattleUserRole.Normal);
				}
			}
		}



	}
}
