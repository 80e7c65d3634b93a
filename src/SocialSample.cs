/*
 * Drives LorrorenSocial achievement calls from UI buttons, writing each callback's success flag
 * into a rolling on-screen log.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SocialSample : LorrorenSocial
{
    public Text console;
    public InputField achievementId;
    public InputField achievementProgress;

    /// <summary>
    /// Message buffer that is rebuilt into console on every write.
    /// </summary>
    List<string> logs = new List<string>();

    private void WriteConsole(string msg)
    {
        logs.Add(msg);
        // Adding an 11th entry removes the oldest, so at most ten lines show.
        if (logs.Count > 10) logs.RemoveAt(0);

        string str = string.Empty;
        foreach (var log in logs)
        {
            str += log + "\n";
        }

        console.text = str;
    }

    public void ReportProgressClicked()
    {
        // double.Parse throws on empty or non-numeric text, so nothing is reported then.
        double p = double.Parse(achievementProgress.text);
        ReportProgress(this.achievementId.text, p);
    }

    public void Authenticate()
    {
        Authenticate((result) =>
        {
            WriteConsole("*** Authenticated: success = " + result);
        });
    }

    public void ReportProgress(string achievementId, double progress)
    {
        ReportProgress(achievementId, progress, (result) =>
        {
            WriteConsole("*** ProgressReported: success = " + result);
        });
    }

    public void ResetAllAchievements()
    {
        ResetAllAchievements((result) =>
        {
            WriteConsole("*** Achievements Reset: success = " + result);
        });
    }
}
