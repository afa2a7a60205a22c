/*
 * Converts three string fields to and from a flat byte stream of key-length-value records, using
 * MSerialize helpers. Deco walks the buffer one record at a time and fills the field whose key
 * matches. Enco writes only the non-empty fields after an optional header, and EncoSize totals
 * those same records. Keys 4016, 353 and 4827 tie each field to its record, so Enco and Deco must
 * agree on them.
 */
using System;

public class CS_FriendsInfo : MSerialize
{
	public string myFBId = string.Empty;
	public string friendList = string.Empty;
	public string friendAccountIdList = string.Empty;
	/// <summary>
	/// Decodes at once. An empty array leaves all three fields at string.Empty.
	/// </summary>
	public CS_FriendsInfo(byte[] buff)
	{
		this.Deco(buff);
	}

	public CS_FriendsInfo()
	{
	}

	public override void Deco(byte[] buff)
	{
		int pos = 0;
		// Each record is a 4-byte key/length header followed by Vlen value bytes. Records with
		// unknown keys are still skipped by the advance at the bottom, and a repeated key
		// overwrites the earlier value.
		while (pos < buff.Length)
		{
			keyLen keyLen = MSerialize.ParseKL(buff, pos);
			pos += 4;
			byte[] buf = new byte[keyLen.Vlen];
			Array.Copy(buff, pos, buf, 0, keyLen.Vlen);
			switch (keyLen.key)
			{
			case 353:
				this.friendList = MSerialize.ParseString(buf);
				break;
			default:
				if (keyLen.key != 4016)
				{
					if (keyLen.key == 4827)
					{
						this.friendAccountIdList = MSerialize.ParseString(buf);
					}
				}
				else
				{
					this.myFBId = MSerialize.ParseString(buf);
				}
				break;
			}
			pos += keyLen.Vlen;
		}
	}

	public override byte[] Enco(byte[] header)
	{
		keyLen keyLen = default(keyLen);
		byte[] newBuf = new byte[0];
		if (header != null && header.Length > 0)
		{
			newBuf = MSerialize.AppendByte(newBuf, header);
		}
		// Empty strings are left out, so a decoder sees no record and keeps its string.Empty
		// default.
		if (this.myFBId.Length > 0)
		{
			keyLen.key = 4016;
			byte[] valueBytes = MSerialize.ByteOfString(this.myFBId);
			keyLen.Vlen = (short)valueBytes.Length;
			newBuf = MSerialize.AppendByte(newBuf, MSerialize.ByteOfKL(keyLen));
			newBuf = MSerialize.AppendByte(newBuf, valueBytes);
		}
		if (this.friendList.Length > 0)
		{
			keyLen.key = 353;
			byte[] valueBytes = MSerialize.ByteOfString(this.friendList);
			keyLen.Vlen = (short)valueBytes.Length;
			newBuf = MSerialize.AppendByte(newBuf, MSerialize.ByteOfKL(keyLen));
			newBuf = MSerialize.AppendByte(newBuf, valueBytes);
		}
		if (this.friendAccountIdList.Length > 0)
		{
			keyLen.key = 4827;
			byte[] valueBytes = MSerialize.ByteOfString(this.friendAccountIdList);
			keyLen.Vlen = (short)valueBytes.Length;
			newBuf = MSerialize.AppendByte(newBuf, MSerialize.ByteOfKL(keyLen));
			newBuf = MSerialize.AppendByte(newBuf, valueBytes);
		}
		return newBuf;
	}

	public override int EncoSize()
	{
		int len = 0;
		if (this.myFBId.Length > 0)
		{
			// Example: myFBId "abc" adds 3 + 4 = 7, the character count plus the 4-byte header.
			// The header passed to Enco is not counted.
			len += this.myFBId.Length + 4;
		}
		if (this.friendList.Length > 0)
		{
			len += this.friendList.Length + 4;
		}
		if (this.friendAccountIdList.Length > 0)
		{
			len += this.friendAccountIdList.Length + 4;
		}
		return len;
	}

	public override string ToString()
	{
		string text = "{";
		text = text + "myFBId=\"" + this.myFBId + "\",";
		text = text + "friendList=\"" + this.friendList + "\",";
		text = text + "friendAccountIdList=\"" + this.friendAccountIdList + "\",";
		text += "}";
		return text;
	}
}
