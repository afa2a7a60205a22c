/*
 * Registers this object's methods in an XDelegateSet and dispatches calls to them by function
 * name, logging any exception instead of throwing. Init must run first to register the pairs.
 * Invoke then runs a function with a table, or with a string parsed into one, and Quit clears the
 * set.
 */
using System;
using UnityEngine;

public class GameDelegate
{
    XDelegateSet mDelegates;

    public GameDelegate()
    {
        mDelegates = new XDelegateSet();
    }

    //-------------------------------------------------------------
    // 自动绑定函数表
    // 可以通过自动绑定工具进行协助
    //-------------------------------------------------------------

    private void AttachFunctions()
    {
        
        // Pairs the method name ACT_Regist with the function name RegistAccount on this instance.
        Attach("ACT_Regist", "RegistAccount");
    }

    //-------------------------------------------------------------

    public object ACT_Regist(object invoker, object param)
    {
        return null;
    }

    //-------------------------------------------------------------

    public bool Init()
    {
        try
        {
            AttachFunctions();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            // A throw while attaching stops any later pairs and is reported as false.
            return false;
        }

        return true;
    }

    public void Quit()
    {
        mDelegates.Clear();
    }

    public object Invoke(string funcName, object invoker, XTable param)
    {
        try
        {
            return mDelegates.Invoke(funcName, invoker, param);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            // A null result here cannot be told apart from a handler that returns null, such as
            // ACT_Regist.
            return null;
        }
    }

    public object Invoke(string funcName, object invoker, string param)
    {
        try
        {
            XTable xTable = XTable.ParseString(param);
            return mDelegates.Invoke(funcName, invoker, xTable);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            return null;
        }
    }

    void Attach(string methodName, string funcName)
    {
        mDelegates.Attach(this, methodName, funcName);
    }
}
