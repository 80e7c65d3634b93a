/*
 * Supplies default identifier settings as overridable methods returning constant strings, leaving
 * only GetAppID abstract. FilterTTID and FilterIID pass their input through, while FilterUUID
 * ignores its argument and returns a per-install value from getResemaraUuid. That value is kept in
 * PlayerPrefs, encrypted with the crypt key of the IConnectionConfig bound in DefaultContainer and
 * Base64-encoded, so it persists until PlayerPrefs are cleared.
 */
using UnityEngine;

using Lorroren.Common;
using Lorroren.Http;
using Lorroren.Crypto;
using System.Text;

namespace Lorroren.NativeInterfaces
{
    // IDaldatraIdentifierConfig のデフォルト
    public abstract class AbstractDaldatraIdentifierDefaultConfig : IDaldatraIdentifierConfig
    {
        public virtual string GetAndroidPreferenceKey()
        {
            return "LORROREN_IDMANAGER";
        }

        public virtual string GetAndroidUUIDInitURL()
        {
            return "http://uuid.idservice.example/init";
        }

        public virtual string GetAndroidUUIDRequestURL()
        {
            return "http://uuid.idservice.example/uuid";
        }

        public virtual string GetKeyChainAccessGroup()
        {
            return "YOUR_TEAM_ID.com.example.share";
        }

        public virtual string GetKeyChainUserName()
        {
            return "sampleuser";
        }

        public virtual string GetEditorDebugUUID()
        {
            return "XXXXXXXX-XXXX-XXXX-XXXXXXXXXXXX";
        }

        public virtual string GetEditorDebugTTID()
        {
            return "XXXXXXXX-XXXX-XXXX-XXXXXXXXXXXX";
        }

      	public virtual string FilterUUID(string uuid){
        	return this.getResemaraUuid();
       	}
		
        public virtual string FilterTTID(string ttid){
			return ttid;
        }

        public virtual string FilterIID(string iid){
			return iid;
        }

		public abstract string GetAppID();

        protected string getResemaraUuid(){
			// A non-empty stored value is Base64-decoded, decrypted and read as UTF-8; a value
			// that is not valid Base64 makes Convert.FromBase64String throw FormatException.
			var oldGuid = PlayerPrefs.GetString("Lorroren.Login.UniqueIdentifier");
			if (!string.IsNullOrEmpty(oldGuid)) {
				var b = Lorroren.Crypto.BasicCrypto.Decrypt(DefaultContainer.Resolve<IConnectionConfig>().GetCryptKey(), System.Convert.FromBase64String(oldGuid));
				return Encoding.UTF8.GetString(b);
			}
           	// First run: a new GUID in its 36-character text form is encrypted and stored, but the
           	// plain text is what gets returned.
           	var encrypted = System.Guid.NewGuid().ToString();
            var d = BasicCrypto.Encrypt(DefaultContainer.Resolve<IConnectionConfig>().GetCryptKey(), encrypted);
			PlayerPrefs.SetString("Lorroren.Login.UniqueIdentifier", System.Convert.ToBase64String(d));
			PlayerPrefs.Save();
			return encrypted;
        }
    }
}
