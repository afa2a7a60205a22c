/*
 * Serializes two strings and an account number as key-length-value records: SenderFB under 15198,
 * RecieverFB under 20092 and RecieverAccountId under 14162. Enco appends only the fields that are
 * set, after an optional header. Deco fills the fields from records in any order, and EncoSize
 * adds up the sizes of the same records.
 */
using System;

public class CS_GiveFriendHeart : MSerialize
{
	public string SenderFB = string.Empty;
	public string RecieverFB = string.Empty;
	public int RecieverAccountId;
	public CS_GiveFriendHeart(byte[] buff)
	{
		this.Deco(buff);
	}

	public CS_GiveFriendHeart()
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
			// Key 14162 is an int record and the other two known keys hold strings. Any other key
			// is stepped over by its Vlen.
			switch (keyLen.key)
			{
			case 14162:
				this.RecieverAccountId = MSerialize.ParseInt(buf);
				break;
			default:
				if (keyLen.key != 15198)
				{
					if (keyLen.key == 20092)
					{
						this.RecieverFB = MSerialize.ParseString(buf);
					}
				}
				else
				{
					this.SenderFB = MSerialize.ParseString(buf);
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
		if (this.SenderFB.Length > 0)
		{
			keyLen.key = 15198;
			byte[] valueBytes = MSerialize.ByteOfString(this.SenderFB);
			keyLen.Vlen = (short)valueBytes.Length;
			newBuf = MSerialize.AppendByte(newBuf, MSerialize.ByteOfKL(keyLen));
			newBuf = MSerialize.AppendByte(newBuf, valueBytes);
		}
		if (this.RecieverFB.Length > 0)
		{
			keyLen.key = 20092;
			byte[] valueBytes = MSerialize.ByteOfString(this.RecieverFB);
			keyLen.Vlen = (short)valueBytes.Length;
			newBuf = MSerialize.AppendByte(newBuf, MSerialize.ByteOfKL(keyLen));
			newBuf = MSerialize.AppendByte(newBuf, valueBytes);
		}
		// Each string's Vlen comes from its encoded bytes, but here the int gets a fixed Vlen of
		// 4.
		if (this.RecieverAccountId != 0)
		{
			keyLen.key = 14162;
			keyLen.Vlen = 4;
			newBuf = MSerialize.AppendByte(newBuf, MSerialize.ByteOfKL(keyLen));
			newBuf = MSerialize.AppendByte(newBuf, MSerialize.ByteOfInt(this.RecieverAccountId));
		}
		return newBuf;
	}

	public override int EncoSize()
	{
		int len = 0;
		if (this.SenderFB.Length > 0)
		{
			len += this.SenderFB.Length + 4;
		}
		if (this.RecieverFB.Length > 0)
		{
			len += this.RecieverFB.Length + 4;
		}
		// Example: SenderFB "ab", an empty RecieverFB and RecieverAccountId 7 give (2 + 4) + 8 =
		// 14.
		if (this.RecieverAccountId != 0)
		{
			len += 8;
		}
		return len;
	}

	public override string ToString()
	{
		string text = "{";
		text = text + "SenderFB=\"" + this.SenderFB + "\",";
		text = text + "RecieverFB=\"" + this.RecieverFB + "\",";
		text = text + "RecieverAccountId=" + this.RecieverAccountId + ",";
		text += "}";
		return text;
	}
}
