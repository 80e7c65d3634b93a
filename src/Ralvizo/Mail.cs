/*
 * Builds a mailto link with subject and body percent-escaped, so spaces, ampersands and line
 * breaks survive, and hands it to the platform.
 */
using System;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// 端末のメールアプリを開く.
    /// </summary>
    public static class Mail
    {
        public static void OpenMailer(string to, string subject, string body)
        {
            Application.OpenURL(string.Format("mailto:{0}?subject={1}&body={2}", to, Uri.EscapeDataString(subject), Uri.EscapeDataString(body)));
        }
    }
}
