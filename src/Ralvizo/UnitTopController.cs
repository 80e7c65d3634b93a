/*
 * Runs the unit top page. Show sets up the page, its button tweens and the merge campaign badge.
 * The button handlers record a UnitPageCategory in UnitPageManager before switching page, so a
 * shared page such as UnitListPage can tell which mode to open in. A lock lets only the first page
 * change through until a transition finishes or the page is shown again. The unit box expansion
 * runs from OpenPopUpUnitBox through UnitBoxPopupView and the server call in
 * OpenPopUpUnitBoxConfirmation to a delayed completion popup.
 */
namespace Ralvizo
{
	using System.Collections;
	using UnityEngine;
	using Lorroren.Common;
	using uTools;

	public class UnitTopController : PageRoot
	{
        [SerializeField] GameObject buttonToPartyEditScene; //編成ボタンのオブジェクト
        [SerializeField] GameObject buttonToStrengthScene;  //強化ボタンのオブジェクト
        [SerializeField] GameObject buttonToEvolutionScene; //進化ボタンのオブジェクト
        [SerializeField] GameObject buttonToSellScene;      //売却ボタンのオブジェクト
        [SerializeField] GameObject buttonToUnitListScene;  //ユニット一覧ボタンのオブジェクト
		[SerializeField] GameObject buttonUnitBox;          //ユニットBOXボタンのオブジェクト
        [SerializeField] GameObject popupUnitBox;               //ユニットBOX拡張ポップアップのオブジェクト
        [SerializeField] GameObject popupUnitBoxConfirmation;   //ユニットBOX拡張確認ポップアップのオブジェクト
		[SerializeField] GameObject popupPurchaseConfirmation;  //購入ポップアップのオブジェクト　
		[SerializeField] PopupButton popupButton;

		public GameObject PopupInner;
		[SerializeField] GameObject isMergeCampaignBadge;

		/// <summary>
		/// Set by the first page change and cleared in Show and OnFinishTransition; see checkLock.
		/// </summary>
		bool isLock;


        /// <summary>
        /// ユニットTOP画面の初期処理。
        /// </summary>
        public override void Show(object[] parameters = null)
		{
            // The base gets no parameters; only checkParameters below reads them.
            base.Show(null);

			this.isLock = false;
			UnitPageManager.Instance.unitPageCategory = UnitPageCategory.TopPage;
			SoundManager.Instance.Play(Sound.Main.Bgm_Main);
			PopupManager.Instance.SetObjInner (this.PopupInner);
			this.StartFadeTween();
            this.checkParameters(parameters);

			this.CheckIsInMergeCampaign ();

			TutorialLeadView.Instance.PlayTutorialLead ();
		}

		private void OnEnable() {
		}

		// ============================================================
		// event method
		// ============================================================

		/// <summary>
		/// パーティ編成画面に遷移開始。
		/// </summary>
		public void PageChangePartyEdit()
		{
			if (this.checkLock() == true) {
				return;
			}

			SoundManager.Instance.Play(Sound.Main.Se_Ui_Select);
			UnitPageManager.Instance.unitPageCategory = UnitPageCategory.PartyEditPage;
			SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage("UnitPartyEditPage");
		}
        /// <summary>
        /// ユニット一覧画面に遷移開始。
        /// </summary>
        public void PageChangeUnitList()
		{
			if (this.checkLock() == true) {
				return;
			}

			SoundManager.Instance.Play(Sound.Main.Se_Ui_Select);
			// UnitListPage opens for the list, evolution and merge modes alike. The category set
			// first tells them apart, and UnitSubTitle chooses its title from it.
			UnitPageManager.Instance.unitPageCategory = UnitPageCategory.ListPage;
			SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage("UnitListPage");
		}
        /// <summary>
        /// ユニット一覧画面(進化仕様)に遷移開始。
        /// </summary>
        public void PageChangeEvolution()
		{
			if (this.checkLock() == true) {
				return;
			}

			SoundManager.Instance.Play(Sound.Main.Se_Ui_Select);
			UnitPageManager.Instance.unitPageCategory = UnitPageCategory.EvolutionPage;
			SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage("UnitListPage");
		}

