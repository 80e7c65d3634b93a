/*
 * Holds an app id, a store string, a compromised flag and a value named undi; all four are set
 * once in the constructor and only read back through getters.
 */
namespace AtlasNS
{
  public class DeviceInfo
  {
    private string _appId;
    private string _undi;
    private string _store;
    private bool _compromised;

    public DeviceInfo(string appId, string undi, string store, bool compromised)
    {
      _appId = appId;
      _undi = undi;
      _store = store;
      _compromised = compromised;
    }

    public string getAppId() { return _appId; }
    public string getUndi() { return _undi; }
    public string getStore() { return _store; }
    public bool isCompromised() { return _compromised; }
  }
}
