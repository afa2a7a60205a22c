/*
 * Keeps a name-to-delegate table that lets Lua-side names reach .NET methods. Attach finds a
 * public method on an object by reflection, binds that object into an XDelegateFunc and stores it
 * under a name. Invoke later runs the delegate with a caller and a parameter, and Detach or Clear
 * remove entries. Each name holds one delegate, but one method may be stored under several names.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

#region ****************************************<<XDelegateSet>>*************************************

/**
 * C#与Lua交互类，Lua->C#
 * 除了XLuaHolder.Invoke()方法外，Lua调用C#方法还需要---->XLua.Hold()
 */
public class XDelegateSet
{
    /// <summary>
    /// Keyed by the Lua-side name; a name is never overwritten, because Attach throws on
    /// duplicates.
    /// </summary>
    private Dictionary<string, XDelegateFunc> mDelegates;       //所有Delegate函数的哈希表

    public XDelegateSet()
    {
        mDelegates = new Dictionary<string, XDelegateFunc>();
    }

    /// <summary>
    /// 绑定一个回调函数,同样一个回调方法可以绑定多个funcName
    /// </summary>
    /// <param name="invokee">反射对象</param>
    /// <param name="methodName">.NET方法名</param>
    /// <param name="funcName">lua回调函数名</param>
    public void Attach(object invokee, string methodName, string funcName)
    {
        if (invokee == null || string.IsNullOrEmpty(methodName) || string.IsNullOrEmpty(funcName))
        {
            throw new System.NullReferenceException();
        }

        //如果key已经存在，再次绑定该key则抛出异常
        if (mDelegates.ContainsKey(funcName))
        {
            throw new System.Exception("DelegateSet funcName[" + funcName + "] already exists.");
        }

        //反射方法
        MethodInfo method = invokee.GetType().GetMethod(methodName);
        // GetMethod finds only public methods; an overloaded name throws AmbiguousMatchException
        // before reaching this check.
        if (method == null)
        {
            throw new System.NullReferenceException();
        }

        // 将一个方法与一个对象绑定
        // 若心从这个Invoke时的对象里面含有这个绑定的方法的话，就可以从以后的Invoke过程中对这个方法进行判断
        try
        {
            System.Delegate target = null;
            // The invokee becomes the bound target, so the method must match XDelegateFunc's
            // signature; with throwOnBindFailure true a mismatch throws instead of returning null.
            target = System.Delegate.CreateDelegate(typeof(XDelegateFunc), invokee, method, true);
            mDelegates[funcName] = (XDelegateFunc)target;
        }
        catch (System.Exception ex)
        {
            throw ex;
        }
    }

    /// <summary>
    /// 分离一个回调函数
    /// </summary>
    /// <param name="funcName">lua回调函数名</param>
    public void Detach(string funcName)
    {
        // An unknown name is ignored, so detaching twice is harmless.
        if (mDelegates.ContainsKey(funcName))
        {
            mDelegates.Remove(funcName);
        }
    }

    /// <summary>
    /// 清楚所有回调函数
    /// </summary>
    public void Clear()
    {
        mDelegates.Clear();
    }

    /// <summary>
    /// 类似于Lua，调用C#方法
    /// </summary>
    /// <param name="funcName"></param>关键字
    /// <param name="invoker"></param>需要调用的对象
    /// <param name="param"></param>参数
    /// <returns></returns>
    public object Invoke(string funcName, object invoker, object param)
    {
        if (string.IsNullOrEmpty(funcName))
        {
            return null;
        }
             
        // An empty or unregistered name returns null, which is also what a bound method may
        // return, so callers cannot tell these cases apart.
        if (!mDelegates.ContainsKey(funcName))
        {
            return null;
        }

        // 调用.NET方法
        return mDelegates[funcName].Invoke(invoker, param);
    }
}

#endregion
