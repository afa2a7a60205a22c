/*
 * Holds global log delegates. The static constructor first points Log and LogError at an empty
 * handler, then replaces both with Unity's Debug.Log and Debug.LogError. Callers therefore write
 * to the Unity console until someone assigns other handlers.
 */
using UnityEngine;

namespace UniLua.Tools
{
    public class ULDebug
    {
        public static LogDelegate Log;
        public static LogDelegate LogError;

        /// 打印到buff上
        private static LogDelegate mBuffLog;

        /// 高优先打印到buff上
        private static LogDelegate mBuffLogHigh;


        /// 打印到unity log上
        private static LogDelegate mUnityLog;

        /// 高优先打印到unity log上
        private static LogDelegate mUnityLogHigh;

        static ULDebug()
        {
            ULDebug.Log = new LogDelegate(ULDebug.NoAction);
            ULDebug.LogError = new LogDelegate(ULDebug.NoAction);
            ULDebug.Log = new LogDelegate(UnityEngine.Debug.Log);
            ULDebug.LogError = new LogDelegate(UnityEngine.Debug.LogError);
        }

      
        private static void NoAction(string msg)
        {
        }
    }
}
