// Stand-in for the Google Analytics plugin's settings (the SDK is not part of this tree).
namespace Ralvizo
{
    public class GaConfig
    {
        public string iOSTrackingCode;
        public string androidTrackingCode;
        public string otherTrackingCode;
        public bool autoLogScene;
    }
}
