/*
 * Invokes Java methods through Unity's Android bridge on three kinds of target: the current
 * activity, Java instances cached by class name, or a Java class called statically. The non-Direct
 * variants post the call to the activity's UI thread with runOnUiThread and return before it runs,
 * while the Direct variants run on the calling thread and are the only ones that return a value.
 * The activity is looked up lazily from UnityPlayer and reused. Each method catches and logs
 * exceptions instead of throwing, so a failed returning call yields default(T).
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AndroidProxyUtils
{
    /// <summary>
    /// Stays null until CurrentActivity is first read; after a successful lookup the same object
    /// serves every call.
    /// </summary>
    private static AndroidJavaObject currentActivity;

    /// <summary>
    /// One Java instance per class name, created on first use; this class never removes entries, so
    /// an instance lives for the rest of the process.
    /// </summary>
    private static Dictionary<string, AndroidJavaObject> proxyDic = new Dictionary<string, AndroidJavaObject>();


    public static AndroidJavaObject CurrentActivity
    {
        get
        {
            // If the lookup returned null, the next read retries it.
            if (currentActivity == null)
            {
                // Disposing the UnityPlayer class handle leaves the fetched activity object usable
                // and cached.
                using (AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    currentActivity = player.GetStatic<AndroidJavaObject>("currentActivity");
                }
            }
            return currentActivity;
        }
    }

    /// <summary>
    /// The try only covers posting the runnable; an exception from the Java method itself is raised
    /// later on the UI thread, not caught here.
    /// </summary>
    public static void CallActivityFunc(string method, params object[] args)
    {
        try
        {
            // The closure captures method and args, so the call uses the values given here even
            // though it runs later.
            CurrentActivity.Call("runOnUiThread", new AndroidJavaRunnable(delegate
            {
                CurrentActivity.Call(method, args);
            }));
        }
        catch (Exception message)
        {
            Debug.LogError(message);
        }
    }

    /// <summary>
    /// Calls a static Java method through the activity object, again deferred to the UI thread.
    /// </summary>
    public static void CallActivityStaticFunc(string method, params object[] args)
    {
        try
        {
            CurrentActivity.Call("runOnUiThread", new AndroidJavaRunnable(delegate
            {
                CurrentActivity.CallStatic(method, args);
            }));
        }
        catch (Exception message)
        {
            Debug.LogError(message);
        }
    }

    /// <summary>
    /// Synchronous and on the caller's thread, so the Java method has finished when this returns.
    /// </summary>
    public static void CallActivityFuncDirectly(string method, params object[] args)
    {
        try
        {
            CurrentActivity.Call(method, args);
        }
        catch (Exception message)
        {
            Debug.LogError(message);
        }
    }

    public static void CallActivityStaticFuncDirecty(string method, params object[] args)
    {
        try
        {
            CurrentActivity.CallStatic(method, args);
        }
        catch (Exception message)
        {
            Debug.LogError(message);
        }
    }

    /// <summary>
    /// On failure only the exception message is logged as a warning, and the caller gets
    /// default(T), for example null for string or 0 for int.
    /// </summary>
    public static T CallActivityFuncDirectly<T>(string method, params object[] args)
    {
        T result = default(T);
        try
        {
            result = CurrentActivity.Call<T>(method, args);
        }
        catch (Exception ex)
        {
            Debug.LogWarning(ex.Message);
        }
        return result;
    }

    public static T CallActivityStaticFuncDirectly<T>(string method, params object[] args)
    {
        T result = default(T);
        try
        {
            result = CurrentActivity.CallStatic<T>(method, args);
        }
        catch (Exception ex)
        {
            Debug.LogWarning(ex.Message);
        }
        return result;
    }

    /// <summary>
    /// Returns null for a null or empty className. The constructor args matter only on the first
    /// request for a class; later requests get the cached object whatever args they pass. Example:
    /// a first Call("a.B", "m") builds a new a.B with no arguments, and a second call reuses that
    /// instance.
    /// </summary>
    private static AndroidJavaObject GetOrCreateAndroidJavaObject(string className, params object[] args)
    {
        AndroidJavaObject androidJavaObject = null;
        // On a cache hit TryGetValue fills androidJavaObject, so the existing instance is returned
        // without construction.
        if (!string.IsNullOrEmpty(className) && !proxyDic.TryGetValue(className, out androidJavaObject))
        {
            androidJavaObject = new AndroidJavaObject(className, args);
            proxyDic.Add(className, androidJavaObject);
        }
        return androidJavaObject;
    }

    /// <summary>
    /// The instance is looked up or created on the calling thread; only the method call is posted
    /// to the UI thread.
    /// </summary>
    public static void Call(string className, string methodName, params object[] args)
    {
        try
        {
            AndroidJavaObject javaObj = GetOrCreateAndroidJavaObject(className);
            if (javaObj != null)
            {
                CurrentActivity.Call("runOnUiThread", new AndroidJavaRunnable(delegate
                {
                    javaObj.Call(methodName, args);
                }));
            }
        }
        catch (Exception message)
        {
            Debug.LogError(message);
        }
    }

    public static void CallDirectly(string className, string methodName, params object[] args)
    {
        try
        {
            AndroidJavaObject orCreateAndroidJavaObject = GetOrCreateAndroidJavaObject(className);
            if (orCreateAndroidJavaObject != null)
            {
                orCreateAndroidJavaObject.Call(methodName, args);
            }
        }
        catch (Exception message)
        {
            Debug.LogError(message);
        }
    }

    /// <summary>
    /// Returns default(T) both when className is empty and when the Java call throws.
    /// </summary>
    public static T CallDirectly<T>(string className, string methodName, params object[] args)
    {
        T result = default(T);
        try
        {
            AndroidJavaObject orCreateAndroidJavaObject = GetOrCreateAndroidJavaObject(className);
            if (orCreateAndroidJavaObject != null)
            {
                result = orCreateAndroidJavaObject.Call<T>(methodName, args);
            }
        }
        catch (Exception message)
        {
            Debug.LogError(message);
        }
        return result;
    }

    public static void CallStatic(string className, string methodName, params object[] args)
    {
        try
        {
            // Not wrapped in using because the posted runnable still needs the class handle after
            // this method returns.
            AndroidJavaClass androidJavaClass = new AndroidJavaClass(className);
            CurrentActivity.Call("runOnUiThread", new AndroidJavaRunnable(delegate
            {
                androidJavaClass.CallStatic(methodName, args);
            }));
        }
        catch (Exception message)
        {
            Debug.LogError(message);
        }
    }

    public static void CallStaticDirectly(string className, string methodName, params object[] args)
    {
        try
        {
            // Disposed right after the synchronous call, since nothing keeps using the handle.
            using (AndroidJavaClass androidJavaClass = new AndroidJavaClass(className))
            {
                androidJavaClass.CallStatic(methodName, args);
            }
        }
        catch (Exception message)
        {
            Debug.LogError(message);
        }
    }

    public static T CallStaticDirectly<T>(string className, string methodName, params object[] args)
    {
        T result = default(T);
        try
        {
            using (AndroidJavaClass androidJavaClass = new AndroidJavaClass(className))
            {
                result = androidJavaClass.CallStatic<T>(methodName, args);
            }
        }
        catch (Exception message)
        {
            Debug.LogError(message);
        }
        return result;
    }
}
