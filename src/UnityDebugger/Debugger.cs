namespace UnityDebugger
{
    /// <summary>
    /// Writes to the Unity console.
    /// </summary>
    public static class Debugger
    {
        public static void Log(object message)
        {
            UnityEngine.Debug.Log(message);
        }

        public static void LogError(object message)
        {
            UnityEngine.Debug.LogError(message);
        }
    }
}
