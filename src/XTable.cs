/*
 * Holds a dictionary of object keys to object values, where a value may itself be an XTable
 * reached by a path of keys through the indexer. Typed getters such as Int or Float read a path
 * and convert the value's string form. ParseString builds a flat table of string keys and string
 * values from "{key:value;...}" text, and ToString writes the same shape back. ParseObject and
 * ToObject copy between a table and an object's public fields, matched by field name.
 */
using System;
using System.Reflection;
using System.Collections.Generic;

public class XTable
{
	private Dictionary<object, object> mNodes;

	public XTable()
	{
		mNodes = new Dictionary<object, object>();
	}

	public XTable(IDictionary<object, object> nodes)
	{
		mNodes = new Dictionary<object, object>(nodes);
	}

	public int Count
	{
		get
		{
			return mNodes.Count;
		}
	}

	public System.Collections.ICollection Keys
	{
		get
		{
			return mNodes.Keys;
		}
	}

	public System.Collections.ICollection Values
	{
		get
		{
			return mNodes.Values;
		}
	}

	/// <summary>
	/// The setter replaces the backing dictionary itself, so later reads and writes go to the
	/// assigned instance.
	/// </summary>
	public Dictionary<object, object> Nodes
	{
		get
		{
			return mNodes;
		}
		set
		{
			mNodes = value;
		}
	}

	/// <summary>
	/// Resolves a path by recursion: every key but the last is looked up to reach a nested XTable,
	/// and the last key is read from that table. Example: this["a", "b", "c"] evaluates this["a",
	/// "b"], which reads "b" from the table stored under "a", then reads "c" from the result. A
	/// missing step or a step that is not an XTable yields null.
	/// </summary>
	public object this[object name, params object[] names]
	{
		get
		{
			int count = names.Length;
			if (count < 1)
			{
				if (mNodes.ContainsKey(name))
				{
					return mNodes[name];
				}
				return null;
			}
			object[] n = new object[count - 1];
			for (int i = 0; i < n.Length; i++)
			{
				n[i] = names[i];
			}
			XTable subtable = this[name, n] as XTable;
			if (subtable == null)
			{
				return null;
			}
			return subtable[names[count - 1]];
		}
		// A single key stores directly. For a path, the value is written only when every step
		// before the last is an existing XTable; otherwise it is dropped and no tables are
		// created.
		set
		{
			int count = names.Length;
			if (count < 1)
			{
				mNodes[name] = value;
				return;
			}
			object[] n = new object[count - 1];
			for (int i = 0; i < n.Length; i++)
			{
				n[i] = names[i];
			}
			XTable subtable = this[name, n] as XTable;
			if (subtable != null)
			{
				subtable[names[count - 1]] = value;
			}
		}
	}

	#region Get Node

	public object Node(object name, params object[] names)
	{
		return this[name, names];
	}

	public T Node<T>(object name, params object[] names) where T : class
	{
		return this[name, names] as T;
	}

	#endregion

	#region Get Value
	public string String(object name, params object[] names)
	{
		// Int does the same with 0. The other getters call ToString on the result directly, so
		// they require the path to exist.
		if (this[name, names] == null)
		{
			return string.Empty;
		}
		return this[name, names].ToString();
	}

	public float Float(object name, params object[] names)
	{
		return CommonSettings.ToFloat(this[name, names].ToString());
	}

	public double Double(object name, params object[] names)
	{
		return double.Parse(this[name, names].ToString());
	}

	public int Int(object name, params object[] names)
	{
		if (this[name, names] == null)
		{
			return 0;
		}
		return int.Parse(this[name, names].ToString());
	}

	public int ULong(object name, params object[] names)
	{
		return int.Parse(this[name, names].ToString());
	}

	public bool Bool(object name, params object[] names)
	{
		return bool.Parse(this[name, names].ToString());
	}

	public T Enum<T>(object name, params object[] names)
	{
		return (T)System.Enum.Parse(typeof(T), this[name, names].ToString());
	}

	#endregion

	public bool Contains(object name)
	{
		return mNodes.ContainsKey(name);
	}

	public void Clear()
	{
		mNodes.Clear();
	}

	#region Parse from string / Get/Set from object

	/// <summary>
	/// Parses a string.
	/// </summary>
	/// <returns>
	/// The parsed table. 
	/// Format: {key1:value1;key2:value2...}
	/// </returns>
	/// <param name='str'>
	/// The string.
	/// </param>
	public static XTable ParseString(string str)
	{
		Dictionary<object, object> nodes = new Dictionary<object, object>();
		str = str.Trim();		// remove blank characters on the head and tail
		if (str != string.Empty)
		{
			if (str.Length >= 2 && str[0] == '{' && str[str.Length - 1] == '}')
			{
				str = str.Substring(1, str.Length - 2).Trim();
				string[] keyValues = str.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
				foreach (string kv in keyValues)
				{
					string[] n = kv.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
					if (n.Length == 2)
					{
						string n0 = n[0].Trim();
						string n1 = n[1].Trim();
						if (!nodes.ContainsKey(n0))
						{
							nodes[n0] = n1;
						}
						else
						{
							throw new Exception("The key[" + n0 + "] has already defined in XTable.");
						}
					}
					else
					{
						throw new Exception("Error syntax in XTable.");
					}
				}
			}
			else
			{
				throw new Exception("Error syntax in XTable.");
			}
		}
		return new XTable(nodes);
	}

	/// <summary>
	/// Convert.ToString turns a null value into an empty string. The trailing semicolon this writes
	/// is accepted by ParseString.
	/// </summary>
	public override string ToString()
	{
		string str = "{";
		foreach (object key in mNodes.Keys)
		{
			string k = key.ToString();
			string v = Convert.ToString(mNodes[key]);
			str += k + ":" + v + ";";
		}
		str += "}";
		return str;
	}

	// relize the copy from src+
	public static XTable ParseObject(object o)
	{
		Dictionary<object, object> nodes = new Dictionary<object, object>();
		FieldInfo[] fields = o.GetType().GetFields();
		foreach (FieldInfo field in fields)
		{
			nodes[field.Name] = field.GetValue(o);
		}
		return new XTable(nodes);
	}

	/// <summary>
	/// Sets the public field named by each key's string form. A value whose type differs from the
	/// field type goes through Convert.ChangeType, so the string "3" from ParseString becomes 3 for
	/// an int field.
	/// </summary>
	public T ToObject<T>() where T : new()
	{
		T result = new T();
		Type o = result.GetType();
		foreach (var node in mNodes)
		{
			FieldInfo field = o.GetField(node.Key.ToString());
			object value = node.Value;
			if (node.Value != null && field.FieldType != node.Value.GetType())
			{
				value = Convert.ChangeType(node.Value, field.FieldType);
			}
			field.SetValue(result, value);
		}
		return result;
	}

	#endregion
}
