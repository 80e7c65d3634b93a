/*
 * Drives the Android identifier plugin through a static Java class. Init passes the config's
 * preference key, URLs and app id, with a debug flag that is always false. FetchUUID then asks
 * Java to answer the bridge's GameObject with OnSuccessFetchUUID or OnFailFetchUUID.
 */
using ValbeTec;
using UnityEngine;

namespace Lorroren.NativeInterfaces
{
    public class DaldatraIdentifierPluginAndroid : MonoBehaviour
    {
        //プラグインのandroidクラス名
        private static AndroidJavaClass brigdeClass = new AndroidJavaClass("jp.co.daldatra.android.lorroren.idManager.IdManagerUnityBrigde");
        
        /// <summary>
        /// プラグインの初期化
        /// </summary>
        public void Init()
        {
            var config = Common.DefaultContainer.Resolve<IDaldatraIdentifierConfig>();
            bool IsDebugMode = false;

			brigdeClass.CallStatic("initializeApplicationValues",
                    IsDebugMode,
                    config.GetAndroidPreferenceKey(),
                    config.GetAndroidUUIDInitURL(),
                    config.GetAndroidUUIDRequestURL(),
                    config.GetAppID()
            );
            
            Debug.Log("Initliazed DaldatraIdentifier");
        }
        
        /// <summary>
        /// ユーザーIDを取得する
        /// サーバから取得できた場合は、ローカルにも保存してくれる。
        /// ローカルに保存してあった場合は、そこからのみ復元
        /// </summary>
        public void FetchUUID(DaldatraIdentifierBridge bridge)
        {
            // Java receives the GameObject name, not the component, so the reply reaches whichever
            // object has that name by message.
            brigdeClass.CallStatic("fetchUuid", bridge.name, "OnSuccessFetchUUID", "OnFailFetchUUID");
        }
    }
}
