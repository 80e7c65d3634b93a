/*
 * Binds the app's configuration objects into the shared DefaultContainer and starts app-wide
 * services, and also offers a setup call that is run per scene. The static constructor runs once,
 * before the first use of any AppConfig static member, so the first call to Initilize is what
 * triggers it. That constructor does the bindings, starts the resource manager, starts the
 * keep-alive ping and registers push and the manager created at the end. The bindings must come
 * before Lorroren.ResourceManager.Initializer.Initialize, because the code marks it as the point
 * where the HTTP connection instance is created.
 */
using System;
using Lorroren.Common;
using Lorroren.Crypto;
using Lorroren.FileManager;
using Lorroren.Http;
using Lorroren.Localize;
using Lorroren.Login;
using Lorroren.NativeInterfaces;
using Lorroren.Purchase;
using Lorroren.ResourceManager;
using Lorroren.SQLite;
namespace Ralvizo
{
	/// <summary>
	/// Appに依存した ConfigのAssign
	/// </summary>
	public class AppConfig {
		static AppConfig(){
			//リソースディレクトリを決定する
			var serverLocation = ServerLocation.Generic;

			//HttpConnection
			DefaultContainer.Bind<IConnectionConfig> (new ConnectionConfig ());
			DefaultContainer.Bind<IMsgPackConfig> ( new MsgPackConfig() );
			DefaultContainer.Bind<IDaldatraIdentifierConfig> (new DaldatraIdentifierConfig ());
			// Resolves the instance bound on the line above, so these two lines must stay in this
			// order.
			DaldatraIdentifierConfigManager.SetConfig(DefaultContainer.Resolve<IDaldatraIdentifierConfig>());

			//LoginAPIに必要なConfig
			DefaultContainer.Bind<ILoginConfig> (new LoginConfig ());
			//Localize
			LocalizeConfigManager.SetConfig(new LocalizeConfig());

			//FileManager
			DefaultContainer.Bind<IFileManagerConfig> (new FileManagerConfig ());
			//ResouceManaget
			const string applicationVersion = "1.0";
			DefaultContainer.Bind<IResourceConfig> (new AppExtensionResourceConfig (serverLocation,applicationVersion));
			DefaultContainer.Bind<IResourceServerConfig> (new ResourceServerConfigDefault (GlobalDefine.ResourceServerUrl) );
			//Purchase
			DefaultContainer.Bind<IPurchaseConfig> (new PurchaseConfig ());

			//チュートリアル
			DefaultContainer.Bind<ITutorialConfig> (new TutorialConfig ());

			//Cripto
			DefaultContainer.Bind<ICryptoConfig> (new CryptoConfig ());


			//SQLite
			DefaultContainer.Bind<ISQLiteConfig> (new SQLiteConfig ());

			//ここで HttpConnectionが利用できるインスタンスが生成される
			Lorroren.ResourceManager.Initializer.Initialize ();

			//ネットワーク接続維持パケット
			Lorroren.Http.Util.ConnectivityKeeper.Activate (GlobalDefine.ResourceServerUrl+"/txt/keep_connection.txt");

			// isBeta chooses the push app code and project number, so beta and release builds
			// register separately.
			if (isBeta) {
				//ここで Pushwoosh初期化する
				Lorroren.LorrorenPushwoosh.LorrorenPushwoosh.StartPushwoosh ("PUSHWOOSH_APP_CODE_BETA", "GCM_PROJECT_NUMBER_BETA");
			}else{
				//ここで Pushwoosh初期化する
				Lorroren.LorrorenPushwoosh.LorrorenPushwoosh.StartPushwoosh ("PUSHWOOSH_APP_CODE", "GCM_PROJECT_NUMBER");
			}

			var greeAtlas = new Lorroren.GreeAtlas.GreeAtlasManager();
			greeAtlas.Initialize("ATLAS_APP_ID", "ATLAS_APP_KEY");

			UrlScheme.Instance.GetInstanceID();
		}

		/// <summary>
		/// The first call also runs the static constructor; the protocol, sound manager, frame rate
		/// and touch setting below are applied again on every call.
		/// </summary>
		public static void Initilize() {

			// 正直どこで初期化したものか? 何も設定しないと例外が出る
			AppMsgPackDataProtocol.Initialize();

			SingletonMonoBehaviour<SoundManager>.Instance.Initialize ();

			AppUtilty.SetFrameRate (CommonConst.FRAME_RATE);

			// マルチタッチはプロダクトを通じて使われていないので
			UnityEngine.Input.multiTouchEnabled = false;
		}

		private static bool isBeta {
			get {
				// Case-insensitive suffix check on the bundle identifier: an identifier ending in
				// kk or KK counts as beta. LoginManager.isBeta uses the same rule.
				return UnityEngine.Application.bundleIdentifier.EndsWith("kk", StringComparison.CurrentCultureIgnoreCase);
			}
		}
	}
}
