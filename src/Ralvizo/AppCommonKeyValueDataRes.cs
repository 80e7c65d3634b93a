/*
 * Response carrying key/value string pairs; GetAppCommonKeyValueData returns the value of the
 * first pair whose key matches exactly.
 */
using System.Linq;

namespace Ralvizo {
    [MsgpackTypemap]
	public class AppCommonKeyValueDataRes {
		public KeyValueData[] container;

        public string GetAppCommonKeyValueData(string key)
        {
            KeyValueData keyValueData = container.FirstOrDefault(d => d.key == key);
            // Returned unchanged, as an empty string, when no pair has the key.
            string value = string.Empty;
            if (keyValueData != null)
            {
                value = keyValueData.value;
            }
            return value;
        }
        
		public class KeyValueData {
			public string key;
			public string value;
		}
	}
}
