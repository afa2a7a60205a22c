using System;

/// <summary>
/// Request with a single int under key 12238.
/// </summary>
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

	/// <summary>
	/// Only key 12238 is read, and every other entry is skipped by its length.
	/// </summary>
	public override void Deco(byte[] buff)
	{
		int num = 0;
		while (num < buff.Length)
		{
			keyLen keyLen = MSerialize.ParseKL(buff, num);
			num += 4;
			byte[] array = new byte[keyLen.Vlen];
			Array.Copy(buff, num, array, 0, keyLen.Vlen);
			short key = keyLen.key;
			if (key == 12238)
			{
				this.Nothing = MSerialize.ParseInt(array);
			}
			num += keyLen.Vlen;
		}
	}

	/// <summary>
	/// When Nothing is 0 no field is written, so the message is only the header bytes.
	/// </summary>
	public override byte[] Enco(byte[] header)
	{
		keyLen keyLen = default(keyLen);
		byte[] array = new byte[0];
		if (header != null && header.Length > 0)
		{
			array = MSerialize.AppendByte(array, header);
		}
		if (this.Nothing != 0)
		{
			keyLen.key = 12238;
			keyLen.Vlen = 4;
			array = MSerialize.AppendByte(array, MSerialize.ByteOfKL(keyLen));
			array = MSerialize.AppendByte(array, MSerialize.ByteOfInt(this.Nothing));
		}
		return array;
	}

	/// <summary>
	/// This is 8 bytes when Nothing is non-zero and 0 otherwise, excluding the header.
	/// </summary>
	public override int EncoSize()
	{
		int num = 0;
		if (this.Nothing != 0)
		{
			num += 8;
		}
		return num;
	}

	public override string ToString()
	{
		string text = "{";
		text = text + "Nothing=" + this.Nothing + ",";
		text += "}";
		return text;
	}
}
