#if ENABLE_VALBETEC
using ValbeTec;
#endif
using Lorroren.Common;
using Lorroren.ResourceManager;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Lorroren.Login;
using Lorroren.NativeInterfaces;
using Lorroren.Http;

namespace Ralvizo
{
    /// <summary>
    /// テスト用ステージ
    /// </summary>
    public class TestBattleStageController : MonoBehaviour
    {
        public GameObject stageContainer;
        public Button btn;

        void Start()
        {
            AppConfig.Initilize();
            btn.onClick.AddListener(loadStage);
            LoginAPI.Initialize(() =>
            {
                login();
            }, (errorInfo) =>
            {
                StaticUnityLoggerT<Debug>.LogError("データを取得できませんでした、回線状況のよい所で云々 && Retry");
            });
        }

        void login()
        {
            LoginAPI.RequestLoginRegister(GlobalDefine.APIURL_LOGIN, "1.0", (res) =>
            {
                if (res.succeeded)
                {
                    StaticUnityLoggerT<Debug>.Log("ログイン成功");
                    ////ResourceServerConfigを自分が指定したものにセットする
                    DefaultContainer.Bind<IResourceServerConfig>(new ResourceServerConfigDefault("http://resource-server.example/"));
                    Lorroren.ResourceManager.Initializer.Initialize();
                    AssetBundleManager.Initialize();
                }
                else
                {
                    StaticUnityLoggerT<Debug>.LogError(res.ToString());
                }
            }, (e, res) =>
            {
                StaticUnityLoggerT<Debug>.LogFormat("[ログインエラー] {0}, {1}", e, res);
            });

        }
        /// <summary>
        /// バトルテスト用ステージのロード
        /// </summary>
        void loadStage()
        {
            AssetBundleTask task = new AssetBundleTask("scenes/battle/teststage");
            task.LoadLevelAdditive("TestStage", null);
            task.OnFinish +=
                (isAllTaskCompleted, error) =>
                {
                    task.Dispose();
                };
            task.Start();
        }
        /// <summary>
        /// ステージロード完了報告
        /// </summary>
        /// <param name="stage"></param>
        public void NoticeStageObjLoad(GameObject stage)
        {
            StaticUnityLoggerT<Debug>.Log("ステージ読み込み完了ー");
        }
    }
}
