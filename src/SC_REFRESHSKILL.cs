using System;

/// <summary>
/// Server message naming a single skill template to refresh.
/// </summary>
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

	/// <summary>
	/// Only key 27652 is read. Other entries are skipped whole, so extra fields do not break the
	/// decode.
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
			if (key == 27652)
			{
				this.templateId = MSerialize.ParseInt(array);
			}
			num += (int)keyLen.Vlen;
		}
	}

	/// <summary>
	/// A templateId of 0 is not written, so encoding with 0 produces only the header.
	/// </summary>
	public override byte[] Enco(byte[] header)
	{
		keyLen keyLen = default(keyLen);
		byte[] array = new byte[0];
		if (header != null && header.Length > 0)
		{
			array = MSerialize.AppendByte(array, header);
		}
		if (this.templateId != 0)
		{
			keyLen.key = 27652;
			keyLen.Vlen = 4;
			array = MSerialize.AppendByte(array, MSerialize.ByteOfKL(keyLen));
			array = MSerialize.AppendByte(array, MSerialize.ByteOfInt(this.templateId));
		}
		return array;
	}

	/// <summary>
	/// This is 8 bytes when templateId is set and 0 otherwise. The header is not counted.
	/// </summary>
	public override int EncoSize()
	{
		int num = 0;
		if (this.templateId != 0)
		{
			num += 8;
		}
		return num;
	}

	public override string ToString()
	{
		string text = "{";
		text = text + "templateId=" + this.templateId + ",";
		text += "}";
		return text;
	}
}
