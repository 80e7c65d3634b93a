/*
 * Drives a login scene. On Awake it runs app setup, routes connection failures to error popups,
 * finds its UI by object name and starts the login. LoginAPI.Initialize must succeed before login
 * is requested, and that success enables the host select button. A successful login response then
 * enables the start button. Update rewrites the host label every frame from the current game
 * server domain.
 */
using Lorroren.Common;
using Lorroren.Http;
using Lorroren.NativeInterfaces;
using Lorroren.Login;
using UnityEngine;
using UnityEngine.UI;
using ValbeTec;
using Lorroren.DebugUtilities;

namespace Ralvizo {
	public class LoginController : MonoBehaviour {
		public Text logText;
		public Button TestConnectionButton;
		public HostSelectorManager  HostSelectorManager;

		private Text hostText;
		private Button startButton;
		private Button hostSelectButton;
		private Button resetDomainButton;

		public GameObject UiRoot;

		private GameObject uniWebviewObject;

		public GameObject UniWebviewPrefab;

		void Awake(){
			// Must come first, because using AppConfig runs its static constructor, which binds
			// the configs before any network work below starts.
			AppConfig.Initilize ();

			//通信状態（切断）が発生するイベントを設定する

			RetryHelper.Install ();
			// Overload resolution picks the handler taking a reason and a message for the first
			// error, and the AbandonConnectionArg handler for abandonment.
			RetryHelper.OnFirstError.AddListener ( onConnectionError );
			RetryHelper.OnAbandonConnection.AddListener ( onConnectionError );
			setupExceptionViewer ();
			setupUI ();
			startLoginSequence ();
		}

		void Update(){
			if (hostText != null) {
				hostText.text = GlobalDefine.GetGameServerDomain ();
			}
		}

		void setupUI(){

			// Objects are looked up by name, so a renamed or missing LOG, HOST or button object
			// throws here; the logText value set in the inspector is replaced.
			logText = GameObject.Find ("LOG").GetComponent<Text> ();
			hostText = GameObject.Find ("HOST").GetComponent<Text> ();
			startButton = GameObject.Find ("StartButton").GetComponent<Button> ();
			startButton.onClick.AddListener (OnStartClick);
			// Both buttons start disabled and are enabled only by the login callbacks.
			startButton.enabled = false;

			hostSelectButton = GameObject.Find ("HostSelectButton").GetComponent<Button> ();
			hostSelectButton.onClick.AddListener (OnHostSelectClick);
			hostSelectButton.enabled = false;

			resetDomainButton = GameObject.Find ("ResetDomainButton").GetComponent<Button> ();
			resetDomainButton.onClick.AddListener (OnResetDomainClick);

		}




		private void onConnectionError(LorrorenHttpException.Reason reason, string errorMessage) {

			var err = new TelvonexResError ();
			err.code = 9999;
			err.domain = "通信エラー";
			err.reason = "データの取得に失敗しました。通信環境のよい所で再度お試しください。";

			// Retry resumes the connections that RetryHelper suspended; Cancel passes no action
			// and only closes the popup.
			var buttons = new [] {
				SingletonMonoBehaviour<AppErrorHandler>.Instance.CreateButton(AppErrorHandler.PopupButtonStyle.Cancel, "キャンセル", null),
				SingletonMonoBehaviour<AppErrorHandler>.Instance.CreateButton(AppErrorHandler.PopupButtonStyle.Resume, "再試行", RetryHelper.ResumeSuspendedConnections)
			};
			SingletonMonoBehaviour<AppErrorHandler>.Instance.CreateAndOpenPopup (err, buttons, AppErrorHandler.ErrorType.NetwokError, null);
		}

		// すべての通信に失敗して RetryHelper になったとき
		private void onConnectionError(RetryHelper.AbandonConnectionArg arg) {
			
			var err = new TelvonexResError ();
			err.code = 9999;
			err.domain = "データエラー";
			err.reason = "データの取得に失敗しました";

			var buttons = new [] {
				SingletonMonoBehaviour<AppErrorHandler>.Instance.CreateButton(AppErrorHandler.PopupButtonStyle.Cancel, "了解", null)
			};
			SingletonMonoBehaviour<AppErrorHandler>.Instance.CreateAndOpenPopup (err, buttons, AppErrorHandler.ErrorType.NetwokError, null);
		}

		private void startLoginSequence() {
			// On initialization failure only an error is logged, so neither button is enabled and
			// login never runs.
			LoginAPI.Initialize ( () => {
				//ひとまずここまで来ていればアプリ自体は回しても良い説
				hostSelectButton.enabled = true;
				login ();
			}, ( errorInfo ) => {
				ValbeTec.StaticUnityLoggerT<Debug>.LogError (
					"データを取得できませんでした、回線状況のよい所で云々 && Retry"
				);
			});
		}

		public void login() {
			// On a failed result it only logs, so the start button stays disabled.
			LoginAPI.RequestLoginRegister (GlobalDefine.APIURL_LOGIN, "1.0", (res) => {
				ValbeTec.StaticUnityLoggerT<Debug>.LogFormat ("ログイン結果: {0}", res);

				if (res.succeeded) {
					startButton.enabled = true;
					if (logText != null) {
						logText.text = "ログイン成功!";
					}

				} else {
					ValbeTec.StaticUnityLoggerT<Debug>.LogError (
						res.ToString ()
					);
				}
			} , (e, res) => {
				ValbeTec.StaticUnityLoggerT<Debug>.LogFormat("[ログインエラー] {0}, {1}", e, res);
			});
		}


		public void OnHostSelectClick(){
			HostSelectorManager.OpenSelector ();
		}

		private void setupExceptionViewer() {
			// The exception viewer is created, and parented under the root object, only in debug
			// builds.
			if(GlobalDefine.IsDebugBuild) {
				GameObject exceptionViewerObj = new GameObject("ExceptionViewer");
				exceptionViewerObj.AddComponent<DebugManager>();
				exceptionViewerObj.transform.parent = LorrorenRootObject.Instance().transform;
			}
		}

		private void OnStartClick() {
		}

		private void OnResetDomainClick(){
			PlayerPrefs.SetString ("debug_domain", null);
		}
	}
	
}
