/*
 * Serializes the two strings RecieverFB and SenderFB as key-length-value records, using the same
 * keys as CS_GiveFriendHeart (20092 and 15198), and restores them with Deco. Enco writes
 * RecieverFB first, the reverse of CS_GiveFriendHeart's order. The order only shows when comparing
 * bytes, since Deco matches by key.
 */
using System;

public class CS_ReceiveFriendHeart : MSerialize
{
	public string RecieverFB = string.Empty;
	public string SenderFB = string.Empty;
	public CS_ReceiveFriendHeart(byte[] buff)
	{
		this.Deco(buff);
	}

	public CS_ReceiveFriendHeart()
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
			// 15198 fills SenderFB, 20092 fills RecieverFB, and all other keys are ignored.
			if (key != 15198)
			{
				if (key == 20092)
				{
					this.RecieverFB = MSerialize.ParseString(buf);
				}
			}
			else
			{
				this.SenderFB = MSerialize.ParseString(buf);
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
		if (this.RecieverFB.Length > 0)
		{
			keyLen.key = 20092;
			byte[] valueBytes = MSerialize.ByteOfString(this.RecieverFB);
			keyLen.Vlen = (short)valueBytes.Length;
			newBuf = MSerialize.AppendByte(newBuf, MSerialize.ByteOfKL(keyLen));
			newBuf = MSerialize.AppendByte(newBuf, valueBytes);
		}
		// Skipped when empty, so a decoder leaves SenderFB at string.Empty.
		if (this.SenderFB.Length > 0)
		{
			keyLen.key = 15198;
			byte[] valueBytes = MSerialize.ByteOfString(this.SenderFB);
			keyLen.Vlen = (short)valueBytes.Length;
			newBuf = MSerialize.AppendByte(newBuf, MSerialize.ByteOfKL(keyLen));
			newBuf = MSerialize.AppendByte(newBuf, valueBytes);
		}
		return newBuf;
	}

	public override int EncoSize()
	{
		int len = 0;
		if (this.RecieverFB.Length > 0)
		{
			// Example: RecieverFB "abcd" and SenderFB "e" give (4 + 4) + (1 + 4) = 13.
			len += this.RecieverFB.Length + 4;
		}
		if (this.SenderFB.Length > 0)
		{
			len += this.SenderFB.Length + 4;
		}
		return len;
	}

	public override string ToString()
	{
		string text = "{";
		text = text + "RecieverFB=\"" + this.RecieverFB + "\",";
		text = text + "SenderFB=\"" + this.SenderFB + "\",";
		text += "}";
		return text;
	}
}
