// Stand-in for Unity's UnityEngine.Social and UnityEngine.SocialPlatforms (no Unity here): Social hands
// on to Social.Active; the default platform has no sign-in service, so authentication and reports
// answer false; the calls are logged.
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

    /// <summary>
    /// Declares only localUser, ReportProgress and ShowAchievementsUI, whereas Unity's
    /// ISocialPlatform also has leaderboard, score and user-loading members, so a platform written
    /// against Unity's interface will not fit.
    /// </summary>
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
    }

    sealed class SignedOutPlatform : ISocialPlatform
    {
        readonly ILocalUser user = new LocalUser();
        public ILocalUser localUser { get { return user; } }
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log("Social: ReportProgress " + achievementID + " " + progress + " (no sign-in service here)");
            callback?.Invoke(false);
        }
        public void ShowAchievementsUI() { Debug.Log("Social: ShowAchievementsUI (no sign-in service here)"); }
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
        static ISocialPlatform active = new SignedOutPlatform();
        public static ISocialPlatform Active { get { return active; } set { active = value; } }
        public static ILocalUser localUser { get { return active.localUser; } }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { active.ReportProgress(achievementID, progress, callback); }
        public static void ShowAchievementsUI() { active.ShowAchievementsUI(); }
    }
}
