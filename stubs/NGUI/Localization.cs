// Stand-in for the NGUI widget library: localization text and the byte reader that parses it.
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Localized text by key for the current language. LoadCSV takes a comma-separated table: the first row is
/// "KEY" followed by the language names, each further row a key followed by its text in each language. A
/// field may be quoted ("..."), with "" for a quote and line breaks inside the quotes.
/// </summary>
public class Localization
{
	static Localization mInstance;
	static string[] mLanguages;
	static Dictionary<string, string[]> mTexts = new Dictionary<string, string[]>();
	static string mLanguage;
	static int mColumn = -1;

	Localization() { }

	/// <summary>Set once text has been loaded; null before.</summary>
	public static Localization instance { get { return mInstance; } }

	/// <summary>The language names of the loaded table.</summary>
	public static string[] knownLanguages { get { return mLanguages; } }

	/// <summary>The current language. Setting a language of the loaded table switches the text to it;
	/// another name is kept and used when a table that has it is loaded.</summary>
	public static string language
	{
		get { return mLanguage; }
		set
		{
			mLanguage = value;
			mColumn = mLanguages != null ? System.Array.IndexOf(mLanguages, value) : -1;
		}
	}

	/// <summary>Loads a table (see the class comment) in place of the text loaded before. The current
	/// language stays when the table has it, otherwise the table's first language becomes current.</summary>
	public static bool LoadCSV(byte[] bytes)
	{
		if (bytes == null) return false;
		ByteReader reader = new ByteReader(bytes);
		List<string> header = reader.ReadCSV();
		if (header == null || header.Count < 2) return false;

		mLanguages = header.GetRange(1, header.Count - 1).ToArray();
		mTexts = new Dictionary<string, string[]>();
		for (List<string> row = reader.ReadCSV(); row != null; row = reader.ReadCSV())
		{
			if (row.Count < 2 || string.IsNullOrEmpty(row[0])) continue;
			string[] texts = new string[mLanguages.Length];
			for (int i = 0; i < texts.Length; ++i) texts[i] = i + 1 < row.Count ? row[i + 1] : null;
			mTexts[row[0]] = texts;
		}
		mInstance = new Localization();

		int column = System.Array.IndexOf(mLanguages, mLanguage);
		language = column >= 0 ? mLanguage : mLanguages[0];
		return true;
	}

	/// <summary>The text of the key in the current language; the key itself when there is none.</summary>
	public static string Get(string key)
	{
		string text;
		return TryGet(key, out text) ? text : key;
	}

	public static bool Exists(string key)
	{
		string text;
		return TryGet(key, out text);
	}

	static bool TryGet(string key, out string text)
	{
		text = null;
		string[] texts;
		if (key == null || mColumn < 0 || !mTexts.TryGetValue(key, out texts)) return false;
		text = texts[mColumn];
		return text != null;
	}
}

/// <summary>Reads text out of a byte array (UTF-8, a leading byte-order mark skipped).</summary>
public class ByteReader
{
	readonly string mText;
	int mOffset;

	public ByteReader(byte[] bytes)
	{
		mText = bytes == null ? "" : Encoding.UTF8.GetString(bytes);
		if (mText.Length > 0 && mText[0] == '\uFEFF') mOffset = 1;
	}

	public bool canRead { get { return mOffset < mText.Length; } }

	/// <summary>The fields of the next comma-separated row; null at the end of the text.</summary>
	public List<string> ReadCSV()
	{
		if (!canRead) return null;
		List<string> fields = new List<string>();
		StringBuilder sb = new StringBuilder();
		bool quoted = false;
		while (mOffset < mText.Length)
		{
			char ch = mText[mOffset++];
			if (quoted)
			{
				if (ch != '"') sb.Append(ch);
				else if (mOffset < mText.Length && mText[mOffset] == '"') { sb.Append('"'); ++mOffset; }
				else quoted = false;
			}
			else if (ch == '"' && sb.Length == 0) quoted = true;
			else if (ch == ',') { fields.Add(sb.ToString()); sb.Length = 0; }
			else if (ch == '\n') break;
			else if (ch != '\r') sb.Append(ch);
		}
		fields.Add(sb.ToString());
		return fields;
	}
}
