using Lorroren.Common;
using ValbeTec;

namespace Ralvizo {
    /// <summary>
    /// PhotonServer を変更するためのクラス
    /// </summary>
    public class DebugPhotonServerController : RalvizoSingletonMonoBehaviour<DebugPhotonServerController> {
        /// <summary>
        /// 有効?
        /// </summary>
        public static bool IsEnabled {
            get {
                // The pick counts only when the battle config is in debug mode and a server button
                // has been clicked.
                return BattleConfig.IsDebug && isEnabled;
            }
        }

        private static bool isEnabled;

        /// <summary>
        /// 種類 (Ex. クラウド or 自社サーバー)
        /// </summary>
        public static DebugPhotonServerButtonView.PhotonServerType Type { get; private set; }

        /// <summary>
        /// ServerAddress (Ex. ローカル、ステージング、本番)
        /// </summary>
        public static string ServerAddress { get; private set; }

        /// <summary>
        /// クリック
        /// </summary>
        /// <param name="type"></param>
        /// <param name="serverAddress"></param>
        public void OnClickPhotonServer(DebugPhotonServerButtonView.PhotonServerType type, string serverAddress) {
            // Once set, nothing here clears it, so the pick stays for the rest of the session.
            isEnabled = true;

            Type = type;
            // Address is stored as given; for Cloud it is not used by the view.
            ServerAddress = serverAddress;

            ValbeTec.StaticUnityLoggerT<Debug>.LogFormat("OnClickPhotonServer: {0} {1}", type, ServerAddress);
        }
    }
}
