/*
 * Android preference key and UUID URLs, app id, keychain group and user name, string filters for
 * UUID, TTID and IID, and editor debug UUID and TTID values.
 */
namespace Lorroren.NativeInterfaces {
    public interface IDaldatraIdentifierConfig {
        string GetAndroidPreferenceKey();
        string GetAndroidUUIDInitURL();
        string GetAndroidUUIDRequestURL();
        string GetAppID();
        string GetKeyChainAccessGroup();
        string GetKeyChainUserName();
        string FilterUUID(string uuid);
        string FilterTTID(string ttid);
        string FilterIID(string iid);
        string GetEditorDebugUUID();
        string GetEditorDebugTTID();
    }
}
