/*
 * Holds an int MaitainCode and a string info, serialized as records under keys 26093 and 6759.
 * Enco writes MaitainCode before info, after an optional header, and only the fields that are set.
 * Deco reads them in any order and skips other keys.
 */
using System;

public class SC_SERVERINMAITAIN : MSerialize
{
	public int MaitainCode;
	public string info = string.Empty;
	public SC_SERVERINMAITAIN(byte[] buff)
	{
		this.Deco(buff);
	}

	public SC_SERVERINMAITAIN()
	{
	}

	public override void Deco(byte[] buff)
	{
		int pos = 0;
		while (pos < buff.Length)
		{
			keyLen keyLen = MSerialize.ParseKL(buff, pos);
			pos += 4;
			byte[] buf = new byte[keyLen.Vlen];
			Array.Copy(buff, pos, buf, 0, keyLen.Vlen);
			short key = keyLen.key;
			// 6759 is the string record and 26093 the int record. Enco writes Vlen 4 for 26093,
			// but Deco copies whatever length the header gives and passes it to ParseInt.
			if (key != 6759)
			{
				if (key == 26093)
				{
					this.MaitainCode = MSerialize.ParseInt(buf);
				}
			}
			else
			{
				this.info = MSerialize.ParseString(buf);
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
		if (this.MaitainCode != 0)
		{
			keyLen.key = 26093;
			keyLen.Vlen = 4;
			newBuf = MSerialize.AppendByte(newBuf, MSerialize.ByteOfKL(keyLen));
			newBuf = MSerialize.AppendByte(newBuf, MSerialize.ByteOfInt(this.MaitainCode));
		}
		if (this.info.Length > 0)
		{
			keyLen.key = 6759;
			byte[] valueBytes = MSerialize.ByteOfString(this.info);
			keyLen.Vlen = (short)valueBytes.Length;
			newBuf = MSerialize.AppendByte(newBuf, MSerialize.ByteOfKL(keyLen));
			newBuf = MSerialize.AppendByte(newBuf, valueBytes);
		}
		return newBuf;
	}

	public override int EncoSize()
	{
		int len = 0;
		if (this.MaitainCode != 0)
		{
			len += 8;
		}
		if (this.info.Length > 0)
		{
			// Example: MaitainCode 2 and info "down" give 8 + (4 + 4) = 16.
			len += this.info.Length + 4;
		}
		return len;
	}

	public override string ToString()
	{
		string text = "{";
		text = text + "MaitainCode=" + this.MaitainCode + ",";
		text = text + "info=\"" + this.info + "\",";
		text += "}";
		return text;
	}
}
