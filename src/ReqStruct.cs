/*
 * Encodes and decodes four records as flat sequences of key-length-value entries, using helpers
 * inherited from MSerialize. Each entry is a 4-byte header, read by ParseKL or built by ByteOfKL,
 * that holds a numeric key and a value length, and that many value bytes follow it. Enco writes
 * only the fields that are non-zero or non-empty. Deco walks the buffer one entry at a time,
 * dispatches on the key, and leaves absent fields at their defaults. Nested records are written
 * with their own EncoSize as the value length and decoded from a copied slice: KVString inside
 * LocText, MutliLanguageText and LocText inside DBMailServerLetter, and IntPair inside
 * DBMailServerPlayer.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// A pair of strings that LocText stores in its KeyParams and DataParam lists.
/// </summary>
public class KVString : MSerialize
{

	
	public string KeyStr = string.Empty;
	public string ValueStr = string.Empty;

	/// <summary>
	/// Decodes at construction, which lets the parent Deco methods build a list item directly from
	/// one entry's value bytes.
	/// </summary>
	public KVString(byte [] buff)
	{
		Deco (buff);
	}
	
	public KVString()
	{
	}
	/// <summary>
	/// Fills fields from buff, which must hold only this record's entries with no header prefix.
	/// Keys that the switch does not match are skipped, so entries for other fields do not stop
	/// decoding.
	/// </summary>
	public override void Deco(byte []buff)
	{
		int len = 0;
		while(len < buff.Length)
		{
			// The entry header takes 4 bytes, so the value starts at len + 4. Array.Copy throws if
			// Vlen runs past the end of buff.
			keyLen kl = ParseKL(buff, len);
			len += 4;		
			// Copying the value into its own array gives ParseString, or a nested Deco, a buffer
			// whose length covers exactly this entry.
			byte []buf = new byte[kl.Vlen];
			Array.Copy(buff, len, buf, 0, kl.Vlen);
			
			switch(kl.key)
			{
			case 19359:
				KeyStr = ParseString(buf);
				break;
			case 2617:
				ValueStr = ParseString(buf);
				break;
			}
			// The cursor advances by Vlen for every key, matched or not, which keeps it aligned
			// with the next header.
			len += kl.Vlen;
		}
	}
	
	/// <summary>
	/// Returns the header, when one is given, followed by the entries. EncoSize counts only the
	/// entries, so callers that nest this record pass null.
	/// </summary>
	public override byte [] Enco(byte[] header)
	{		
		keyLen kl;
		// Starts empty, so a record with no set fields and no header encodes to zero bytes.
		byte[] allBuff = new byte[0];

		if(header != null && header.Length > 0)
		{
			allBuff = AppendByte(allBuff, header);
		}
		
	
		// An empty string is not written at all, so decoding gives back string.Empty, the same as
		// the field default.
		if(KeyStr.Length > 0)
		{
			kl.key = 19359;
			byte [] buff = ByteOfString(KeyStr);
			// Vlen takes the length of the encoded bytes, not KeyStr.Length.
			kl.Vlen = (short)buff.Length;
			allBuff = AppendByte(allBuff, ByteOfKL(kl));	
			allBuff = AppendByte(allBuff, buff);	
		}


		if(ValueStr.Length > 0)
		{
			kl.key = 2617;
			byte [] buff = ByteOfString(ValueStr);
			kl.Vlen = (short)buff.Length;
			allBuff = AppendByte(allBuff, ByteOfKL(kl));	
			allBuff = AppendByte(allBuff, buff);	
		}
		
		return allBuff;
	}
	
	/// <summary>
	/// Counts 4 header bytes plus the value for each field that Enco writes. For example, a KeyStr
	/// of 3 encoded bytes and an empty ValueStr gives 3 + 4 = 7.
	/// </summary>
	public override int EncoSize()
	{
		int lenAll = 0;

		if(KeyStr.Length > 0)
		{
			lenAll += ByteOfString(KeyStr).Length + 4;
		}


		if(ValueStr.Length > 0)
		{
			lenAll += ByteOfString(ValueStr).Length + 4;
		}

		return lenAll;
	}
	
	/// <summary>
	/// Builds a debug string such as {KeyStr="a",ValueStr="b",}, with a comma after every field
	/// including the last.
	/// </summary>
	public override string ToString()
	{
		string ret = "{";

		ret += "KeyStr=\"" + KeyStr + "\",";
		ret += "ValueStr=\"" + ValueStr + "\",";

		ret += "}";
		return ret;
	}
}
/// <summary>
/// Holds a style string plus two ordered lists of KVString parameters.
/// </summary>
public class LocText : MSerialize
{

	
	public string LocStyle = string.Empty;
	/// <summary>
	/// Each list item travels as its own entry under a shared key, so item order is kept and
	/// duplicates are allowed.
	/// </summary>
	public List<KVString> KeyParams = new List<KVString>();
	public List<KVString> DataParam = new List<KVString>();

	public LocText(byte [] buff)
	{
		Deco (buff);
	}
	
	public LocText()
	{
	}
	/// <summary>
	/// Appends to KeyParams and DataParam rather than clearing them, so calling Deco on an object
	/// that already holds items adds to those items.
	/// </summary>
	public override void Deco(byte []buff)
	{
		int len = 0;
		while(len < buff.Length)
		{
			keyLen kl = ParseKL(buff, len);
			len += 4;		
			byte []buf = new byte[kl.Vlen];
			Array.Copy(buff, len, buf, 0, kl.Vlen);
			
			switch(kl.key)
			{
			case 11554:
				LocStyle = ParseString(buf);
				break;
			case 2874:
				// The new KVString decodes from buf, which holds only this entry's value bytes.
				KeyParams.Add(new KVString(buf));
				break;
			case 17872:
				DataParam.Add(new KVString(buf));
				break;
			}
			len += kl.Vlen;
		}
	}
	
	public override byte [] Enco(byte[] header)
	{		
		keyLen kl;
		byte[] allBuff = new byte[0];

		if(header != null && header.Length > 0)
		{
			allBuff = AppendByte(allBuff, header);
		}
		
	
		if(LocStyle.Length > 0)
		{
			kl.key = 11554;
			byte [] buff = ByteOfString(LocStyle);
			kl.Vlen = (short)buff.Length;
			allBuff = AppendByte(allBuff, ByteOfKL(kl));	
			allBuff = AppendByte(allBuff, buff);	
		}

		// The value length must equal the number of bytes item.Enco(null) produces, so KVString's
		// EncoSize and Enco have to agree field by field.
		foreach(KVString item in KeyParams)
		{
			kl.key = 2874;
			// For example, a KVString whose KeyStr encodes to 3 bytes has an EncoSize of 7, so
			// this entry takes 4 + 7 = 11 bytes.
			kl.Vlen = (short)item.EncoSize();
			allBuff = AppendByte(allBuff, ByteOfKL(kl));	
			allBuff = AppendByte(allBuff, item.Enco(null));	
		}

		foreach(KVString item in DataParam)
		{
			kl.key = 17872;
			kl.Vlen = (short)item.EncoSize();
			allBuff = AppendByte(allBuff, ByteOfKL(kl));	
			allBuff = AppendByte(allBuff, item.Enco(null));	
		}
		
		return allBuff;
	}
	
	/// <summary>
	/// Sums 4 header bytes plus the value length for every entry Enco writes, using each list
	/// item's own EncoSize as its value length.
	/// </summary>
	public override int EncoSize()
	{
		int lenAll = 0;

		if(LocStyle.Length > 0)
		{
			lenAll += ByteOfString(LocStyle).Length + 4;
		}

		foreach(KVString item in KeyParams)
		{
			lenAll += item.EncoSize() + 4;
		}

		foreach(KVString item in DataParam)
		{
			lenAll += item.EncoSize() + 4;
		}

		return lenAll;
	}
	
	/// <summary>
	/// Each list is rendered inside braces with a comma after every item, and each item supplies
	/// its own text through ToString.
	/// </summary>
	public override string ToString()
	{
		string ret = "{";

		ret += "LocStyle=\"" + LocStyle + "\",";
		
		ret += "KeyParams={";
		foreach(KVString item in KeyParams)
		{
			ret += item.ToString() + ",";
		}
		ret += "},";
		
		ret += "DataParam={";
		foreach(KVString item in DataParam)
		{
			ret += item.ToString() + ",";
		}
		ret += "},";

		ret += "}";
		return ret;
	}
}
/// <summary>
/// A language code paired with a text, used as list items in DBMailServerLetter's Title and
/// Content.
/// </summary>
public class MutliLanguageText : MSerialize
{

	
	public Int16 Language;
	public string Text = string.Empty;

	public MutliLanguageText(byte [] buff)
	{
		Deco (buff);
	}
	
	public MutliLanguageText()
	{
	}
	/// <summary>
	/// Uses the same cursor loop as KVString. Language is read from a 2-byte value through
	/// ParseShort.
	/// </summary>
	public override void Deco(byte []buff)
	{
		int len = 0;
		while(len < buff.Length)
		{
			keyLen kl = ParseKL(buff, len);
			len += 4;		
			byte []buf = new byte[kl.Vlen];
			Array.Copy(buff, len, buf, 0, kl.Vlen);
			
			switch(kl.key)
			{
			case 1636:
				Language = ParseShort(buf);
				break;
			case 27290:
				Text = ParseString(buf);
				break;
			}
			len += kl.Vlen;
		}
	}
	
	public override byte [] Enco(byte[] header)
	{		
		keyLen kl;
		byte[] allBuff = new byte[0];

		if(header != null && header.Length > 0)
		{
			allBuff = AppendByte(allBuff, header);
		}
		
		// A Language of 0 is not written, so it decodes back to 0, which is the field default.
		if (Language != 0)
		{
			kl.key = 1636;
			// The short takes 2 value bytes, which matches the 6 that EncoSize counts for this
			// entry.
			kl.Vlen = 2;
			allBuff = AppendByte(allBuff, ByteOfKL(kl));
			allBuff = AppendByte(allBuff, ByteOfShort(Language));
		}

	
		if(Text.Length > 0)
		{
			kl.key = 27290;
			byte [] buff = ByteOfString(Text);
			kl.Vlen = (short)buff.Length;
			allBuff = AppendByte(allBuff, ByteOfKL(kl));	
			allBuff = AppendByte(allBuff, buff);	
		}
		
		return allBuff;
	}
	
	public override int EncoSize()
	{
		int lenAll = 0;


		if (Language != 0)
		{
			// 4 header bytes plus the 2-byte short.
			lenAll += 6;
		}
		

		if(Text.Length > 0)
		{
			lenAll += ByteOfString(Text).Length + 4;
		}

		return lenAll;
	}
	
	public override string ToString()
	{
		string ret = "{";

		ret += "Language=" + Language.ToString() + ",";
		ret += "Text=\"" + Text + "\",";

		ret += "}";
		return ret;
	}
}
/// <summary>
/// A letter record: identifiers, integer amounts, two times, a code string, multi-language Title
/// and Content lists, and two LocText parts.
/// </summary>
public class DBMailServerLetter : MSerialize
{

	
	public int UniId;
	public int RecieverId;
	public int LetterType;
	public int Tag;
	/// <summary>
	/// Title and Content can each hold several MutliLanguageText items, and each item is sent as a
	/// separate entry.
	/// </summary>
	public List<MutliLanguageText> Title = new List<MutliLanguageText>();
	public List<MutliLanguageText> Content = new List<MutliLanguageText>();
	public int Crystal;
	public int Gold;
	public int Wine;
	public int Heart;
	public int Blood1;
	public int Blood2;
	public int Blood3;
	public int Blood4;
	public int Sprit;
	public int HeroPiece;
	public int HeroTemplateId;
	public int CreateTime;
	public int ExpireTime;
	public string Code = string.Empty;
	/// <summary>
	/// Created empty so that Deco can fill them in place and Enco always has an object to encode.
	/// </summary>
	public LocText LocTitle = new LocText();
	public LocText LocContent = new LocText();

	public DBMailServerLetter(byte [] buff)
	{
		Deco (buff);
	}
	
	public DBMailServerLetter()
	{
	}
	/// <summary>
	/// The switch makes decoding independent of entry order, so Enco's write order does not have to
	/// follow the declaration order. If a scalar key appears twice, the last value wins.
	/// </summary>
	public override void Deco(byte []buff)
	{
		int len = 0;
		while(len < buff.Length)
		{
			keyLen kl = ParseKL(buff, len);
			len += 4;		
			byte []buf = new byte[kl.Vlen];
			Array.Copy(buff, len, buf, 0, kl.Vlen);
			
			switch(kl.key)
			{
			case 29132:
				UniId = ParseInt(buf);
				break;
			case 31073:
				RecieverId = ParseInt(buf);
				break;
			case 3267:
				LetterType = ParseInt(buf);
				break;
			case 9267:
				Tag = ParseInt(buf);
				break;
			case 7615:
				Title.Add(new MutliLanguageText(buf));
				break;
			case 21424:
				Content.Add(new MutliLanguageText(buf));
				break;
			case 8147:
				Crystal = ParseInt(buf);
				break;
			case 17067:
				Gold = ParseInt(buf);
				break;
			case 2860:
				Wine = ParseInt(buf);
				break;
			case 29183:
				Heart = ParseInt(buf);
				break;
			case 31330:
				Blood1 = ParseInt(buf);
				break;
			case 31331:
				Blood2 = ParseInt(buf);
				break;
			case 31332:
				Blood3 = ParseInt(buf);
				break;
			case 31333:
				Blood4 = ParseInt(buf);
				break;
			case 3105:
				Sprit = ParseInt(buf);
				break;
			case 10633:
				HeroPiece = ParseInt(buf);
				break;
			case 3150:
				HeroTemplateId = ParseInt(buf);
				break;
			case 3900:
				CreateTime = ParseInt(buf);
				break;
			case 31779:
				ExpireTime = ParseInt(buf);
				break;
			case 22366:
				Code = ParseString(buf);
				break;
			case 14393:
				// LocTitle is decoded in place, so if its entry appears twice, both are merged
				// into one LocText and their list items are appended.
				LocTitle.Deco(buf);
				break;
			case 12282:
				LocContent.Deco(buf);
				break;
			}
			len += kl.Vlen;
		}
	}
	
	/// <summary>
	/// Scalars are written only when non-zero, each as a 4-byte header and a 4-byte int.
	/// </summary>
	public override byte [] Enco(byte[] header)
	{		
		keyLen kl;
		byte[] allBuff = new byte[0];

		if(header != null && header.Length > 0)
		{
			allBuff = AppendByte(allBuff, header);
		}
		
		if (UniId != 0)
		{
			kl.key = 29132;
			kl.Vlen = 4;
			allBuff = AppendByte(allBuff, ByteOfKL(kl));
			allBuff = AppendByte(allBuff, ByteOfInt(UniId));
		}
		
		if (RecieverId != 0)
		{
			kl.key = 31073;
			kl.Vlen = 4;
			allBuff = AppendByte(allBuff, ByteOfKL(kl));
			allBuff = AppendByte(allBuff, ByteOfInt(RecieverId));
		}
		
		if (LetterType != 0)
		{
			kl.key = 3267;
			kl.Vlen = 4;
			allBuff = AppendByte(allBuff, ByteOfKL(kl));
			allBuff = AppendByte(allBuff, ByteOfInt(LetterType));
		}
		
		if (Tag != 0)
		{
			kl.key = 9267;
			kl.Vlen = 4;
			allBuff = AppendByte(allBuff, ByteOfKL(kl));
			allBuff = AppendByte(allBuff, ByteOfInt(Tag));
		}
		
		foreach(MutliLanguageText item in Title)
		{
			kl.key = 7615;
			kl.Vlen = (short)item.EncoSize();
			allBuff = AppendByte(allBuff, ByteOfKL(kl));	
			allBuff = AppendByte(allBuff, item.Enco(null));	
		}

		foreach(MutliLanguageText item in Content)
		{
			kl.key = 21424;
			kl.Vlen = (short)item.EncoSize();
			allBuff = AppendByte(allBuff, ByteOfKL(kl));	
			allBuff = AppendByte(allBuff, item.Enco(null));	
		}

		// LocTitle and LocContent are written every time, even when empty; an empty one becomes a
		// header with a zero-length value.
		kl.key = 14393;
		kl.Vlen = (short)LocTitle.EncoSize();
		allBuff = AppendByte(allBuff, ByteOfKL(kl));	
		allBuff = AppendByte(allBuff, LocTitle.Enco(null));	

		kl.key = 12282;
		kl.Vlen = (short)LocContent.EncoSize();
		allBuff = AppendByte(allBuff, ByteOfKL(kl));	
		allBuff = AppendByte(allBuff, LocContent.Enco(null));	

		if (Crystal != 0)
		{
			kl.key = 8147;
			kl.Vlen = 4;
			allBuff = AppendByte(allBuff, ByteOfKL(kl));
			allBuff = AppendByte(allBuff, ByteOfInt(Crystal));
		}
		
		if (Gold != 0)
		{
			kl.key = 17067;
			kl.Vlen = 4;
			allBuff = AppendByte(allBuff, ByteOfKL(kl));
			allBuff = AppendByte(allBuff, ByteOfInt(Gold));
		}
		
		if (Wine != 0)
		{
			kl.key = 2860;
			kl.Vlen = 4;
			allBuff = AppendByte(allBuff, ByteOfKL(kl));
			allBuff = AppendByte(allBuff, ByteOfInt(Wine));
		}
		
		if (Heart != 0)
		{
			kl.key = 29183;
			kl.Vlen = 4;
			allBuff = AppendByte(allBuff, ByteOfKL(kl));
			allBuff = AppendByte(allBuff, ByteOfInt(Heart));
		}
		
		if (Blood1 != 0)
		{
			kl.key = 31330;
			kl.Vlen = 4;
			allBuff = AppendByte(allBuff, ByteOfKL(kl));
			allBuff = AppendByte(allBuff, ByteOfInt(Blood1));
		}
		
		if (Blood2 != 0)
		{
			kl.key = 31331;
			kl.Vlen = 4;
			allBuff = AppendByte(allBuff, ByteOfKL(kl));
			allBuff = AppendByte(allBuff, ByteOfInt(Blood2));
		}
		
		if (Blood3 != 0)
		{
			kl.key = 31332;
			kl.Vlen = 4;
			allBuff = AppendByte(allBuff, ByteOfKL(kl));
			allBuff = AppendByte(allBuff, ByteOfInt(Blood3));
		}
		
		if (Blood4 != 0)
		{
			kl.key = 31333;
			kl.Vlen = 4;
			allBuff = AppendByte(allBuff, ByteOfKL(kl));
			allBuff = AppendByte(allBuff, ByteOfInt(Blood4));
		}
		
		if (Sprit != 0)
		{
			kl.key = 3105;
			kl.Vlen = 4;
			allBuff = AppendByte(allBuff, ByteOfKL(kl));
			allBuff = AppendByte(allBuff, ByteOfInt(Sprit));
		}
		
		if (HeroPiece != 0)
		{
			kl.key = 10633;
			kl.Vlen = 4;
			allBuff = AppendByte(allBuff, ByteOfKL(kl));
			allBuff = AppendByte(allBuff, ByteOfInt(HeroPiece));
		}
		
		if (HeroTemplateId != 0)
		{
			kl.key = 3150;
			kl.Vlen = 4;
			allBuff = AppendByte(allBuff, ByteOfKL(kl));
			allBuff = AppendByte(allBuff, ByteOfInt(HeroTemplateId));
		}
		
		if (CreateTime != 0)
		{
			kl.key = 3900;
			kl.Vlen = 4;
			allBuff = AppendByte(allBuff, ByteOfKL(kl));
			allBuff = AppendByte(allBuff, ByteOfInt(CreateTime));
		}
		
		if (ExpireTime != 0)
		{
			kl.key = 31779;
			kl.Vlen = 4;
			allBuff = AppendByte(allBuff, ByteOfKL(kl));
			allBuff = AppendByte(allBuff, ByteOfInt(ExpireTime));
		}
			
		// Code is written last and only when it is non-empty.
		if(Code.Length > 0)
		{
			kl.key = 22366;
			byte [] buff = ByteOfString(Code);
			kl.Vlen = (short)buff.Length;
			allBuff = AppendByte(allBuff, ByteOfKL(kl));	
			allBuff = AppendByte(allBuff, buff);	
		}
		
		return allBuff;
	}
	
	/// <summary>
	/// Must match Enco's output without the header. For example, a letter with only UniId set and
	/// empty LocText parts gives 8 + 4 + 4 = 16.
	/// </summary>
	public override int EncoSize()
	{
		int lenAll = 0;

		if (UniId != 0)
		{
			lenAll += 8;
		}
		
		if (RecieverId != 0)
		{
			lenAll += 8;
		}
		
		if (LetterType != 0)
		{
			lenAll += 8;
		}
		
		if (Tag != 0)
		{
			lenAll += 8;
		}
		
		foreach(MutliLanguageText item in Title)
		{
			lenAll += item.EncoSize() + 4;
		}

		foreach(MutliLanguageText item in Content)
		{
			lenAll += item.EncoSize() + 4;
		}

		// These two are always counted because Enco always writes them. Each adds its 4 header
		// bytes even when the LocText itself is empty.
		lenAll += LocTitle.EncoSize() + 4;
		lenAll += LocContent.EncoSize() + 4;

		if (Crystal != 0)
		{
			lenAll += 8;
		}
		
		if (Gold != 0)
		{
			lenAll += 8;
		}
		
		if (Wine != 0)
		{
			lenAll += 8;
		}
		
		if (Heart != 0)
		{
			lenAll += 8;
		}
		
		if (Blood1 != 0)
		{
			lenAll += 8;
		}
		
		if (Blood2 != 0)
		{
			lenAll += 8;
		}
		
		if (Blood3 != 0)
		{
			lenAll += 8;
		}
		
		if (Blood4 != 0)
		{
			lenAll += 8;
		}
		
		if (Sprit != 0)
		{
			lenAll += 8;
		}
		
		if (HeroPiece != 0)
		{
			lenAll += 8;
		}
		
		if (HeroTemplateId != 0)
		{
			lenAll += 8;
		}
		
		if (CreateTime != 0)
		{
			lenAll += 8;
		}
		
		if (ExpireTime != 0)
		{
			lenAll += 8;
		}
		

		if(Code.Length > 0)
		{
			lenAll += ByteOfString(Code).Length + 4;
		}

		return lenAll;
	}
	
	public override string ToString()
	{
		string ret = "{";

		ret += "UniId=" + UniId.ToString() + ",";
		ret += "RecieverId=" + RecieverId.ToString() + ",";
		ret += "LetterType=" + LetterType.ToString() + ",";
		ret += "Tag=" + Tag.ToString() + ",";
		
		ret += "Title={";
		foreach(MutliLanguageText item in Title)
		{
			ret += item.ToString() + ",";
		}
		ret += "},";
		
		ret += "Content={";
		foreach(MutliLanguageText item in Content)
		{
			ret += item.ToString() + ",";
		}
		ret += "},";

		// LocText.ToString already wraps its output in braces, so these fields show two levels of
		// braces.
		ret += "LocTitle={" + LocTitle.ToString() + "},";
		ret += "LocContent={" + LocContent.ToString() + "},";
		ret += "Crystal=" + Crystal.ToString() + ",";
		ret += "Gold=" + Gold.ToString() + ",";
		ret += "Wine=" + Wine.ToString() + ",";
		ret += "Heart=" + Heart.ToString() + ",";
		ret += "Blood1=" + Blood1.ToString() + ",";
		ret += "Blood2=" + Blood2.ToString() + ",";
		ret += "Blood3=" + Blood3.ToString() + ",";
		ret += "Blood4=" + Blood4.ToString() + ",";
		ret += "Sprit=" + Sprit.ToString() + ",";
		ret += "HeroPiece=" + HeroPiece.ToString() + ",";
		ret += "HeroTemplateId=" + HeroTemplateId.ToString() + ",";
		ret += "CreateTime=" + CreateTime.ToString() + ",";
		ret += "ExpireTime=" + ExpireTime.ToString() + ",";
		ret += "Code=\"" + Code + "\",";

		ret += "}";
		return ret;
	}
}
/// <summary>
/// A player record: an account id, two counters, a list of mail ids and a list of IntPair entries.
/// </summary>
public class DBMailServerPlayer : MSerialize
{

	
	public int AccountId;
	public int RecvedNum;
	public int LastPublicMailChkTime;
	/// <summary>
	/// Each id is a separate 4-byte int entry under one key. Deco appends them, so the ids keep
	/// their order.
	/// </summary>
	public List<int> MailId = new List<int>();
	public List<IntPair> RecvMail = new List<IntPair>();

	public DBMailServerPlayer(byte [] buff)
	{
		Deco (buff);
	}
	
	public DBMailServerPlayer()
	{
	}
	/// <summary>
	/// Same cursor loop as the other records. MailId and RecvMail each grow by one item per
	/// matching entry, and they are not cleared first.
	/// </summary>
	public override void Deco(byte []buff)
	{
		int len = 0;
		while(len < buff.Length)
		{
			keyLen kl = ParseKL(buff, len);
			len += 4;		
			byte []buf = new byte[kl.Vlen];
			Array.Copy(buff, len, buf, 0, kl.Vlen);
			
			switch(kl.key)
			{
			case 24137:
				AccountId = ParseInt(buf);
				break;
			case 17486:
				RecvedNum = ParseInt(buf);
				break;
			case 21598:
				LastPublicMailChkTime = ParseInt(buf);
				break;
			case 13926:
				MailId.Add(ParseInt(buf));
				break;
			case 29475:
				// IntPair decodes itself from this entry's value bytes.
				RecvMail.Add(new IntPair(buf));
				break;
			}
			len += kl.Vlen;
		}
	}
	
	public override byte [] Enco(byte[] header)
	{		
		keyLen kl;
		byte[] allBuff = new byte[0];

		if(header != null && header.Length > 0)
		{
			allBuff = AppendByte(allBuff, header);
		}
		
		if (AccountId != 0)
		{
			kl.key = 24137;
			kl.Vlen = 4;
			allBuff = AppendByte(allBuff, ByteOfKL(kl));
			allBuff = AppendByte(allBuff, ByteOfInt(AccountId));
		}
		
		if (RecvedNum != 0)
		{
			kl.key = 17486;
			kl.Vlen = 4;
			allBuff = AppendByte(allBuff, ByteOfKL(kl));
			allBuff = AppendByte(allBuff, ByteOfInt(RecvedNum));
		}
		
		if (LastPublicMailChkTime != 0)
		{
			kl.key = 21598;
			kl.Vlen = 4;
			allBuff = AppendByte(allBuff, ByteOfKL(kl));
			allBuff = AppendByte(allBuff, ByteOfInt(LastPublicMailChkTime));
		}
		
		// Every id is written, even one equal to 0; the scalar fields above are skipped when they
		// are 0.
		foreach(int item in MailId)
		{
			kl.key = 13926;
			kl.Vlen = 4;
			allBuff = AppendByte(allBuff, ByteOfKL(kl));
			allBuff = AppendByte(allBuff, ByteOfInt(item));
		}

		// IntPair.EncoSize becomes the value length, so it must match the number of bytes
		// IntPair.Enco(null) writes.
		foreach(IntPair item in RecvMail)
		{
			kl.key = 29475;
			kl.Vlen = (short)item.EncoSize();
			allBuff = AppendByte(allBuff, ByteOfKL(kl));	
			allBuff = AppendByte(allBuff, item.Enco(null));	
		}
		
		return allBuff;
	}
	
	public override int EncoSize()
	{
		int lenAll = 0;

		if (AccountId != 0)
		{
			lenAll += 8;
		}
		
		if (RecvedNum != 0)
		{
			lenAll += 8;
		}
		
		if (LastPublicMailChkTime != 0)
		{
			lenAll += 8;
		}
		
		// Each MailId entry is a 4-byte header plus a 4-byte int, so three ids add 24.
		lenAll += 8 * MailId.Count;

		foreach(IntPair item in RecvMail)
		{
			lenAll += item.EncoSize() + 4;
		}

		return lenAll;
	}
	
	/// <summary>
	/// Prints the scalars first, then each list inside braces, with a comma after every item.
	/// </summary>
	public override string ToString()
	{
		string ret = "{";

		ret += "AccountId=" + AccountId.ToString() + ",";
		ret += "RecvedNum=" + RecvedNum.ToString() + ",";
		ret += "LastPublicMailChkTime=" + LastPublicMailChkTime.ToString() + ",";
		
		ret += "MailId={";
		foreach(int item in MailId)
		{
			ret += item.ToString() + ",";
		}
		ret += "},";
		
		ret += "RecvMail={";
		foreach(IntPair item in RecvMail)
		{
			ret += item.ToString() + ",";
		}
		ret += "},";

		ret += "}";
		return ret;
	}
}
