/*
 * Catches messages of type Exception from Unity's log while the component is enabled and draws
 * them as one full-screen label. Other log types are ignored. Only the last five are kept: a sixth
 * exception drops the oldest. Subscribing in OnEnable and unsubscribing in OnDisable keeps the
 * handler from being added twice when the object is toggled.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ralvizo
{
    /// <summary>
    /// 開発ビルドで例外を画面に表示する (LoginController が "ExceptionViewer" に付ける).
    /// </summary>
    public class DebugManager : MonoBehaviour
    {
        private const int MAX_COUNT = 5;

        private readonly Queue<string> exceptions = new Queue<string>();

        void OnEnable()
        {
            Application.logMessageReceived += onLogMessageReceived;
        }

        void OnDisable()
        {
            Application.logMessageReceived -= onLogMessageReceived;
        }

        private void onLogMessageReceived(string condition, string stackTrace, LogType type)
        {
            if (type != LogType.Exception)
            {
                return;
            }
            exceptions.Enqueue(condition + "\n" + stackTrace);
            if (exceptions.Count > MAX_COUNT)
            {
                exceptions.Dequeue();
            }
        }

        void OnGUI()
        {
            if (exceptions.Count == 0)
            {
                return;
            }
            GUI.Label(new Rect(0, 0, Screen.width, Screen.height), string.Join("\n", exceptions.ToArray()));
        }
    }
}
