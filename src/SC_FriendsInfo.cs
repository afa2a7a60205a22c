using System;

/// <summary>
/// Server reply holding a single result string.
/// </summary>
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

	/// <summary>
	/// Only key 23454 is read. Other entries are skipped by length, and empty input leaves result
	/// empty.
	/// </summary>
	public override void Deco(byte[] buff)
	{
		int num = 0;
		while (num < buff.Length)
		{
			keyLen keyLen = MSerialize.ParseKL(buff, num);
			num += 4;
			byte[] array = new byte[(int)keyLen.Vlen];
			Array.Copy(buff, num, array, 0, (int)keyLen.Vlen);
			short key = keyLen.key;
			if (key == 23454)
			{
				this.result = MSerialize.ParseString(array);
			}
			num += (int)keyLen.Vlen;
		}
	}

	/// <summary>
	/// An empty result is not written, so the reply is then just the header.
	/// </summary>
	public override byte[] Enco(byte[] header)
	{
		keyLen keyLen = default(keyLen);
		byte[] array = new byte[0];
		if (header != null && header.Length > 0)
		{
			array = MSerialize.AppendByte(array, header);
		}
		if (this.result.Length > 0)
		{
			keyLen.key = 23454;
			byte[] array2 = MSerialize.ByteOfString(this.result);
			keyLen.Vlen = (short)array2.Length;
			array = MSerialize.AppendByte(array, MSerialize.ByteOfKL(keyLen));
			array = MSerialize.AppendByte(array, array2);
		}
		return array;
	}

	/// <summary>
	/// The size is result's Length plus 4 when present, otherwise 0. The header is not counted.
	/// </summary>
	public override int EncoSize()
	{
		int num = 0;
		if (this.result.Length > 0)
		{
			num += this.result.Length + 4;
		}
		return num;
	}

	public override string ToString()
	{
		string text = "{";
		text = text + "result=\"" + this.result + "\",";
		text += "}";
		return text;
	}
}
