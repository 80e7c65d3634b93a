using System;
using UnityEngine;

/// <summary>
/// Stand-in for the wrapper of the platform's achievement service (sign-in, achievements), which
/// is not part of this build: every call is logged and reports failure (false) to its callback.
/// Global namespace, like its subclass SocialSample.
/// </summary>
public class LorrorenSocial : MonoBehaviour
{
    public void Authenticate(Action<bool> callback)
    {
        Debug.Log("[LorrorenSocial] Authenticate");
        callback(false);
    }

    public void ReportProgress(string achievementId, double progress, Action<bool> callback)
    {
        Debug.Log(string.Format("[LorrorenSocial] ReportProgress achievementId={0}, progress={1}", achievementId, progress));
        callback(false);
    }

    public void ResetAllAchievements(Action<bool> callback)
    {
        Debug.Log("[LorrorenSocial] ResetAllAchievements");
        callback(false);
    }
}
