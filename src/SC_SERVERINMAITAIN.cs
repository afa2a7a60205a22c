using System;

/// <summary>
/// Server notice carrying a maintenance code and a text message.
/// </summary>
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

	/// <summary>
	/// Reads key/length/value entries. Only keys 6759 and 26093 are used, and anything else is
	/// skipped by its length.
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
			if (key != 6759)
			{
				if (key == 26093)
				{
					this.MaitainCode = MSerialize.ParseInt(array);
				}
			}
			else
			{
				this.info = MSerialize.ParseString(array);
			}
			num += (int)keyLen.Vlen;
		}
	}

	/// <summary>
	/// A MaitainCode of 0 and an empty info are both left out, so a message with neither is just
	/// the header.
	/// </summary>
	public override byte[] Enco(byte[] header)
	{
		keyLen keyLen = default(keyLen);
		byte[] array = new byte[0];
		if (header != null && header.Length > 0)
		{
			array = MSerialize.AppendByte(array, header);
		}
		if (this.MaitainCode != 0)
		{
			keyLen.key = 26093;
			keyLen.Vlen = 4;
			array = MSerialize.AppendByte(array, MSerialize.ByteOfKL(keyLen));
			array = MSerialize.AppendByte(array, MSerialize.ByteOfInt(this.MaitainCode));
		}
		if (this.info.Length > 0)
		{
			keyLen.key = 6759;
			byte[] array2 = MSerialize.ByteOfString(this.info);
			keyLen.Vlen = (short)array2.Length;
			array = MSerialize.AppendByte(array, MSerialize.ByteOfKL(keyLen));
			array = MSerialize.AppendByte(array, array2);
		}
		return array;
	}

	/// <summary>
	/// The code costs 8 bytes, and info costs its Length plus 4. The header is not counted.
	/// </summary>
	public override int EncoSize()
	{
		int num = 0;
		if (this.MaitainCode != 0)
		{
			num += 8;
		}
		if (this.info.Length > 0)
		{
			num += this.info.Length + 4;
		}
		return num;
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
