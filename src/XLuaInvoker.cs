/*
 * Calls a named Lua function with one XTable; non-XTable results become null.
 */
using UnityEngine;

public class XLuaInvoker
{
    //执行Lua函数
    public static XTable Invoke(string funcName, XTable arg1)
    {
        object ret = XLuaHolder.Invoke(funcName, new object[] { arg1 });

        return ret as XTable;
    }
}
