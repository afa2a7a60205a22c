/*
 * Sends or reads one integer field, isopen, as a single key 14567 record. A zero isopen produces
 * an empty body, and decoding an empty body yields 0.
 */
using System;

public class CS_PUSHCONTROL : MSerialize
{
	public int isopen;
	public CS_PUSHCONTROL(byte[] buff)
	{
		this.Deco(buff);
	}

	public CS_PUSHCONTROL()
	{
	}

	public override void Deco(byte[] buff)
	{
		int pos = 0;
		// A record whose key is not 14567 is skipped by its Vlen. If the key appears twice, the
		// last value wins.
		while (pos < buff.Length)
		{
			keyLen keyLen = MSerialize.ParseKL(buff, pos);
			pos += 4;
			byte[] buf = new byte[keyLen.Vlen];
			Array.Copy(buff, pos, buf, 0, keyLen.Vlen);
			short key = keyLen.key;
			if (key == 14567)
			{
				this.isopen = MSerialize.ParseInt(buf);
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
		if (this.isopen != 0)
		{
			keyLen.key = 14567;
			keyLen.Vlen = 4;
			newBuf = MSerialize.AppendByte(newBuf, MSerialize.ByteOfKL(keyLen));
			newBuf = MSerialize.AppendByte(newBuf, MSerialize.ByteOfInt(this.isopen));
		}
		return newBuf;
	}

	public override int EncoSize()
	{
		int len = 0;
		if (this.isopen != 0)
		{
			// 4-byte header plus 4-byte int.
			len += 8;
		}
		return len;
	}

	public override string ToString()
	{
		string text = "{";
		text = text + "isopen=" + this.isopen + ",";
		text += "}";
		return text;
	}
}
