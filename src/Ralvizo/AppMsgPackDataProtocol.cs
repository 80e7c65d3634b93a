namespace Ralvizo
{
    using System.Collections.Generic;
    using System.Linq;
    using Lorroren.Http;
    using Lorroren;
    using Lorroren.Common;
    using Lorroren.NativeInterfaces;
    using Lorroren.ResourceManager;

    public class AppMsgPackDataProtocol : TelvonexMsgPackDataAPI
    {
        public static void Initialize()
        {
            var protocol = new AppProtocol();
            protocol.SetProtocol();
        }

        protected class AppProtocol : DefaultProtocol
        {
            public void SetProtocol()
            {
                TelvonexMsgPackDataAPI.Protocol = this;
            }

            private Dictionary<string, string> applicationHeader()
            {
                var extension = Lorroren.Common.DefaultContainer.Resolve<Lorroren.ResourceManager.IResourceConfig>() as IAppExtensionResourceConfig;
                string strResourceVersion = extension.GetLocalResourceEntryVersion().ToString("0.0");
                int iOSType = 0; 
#if UNITY_EDITOR
                iOSType = Constant.OS_TYPE_WINDOW;
#elif UNITY_ANDROID
                iOSType = 2;
#elif UNITY_IOS 
                iOSType = Constant.OS_TYPE_IOS;
#endif
                return new Dictionary<string, string> {
                  { "X-OS-TYPE", iOSType.ToString() },
                  { "X-APP-VERSION", NativeUtilitiesPluginInterface.GetVersionName() },
                  { "X-RESOURCE-TARGET-NAME", AssetBundleFolder.FolderName },
                  { "X-RESOURCE-ENTRY-VERSION", strResourceVersion }
                };
            }

            public override Dictionary<string, string> GetRequestHeaders(string url)
            {
                Dictionary<string, string> headers = new Dictionary<string, string>();
                Dictionary<string, string> superClassHeaders = base.GetRequestHeaders(url);
                headers = superClassHeaders.Concat<KeyValuePair<string, string>>(applicationHeader()).ToDictionary(x => x.Key, y => y.Value);
                return headers;
            }
        }
    }
}
