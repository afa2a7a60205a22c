/*
 * Encodes and decodes a single int, templateId, as a key 27652 record. Zero means no record, and a
 * buffer without that key decodes to 0.
 */
using System;

public class SC_REFRESHSKILL : MSerialize
{
	public int templateId;
	public SC_REFRESHSKILL(byte[] buff)
	{
		this.Deco(buff);
	}

	public SC_REFRESHSKILL()
	{
	}

	public override void Deco(byte[] buff)
	{
		int pos = 0;
		// Advances 4 header bytes plus Vlen for each record, ignoring keys other than 27652.
		while (pos < buff.Length)
		{
			keyLen keyLen = MSerialize.ParseKL(buff, pos);
			pos += 4;
			byte[] buf = new byte[keyLen.Vlen];
			Array.Copy(buff, pos, buf, 0, keyLen.Vlen);
			short key = keyLen.key;
			if (key == 27652)
			{
				this.templateId = MSerialize.ParseInt(buf);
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
		if (this.templateId != 0)
		{
			keyLen.key = 27652;
			keyLen.Vlen = 4;
			newBuf = MSerialize.AppendByte(newBuf, MSerialize.ByteOfKL(keyLen));
			newBuf = MSerialize.AppendByte(newBuf, MSerialize.ByteOfInt(this.templateId));
		}
		return newBuf;
	}

	public override int EncoSize()
	{
		int len = 0;
		if (this.templateId != 0)
		{
			// 4 header bytes plus the 4-byte int.
			len += 8;
		}
		return len;
	}

	public override string ToString()
	{
		string text = "{";
		text = text + "templateId=" + this.templateId + ",";
		text += "}";
		return text;
	}
}
