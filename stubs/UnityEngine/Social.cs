// Stand-in for Unity's UnityEngine.Social and UnityEngine.SocialPlatforms (no Unity here): there is
// no sign-in service, so authentication and reports answer false; the calls are logged.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    sealed class LocalUser : ILocalUser
    {
        public string userName { get { return ""; } }
        public string id { get { return "0"; } }
        public bool authenticated { get { return false; } }
        public void Authenticate(Action<bool> callback) { Debug.Log("Social: Authenticate (no sign-in service here)"); callback?.Invoke(false); }
    }
}

namespace UnityEngine
{
    public sealed class Social
    {
        static readonly ILocalUser user = new LocalUser();
        public static ILocalUser localUser { get { return user; } }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log("Social: ReportProgress " + achievementID + " " + progress + " (no sign-in service here)");
            callback?.Invoke(false);
        }
        public static void ShowAchievementsUI() { Debug.Log("Social: ShowAchievementsUI (no sign-in service here)"); }
    }
}
