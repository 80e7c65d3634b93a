using UnityEngine;
using Lorroren.Common;

namespace Lorroren.NativeInterfaces
{
    /// <summary>
    /// MonoBehaviour that receives the native fetch result by name through SendMessage and caches
    /// the UUID and TTID.
    /// </summary>
    public class DaldatraIdentifierBridge : MonoBehaviour
    {
        private string uuid;
        private string ttid;
        private DaldatraIdentifierFetchErrorInfo errorInfo;
        
		static DaldatraIdentifierBridge instance = default(DaldatraIdentifierBridge);
        private bool isFetching = false;

        private MonoBehaviour callbackGameObject;
        
        /// <summary>
        /// Awake this instance.
        /// </summary>
        /// <returns>Void</returns>
        private void Awake()
        {			
			// Set here as well so that a component added any other way still becomes the shared
			// instance.
			instance = this;
        } 
        
        /// <summary>
        /// インスタンスを取得します
        /// </summary>
        /// <returns>インスタンス</returns>
        public static DaldatraIdentifierBridge Instance()
        {	
			// A destroyed instance compares equal to null under Unity's overloaded equality, so a
			// new component is added in that case.
			if(instance != default(DaldatraIdentifierBridge)) return instance;
			
            var parent_object = Lorroren.Common.LorrorenRootObject.Instance();
            instance = parent_object.gameObject.AddComponent<DaldatraIdentifierBridge>();
			return instance;
        }

        /// <summary>
        /// FetchUUID
        /// </summary>
        public void FetchUUID()
        {
            FetchUUID(null);
        }
        
        /// <summary>
        /// FetchUUID
        /// </summary>
        public void FetchUUID(MonoBehaviour targetCallbackManager)
        {
            // Values already held are reported at once with no native call.
            if (uuid != null && ttid != null) {
                if (targetCallbackManager != null) {
                    targetCallbackManager.SendMessage("OnSuccessFetchUUID", this);
                }
                return;
            }
            
            // A second request while one is in flight is dropped, and its callback target is never
            // told.
            if (isFetching == true) return;
            isFetching = true;
            callbackGameObject = targetCallbackManager;
            
            errorInfo = null;
            
#if UNITY_EDITOR
            var plugin = new DaldatraIdentifierPluginDefault();
#else
            var plugin = new DaldatraIdentifierPluginAndroid();
#endif
            plugin.Init();
            plugin.FetchUUID(this);
        }
        
        /// <summary>
        /// ユーザーID取得
        /// </summary>
        /// <returns> ユーザーID </returns>
        public string GetUUID()
        {
            return uuid;
        }
        
        /// <summary>
        /// ユーザーTTID取得
        /// </summary>
        /// <returns> ユーザーTTID </returns>
        public string GetTTID()
        {
            return ttid;
        }

        public DaldatraIdentifierFetchErrorInfo GetErrorInfo()
        {
            return errorInfo;
        }
        /// <summary>
        /// ユーザーID取得成功時のコールバック
        /// </summary>
        public void OnSuccessFetchUUID(string resultString)
        {
            isFetching = false;
            // Expects "uuid,ttid"; a string without a comma throws IndexOutOfRangeException and
            // leaves isFetching false with nothing stored.
            string[] datas = resultString.Split(',');
            uuid = datas[0];
            ttid = datas[1];
            if (callbackGameObject != null) {
                callbackGameObject.SendMessage("OnSuccessFetchUUID", this);
            }
        }
        
        /// <summary>
        /// ユーザーID取得失敗時のコールバック
        /// </summary>
        public void OnFailFetchUUID(string errorResult)
        {
            isFetching = false;
            // The limit of 2 keeps any commas in the message inside datas[1]. For "100,timeout,
            // retry" the code is 100 and the message is "timeout, retry".
            string[] datas = errorResult.Split(new char[] {','}, 2);
            errorInfo = new DaldatraIdentifierFetchErrorInfo();
            // int.Parse throws on a non-numeric code; codes outside the enum map to UnKnownError.
            var errorCode = int.Parse(datas[0]);
            if (System.Enum.IsDefined(typeof(DaldatraIdentifierFetchErrorInfo.ErrorCodeTypes), errorCode)) {
                errorInfo.ErrorCode = (DaldatraIdentifierFetchErrorInfo.ErrorCodeTypes)errorCode;
            } else {
                errorInfo.ErrorCode = DaldatraIdentifierFetchErrorInfo.ErrorCodeTypes.UnKnownError;
            }
            errorInfo.ErrorMessage = datas[1];
            Debug.Log("OnFailFetchUUID : " + errorInfo.ErrorMessage);
            if (callbackGameObject != null) {
                callbackGameObject.SendMessage("OnFailFetchUUID", errorInfo);
            }
        }
        
    }
}
