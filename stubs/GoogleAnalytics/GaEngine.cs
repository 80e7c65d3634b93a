// Stand-in for the Google Analytics plugin (the SDK is not part of this tree): it only logs the
// settings it is started with.
namespace Ralvizo
{
    public static class GaEngine
    {
        public static void StartGA(GaConfig config)
        {
            Debug.LogFormat("[GA] start trackingCode={0} autoLogScene={1}", config.androidTrackingCode, config.autoLogScene);
        }
    }
}
