/*
 * Response with key/value string pairs plus separate store URLs for iOS and Android.
 */
namespace Ralvizo {
    [MsgpackTypemap]
	public class AppPreErrorCheckDataRes {
		public ResData[] resKeyValueData;
        public string iosStoreUrl;
        public string androidStoreUrl;

		public class ResData {
			public string key;
			public string value;
		}
	}
}
