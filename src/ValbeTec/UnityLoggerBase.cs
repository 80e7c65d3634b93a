/*
 * Holds three logging types. IUnityLoggerInterface is an abstract class listing the members of
 * Unity's Debug-style logging API. UnityLoggerBase<T> gives each derived class its own static
 * UnityLogger, tagged with that class's name. NullLogger offers the same method names as static
 * no-ops, plus a shared instance. NullLogger does not derive from IUnityLoggerInterface and its
 * methods are static, so it matches that shape only by name.
 */
using System;
using System.Diagnostics;
using UnityEngine;

namespace ValbeTec
{
    /// <summary>
    /// Declares the full overload set, with and without a UnityEngine.Object context, plus settable
    /// enable and filter properties; subclasses must implement every member.
    /// </summary>
    public abstract class IUnityLoggerInterface
    {
        public abstract void Log(object message);
        public abstract void Log(object message, UnityEngine.Object context);
        public abstract void LogAssertion(object message);
        public abstract void LogAssertion(object message, UnityEngine.Object context);
        public abstract void LogAssertionFormat(UnityEngine.Object context, string format, params object[] args);
        public abstract void LogAssertionFormat(string format, params object[] args);
        public abstract void LogError(object message);
        public abstract void LogError(object message, UnityEngine.Object context);
        public abstract void LogErrorFormat(string format, params object[] args);
        public abstract void LogErrorFormat(UnityEngine.Object context, string format, params object[] args);
        public abstract void LogException(Exception exception);
        public abstract void LogException(Exception exception, UnityEngine.Object context);
        public abstract void LogFormat(string format, params object[] args);
        public abstract void LogFormat(UnityEngine.Object context, string format, params object[] args);
        public abstract void LogWarning(object message);
        public abstract void LogWarning(object message, UnityEngine.Object context);
        public abstract void LogWarningFormat(string format, params object[] args);
        public abstract void LogWarningFormat(UnityEngine.Object context, string format, params object[] args);
        /// <summary>
        /// Typed as the abstract class, so an implementation can return itself or another
        /// implementation.
        /// </summary>
        public abstract IUnityLoggerInterface logger { get; }
        public abstract bool logEnabled { get; set; }
        public abstract UnityEngine.LogType filterLogType { get; set; }

    }

    /// <summary>
    /// Static logger whose calls go to one UnityLogger tagged with the name of T.
    /// </summary>
    public class UnityLoggerBase<T> where T : UnityLoggerBase<T>
    {
        /// <summary>
        /// There is one instance per closed type. The constraint makes T the deriving class, so
        /// Logger gets its own logger tagged "Logger" through typeof(T).Name, created by the type
        /// initializer.
        /// </summary>
        private static readonly UnityLogger unityLogger = new UnityLogger(typeof(T).Name, 3);

        /// <summary>
        /// Only LogWarning is forwarded. Calls compile away unless ENABLE_VALBETEC is defined where
        /// the call is compiled, and their arguments are then not evaluated.
        /// </summary>
        [Conditional("ENABLE_VALBETEC")]
        public static void LogWarning(object message)
        {
            unityLogger.LogWarning(message);
        }
    }

    /// <summary>
    /// Logger whose output methods do nothing: the static methods are empty and the instance
    /// members only store state.
    /// </summary>
    public class NullLogger
    {
        /// <summary>
        /// Shared instance, also returned by every instance's logger property.
        /// </summary>
        public static readonly NullLogger Instance = new NullLogger();

        /// <summary>
        /// Start enabled with filter LogType.Log; only the properties below read or write them.
        /// </summary>
        protected bool            enabled         = true;
        protected UnityEngine.LogType filteredLogType = UnityEngine.LogType.Log;

        /// <summary>
        /// Unless VALBETEC_FALSE is defined where a call is compiled, the compiler drops each call
        /// to these methods. The evaluation of its arguments goes with it, so side effects in those
        /// arguments never happen. When the symbol is defined, the bodies are still empty.
        /// </summary>
        [Conditional("VALBETEC_FALSE")]
        public static void Log(object message)
        { }

        [Conditional("VALBETEC_FALSE")]
        public static void Log(object message, UnityEngine.Object context)
        { }

        [Conditional("VALBETEC_FALSE")]
        public static void LogAssertion(object message)
        { }

        [Conditional("VALBETEC_FALSE")]
        public static void LogAssertion(object message, UnityEngine.Object context)
        { }

        [Conditional("VALBETEC_FALSE")]
        public static void LogAssertionFormat(UnityEngine.Object context, string format, params object[] args)
        { }
        [Conditional("VALBETEC_FALSE")]
        public static void LogAssertionFormat(string format, params object[] args)
        { }

        [Conditional("VALBETEC_FALSE")]
        public static void LogError(object message)
        { }

        [Conditional("VALBETEC_FALSE")]
        public static void LogError(object message, UnityEngine.Object context)
        { }

        [Conditional("VALBETEC_FALSE")]
        public static void LogErrorFormat(string format, params object[] args)
        { }
        [Conditional("VALBETEC_FALSE")]
        public static void LogErrorFormat(UnityEngine.Object context, string format, params object[] args)
        { }

        [Conditional("VALBETEC_FALSE")]
        public static void LogException(Exception exception)
        { }

        [Conditional("VALBETEC_FALSE")]
        public static void LogException(Exception exception, UnityEngine.Object context)
        { }

        [Conditional("VALBETEC_FALSE")]
        public static void LogFormat(string format, params object[] args)
        { }
        [Conditional("VALBETEC_FALSE")]
        public static void LogFormat(UnityEngine.Object context, string format, params object[] args)
        { }

        [Conditional("VALBETEC_FALSE")]
        public static void LogWarning(object message)
        { }

        [Conditional("VALBETEC_FALSE")]
        public static void LogWarning(object message, UnityEngine.Object context)
        { }

        [Conditional("VALBETEC_FALSE")]
        public static void LogWarningFormat(string format, params object[] args)
        { }
        
        [Conditional("VALBETEC_FALSE")]
        public static void LogWarningFormat(UnityEngine.Object context, string format, params object[] args)
        { }

        /// <summary>
        /// Returns the shared Instance whichever NullLogger it is read from.
        /// </summary>
        public NullLogger logger {
            get { return Instance; }
        }

        /// <summary>
        /// Plain storage: no logging method consults this flag, since they are all empty.
        /// </summary>
        public bool logEnabled {
            get { return enabled; }
            set { enabled = value; }
        }

        /// <summary>
        /// Likewise only stored; changing it filters nothing.
        /// </summary>
        public UnityEngine.LogType filterLogType {
            get { return filteredLogType; }
            set { filteredLogType = value; }
        }
    }
}
