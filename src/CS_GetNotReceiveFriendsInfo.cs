/*
 * Wraps a single integer field, Nothing, as one keyed record under key 12238, so it can be written
 * with Enco and read back with Deco.
 */
using System;

public class CS_GetNotReceiveFriendsInfo : MSerialize
{
	public int Nothing;
	public CS_GetNotReceiveFriendsInfo(byte[] buff)
	{
		this.Deco(buff);
	}

	public CS_GetNotReceiveFriendsInfo()
	{
	}

	public override void Deco(byte[] buff)
	{
		int pos = 0;
		// Records with other keys are skipped by their length. An empty buffer leaves Nothing at
		// 0.
		while (pos < buff.Length)
		{
			keyLen keyLen = MSerialize.ParseKL(buff, pos);
			pos += 4;
			byte[] buf = new byte[keyLen.Vlen];
			Array.Copy(buff, pos, buf, 0, keyLen.Vlen);
			short key = keyLen.key;
			if (key == 12238)
			{
				this.Nothing = MSerialize.ParseInt(buf);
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
		// A zero value writes no record, so the body is just the header and decodes back to 0.
		if (this.Nothing != 0)
		{
			keyLen.key = 12238;
			keyLen.Vlen = 4;
			newBuf = MSerialize.AppendByte(newBuf, MSerialize.ByteOfKL(keyLen));
			newBuf = MSerialize.AppendByte(newBuf, MSerialize.ByteOfInt(this.Nothing));
		}
		return newBuf;
	}

	public override int EncoSize()
	{
		int len = 0;
		if (this.Nothing != 0)
		{
			// 8 is the 4-byte key/length header plus the 4-byte int.
			len += 8;
		}
		return len;
	}

	public override string ToString()
	{
		string text = "{";
		text = text + "Nothing=" + this.Nothing + ",";
		text += "}";
		return text;
	}
}