		/// <summary>
		/// Back path into the evolution list: it skips checkLock and plays the close sound.
		/// </summary>
		public void PageChangeBackEvolution()
		{
			SoundManager.Instance.Play(Sound.Main.Se_Ui_Close);
			UnitPageManager.Instance.unitPageCategory = UnitPageCategory.EvolutionPage;
			SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage("UnitListPage");
		}

        /// <summary>
        /// ユニット一覧画面(強化仕様)に遷移開始。
        /// </summary>
        public void PageChangeStrength()
		{
			if (this.checkLock() == true) {
				return;
			}

			SoundManager.Instance.Play(Sound.Main.Se_Ui_Select);
			UnitPageManager.Instance.unitPageCategory = UnitPageCategory.MergePage;
			SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage("UnitListPage");

			TutorialLeadView.Instance.PlayTutorialLead ();
		}
        /// <summary>
        /// ユニット一覧画面(売却仕様)に遷移開始。
        /// </summary>
        public void PageChangeSell()
		{
			if (this.checkLock() == true) {
				return;
			}

			SoundManager.Instance.Play(Sound.Main.Se_Ui_Select);
			UnitPageManager.Instance.unitPageCategory = UnitPageCategory.SellPage;
			SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage("UnitSellPage");
		}

		#region UnitBoxPopup

		//ポップアップを開く（ユニットBOX拡張）
		public void OpenPopUpUnitBox()
		{
			//ユニットBOX拡張データ取得
			var unitCommonMstAccess = new UnitCommonMstAccess();
            var unitCommonMstRecord = unitCommonMstAccess.GetUnitCommonData();
			
            //ユーザーデータ取得
            var userDataAccess = new UserDataAccess();
            // These records feed SetUI. The current maxUnit fills the owned-count slot, and
            // maxUnit plus unitBoxAddNum fills the after-expansion slot. For example, 100 and an
            // add of 10 give 110, which the view caps at unitBoxMaxLimitNum.
            var userDataRecord = userDataAccess.GetUserData();

            //ポップアップ表示（現在所有数/拡張後所持数/拡張後上限数）
			this.popupUnitBox.GetComponent<UnitBoxPopupView>().SetUI(unitCommonMstRecord.unitBoxUseDiamondNum, unitCommonMstRecord.unitBoxAddNum, userDataRecord.maxUnit, userDataRecord.maxUnit + unitCommonMstRecord.unitBoxAddNum, unitCommonMstRecord.unitBoxMaxLimitNum);
			PopupManager.Instance.MakePopup("ユニットBOX拡張", this.popupUnitBox, PopupManager.EnumTitle.On);
		}

        //ポップアップを開く（ユニットBOX拡張確認）
        public void OpenPopUpUnitBoxConfirmation()
		{
			// After the server adds slots, the header is refreshed and closeConfirmPopup becomes
			// the close-button handler of the expansion popup frame. The popup is then closed;
			// closeConfirmPopup is what schedules the completion popup.
			System.Action<UserDataOwnRes> OnResponseAddUnitMax = (res) => {
				HeaderManager.Instance.SetHeaderDataFromServer();
				this.popupUnitBox.GetComponent<PopupInner>().popupFrame.closeButtonOnClick = this.closeConfirmPopup;
				this.popupUnitBox.GetComponent<PopupInner>().ClosePopup();
			};
			UserService.ExecAddUnitMax(OnResponseAddUnitMax);
		}

		public void closeConfirmPopup(){
			StartCoroutine (openPopupUnitBoxFinish ());
		}

