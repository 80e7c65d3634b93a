/*
 * Runs login as an observable and starts outside services along the way, each at most once per
 * instance through its started flag. Login wraps the coroutine with Observable.FromCoroutine, so
 * the work begins on subscription. Analytics and the purchase flag are set before
 * LoginAPI.Initialize. Crash reporting, conversion tracking and the Noah GUID start in its success
 * callback, right after the login request is sent and without waiting for the reply. The observer
 * receives null or an AppResErrorContainer from the request callbacks, or OnError if
 * initialization fails.
 */
using System;
using System.Collections;
using Ralvizo;
using UniRx;
using UnityEngine;
using Lorroren.Http;
using Lorroren.Login;
using Lorroren.NativeInterfaces;
using Lorroren.CrashReport;
using NoahUnity;
using Lorroren.Purchase;
using Lorroren.ResourceManager;
using Lorroren.Localize;
using Lorroren.Crypto;
using System.IO;
using Lorroren.Common;
using Lorroren.SQLite;

namespace Ralvizo
{
	/// <summary>
	/// ログイン処理を専門に受け持ちます
	/// </summary>
	public class LoginManager : SingletonMonoBehaviour<LoginManager> {

		/// <summary>
		/// Each flag is set before its service starts, so a start that throws is not retried on a
		/// later login.
		/// </summary>
		bool isHockeyAppStarted;
		bool isGaStarted;
		bool isPurchaseManagerStarted;
		bool isFoxStarted;

		/// <summary>
		/// ログインを実行します
		/// 成功なら null, 失敗なら AppResErrorContainer が OnNextに投げられます
		/// </summary>
		/// <returns>The login.</returns>
		public IObservable<AppResErrorContainer> Login() {
			// Each subscription runs login again, and the started flags keep services from
			// starting twice.
			return Observable.FromCoroutine<AppResErrorContainer> ( (observer) => {
				return login(observer);
			});
		}


		class CrashReportConfigKK : CrashReportConfigDefault
		{
			//Betaはすでに一回発行済なので XXXX..のままだと紐づかない
			public override string GetAppId(){
				string hockeyAppId ="XXXXXXXXXXXXXXXXXXXXXXXXXXXXXXXX";
				hockeyAppId ="HOCKEYAPP_APP_ID_BETA";
				return hockeyAppId;
			}
		}

		/// <summary>
		/// Same bundle-suffix rule as AppConfig.isBeta: an identifier ending in kk, in any case, is
		/// beta.
		/// </summary>
		private bool isBeta {
			get {
				return Application.bundleIdentifier.EndsWith("kk", StringComparison.CurrentCultureIgnoreCase);
			}
		}


		/// <summary>
		/// Config must be bound before LorrorenHockeyApp.Create so the beta or release app ID is used;
		/// the user ID is set afterwards.
		/// </summary>
		private void StartHockeyApp() {
			if ( isHockeyAppStarted ) {
				return;
			}

			isHockeyAppStarted = true;

			//HockeyAppコンフィグ
			if (isBeta) {
				DefaultContainer.Bind<ICrashReportConfig> (new CrashReportConfigKK ());
			} else {
				DefaultContainer.Bind<ICrashReportConfig> (new CrashReportConfig ());
			}

			//HockeyAppスタート
			LorrorenHockeyApp.Create();

			//ユーザーIDセットする
			DefaultContainer.Resolve<ICrashReportConfig>().SetUserId( DaldatraIdentifierManager.UUID );
		}

		private void StartGoogleAnalytics() {
			if ( isGaStarted ) {
				return;
			}

			isGaStarted = true;

			string gaId = string.Empty;
			if (isBeta) {
				gaId = "GA_TRACKING_ID_BETA";
			} else {
				gaId = "GA_TRACKING_ID";
			}

			// One tracking id serves the iOS, Android and other-platform fields alike.
			var gaConfig = new GaConfig ();
			gaConfig.iOSTrackingCode = gaId;
			gaConfig.androidTrackingCode = gaId;
			gaConfig.otherTrackingCode = gaId;
			gaConfig.autoLogScene = true;
			GaEngine.StartGA (gaConfig);
		}

		private void StartPurchaseManager() {
			if ( isPurchaseManagerStarted ) {
				return;
			}

			isPurchaseManagerStarted = true;
		}

		private void StartFox() {

			if ( isFoxStarted ) {
				return;
			}

			isFoxStarted = true;

			// Both the conversion and the session component are keyed to the device UUID, so it
			// must be available by this point.
			FoxPlugin.sendConversion ("default", DaldatraIdentifierManager.UUID);

			LorrorenRootObject.Instance().gameObject.AddComponent<FoxAnalyticsSession>();

		}

		private IEnumerator login(IObserver<AppResErrorContainer> observer) {
			/**app initialize ここで各箇所の初期化を行います　**/
			//GAが未初期化の場合
			StartGoogleAnalytics ();
			//アプリ内課金の初期化
			StartPurchaseManager ();

			LoginAPI.Initialize ( () => {
				//ひとまずここまで来ていればアプリ自体は回しても良い説
				LoginAPI.RequestLoginRegister<AppLoginRes>(GlobalDefine.APIURL_LOGIN, NativeUtilitiesPluginInterface.GetVersionName(),
					(res) => {
						// A response with succeeded false emits null just as success does; only
						// the error callback below emits a container.
						if (res.succeeded) {
							observer.OnNext(null);
						} else {
							//サーバーからエラーレスポンスが返ってきた場合
							observer.OnNext(null);
						}
					} , (e, res) => {
						// Wraps the single error together with the raw response, so subscribers
						// get both.
						var errors = new TelvonexResError[] { e };
						AppResErrorContainer container = new AppResErrorContainer(res, errors );
						observer.OnNext(container);
					} );
				
				
				// These start as soon as the request is sent, before any response, and run even if
				// the login later fails.
				StartHockeyApp();

				StartFox();

				StartNoahPass();
				
			}, ( err ) => {
				observer.OnError(new UnityException("ログイン初期化エラー"));
			});

			// Yields once and ends; results reach the observer later through the callbacks above.
			yield return 0;
		}


		private void StartNoahPass(){
			Noah.Instance.SetGUID (DaldatraIdentifierManager.UUID, new NoahPlugin.GUIDCallback (GUIDCallBack));
		}

		private void GUIDCallBack(System.Collections.Hashtable hashTable){

			if (hashTable == null) {
				return;
			}

			// The result must parse as an int; a missing key or non-numeric text throws here.
			string str_res = hashTable ["result"].ToString ();

			UnityEngine.Debug.LogFormat("NoahPass SendGUID result[{0}]: {1}", DaldatraIdentifierManager.UUID, str_res);

			switch (Noah.ConvertResultState (int.Parse (str_res))) {
			case Noah.ResultState.SUCCESS:
				break;
			case Noah.ResultState.SUCCESS_SAME_GUID:
				break;
			case Noah.ResultState.FAILURE:
				break;
			}
		}
	}
}
