using System.Diagnostics;
using Object = UnityEngine.Object;

namespace ValbeTec
{
    public abstract class StaticUnityLoggerT<T> where T : StaticUnityLoggerT<T>
    {
        protected static UnityLogger logger;

        static bool created; 

        protected StaticUnityLoggerT()
        {

        }

        [Conditional("ENABLE_VALBETEC")]
        protected static void createLogger(string tag = "", int stackTraceSkipFrameCount = 3)
        {
#if ENABLE_VALBETEC
            logger = new UnityLogger(tag, stackTraceSkipFrameCount);
            created = true;
#endif
        }

        #region Log

        [Conditional("ENABLE_VALBETEC")]
        public static void Log(object message)
        {
            if (!created)
            {
                return;
            }

#if ENABLE_VALBETEC
            logger.Log(message);
#endif
        }

        [Conditional("ENABLE_VALBETEC")]
        public static void Log(object message, Object context)
        {
            if (!created)
            {
                return;
            }

#if ENABLE_VALBETEC
            logger.Log(message);
#endif
        }

        [Conditional("ENABLE_VALBETEC")]
        public static void LogAssertion(object message)
        {
            if (!created)
            {
                return;
            }

#if ENABLE_VALBETEC
            logger.LogAssertion(message);
#endif
        }

        [Conditional("ENABLE_VALBETEC")]
        public static void LogAssertion(object message, Object context)
        {
            if (!created)
            {
                return;
            }

#if ENABLE_VALBETEC
            logger.LogAssertion(message);
#endif
        }

        [Conditional("ENABLE_VALBETEC")]
        public static void LogAssertionFormat(Object context, string format, params object[] args)
        {
            if (!created)
            {
                return;
            }

#if ENABLE_VALBETEC
            logger.LogAssertionFormat(format,args);
#endif
        }

        [Conditional("ENABLE_VALBETEC")]
        public static void LogAssertionFormat(string format, params object[] args)
        {
            if (!created)
            {
                return;
            }

#if ENABLE_VALBETEC
            logger.LogAssertionFormat(format, args);
#endif
        }

        [Conditional("ENABLE_VALBETEC")]
        public static void LogError(object message)
        {
            if (!created)
            {
                return;
            }

#if ENABLE_VALBETEC
            logger.LogError(message);
#endif
        }

        [Conditional("ENABLE_VALBETEC")]
        public static void LogError(object message, Object context)
        {
            if (!created)
            {
                return;
            }

#if ENABLE_VALBETEC
            logger.LogError(message);
#endif
        }

        [Conditional("ENABLE_VALBETEC")]
        public static void LogErrorFormat(string format, params object[] args)
        {
            if (!created)
            {
                return;
            }

#if ENABLE_VALBETEC
            logger.LogErrorFormat(format,args);
#endif
        }

        [Conditional("ENABLE_VALBETEC")]
        public static void LogErrorFormat(Object context, string format, params object[] args)
        {
            if (!created)
            {
                return;
            }

#if ENABLE_VALBETEC
            logger.LogErrorFormat(format, args);
#endif
        }

        [Conditional("ENABLE_VALBETEC")]
        public static void LogException(System.Exception exception)
        {
            if (!created)
            {
                return;
            }

#if ENABLE_VALBETEC
            logger.LogException(exception);
#endif
        }

        [Conditional("ENABLE_VALBETEC")]
        public static void LogException(System.Exception exception, Object context)
        {
            if (!created)
            {
                return;
            }

#if ENABLE_VALBETEC
            logger.LogException(exception);
#endif
        }

        [Conditional("ENABLE_VALBETEC")]
        public static void LogFormat(string format, params object[] args)
        {
            if (!created)
            {
                return;
            }

#if ENABLE_VALBETEC
            logger.LogFormat(format,args);
#endif
        }

        [Conditional("ENABLE_VALBETEC")]
        public static void LogFormat(Object context, string format, params object[] args)
        {
            if (!created)
            {
                return;
            }

#if ENABLE_VALBETEC
            logger.LogFormat(format, args);
#endif
        }

        [Conditional("ENABLE_VALBETEC")]
        public static void LogWarning(object message)
        {
            if (!created)
            {
                return;
            }

#if ENABLE_VALBETEC
            logger.LogWarning(message);
#endif
        }

        [Conditional("ENABLE_VALBETEC")]
        public static void LogWarning(object message, Object context)
        {
            if (!created)
            {
                return;
            }

#if ENABLE_VALBETEC
            logger.LogWarning(message);
#endif
        }

        [Conditional("ENABLE_VALBETEC")]
        public static void LogWarningFormat(string format, params object[] args)
        {
            if (!created)
            {
                return;
            }

#if ENABLE_VALBETEC
            logger.LogWarningFormat(format,args);
#endif
        }

        [Conditional("ENABLE_VALBETEC")]
        public static void LogWarningFormat(Object context, string format, params object[] args)
        {
            if (!created)
            {
                return;
            }

#if ENABLE_VALBETEC
            logger.LogWarningFormat(format, args);
#endif
        }
        #endregion Log
    }
}