		IEnumerator openPopupUnitBoxFinish(){
			// Half-second wait, then the completion popup is shown without a title.
			yield return new WaitForSeconds (0.5f);
			//コンプリートポップアップ
			PopupManager.Instance.MakePopup(null, popupUnitBoxConfirmation, PopupManager.EnumTitle.Off);
			yield break;
		}

		//ポップアップを開く（購入ポップアップ）
		public void OpenPopUpPurchaseConfirmation(System.Action closeButtonAction)
		{
			// closeButtonAction is passed on to MakePopup; UnitBoxPopupView passes one that clears
			// its tap guard.
			PopupManager.Instance.MakePopup(null, popupPurchaseConfirmation, PopupManager.EnumTitle.Off, closeButtonAction);
		}

		#endregion



		private void StartFadeTween()
		{
			this.StartButtonTween(this.buttonToPartyEditScene);
			this.StartButtonTween(this.buttonToStrengthScene);
			this.StartButtonTween(this.buttonToEvolutionScene);
			this.StartButtonTween(this.buttonToSellScene);
			this.StartButtonTween(this.buttonToUnitListScene);
		}

		private void StartButtonTween(GameObject obj)
		{
			var rect = obj.GetComponent<RectTransform>();
			// A button whose scale x is exactly 1 is set to zero before the scale tween plays;
			// other scales are left as they are.
			if (rect.localScale.x == 1) {
				rect.localScale = Vector3.zero;
			}
			obj.GetComponent<uTweenScale>().Play(PlayDirection.Forward);
			obj.GetComponent<uTweenScale>().ResetBegin();
		}

        private void checkParameters(object[] parameters)
        {
            if (parameters == null) {
                return;
            }
            // Expects at least one element, the first being a UnitPageCategory; only UnitBox opens
            // the expansion popup.
            var category = (UnitPageCategory)parameters[0];
            if (category != UnitPageCategory.UnitBox) {
                return;
            }
            this.OpenPopUpUnitBox();
        }

		private bool checkLock()
		{
			// The first call takes the lock and returns false so the caller proceeds. Later calls
			// return true until Show or OnFinishTransition clears it.
			if (this.isLock) {
				return true;
			}
			this.isLock = true;
			return false;
		}




		// ============================================================
		// base class impliments
		// ============================================================






		public override void OnFinishTransition()
		{
			base.OnFinishTransition();
			this.isLock = false;
		}

		public override void BackPage()
		{
            // Back handling goes by priority. It does nothing while an error popup exists, then
            // closes an open unit detail, then the last active popup, and only then switches to
            // the my page.
            if (Object.FindObjectsOfType<AppErrorPopupController>().Length > 0) {
                return;
            }
			var unitDetail = (PopupUnitDetail)FindObjectOfType(typeof(PopupUnitDetail));
			if (unitDetail != null && unitDetail.isOpen)
            {
				unitDetail.CloseTweenScale();
				unitDetail.SetActiveUnitBackEffCover(false);
                return;
            }

			var popupList = PopupManager.Instance.objListViewingPopup;
			// Walks from the end of the list and closes only the last active entry per back press.
			for (var i = popupList.Count; i > 0; i--) {
				if (popupList[i - 1].GetComponent<PopupInner>().isActiveAndEnabled) {
					popupList[i - 1].GetComponent<PopupInner>().ClosePopup();
					return;
				}
			}

			SoundManager.Instance.Play(Sound.Main.Se_Ui_Decide);
			SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(CommonConst.GENERAL_PAGE_PATH + "MyPageScene", "MyPage", null, LoadingWindow.LoadEffectType.FullScreenLoading);
		}

		//合成キャンペーン中かどうかを取得するAPI
		private void CheckIsInMergeCampaign()
		{
			UnitService.isMergeCampaign (this.isMergeCampaignCallBack);
		}

		private void isMergeCampaignCallBack(UnitMergeCampaignRes res)
		{
			// Badge visibility follows isInCampaign from the server response.
			this.isMergeCampaignBadge.SetActive (res.isInCampaign);
		}
    }
}
