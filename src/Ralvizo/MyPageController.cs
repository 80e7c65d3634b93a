namespace Ralvizo
{
	using UnityEngine;
	using UnityEngine.UI;
	using UnityEngine.Events;
	using System.Linq;
	using UniRx;
	using Lorroren.Common;
	#if (ENABLE_VALBETEC)
	using ValbeTec;
	#endif

	public class MyPageController : PageRoot
	{
		public GameObject chatBlock;
		public GameObject PopupInner;

		/// <summary>
		/// 背景グループ
		/// </summary>
		[SerializeField]
		private BackGroundGroup backGroundGroup;
		[System.Serializable]
		private class BackGroundGroup
		{
			/// <summary>登場キャラクターの動く背景画像</summary>
			[SerializeField]
			public GameObject moveBGObj;
			/// <summary>登場キャラクターの動く背景画像のスピード（大きくするとスピードも速く）</summary>
			[SerializeField]
			public float moveBGSpeed = 0.1f;
		}

		/// <summary>お知らせの動画グループ</summary>
		[SerializeField]
		private MovieGroup movieGroup;
		[System.Serializable]
		private class MovieGroup
		{
			/// <summary>お知らせの動画</summary>
			[SerializeField]
			public GameObject movieView;
			/// <summary>ムービー再生プレイヤー</summary>
			[SerializeField]
			public MoviePlayer moviePlayer;
			/// <summary>テロップ</summary>
			[SerializeField]
			public Text telopText;
			/// <summary>テロップをつけているプレイヤー</summary>
			[SerializeField]
			public Button movieViewBtn;
			/// <summary>左のスピーカー</summary>
			[SerializeField]
			public GameObject leftSpeaker;
			/// <summary>右のスピーカー</summary>
			[SerializeField]
			public GameObject rightSpeaker;
			/// <summary>動画がない時の表示</summary>
			[SerializeField]
			public Texture nonMovieTexture;
		}

		/// <summary>表示ボタン詳細群</summary>
		[SerializeField]
		private ButtonGroup buttonGroup;
		[System.Serializable]
		private class ButtonGroup
		{
			[SerializeField]
			public Button informationBtn;
			[System.Serializable]
			public class SwitchButtonInfo
			{
				[SerializeField]
				public Button btnObj;
				[SerializeField]
				public string sceneName;
				[SerializeField]
				public string pageName;
			}
			[SerializeField]
			public SwitchButtonInfo[] switchBtnList;
		}

		/// <summary>プレゼント受け取り未通知Gobj</summary>
		public GameObject PresentNotReceivedIcon;
		/// <summary>フレンド申請されてるIcon </summary>
		public GameObject FriendRequestIcon;
		/// <summary>新ミッションが届いているときに表示するIcon</summary>
		public GameObject NewMissionIcon;

		/// <summary>
		/// コントローラグループ
		/// </summary>
		[SerializeField]
		private ControllerGroup controllerGroup;
		[System.Serializable]
		private class ControllerGroup
		{
			[SerializeField]
			public NoticeButtonController noticeButtonCon;
		}

		private System.IDisposable transitionEvent;
		private System.IDisposable moveBGEvent;
		private Material moveBGMat;
		private bool isBtnEventAdded;

		#region Show

		/// <summary>
		/// [UI表示]
		/// UI 画面表示
		/// </summary>
		/// <param name='parameters'>Parameters</param>
		public override void Show(object[] parameters){
			base.Show (parameters);
			if (this.transitionEvent != null) {
				this.transitionEvent.Dispose ();
				this.transitionEvent = null;
			}
			PopupManager.Instance.SetObjInner(PopupInner);
			chatBlock.SetActive (true);
			this.initialData ();
			this.initialUI ();
		}

		public override void OnStartTransition(){
			if (this.transitionEvent != null) {
				this.transitionEvent.Dispose ();
			}
			this.transitionEvent = Observable.EveryFixedUpdate ()
				.Subscribe (_ => {
					this.movieGroup.moviePlayer.ActivePlayer.volume -= 0.05f;
				}).AddTo(this);
		}
		#endregion

		private void initialData () {
			this.controllerGroup.noticeButtonCon.LoadNewNoticeMstList();
			MyPageBannerListView.Instance.ShowBannerList();
		}
		/// <summary>
		/// 初期化
		/// </summary>
		private void initialUI(){
			this.addBtnEvent ();
			this.moveBG ();
			this.playMovie ();
			this.deliveryDistribution();
			this.setPresentNotReceivedIcon();
			this.setFriendRequestIcon ();
			this.setNewMissionIcon ();
		}

		/// <summary>
		/// 遷移購読
		/// </summary>
		private void addBtnEvent(){
			// Show runs each time the page opens; listeners are added only on the first visit.
			if (this.isBtnEventAdded) {
				return;
			}
			this.isBtnEventAdded = true;
			this.buttonGroup.informationBtn.onClick.AddListener (() => {
				NoticeButtonController noticeButtonCon = this.buttonGroup.informationBtn.GetComponent<NoticeButtonController>();
				noticeButtonCon.OnButtonClicked();
			});
			this.buttonGroup.switchBtnList.ToList().ForEach(info =>{
				if(info.btnObj != null){
					info.btnObj.onClick.AddListener(() => this.switchPage(info.sceneName, info.pageName));
				}
			});
		}

		/// <summary>
		/// シーン遷移[スーパー大事]
		/// </summary>
		/// <param name='sceneName'>Scene name.</param>
		/// <param name='pageName'>Page name.</param>
		private void switchPage(string sceneName, string pageName)
		{
			if(string.IsNullOrEmpty(sceneName)){
				PageSwitcher.Instance.SwitchPage (pageName);
				return;
			}
			PageSwitcher.Instance.SwitchPage(CommonConst.GENERAL_PAGE_PATH + sceneName, pageName, null, LoadingWindow.LoadEffectType.FullScreenLoading);
		}

		/// <summary>
		/// 背景動かす
		/// </summary>
		private void moveBG(){
			if (this.moveBGEvent != null) {
				this.moveBGEvent.Dispose ();
			}
			if (this.moveBGMat != null) {
				Destroy (this.moveBGMat);
			}
			Shader shader = Shader.Find("Mobile/Particles/Alpha Blended");
			Material movMat = new Material(shader);
			this.moveBGMat = movMat;
			Image movImg = this.backGroundGroup.moveBGObj.GetComponent<Image>();
			movImg.material = movMat;
			movImg.material.mainTexture = movImg.mainTexture;
			Vector2 offset = Vector2.zero;
			this.moveBGEvent = Observable.EveryFixedUpdate()
				.Where(_ => movMat != null)
				.Subscribe(_ => {
					offset.x = (this.backGroundGroup.moveBGSpeed * Time.deltaTime + offset.x) % 1f;
					movMat.mainTextureOffset = offset;
				}).AddTo(this);
		}

		/// <summary>
		/// 動画の再生
		/// </summary>
		private void playMovie(){
			var movieMstAccess = new MovieMstAccess();
			var movies = movieMstAccess.GetMovieMst()
				.OrderByDescending(o => o.priority)
				.ThenBy(o => o.movieMstId);
			if (movies.ToList ().Count == 0) {
				this.movieGroup.movieView.GetComponent<RawImage> ().texture = this.movieGroup.nonMovieTexture;
				return;
			}
			var movieInfoList = new System.Collections.Generic.List<MoviePlayer.MovieInfo>();
			movies.ToList().ForEach(movie => {
				var movieInfo = new MoviePlayer.MovieInfo (movie.cpkName, SingletonMonoBehaviour<SoundManager>.Instance.ResourceDirPath + SingletonMonoBehaviour<SoundManager>.Instance.FilePrefix + movie.movieName, movie.loopFlag);
				System.IDisposable updateEvent = null;
				var rt = this.movieGroup.telopText.GetComponent<RectTransform>();
				movieInfo.OnPlayStart += delegate {
					if(!string.IsNullOrEmpty(movie.telop)){
						this.movieGroup.telopText.text = movie.telop;
						rt.sizeDelta = new Vector2(this.movieGroup.telopText.preferredWidth, rt.sizeDelta.y);
						float halfWidth = 180f;
						float widthX = this.movieGroup.telopText.preferredWidth;
						float distance = halfWidth + widthX;
						updateEvent = Observable.EveryFixedUpdate()
							.Subscribe(_ => {
							if(distance < System.Math.Abs(rt.anchoredPosition.x))
							{
									var pos = rt.anchoredPosition;
									pos.x = 0;
									rt.anchoredPosition = pos;
							}
							else
							{
									var pos = rt.anchoredPosition;
									pos.x = pos.x - 1.5f;
									rt.anchoredPosition = pos;
							}
						}).AddTo(this);
					}
					if(!string.IsNullOrEmpty(movie.jumpSceneName) && !string.IsNullOrEmpty(movie.jumpPageName)){
						this.movieGroup.movieViewBtn.onClick.AddListener(delegate {
							PageSwitcher.Instance.SwitchPage(CommonConst.GENERAL_PAGE_PATH + movie.jumpSceneName, movie.jumpPageName, null, LoadingWindow.LoadEffectType.FullScreenLoading);
						});
					}
				};
				movieInfo.OnPlayEnd += delegate {
					this.movieGroup.telopText.text = string.Empty;
					this.movieGroup.movieViewBtn.onClick.RemoveAllListeners();
					var pos = rt.anchoredPosition;
					pos.x = 0;
					rt.anchoredPosition = pos;
					if (updateEvent != null) {
						updateEvent.Dispose ();
					}
				};
				movieInfoList.Add(movieInfo);
			});
			this.movieGroup.moviePlayer.AddPlayList(movieInfoList);
			this.movieGroup.moviePlayer.Play();
		}

		/// <summary>
		/// 受け取れてないやつあるよマーク用の通知
		/// </summary>
		private void setPresentNotReceivedIcon()
		{
			PresentService.getOldestPresentDataId(
				oldestPresentDataIdSelectRes =>
				{
					if(oldestPresentDataIdSelectRes.oldestPresentDataId > 0)
					{
						this.PresentNotReceivedIcon.SetActive(true);
					}
					else
					{
						this.PresentNotReceivedIcon.SetActive(false);
					}
				}
			);

		}


		/// <summary>
		/// プレゼント配布
		/// </summary>
		private void deliveryDistribution()
		{
			PresentService.deliveryDistribution(
				deliveryDistributionRes =>
				{
					#if (ENABLE_VALBETEC)
					Debug.Log("MyPageController::deliveryDistribution(). Res." );
					#endif
				}
				);
		}

		/// <summary>
		/// フレンド申請fromされているアイコン用
		/// </summary>
		private void setFriendRequestIcon()
		{
			FriendService.GetFriendDataRequestNum(friendRequestDataCountSelectRes =>
				{
					if(friendRequestDataCountSelectRes.friendRequestDataCount > 0)
					{
						this.FriendRequestIcon.SetActive(true);
					}
					else
					{
						this.FriendRequestIcon.SetActive(false);
					}
				}
			);
		}

		/// <summary>
		/// 新ミッション届いているマーク用
		/// </summary>
		private void setNewMissionIcon()
		{
			MissionService.getNewMissionAndClearedMissionCount(newMissionCountRes => {
				if(newMissionCountRes.newMissionAndClearedMissionCount > 0)
				{
					this.NewMissionIcon.SetActive(true);
				}
				else
				{
					this.NewMissionIcon.SetActive(false);
				}
			});
		}
	}
}
