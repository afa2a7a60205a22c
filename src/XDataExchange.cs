/*
 * Converts between strings and XTable values through Lua. GetTable wraps the text in a return
 * statement and evaluates it with XLuaHolder. GetString writes a table back as a brace-delimited,
 * comma-separated key=value list, recursing into nested tables. XDataExchange creates one shared
 * adapter in its static constructor, stores it under the adapter type's full name, and returns it
 * from Lua.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class XTableAdapterForLua : XDataAdapter
{
    private Stack<int> levels = new Stack<int>();

    public XTableAdapterForLua()
    {

    }

    public XTable GetTable(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return null;
        }

        // Example: "{a=1}" becomes "return {a=1};", so evaluating it yields the table; a null or
        // empty input returns null without evaluating anything.
        string content = string.Format("return {0};", str);
        XTable ret = XLuaHolder.Evaluate(content);

        return ret;
    }

    public string GetString(XTable table)
    {
        StringBuilder sb = new StringBuilder("{");
        bool first = true;
        foreach (object key in table.Keys)
        {
            if (!first)
            {
                sb.Append(",");
            }
            first = false;
            string keyStr = key.ToString();
            string valueStr = "nil";
            object value = table[key];
            if (value is XTable)
            {
                valueStr = GetString(table.Nodes[key] as XTable);
            }
            else if (value is string)
            {
                valueStr = value.ToString();
                // Example: the key name with string value abc is written as name='abc'; other
                // values use ToString, and keys are never quoted.
                valueStr = "'" + valueStr +"'";
            }
            else
            {
                valueStr = value.ToString();
            }

            sb.Append(keyStr + "=" + valueStr);
        }
        sb.Append("}");
        return sb.ToString();
    }
}

public class XDataExchange
{
    private static Dictionary<string, XDataAdapter> msAdapters;

    static XDataExchange()
    {
        msAdapters = new Dictionary<string, XDataAdapter>();
        msAdapters[typeof(XTableAdapterForLua).FullName] = new XTableAdapterForLua();
    }

    public static XDataAdapter Lua
    {
        get
        {
            return msAdapters[typeof(XTableAdapterForLua).FullName];
        }
    }
}
