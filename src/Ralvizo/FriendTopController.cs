/*
 * Controller for the friend top page. Show sets the popup parent and starts Initialize. Initialize
 * turns on the loading overlay, clears stored friend data and requests relationship data; on
 * success it writes the accepted-friend count, the user's friend limit and a capped request count
 * to FriendTopView. The same coroutine plays the button scale-in tweens and reads the page
 * parameters, which decide whether the back button shows and what ChangePage passes on. BackPage
 * closes the topmost open popup first, or else returns to the named page or to the menu top.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Lorroren.Localize;
using Lorroren.Common;

namespace Ralvizo
{
    public class FriendTopController : PageRoot
    {
        #region インスペクタ用
        [SerializeField]
        private GameObject buttonFriendList;
        [SerializeField]
        private GameObject buttonFriendSearch;
        [SerializeField]
        private GameObject buttonRequest;
		[SerializeField]
		private GameObject buttonBlackList;
		[SerializeField]
		private GameObject buttonBack;

        [HideInInspector]
        private object[] objParameters;
        [HideInInspector]
        private string fromSceneName;
        [HideInInspector]
        private string fromPageName;
		#endregion

		public GameObject PopupInner; // ポップアップ用

		private IDictionary<string, Texture2D> unitIconTexture;

        private FriendDataAccess _cFriendDataAccess;
        /// <summary>
        /// The data access object is created on first use and then reused by this controller.
        /// </summary>
        private FriendDataAccess friendDataAccess
        {
            get
            {
                if (_cFriendDataAccess == null)
                {
                    _cFriendDataAccess = new FriendDataAccess();
                }
                return _cFriendDataAccess;
            }
        }

		// ルートメソッド
		public override void Show(object[] parameters = null)
		{
            base.Show(null);

			SoundManager.Instance.Play(Sound.Main.Bgm_Main); // BGM再生
			// 生成されているポップアップ系を格納する親オブジェクトを設定する処理
			PopupManager.Instance.SetObjInner(PopupInner);

            StartCoroutine(Initialize(parameters));
		}

		#region 初期化

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="parameters"></param>
		private IEnumerator Initialize(object[] parameters = null)
		{
            PopupManager.Instance.SetActiveLoading(true);

            friendDataAccess.DeleteAllFriendData();
            Action<RelationshipDataSelectRes> onSuccess = res =>
            {
                UserDataAccess userDataAccess = new UserDataAccess();
                UserDataRecord userData = userDataAccess.GetUserData();

                maxFriend = userData.maxFriend;

                int iFriendAppNum = friendDataAccess.GetRelationshipDataCount("REQUEST");
                if (iFriendAppNum > CommonConst.FRIEND_APPROVAL_REQUEST_MAX_SHOW_NUM)
                {
                    iFriendAppNum = CommonConst.FRIEND_APPROVAL_REQUEST_MAX_SHOW_NUM;
                }

                friendTopView.SetUI(friendDataAccess.GetRelationshipDataCount("ACCEPT").ToString(), maxFriend.ToString(), iFriendAppNum);

                PopupManager.Instance.SetActiveLoading(false);
            };
            Action<AppResErrorContainer> onError = error =>
                {
                    // An error only clears the loading overlay; the view keeps whatever counts it
                    // showed before.
                    PopupManager.Instance.SetActiveLoading(false);
                };

            // The coroutine does not yield on this request, so the tweens and parameter handling
            // below run right after the request is issued.
            FriendService.GetRelationshipData(onSuccess, onError); // リレーション取得

			StartFadeTween();

			// 戻るボタンを制御する
			if (parameters == null)
			{
				// No parameters: the back button is hidden, and objParameters wraps the current
				// unitIconTexture so that the next page receives it.
				buttonBack.gameObject.SetActive(false);
				objParameters = new object[] { unitIconTexture };
			}
			else if (parameters != null && parameters.Length == 1)
			{
				// One parameter: only the texture dictionary is taken, and a non-dictionary value
				// becomes null through as. The back button and objParameters are left as they
				// were.
				unitIconTexture = parameters[0] as IDictionary<string, Texture2D>;
			}
            else if (parameters != null && parameters.Length > 1)
            {
                // Two or more parameters: the first two are the return scene and page names, and
                // ChangePage later passes the whole array on.
                fromSceneName = parameters[0].ToString();
                fromPageName = parameters[1].ToString();

				// The texture is read from index 2 only when more than three parameters arrive; a
				// three-element array leaves unitIconTexture unchanged.
				if (parameters.Length > 3)
				{
					unitIconTexture = parameters[2] as IDictionary<string, Texture2D>;
				}
                buttonBack.gameObject.SetActive(true);
                objParameters = parameters;
            }
            yield return null;
		}

		#endregion

		#region ControllerMethods

		// 戻るボタン
		public override void BackPage()
		{
			// While any error popup exists, the back action does nothing.
			if (GameObject.FindObjectsOfType<AppErrorPopupController>().Length > 0)
			{
				return;
			}
			// Popups are scanned from the last entry backwards, so with three open the third is
			// tried first. The first active one is closed and the page stays where it is.
			for (int i = PopupManager.Instance.objListViewingPopup.Count; i > 0; i--)
			{
				if (PopupManager.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().isActiveAndEnabled)
				{
					PopupManager.Instance.objListViewingPopup[i - 1].GetComponent<PopupInner>().ClosePopup();
					return;
				}
			}
			SoundManager.Instance.Play(Sound.Main.Se_Ui_Close);

            // If either return name is missing, the page goes to the menu top.
            if (string.IsNullOrEmpty(fromSceneName) || string.IsNullOrEmpty(fromPageName))
            {
                SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(CommonConst.GENERAL_PAGE_PATH + "MenuScene", "MenuTopPage", null, LoadingWindow.LoadEffectType.FullScreenLoading);
            }
            else
            {
                SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(fromSceneName, fromPageName, null, LoadingWindow.LoadEffectType.FullScreenLoading);
            }
		}

		// UIボタン遷移
		public void ChangePage(string strPage)
		{
			SingletonGameObjectComponent<PageSwitcher>.Instance.SwitchPage(strPage, objParameters);
		}

		public void OnClickSound()
		{
			SoundManager.Instance.Play(Sound.Main.Se_Ui_Select); // SE再生
		}

		#endregion

		#region Private Method

		// トップフェードイン
		private void StartFadeTween()
		{
			StartButtonTween(buttonFriendList);
			StartButtonTween(buttonFriendSearch);
			StartButtonTween(buttonRequest);
			StartButtonTween(buttonBlackList);
		}

		/// <summary>
		/// 各ボタンの段規定値セットしてからアニメーション
		/// </summary>
		/// <param name="obj"></param>
		private void StartButtonTween(GameObject obj)
		{
			RectTransform tweenTrans = obj.GetComponent<RectTransform>();

			// A button already at full scale (x exactly 1) is shrunk to zero so the tween grows it
			// again; a button at any other scale keeps its current size.
			if (tweenTrans.localScale.x == 1)
			{
				tweenTrans.localScale = Vector3.zero;
			}
			obj.GetComponent<uTools.uTweenScale>().Play(uTools.PlayDirection.Forward);
			obj.GetComponent<uTools.uTweenScale>().ResetBegin();
		}
		#endregion

		#region 状態管理

		/// <summary>
		/// 表示クラス
		/// </summary>
		public FriendTopView friendTopView;

		/// <summary>
		/// フレンドアプローチできる上限
		/// </summary>
		private int maxFriend;

		#endregion
    }
}
