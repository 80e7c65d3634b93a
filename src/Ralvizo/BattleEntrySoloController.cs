/*
 * Drives the solo battle entry page. When shown, it picks the element tab to open, checks whether
 * battles are closed and refreshes stored entry data. It then builds a model of solo categories
 * grouped by element and loads every reward item icon and every trap icon one after another while
 * a loading overlay is up. Last, it fills the five element lists, the new markers and the tab
 * toggles. That view setup runs once per instance, guarded by isLoaded, so later shows reload the
 * data and icons but only replay the tutorial lead. Tween helpers animate the subtitle and the
 * back button, and going back returns to the home page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Ralvizo;
using Lorroren.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Ralvizo{
	public class BattleEntrySoloController : PageRoot {
		#region Editor field

		public GameObject PupupInner;

		/// <summary>
		/// Rebuilt on every show; its per-element dictionary must hold all five ElementType keys,
		/// or the indexers below throw KeyNotFoundException.
		/// </summary>
		private BattleEntrySoloTopModel battleEntrySoloTopModel;

		public BattleEntrySoloMiddleAreaList middleAreaListFire;
		public BattleEntrySoloMiddleAreaList middleAreaListWater;
		public BattleEntrySoloMiddleAreaList middleAreaListWind;

		public BattleEntrySoloMiddleAreaList middleAreaListLight;
		public BattleEntrySoloMiddleAreaList middleAreaListDark;

		[SerializeField] 		private uTools.uTweenPosition			subTitleTweenPosition;
		[SerializeField] 		private GameObject 						buttonBack;

		[SerializeField]
		private GameObject 										objNewIconFire;
		[SerializeField]
		private GameObject 										objNewIconWater;
		[SerializeField]
		private GameObject 										objNewIconWind;
		[SerializeField]
		private GameObject 										objNewIconLight;
		[SerializeField]
		private GameObject 										objNewIconDark;

		/// <summary>
		/// Element tab to select, set by Show from the first parameter, or Fire when no parameters
		/// are given.
		/// </summary>
		private ElementType 									elementType;

		[SerializeField]
		private Toggle 											toggleFire;
		[SerializeField]
		private Toggle 											toggleWater;
		[SerializeField]
		private Toggle 											toggleWind;
		[SerializeField]
		private Toggle 											toggleLight;
		[SerializeField]
		private Toggle 											toggleDark;


		/// <summary>
		/// Set after the first view build so later shows skip re-initializing the lists, markers
		/// and tabs.
		/// </summary>
		private	bool 											isLoaded;
		#endregion Editor field

		#region public method
		public override void OnLoad()
		{
			base.OnLoad();// 以下にページのロード時の為

		}

		public override void Show(object[] parameters = null)
		{
			// The base class always receives null; the parameters are read only here.
			base.Show(null);
			// 以下にページの表示時の為
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetObjInner(PupupInner);

			if(!ReferenceEquals(parameters, null))
			{
				// The first parameter is read as an int and cast to ElementType; any further
				// parameters are ignored.
				elementType = (ElementType)(int)parameters[0];
			}else
			{
				elementType = ElementType.Fire;
			}

			StartCoroutine(initialize());
		}

		public override void Hide(){

			base.Hide();
		}

		public override void OnUnload()
		{
			base.OnUnload();// 以下にページのアンロード時に

		}

		public override void BackPage()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Decide);

			BattleEntryLogic.TransitToHomePage();
		}
		#endregion public method

		#region private method
		/// <summary>
		/// The model has to exist before the icon loads that read it, and the views are built only
		/// after every icon load has finished.
		/// </summary>
		private IEnumerator initialize()
		{
			yield return StartCoroutine (BattleEntryTopLogic.IsBattleClose ());

			yield return StartCoroutine (BattleEntryTopLogic.GetBattleSoloEntryTopUpdateLocalStorage());

			SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Bgm_Battle_Before);

			// The overlay covers the icon downloads and is hidden only after the views are built.
			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(true, true);
			initializeBattleTopData();

			yield return StartCoroutine(generateRewardViewSync());

			initializeBattleTopView();

			RalvizoSingletonMonoBehaviour<PopupManager>.Instance.SetActiveLoading(false);

			yield return null;
		}

		private void initializeBattleTopData()
		{
			battleEntrySoloTopModel = new BattleEntrySoloTopModel();
			battleEntrySoloTopModel.InitializeData();
		}

		private void initializeBattleTopView()
		{
			// Only the first show builds the lists, the new markers, the selected tab and the
			// tutorial lock.
			if(!isLoaded){
				middleAreaListFire.InitializeView(battleEntrySoloTopModel.BattleSoloCategoryMstEntityDicList[ElementType.Fire]);
				middleAreaListWater.InitializeView(battleEntrySoloTopModel.BattleSoloCategoryMstEntityDicList[ElementType.Water]);
				middleAreaListWind.InitializeView(battleEntrySoloTopModel.BattleSoloCategoryMstEntityDicList[ElementType.Wind]);
				middleAreaListLight.InitializeView(battleEntrySoloTopModel.BattleSoloCategoryMstEntityDicList[ElementType.Light]);
				middleAreaListDark.InitializeView(battleEntrySoloTopModel.BattleSoloCategoryMstEntityDicList[ElementType.Dark]);

				setActiveNewIcon();

				setTabOn();

				// Until all tutorial battles are cleared, only the Fire tab stays usable.
				setActiveOnButtonTutorial(BattleEntryLogic.IsAllTutorialBattleCleared());

				isLoaded = true;
			}

			// Runs on every show, whether or not the view was built this time.
			RalvizoSingletonMonoBehaviour<TutorialLeadView>.Instance.PlayTutorialLead();
		}

		/// <summary>
		/// Each download is awaited before the next starts, element by element in a fixed order and
		/// then the traps, so the total time grows with the number of reward entries.
		/// </summary>
		private IEnumerator generateRewardViewSync()
		{
			yield return StartCoroutine(generateRewardViewSyncType(battleEntrySoloTopModel.BattleSoloCategoryMstEntityDicList[ElementType.Fire]));
			yield return StartCoroutine(generateRewardViewSyncType(battleEntrySoloTopModel.BattleSoloCategoryMstEntityDicList[ElementType.Water]));
			yield return StartCoroutine(generateRewardViewSyncType(battleEntrySoloTopModel.BattleSoloCategoryMstEntityDicList[ElementType.Wind]));
			yield return StartCoroutine(generateRewardViewSyncType(battleEntrySoloTopModel.BattleSoloCategoryMstEntityDicList[ElementType.Light]));
			yield return StartCoroutine(generateRewardViewSyncType(battleEntrySoloTopModel.BattleSoloCategoryMstEntityDicList[ElementType.Dark]));


			yield return StartCoroutine(generateTrapViewSync());
		}

		/// <summary>
		/// Walks every category's stage list; the load call is made once per stage, even for
		/// repeated item ids.
		/// </summary>
		private IEnumerator generateRewardViewSyncType(List<BattleTopEntity.BattleSoloCategoryStageListMstEntity> list)
		{
			foreach(var data in list) {
				foreach(var data2 in data.battleSoloMstEntityList) {
					// Loads the icon of each stage's reward item.
					yield return StartCoroutine(generateItemViewSync(data2.battleSoloRewardEntity.itemId));
				}
			}
		}

		private IEnumerator generateTrapViewSync()
		{
			//トラップアイコンのロード
			foreach (TrapIconLoader.BattleTrapType trapType in System.Enum.GetValues(typeof(TrapIconLoader.BattleTrapType)))
			{
				// Every trap type except None gets its icon loaded, in enum order.
				if(trapType != TrapIconLoader.BattleTrapType.None)
				{
					yield return StartCoroutine(RalvizoSingletonMonoBehaviour<TrapIconLoader>.Instance.LoadTrapSpriteFromServer((int)trapType));
				}
			}
		}

		private IEnumerator generateItemViewSync(int itemId)
		{
			yield return StartCoroutine(RalvizoSingletonMonoBehaviour<ItemIconLoader>.Instance.LoadItemSpriteFromServer(itemId));
		}

		private IEnumerator generateItemExViewSync(int type)
		{
			yield return StartCoroutine(RalvizoSingletonMonoBehaviour<CommonResourceLoader>.Instance.LoadCommonResourceFromServer(type));
		}
		#endregion private method

	 	#region public caller
		//EditorのButtonから呼ばれる
		public void OnClickElementTab(Toggle toggle)
		{
			// Plays the select sound only when the toggle turns on; a change to off makes no
			// sound.
			if(toggle.isOn)
			{
				SingletonMonoBehaviour<SoundManager>.Instance.Play(Sound.Main.Se_Ui_Select);
			}
		}
		#endregion public caller

		#region フェード系Tween
		// フェードインさせる
		private void StartFadeTween()
		{
			// サブタイトルのフェード
			StartSubTitleTween ();
			// 戻るボタンのフェード
			StartButtonTween (buttonBack);
		}

		// サブタイトルのフェード
		public void StartSubTitleTween()
		{
			// Timing is copied and the position reset before Play, so each run starts from the
			// 'from' position with the shared settings.
			SetSubTitleTween ();
			subTitleTweenPosition.Play (uTools.PlayDirection.Forward);
			subTitleTweenPosition.ResetBegin ();
		}

		private void SetSubTitleTween()
		{
			subTitleTweenPosition.duration	= RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.SubTitleAnimation.fSubTitleDuration;
			subTitleTweenPosition.delay 	= RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.SubTitleAnimation.fSubTitleDelay;
			subTitleTweenPosition.animationCurve = RalvizoSingletonMonoBehaviour<UITweenEntity>.Instance.SubTitleAnimation.AnimationCurve;
			RectTransform trans = subTitleTweenPosition.GetComponent<RectTransform>();
			trans.localPosition = subTitleTweenPosition.from;
		}
		// 戻るボタンのフェードなどのScaleを基に再生するTween
		private void StartButtonTween(GameObject obj)
		{
			// A button at full scale (x exactly 1) is shrunk to zero so the tween visibly grows
			// it; a button at any other scale keeps it.
			RectTransform trans = obj.GetComponent<RectTransform>();
			if(trans.localScale.x == 1f)
			{
				trans.localScale = Vector3.zero;
			}

			obj.GetComponent<uTools.uTweenScale>().Play(uTools.PlayDirection.Forward);
			obj.GetComponent<uTools.uTweenScale>().ResetBegin();
		}
		# endregion フェード系Tween

		#region NewIcon表示制御
		/// <summary>
		/// Only the Fire, Water and Wind markers are set here, each from whether its list reports
		/// something new.
		/// </summary>
		private void setActiveNewIcon()
		{
			setActiveNewIconFire(middleAreaListFire.IsExistNew);
			setActiveNewIconWater(middleAreaListWater.IsExistNew);
			setActiveNewIconWind(middleAreaListWind.IsExistNew);
		}
		#endregion NewIcon表示制御

		/// <summary>
		/// A value outside the five cases leaves every toggle unchanged.
		/// </summary>
		private void setTabOn()
		{
			switch (elementType)
			{
				case ElementType.Fire:
					toggleFire.isOn = true;
				break;
				case ElementType.Water:
					toggleWater.isOn = true;
				break;
				case ElementType.Wind:
					toggleWind.isOn = true;
				break;
				case ElementType.Light:
					toggleLight.isOn = true;
				break;
				case ElementType.Dark:
					toggleDark.isOn = true;
				break;
			}
		}

		private void setActiveNewIconFire(bool isActive)
		{
			objNewIconFire.SetActive(isActive);
		}

		private void setActiveNewIconWater(bool isActive)
		{
			objNewIconWater.SetActive(isActive);
		}

		private void setActiveNewIconWind(bool isActive)
		{
			objNewIconWind.SetActive(isActive);
		}

		private void setActiveNewIconLight(bool isActive)
		{
			objNewIconLight.SetActive(isActive);
		}

		private void setActiveNewIconDark(bool isActive)
		{
			objNewIconDark.SetActive(isActive);
		}

		/// <summary>
		/// The Fire toggle is not touched, so it stays usable before the tutorial is complete.
		/// </summary>
		private void setActiveOnButtonTutorial(bool isTutorialAllCleared)
		{
				toggleWater.interactable = isTutorialAllCleared;
				toggleWind.interactable = isTutorialAllCleared;
				toggleLight.interactable = isTutorialAllCleared;
				toggleDark.interactable = isTutorialAllCleared;
		}
	}
}
