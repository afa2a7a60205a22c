using System;
using System.Collections.Generic;
using MoonSharp.Interpreter;
using UnityEngine;

/// <summary>
/// Runs the game's Lua through the MoonSharp interpreter. One script is held at a time
/// (ClientConfig.dat's formulas or data_version.lua); its functions are called by name. Evaluate
/// runs Lua table text such as the save files.
///
/// Values coming back from Lua: nil gives null, a number a double, a string a string, a boolean a
/// bool, a table an XTable (string keys stay strings, whole-number keys become int, other numbers
/// double; the values converted the same way). Arguments going in: null gives nil, a string a
/// string, a bool a boolean, any other number (int, float, enum, ...) a Lua number, an XTable a
/// table.
/// </summary>
public class XLuaHolder
{
    private static Script msScript;

    /// <summary>
    /// The held script's functions that the held names enum lists, by name.
    /// </summary>
    private static Dictionary<string, DynValue> msMembers = new Dictionary<string, DynValue>();

    private static Script msEvaluator;

    public static void Init()
    {
        msScript = new Script();
        msMembers.Clear();
        msEvaluator = new Script();
    }

    /// <summary>
    /// Runs the script text and holds it in place of the one before; funcNames is the enum whose
    /// names are the script's functions that InvokeMember calls.
    /// </summary>
    public static void HoldString(string script, Type funcNames)
    {
        msScript = new Script();
        msMembers.Clear();
        msScript.DoString(script);
        foreach (string name in Enum.GetNames(funcNames))
        {
            DynValue function = msScript.Globals.Get(name);
            if (function.Type == DataType.Function)
            {
                msMembers[name] = function;
            }
        }
    }

    /// <summary>
    /// Calls a function of the held script: one named in its enum, else any global function of
    /// that name (the code also calls plain names such as "RateCrystal"); null when it has none.
    /// </summary>
    public static object InvokeMember(string funcName, params object[] args)
    {
        DynValue function;
        if (!msMembers.TryGetValue(funcName, out function))
        {
            return Invoke(funcName, args);
        }
        return Call(function, args);
    }

    /// <summary>
    /// Calls any global function of the held script; null when there is none by that name.
    /// </summary>
    public static object Invoke(string funcName, object[] args)
    {
        DynValue function = msScript == null ? DynValue.Nil : msScript.Globals.Get(funcName);
        if (function.Type != DataType.Function)
        {
            Debug.LogError("XLuaHolder: the held script has no function " + funcName);
            return null;
        }
        return Call(function, args);
    }

    /// <summary>
    /// Runs a chunk such as "return {a=1,b='x'};" and gives back the table it returns; null when
    /// it returns no table or the text is not valid Lua.
    /// </summary>
    public static XTable Evaluate(string code)
    {
        if (msEvaluator == null)
        {
            msEvaluator = new Script();
        }
        try
        {
            return ToObject(msEvaluator.DoString(code)) as XTable;
        }
        catch (InterpreterException e)
        {
            Debug.LogError("XLuaHolder: " + e.DecoratedMessage);
            return null;
        }
    }

    private static object Call(DynValue function, object[] args)
    {
        if (args == null)
        {
            args = new object[0];
        }
        DynValue[] luaArgs = new DynValue[args.Length];
        for (int i = 0; i < args.Length; i++)
        {
            luaArgs[i] = ToLua(msScript, args[i]);
        }
        return ToObject(msScript.Call(function, luaArgs));
    }

    private static object ToObject(DynValue value)
    {
        switch (value.Type)
        {
            case DataType.Nil:
            case DataType.Void:
                return null;
            case DataType.Boolean:
                return value.Boolean;
            case DataType.Number:
                return value.Number;
            case DataType.String:
                return value.String;
            case DataType.Tuple:
                return value.Tuple.Length > 0 ? ToObject(value.Tuple[0]) : null;
            case DataType.Table:
                XTable table = new XTable();
                foreach (TablePair pair in value.Table.Pairs)
                {
                    table[ToKey(pair.Key)] = ToObject(pair.Value);
                }
                return table;
            default:
                return value.ToObject();
        }
    }

    private static object ToKey(DynValue key)
    {
        if (key.Type == DataType.Number && key.Number == Math.Floor(key.Number)
            && key.Number >= int.MinValue && key.Number <= int.MaxValue)
        {
            return (int)key.Number;
        }
        return ToObject(key);
    }

    private static DynValue ToLua(Script script, object value)
    {
        if (value == null)
        {
            return DynValue.Nil;
        }
        if (value is string)
        {
            return DynValue.NewString((string)value);
        }
        if (value is bool)
        {
            return DynValue.NewBoolean((bool)value);
        }
        XTable xtable = value as XTable;
        if (xtable != null)
        {
            Table table = new Table(script);
            foreach (KeyValuePair<object, object> node in xtable.Nodes)
            {
                table.Set(ToLua(script, node.Key), ToLua(script, node.Value));
            }
            return DynValue.NewTable(table);
        }
        if (value is IConvertible)
        {
            return DynValue.NewNumber(Convert.ToDouble(value));
        }
        return DynValue.FromObject(script, value);
    }
}
