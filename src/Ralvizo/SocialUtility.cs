/*
 * Wraps Unity's Social API in a lazily made singleton for sign-in, achievement progress and the
 * achievements screen. UserAuthenticate reports true at once when already signed in and otherwise
 * runs the sign-in. Progress is sent only while signed in. Every callback may be null.
 */
using System;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// プラットフォームのゲームサービス (Social) の実績・サインイン
    /// </summary>
    public class SocialUtility
    {
        private static SocialUtility instance;

        public static SocialUtility Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SocialUtility();
                }
                return instance;
            }
        }

        /// <summary>
        /// 未サインインならサインインする
        /// </summary>
        public void UserAuthenticate(Action<bool> callback)
        {
            if (Social.localUser.authenticated)
            {
                if (callback != null) callback(true);
                return;
            }
            UserMustAuthenticate(callback);
        }

        /// <summary>
        /// サインインを行い、結果を返す
        /// </summary>
        public void UserMustAuthenticate(Action<bool> callback)
        {
            // The callback receives the platform's success flag as it is, so it also runs when
            // sign-in fails.
            Social.localUser.Authenticate(success =>
            {
                Debug.LogFormat("Social authenticate: {0}", success);
                if (callback != null) callback(success);
            });
        }

        /// <summary>
        /// 実績の進捗を送る (サインインしていなければ送らない)
        /// </summary>
        public void ReportProgress(string achievementId, double progress)
        {
            if (!Social.localUser.authenticated)
            {
                return;
            }
            // The send result is only written to the log; a failed report is not retried or passed
            // to the caller.
            Social.ReportProgress(achievementId, progress, success =>
            {
                Debug.LogFormat("Social report progress {0} {1}: {2}", achievementId, progress, success);
            });
        }

        public void ShowAchievements()
        {
            Social.ShowAchievementsUI();
        }
    }
}
