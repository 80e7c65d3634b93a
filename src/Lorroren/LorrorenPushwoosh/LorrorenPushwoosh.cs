using UnityEngine;

namespace Lorroren.LorrorenPushwoosh
{
    /// <summary>
    /// Stand-in for the wrapper of the Pushwoosh push-notification SDK, which is not part of this
    /// build: it only logs what it is given.
    /// </summary>
    public static class LorrorenPushwoosh
    {
        public static void StartPushwoosh(string appCode, string gcmProjectNumber)
        {
            Debug.Log(string.Format("[LorrorenPushwoosh] StartPushwoosh appCode={0}, gcmProjectNumber={1}", appCode, gcmProjectNumber));
        }
    }
}
