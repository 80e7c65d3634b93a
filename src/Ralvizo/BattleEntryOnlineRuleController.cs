/*
 * Drives the online battle-entry page for two modes, a free match and a colosseum class match.
 * Show registers this page's popup anchor and starts initialize. initialize shows a loading
 * spinner, clears the view, builds a fresh BattleEntryOnlineRuleModel, then waits for the server
 * sprite loads each mode's display needs before handing the model to the view. Sprites for the
 * full reward lists are started in the background and not awaited. The model lives in a field
 * shared by initialize and the click handlers, so the handlers that read it need initialize to
 * have run first.
 */
using Lorroren.Common;
using System.Collections;
using System.Collections.Generic;
using ValbeTec;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Ralvizo
{
	/// <summary>
	/// Page controller that also receives network-error popup button callbacks.
	/// </summary>
	public class BattleEntryOnlineRuleController : PageRoot , IAppNetworkErrorButton
	{
		// - const -
		// ==============================================================
		//! ポップアップ位置情報
		public GameObject PupupInner;

		// - field -
		// ==============================================================
		//! 見た目情報
		[SerializeField]	private BattleEntryOnlineRuleView		view;
		//! Model
		private BattleEntryOnlineRuleModel						model;
		//! サブタイトル演出
		[SerializeField]	private uTools.uTweenPosition			subTitleTweenPosition = null;
		//! 戻るボタン演出
		[SerializeField]	private GameObject						buttonBack = null;
		//! チャットボタン演出
		[SerializeField]	private GameObject						buttonChat = null;
		//! スケジュールボタン演出
		[SerializeField]	private GameObject						buttonSchedule = null;
		//! ポップアップのアイテムリスト
		[SerializeField]	private BattleEntryPickUpItemList		popupPickUpItemList;

		#region Views IAppNetworkErrorButton
		void IAppNetworkErrorButton.OnOK() 
		{
		}

		/// <summary>
		/// Of the three network-error callbacks only cancel acts: it leaves this page and returns
		/// home, while OK and resume do nothing here.
		/// </summary>
		void IAppNetworkErrorButton.OnCancel()
		{
			Debug.Log ("IAppNetworkErrorButton.OnCancel()");
			BattleEntryLogic.TransitToHomePage();
		}

		void IAppNetworkErrorButton.OnResume()
		{
		}
		#endregion

		// - method -
		// =============================================================

		/// <Summary>
		/// ロード時の処理
		/// </Summary>
		public override void OnLoad()
		{
			base.OnLoad();
		}
		/// <Summary>
		/// 表示処理の開始前処理
		/// </Summary>
		public override void Show(object[] parameters = null)
		{
			// The parameters argument is neither forwarded to base.Show nor read anywhere in this
			// page.
			base.Show();
			// The popup anchor is registered before initialize starts, so it is already in place
			// when the loading spinner is shown through the same popup manager.
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetObjInner(this.PupupInner);
			// Initialization runs as a coroutine on this component, so Unity stops it if the
			// GameObject is deactivated or destroyed partway through loading.
			StartCoroutine(initialize());
		}
		/// <Summary>
		/// 表示処理の終了時処理
		/// </Summary>
		public override void Hide()
		{
			base.Hide();
		}
		/// <Summary>
		/// アンロード時の処理
		/// </Summary>
		public override void OnUnload()
		{
			base.OnUnload();
		}

		/// <Summary>
		/// 初期化処理
		/// </Summary>
		/// <returns></returns>
		IEnumerator initialize()
		{
			//! スピナー起動
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(true, true);

			//! view初期化
			this.initializeResetView();

			//! Model初期化
			this.initializeModel();

			//! フリーの見た目生成
			yield return StartCoroutine(generateBattleType(BattleOnlineType.Free));
			//! 闘技場の見た目生成
			yield return StartCoroutine(generateBattleType(BattleOnlineType.Colosseum));

			//! 報酬が設定した配列分のサムネ読み込みをしていない場合は、設定分のサムネを読み込み
			StartCoroutine(generateItemViewSyncNotWait(this.model.FreeDataEntity.battleRewardProbabilityEntityListAll));
			// These background loads are fire-and-forget; initialize continues at once without
			// waiting. The colosseum list is read only when a colosseum is planned, because the
			// model leaves ColosseumDataEntity unset otherwise.
			if (!this.model.IsColosseumNonePlanned)
			{
				StartCoroutine(generateItemViewSyncNotWait(this.model.ColosseumDataEntity.battleRewardProbabilityEntityListAll));
			}

			//! 初期化処理
			this.initializeView();

			//! スピナー終了
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false, false);

			// Yields one frame between hiding the spinner and starting the tutorial lead, so the
			// lead begins only after the filled-in view has been through a frame.
			yield return null;

			RalvizoSingletonMonoBehaviour<TutorialLeadView>.Instance.PlayTutorialLead();
		}

		/// <summary>
		/// Modelの初期化
		/// </summary>
		private void initializeModel()
		{
			// A new model is built on every initialize, so the data and flags such as
			// IsColosseumNonePlanned are read again each time the page is shown and are not
			// carried over from an earlier showing.
			this.model = new BattleEntryOnlineRuleModel();
			this.model.Initialize();
		}

		/// <summary>
		/// viewの初期化
		/// </summary>
		private void initializeResetView()
		{
			// Clears the view before the model loads, so text and icons from an earlier showing
			// are not left on screen while loading.
			this.view.ResetView();
		}

		/// <summary>
		/// viewの初期化
		/// </summary>
		private void initializeView()
		{
			// Runs only after every awaited sprite load has finished, because the view reads the
			// stage, item and class sprites from the loader singletons when it fills itself in.
			this.view.Initialize(this.model);
		}

		/// <summary>
		/// バトル種類によって表示内容を生成
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		private IEnumerator generateBattleType(BattleOnlineType type)
		{
			// The free mode loads its reward thumbnails one after another and then the stage
			// image. Each StartCoroutine is awaited, so a load begins only when the one before it
			// has finished.
			if (type == BattleOnlineType.Free)
			{
				//! 報酬のサムネ生成
				yield return StartCoroutine(generateItemViewSync(this.model.FreeDataEntity.battleRewardProbabilityEntityList));

				//! ステージ生成
				yield return StartCoroutine(generateStageViewSync(this.model.FreeDataEntity.battleTopStageMstDataEntity.stageMstId));
				yield break;
			}

			// The player's class icon loads even when no colosseum is planned. The reward and
			// stage loads after the check are skipped in that case, because ColosseumDataEntity is
			// unset.
			if (type == BattleOnlineType.Colosseum)
			{
				//! クラスアイコン生成
				yield return StartCoroutine(generateColosseumClassIcon(RalvizoSingletonMonoBehaviour<BattleEntryCommonModel>.Instance.GetMyColosseumUserData().colosseumClassMstId));

				//! 開催未定処理
				if (model.IsColosseumNonePlanned)
				{
					yield break;
				}

				//! 報酬のサムネ生成
				yield return StartCoroutine(generateItemViewSync(this.model.ColosseumDataEntity.battleRewardProbabilityEntityList));

				//! ステージ生成
				yield return StartCoroutine(generateStageViewSync(this.model.ColosseumDataEntity.battleTopStageMstDataEntity.stageMstId));
			}
		}

		/// <summary>
		/// 報酬画像を読み込みつつ配置を行う
		/// </summary>
		/// <param name="entity"></param>
		/// <returns></returns>
		private IEnumerator generateItemViewSync(List<BattleTopEntity.BattleRewardProbabilityEntity> entity)
		{
			// Loads run in sequence, so the total time grows with the length of the list. An empty
			// list finishes at once.
			foreach (var result in entity)
			{
				yield return StartCoroutine(RalvizoSingletonMonoBehaviour<ItemIconLoader>.Instance.LoadItemSpriteFromServer(result.itemId));
			}
		}
		/// <summary>
		/// 報酬画像を読み込みつつ配置を行う、全て読み込みを待たない仕様
		/// </summary>
		/// <param name="entity"></param>
		/// <returns></returns>
		private IEnumerator generateItemViewSyncNotWait(List<BattleTopEntity.BattleRewardProbabilityEntity> entity)
		{
			// Starts every load as its own coroutine and ends at once, so the caller's
			// StartCoroutine returns without waiting. The loads keep running on this component.
			foreach (var result in entity)
			{
				StartCoroutine(RalvizoSingletonMonoBehaviour<ItemIconLoader>.Instance.LoadItemSpriteFromServer(result.itemId));
			}
			yield break;
		}
		/// <summary>
		/// ステージ読み込みしつつ作成
		/// </summary>
		/// <param name="stageId"></param>
		/// <returns></returns>
		private IEnumerator generateStageViewSync(int stageId)
		{
			yield return StartCoroutine(RalvizoSingletonMonoBehaviour<StageImageLoader>.Instance.LoadStageSpriteFromServer(stageId));
		}

		/// <summary>
		/// クラスアイコンを読み込みつつ作成
		/// </summary>
		/// <param name="colosseumClassId"></param>
		/// <returns></returns>
		private IEnumerator generateColosseumClassIcon(int colosseumClassId)
		{
			yield return StartCoroutine(RalvizoSingletonMonoBehaviour<ColosseumIconLoader>.Instance.LoadColosseumClassSpriteFromServer(colosseumClassId));
		}

		/// <summary>
		/// チームボタンを押したときの処理
		/// </summary>
		public void OnClickTeam()
		{
			// 効果音
			SoundManager.Instance.Play(Sound.Main.Se_Ui_Select);

			// The team button opens the deck page with BattleFormat.Free, and the personal button
			// below uses BattleFormat.Colosseum. The mapping is therefore team to free and
			// personal to colosseum.
			object[] param = { BattleFormat.Free };
			SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(BattleEntryTop.DECK_PAGE, param);
		}
		/// <summary>
		/// 個人ボタンを押したときの処理
		/// </summary>
		public void OnClickPersonal()
		{
			// 効果音
			SoundManager.Instance.Play(Sound.Main.Se_Ui_Select);

			object[] param = { BattleFormat.Colosseum };
			SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(BattleEntryTop.DECK_PAGE, param);
		}

		/// <summary>
		/// スケジュールボタンを押したときの処理
		/// </summary>
		public void OnClickScedule()
		{
			// 効果音
			SoundManager.Instance.Play(Sound.Main.Se_Ui_Select);

			// The schedule page is opened with no parameters.
			SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(BattleEntryTop.SCHEDULE_PAGE);
		}
		/// <Summary>
		/// バトルトップ画面に遷移する
		/// </Summary>
		public override void BackPage()
		{
			// 効果音
			SoundManager.Instance.Play(Sound.Main.Se_Ui_Close);

			// FindObjectsOfType finds only active objects. While any active error popup exists,
			// back does nothing beyond the close sound, which has already played.
			if (FindObjectsOfType<AppErrorPopupController>().Length > 0)
			{
				return;
			}
			BattleEntryLogic.TransitToBattleTopPage();
		}

		/// <summary>
		/// 各種演出の開始処理
		/// </summary>
		private void StartFadeTween()
		{
			// Replays the subtitle slide and the scale-in of the back, chat and schedule buttons.
			// Each target must carry the RectTransform and tween components that the helpers
			// fetch.
			StartSubTitleTween();
			StartButtonTween(this.buttonBack);
			StartButtonTween(this.buttonChat);
			StartButtonTween(this.buttonSchedule);
		}

		/// <summary>
		/// サブタイトルの演出開始処理
		/// </summary>
		public void StartSubTitleTween()
		{
			// The shared UITweenEntity settings and the start position are applied before Play, so
			// every run uses the same duration, delay and curve.
			SetSubTitleTween();

			this.subTitleTweenPosition.Play();
			this.subTitleTweenPosition.ResetBegin();
		}

		/// <summary>
		/// サブタイトルのパラメータ設定
		/// </summary>
		private void SetSubTitleTween()
		{
			this.subTitleTweenPosition.duration = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.SubTitleAnimation.fSubTitleDuration;
			this.subTitleTweenPosition.delay = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.SubTitleAnimation.fSubTitleDelay;
			this.subTitleTweenPosition.animationCurve = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.SubTitleAnimation.AnimationCurve;
			// Snaps the subtitle to the tween's start position, so a run does not begin from
			// wherever an earlier run left it.
			this.subTitleTweenPosition.GetComponent<RectTransform>().localPosition = this.subTitleTweenPosition.from;
		}

		/// <summary>
		/// 指定したボタンの演出開始処理
		/// </summary>
		/// <param name="obj"></param>
		private void StartButtonTween(GameObject obj)
		{
			// A button already at full size, with x scale exactly 1, is collapsed to zero so the
			// scale tween grows it in. A button at any other x scale, such as one mid-tween, keeps
			// its current scale. Only the x axis is checked.
			var rectTransform = obj.GetComponent<RectTransform>();
			//! Vectorで比較が出来なかったので1ずつで比較
			if ( rectTransform.localScale.x == 1 )
			{
				//! 0までスケールを下げます
				rectTransform.localScale = Vector3.zero;
			}
			obj.GetComponent<uTools.uTweenScale>().Play();
			obj.GetComponent<uTools.uTweenScale>().ResetBegin();
		}

		/// <summary>
		/// リザルト画面に遷移
		/// </summary>
		public void OnClickResult()
		{
			// 効果音
			SoundManager.Instance.Play(Sound.Main.Se_Ui_Decide);
			//! 最新のバトルIDを取得して渡します
			var battleDataId = BattleEntryLogic.LastBattleDataIdByFreeOrColosseum();
			// The result page receives the latest free-or-colosseum battle id and a true flag, and
			// it loads behind a full-screen loading effect.
			object[] sceneData = { battleDataId, true };
			SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(BattleResult.SCENE, BattleResult.TOP_PAGE, sceneData, LoadingWindow.LoadEffectType.FullScreenLoading);
		}


		/// <summary>
		/// フリーマッチ側のアイテム一覧の表示
		/// </summary>
		public void OnClickFreeMatchItem()
		{
			// 通信が走るので、コルーチンで実行する
			StartCoroutine(popupPickUpItemList.MakeList(this.model.ItemMstList, model.FreeDataEntity.battleRewardProbabilityEntityListAll));
		}


		/// <summary>
		/// クラスマッチ側のアイテム一覧の表示
		/// </summary>
		public void OnClickClassMatchItem()
		{
			// 通信が走るので、コルーチンで実行する
			StartCoroutine(popupPickUpItemList.MakeList(this.model.ItemMstList, model.ColosseumDataEntity.battleRewardProbabilityEntityListAll));
		}
	}
}
