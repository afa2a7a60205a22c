/*
 * Carries a single string, result, as one key 23454 record. An empty result encodes to the header
 * alone, and a buffer without that record leaves result empty.
 */
using System;

public class SC_FriendsInfo : MSerialize
{
	public string result = string.Empty;
	public SC_FriendsInfo(byte[] buff)
	{
		this.Deco(buff);
	}

	public SC_FriendsInfo()
	{
	}

	public override void Deco(byte[] buff)
	{
		int pos = 0;
		// Walks 4-byte headers and their values, keeping only key 23454. A later duplicate
		// overwrites an earlier one.
		while (pos < buff.Length)
		{
			keyLen keyLen = MSerialize.ParseKL(buff, pos);
			pos += 4;
			byte[] buf = new byte[keyLen.Vlen];
			Array.Copy(buff, pos, buf, 0, keyLen.Vlen);
			short key = keyLen.key;
			if (key == 23454)
			{
				this.result = MSerialize.ParseString(buf);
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
		if (this.result.Length > 0)
		{
			keyLen.key = 23454;
			byte[] valueBytes = MSerialize.ByteOfString(this.result);
			keyLen.Vlen = (short)valueBytes.Length;
			newBuf = MSerialize.AppendByte(newBuf, MSerialize.ByteOfKL(keyLen));
			newBuf = MSerialize.AppendByte(newBuf, valueBytes);
		}
		return newBuf;
	}

	public override int EncoSize()
	{
		int len = 0;
		if (this.result.Length > 0)
		{
			// Character count plus the 4-byte header, e.g. "ok" gives 6.
			len += this.result.Length + 4;
		}
		return len;
	}

	public override string ToString()
	{
		string text = "{";
		text = text + "result=\"" + this.result + "\",";
		text += "}";
		return text;
	}
}
