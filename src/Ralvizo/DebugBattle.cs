/*
 * Keeps the newest 100 battle log lines in memory for display. Log adds each line at the front,
 * and adding a 101st line drops the oldest one. DisplayLog joins the lines newest first.
 */
using System.Collections.Generic;

namespace Ralvizo
{
    /// <summary>
    /// デバッグ用バトルログ (DebugBattleLogView が表示する).
    /// </summary>
    public static class DebugBattle
    {
        private const int MAX_LOG_COUNT = 100;

        private static readonly LinkedList<string> logs = new LinkedList<string>();

        public static void Log(string message)
        {
            logs.AddFirst(message);
            if (logs.Count > MAX_LOG_COUNT)
            {
                logs.RemoveLast();
            }
        }

        /// <summary>新しいログから順に改行区切りで返す.</summary>
        public static string DisplayLog()
        {
            return string.Join("\n", logs);
        }

        public static void Clear()
        {
            logs.Clear();
        }
    }
}
