/*
 * Holds one string, SenderFB, and converts it to and from key-length-value bytes. It is stored
 * under key 15198, the key CS_GiveFriendHeart and CS_ReceiveFriendHeart use for their own
 * SenderFB.
 */
using System;

public class SC_GetNotReceiveFriendsInfo : MSerialize
{
	public string SenderFB = string.Empty;
	public SC_GetNotReceiveFriendsInfo(byte[] buff)
	{
		this.Deco(buff);
	}

	public SC_GetNotReceiveFriendsInfo()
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
			// Every other key is stepped over, so a buffer with those classes' extra records still
			// decodes here.
			if (key == 15198)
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
		// An empty SenderFB writes nothing, so Enco(null) returns an empty array.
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
		if (this.SenderFB.Length > 0)
		{
			len += this.SenderFB.Length + 4;
		}
		return len;
	}

	public override string ToString()
	{
		string text = "{";
		text = text + "SenderFB=\"" + this.SenderFB + "\",";
		text += "}";
		return text;
	}
}
