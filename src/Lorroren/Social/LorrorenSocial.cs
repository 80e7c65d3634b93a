using System;
using UnityEngine;

/// <summary>
/// The project's wrapper of the platform's achievement service (sign-in, achievements): hands each
/// call on to UnityEngine.Social and passes its answer to the callback. Unity's Social has no
/// reset of achievements, so a reset answers false. Global namespace, like its subclass
/// SocialSample.
/// </summary>
public class LorrorenSocial : MonoBehaviour
{
    public void Authenticate(Action<bool> callback)
    {
        Social.localUser.Authenticate(callback);
    }

    public void ReportProgress(string achievementId, double progress, Action<bool> callback)
    {
        Social.ReportProgress(achievementId, progress, callback);
    }

    public void ResetAllAchievements(Action<bool> callback)
    {
        Debug.Log("[LorrorenSocial] ResetAllAchievements");
        callback(false);
    }
}
