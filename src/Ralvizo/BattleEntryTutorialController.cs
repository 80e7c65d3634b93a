/*
 * Runs the first-battle tutorial entry page. Show registers the popup container, starts initialize
 * and shows the tutorial loading window. Initialize waits for the battle close check, saves the
 * unit deck and resets sounds. If no first-battle master exists, it tells TutorialManager to move
 * on and stops. Otherwise it creates tutorial battle data with a callback that starts startBattle,
 * then preloads battle masters and tutorial images. Each preload sets a flag, and startBattle
 * polls those two flags before logging, loading user and battle data, building an offline room,
 * preloading every unit, playing battle music and entering the battle scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using Ralvizo;
using Lorroren.Common;

namespace Ralvizo
{

public class BattleEntryTutorialController : PageRoot, IEventSystemHandler , IAppNetworkErrorButton
{
	/// <summary>
	/// @Override IAppNetworkErrorButton
	/// </summary>
	void IAppNetworkErrorButton.OnOK  ()
	{

	}

	/// <summary>
	/// Raises the no button event.
	/// </summary>
	void IAppNetworkErrorButton.OnCancel  ()
	{
		// Cancel on a network error returns to the battle top page. OK and Resume do nothing.
		BattleEntryLogic.TransitToBattleTopPage();
	}
	/// <summary>
	/// @Override IAppNetworkErrorButton
	/// </summary>
	void IAppNetworkErrorButton.OnResume  ()
	{
		
	}


	/// <summary>
	/// Handed to PopupManager on each Show so popups attach inside this page.
	/// </summary>
	public GameObject	PupupInner;

	private PhotonCallbacks		photonCallbacks;
	private PhotonPlayerContext	myPhotonPlayerContext;

	[SerializeField]
	private PhotonView				photonView;



	[SerializeField]
	private BattleEntryQuickMatchTitle		battleEntryQuickMatchTitle;

	/// <summary>
	/// These flags are set only by the preload callbacks in initialize. startBattle waits on both,
	/// so the battle cannot begin before either preload finishes, whenever the battle data callback
	/// fires.
	/// </summary>
	private bool				finishedLoadBattleMst;
	private bool				finishedLoadTutorialResource;

	private void Awake()
	{
		// Added in Awake so the component exists before Show, then emptied by RegistCallback.
		this.photonCallbacks	=	this.gameObject.AddComponent<PhotonCallbacks>();

		this.RegistCallback();

	}

	private void RegistCallback()
	{
		photonCallbacks.Clear();
	}

	public	override	void	Show(object[] parameters = null )
	{
		// Base always receives null, whatever parameters were passed.
		base.Show ( null );

		RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetObjInner(this.PupupInner);

		this.StartCoroutine (	initialize () );

		// Hidden again in Hide with the same effect type.
		SingletonGameObjectComponent<LoadingWindow>.Instance.Show(LoadingWindow.LoadEffectType.TutorialTips,null);


	}

	public	override	void	Hide()
	{
		base.Hide ();
		SingletonGameObjectComponent<LoadingWindow>.Instance.Hide(LoadingWindow.LoadEffectType.TutorialTips,null);

	}

	public override void OnUnload()
	{
		base.OnUnload ();

	}
	public override void BackPage()
	{

	}

	public void CbOnConnectionFail(DisconnectCause cause)
	{
		// A dropped connection ends matching by throwing, not by recovery.
		throw MatchingFailedException.New("通信が切断されました。");
	}

	private IEnumerator initialize ()
	{

		//レイドバトルの描画が終了するまで待ために追加
		yield return base.StartCoroutine (BattleEntryTopLogic.IsBattleClose () );

		//ユニット編成を保存する
        yield return this.StartCoroutine (	BattleEntryLogic.RegistUnitDeck () );

        //音も初期化
		SoundManager.Instance.SetPresetSound();

		//バトルマスタが取得できないならそのまま戦闘準備
		if (BattleEntryLogic.ExistsFirstBattleSoloMst () == false)
		{
			// Without the master no battle data is created, so startBattle never runs on this
			// path.
			ValbeTec.Logger.LogWarning ( "初回チュートリアル用マスタが存在しません" );

			//管理クラスに戦闘準備が終わった事を伝える
			TutorialManager.Instance.NextStep();

			yield break;
		}



		BattleDataAccess	battleDataAccess	=	new BattleDataAccess();

		//バトルマスタの取得
		BattleSoloMstRecord	battleSoloMst = BattleEntryLogic.GetFirstBattleSoloMst ();

		// The stage supplies the title name, battle sound id and scene name captured by the
		// callback below.
		StageMstRecord	stageMst	=	battleDataAccess.GetStageMst ( battleSoloMst.stageMstId );

		this.battleEntryQuickMatchTitle.SetUI ( stageMst.stageName , string.Empty , null , BattleFormat.Free , false);

		// Receives the created battle data id and starts the battle sequence with this stage's
		// sound and scene.
		Action<int>		callback	=	(int	id) =>
			{
				this.StartCoroutine ( startBattle ( id, stageMst.soundBattleMstId, stageMst.sceneName ) );
			};

		AppUtilty.ClearCacheUserId();
	
		//バトルデータ作成
		BattleEntryLogic.CreateBattleDataTutorial(	callback , battleSoloMst.battleSoloMstId , battleSoloMst.cost );


		//エネミーなどをロードしておく
		yield return this.StartCoroutine (	BattleEntryLogic.PreLoadBattleMst ( this , () =>
			{
				this.finishedLoadBattleMst	=	true;

			}) );

		//チュートリアル用の画像
		yield return this.StartCoroutine (	BattleEntryLogic.PreLoadTutorialResource ( this , battleSoloMst.tutorialType , () =>
			{
				this.finishedLoadTutorialResource = true;

			}) );



		// Initialize ends once both preload coroutines have returned.
		yield return null;
	}





	IEnumerator startBattle(int battleDataId, int soundBattleMstId , string sceneName  )
	{
		//事前ロードの完了を待つ
		while ( this.finishedLoadBattleMst == false )
		{
			// Waits one frame at a time until the master preload callback has run.
			yield return null;
		}
		while ( this.finishedLoadTutorialResource == false )
		{
			yield return null;
		}


		//クエストスタートロガーの送信処理
		yield return StartCoroutine ( BattleEntryLogic.PushQuestStartLogger( battleDataId ) );


		//ユーザー情報取得(未所持情報取得のため)
		yield return this.StartCoroutine ( BattleEntryLogic.GetUserDataOwn( this ) );

		yield return this.StartCoroutine (	BattleEntryLogic.SetBattleDataEntity ( this ) ) ;

		//練習用のルームを作成する

		RalvizoSingletonMonoBehaviour<BattleSoloLogic>.Instance.Disconnect ();

		RalvizoSingletonMonoBehaviour<BattleSoloLogic>.Instance.ConnectOfflineMode ();

		RalvizoSingletonMonoBehaviour<BattleSoloLogic>.Instance.CreateRoom ();

		// Only the master client reports the BattleStart status.
		if (PhotonNetwork.isMasterClient == true )
		{
			yield return StartCoroutine ( BattleEntryLogic.UpdateBattleData ( BattleStatus.BattleStart ) );
		}




		// 各ユニットの必要な「画像, 音, モーション」を全て読み込みます。
		int prepareCount = BattleDataEntity.BattleUserUnitDataList.Count;

		// Each unit preload calls this when done. With 3 units the count goes 3, 2, 1, 0, and the
		// wait below ends. An empty list starts at 0 and skips the wait.
		Action	decrementPrepareCount = () => prepareCount--;

		Debug.Log ("#### Tutorial startBattle >>>> 1");
		foreach ( var battleUserUnitDataRecord in BattleDataEntity.BattleUserUnitDataList )
		{
			Debug.Log ("#### BattleEntryLogic.PreLoadUnitResource >>>> " + battleUserUnitDataRecord.battleUserUnitDataId );

			var unitMstRecord = BattleDataEntity.UnitMstList
				.Where(record => record.unitMstId == battleUserUnitDataRecord.unitMstId)
				.FirstOrDefault();

			// Started without yield, so all unit preloads run at once, and the counter alone
			// tracks their completion.
			this.StartCoroutine(
				BattleEntryLogic.PreLoadUnitResource(
					this,
					unitMstRecord.unitMstId,
					unitMstRecord.unitUniqueId,
					unitMstRecord.image,
					decrementPrepareCount
				)
			);
		}
		Debug.Log ("#### Tutorial startBattle >>>> 2");
		// Blocks the scene transition until every unit preload has called back.
		while(prepareCount > 0)
		{
			yield return null;
		}
		Debug.Log ("#### Tutorial startBattle >>>> 3");

		//バトルBGMを鳴らす
		SoundManager.Instance.SetBattleSound(soundBattleMstId);

		//情報を挿入してバトル画面に移行する
		BattleEntryLogic.TransitBattleSceneAsNewGame ( this , sceneName );

	}


}

}
