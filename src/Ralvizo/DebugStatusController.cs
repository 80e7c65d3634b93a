/*
 * Drives a debug status window that a button toggles. Its labels show login identity, server
 * domains and three clocks. Start records each clock label's prefab text as a prefix, and Update
 * rebuilds those labels every frame as that prefix plus the current value. OnEnable fills in the
 * resource server URL, and NoticeLogined fills in the identity and domain fields after login. The
 * static type field is the value that TimecopDebugModel toggles read and write.
 */
using UnityEngine;
using System;
using Lorroren.Common;
using Lorroren.Login;
using UnityEngine.UI;

namespace Ralvizo {
    /// <summary>
    /// デバッグ ステータスコントローラ
    /// </summary>
    public class DebugStatusController : MonoBehaviour {
        [SerializeField]
        private Button debugBtn;

        [SerializeField]
        private GameObject debugWindow;

        [SerializeField]
        private Text uuid;

        [SerializeField]
        private Text userId;

        [SerializeField]
        private Text userName;

        [SerializeField]
        private Text DeviceData;

        [SerializeField]
        private Text gameServerDomain;

        [SerializeField]
        private Text photonServerDomain;

        [SerializeField]
        private Text photonAppId;

        [SerializeField]
        private Text appUtiltyNow;
        /// <summary>
        /// Prefix captured in Start; without it, each frame's update would overwrite the label's
        /// caption.
        /// </summary>
        private string defaultAppUtiltyNowText;

        [SerializeField]
        private Text realtimeSinceStartup;
        private string defaultRealtimeSinceStartupText;

        /// <summary>
        /// Static and shared: TimecopDebugModel toggles read it in Start and set it when changed.
        /// </summary>
        [SerializeField]
        public static TimeCopType type = TimeCopType.None;

        [SerializeField]
        private Text localTimeText;
        private string defaultlocalTimeText;

        [SerializeField]
        private Text resourceServerUrl;

        void Start() {
            this.debugBtn.onClick.AddListener(() => {
                this.debugWindow.SetActive(!this.debugWindow.activeSelf);
            });

            // These captures must happen before the first Update, which Unity ensures by calling
            // Start first.
            this.defaultAppUtiltyNowText = this.appUtiltyNow.text;
            this.defaultRealtimeSinceStartupText = this.realtimeSinceStartup.text;
            this.defaultlocalTimeText = this.localTimeText.text;
        }

        void Update() {
            this.appUtiltyNow.text = this.getAppUtiltyNow();
            this.realtimeSinceStartup.text = this.getRealtimeSinceStartup();
            this.localTimeText.text = this.getLocalTime();

            
        }

        private void OnEnable()
        {
            // Runs each time the object is enabled, so the URL is refreshed whenever the window
            // comes back.
            this.resourceServerUrl.text = string.Format("リソース取得先URL: {0}", GlobalDefine.ResourceServerUrl);
            
        }

        public void NoticeLogined() {
            // Only the UUID label is replaced outright. The other labels are appended to with +=,
            // keeping their prefab captions, and each further call appends the values again.
            this.uuid.text = String.Format("[ログイン済み] UUID: <b>{0}</b>", Lorroren.Login.LoginInfo.Uuid);
            this.userId.text += AppUtilty.UserId;
            this.gameServerDomain.text += GlobalDefine.GetGameServerDomain();
            this.photonServerDomain.text += this.getPhotonServerDomain();
            this.photonAppId.text += "YOUR_PHOTON_APP_ID";
        }

        private string getPhotonServerDomain() {
            string domain = string.Empty;

            // The domain text depends only on the USE_MY_PHOTON_SERVER constant, not on the button
            // choice stored in DebugPhotonServerController.
            if (BattleCommonConst.USE_MY_PHOTON_SERVER) {
                domain = string.Format("[自前] {0}", "photon-master.example");
            } else {
                domain = "[Cloud]";
            }

            return domain;
        }

        private string getAppUtiltyNow() {
            // AppUtilty.Now is shown next to the device clock from getLocalTime, in the same
            // format, so the two times can be compared.
            return string.Format("{0}{1}", this.defaultAppUtiltyNowText, AppUtilty.Now.ToString("y/M/d HH:mm:ss"));
        }

        private string getLocalTime() {
            return string.Format("{0}{1}", this.defaultlocalTimeText, System.DateTime.Now.ToString("y/M/d HH:mm:ss"));
        }

        private string getRealtimeSinceStartup() {
            // Six decimals, e.g. 12.3456789 is shown as 12.345679秒.
            return string.Format("{0}{1:f6}秒", this.defaultRealtimeSinceStartupText, Time.realtimeSinceStartup);
        }


    }
}
