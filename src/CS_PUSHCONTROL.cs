using System;

/// <summary>
/// Client setting for push notifications, carried as one int.
/// </summary>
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

	/// <summary>
	/// Only key 14567 is read. Unknown entries are skipped by their length.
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
			if (key == 14567)
			{
				this.isopen = MSerialize.ParseInt(array);
			}
			num += keyLen.Vlen;
		}
	}

	/// <summary>
	/// An isopen of 0 is never written. The receiver therefore sees an empty body and falls back to
	/// its own default of 0.
	/// </summary>
	public override byte[] Enco(byte[] header)
	{
		keyLen keyLen = default(keyLen);
		byte[] array = new byte[0];
		if (header != null && header.Length > 0)
		{
			array = MSerialize.AppendByte(array, header);
		}
		if (this.isopen != 0)
		{
			keyLen.key = 14567;
			keyLen.Vlen = 4;
			array = MSerialize.AppendByte(array, MSerialize.ByteOfKL(keyLen));
			array = MSerialize.AppendByte(array, MSerialize.ByteOfInt(this.isopen));
		}
		return array;
	}

	/// <summary>
	/// This is 8 bytes when isopen is set and 0 otherwise, excluding the header.
	/// </summary>
	public override int EncoSize()
	{
		int num = 0;
		if (this.isopen != 0)
		{
			num += 8;
		}
		return num;
	}

	public override string ToString()
	{
		string text = "{";
		text = text + "isopen=" + this.isopen + ",";
		text += "}";
		return text;
	}
}
