using System;

/// <summary>
/// Client message claiming a heart. It uses the same sender and receiver keys as
/// CS_GiveFriendHeart.
/// </summary>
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

	/// <summary>
	/// Only the sender and receiver keys are read. The account ID key and any other key are skipped
	/// by length.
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
			if (key != 15198)
			{
				if (key == 20092)
				{
					this.RecieverFB = MSerialize.ParseString(array);
				}
			}
			else
			{
				this.SenderFB = MSerialize.ParseString(array);
			}
			num += keyLen.Vlen;
		}
	}

	/// <summary>
	/// The receiver is written before the sender, which is the reverse of CS_GiveFriendHeart. This
	/// is harmless because Deco matches by key.
	/// </summary>
	public override byte[] Enco(byte[] header)
	{
		keyLen keyLen = default(keyLen);
		byte[] array = new byte[0];
		if (header != null && header.Length > 0)
		{
			array = MSerialize.AppendByte(array, header);
		}
		if (this.RecieverFB.Length > 0)
		{
			keyLen.key = 20092;
			byte[] array2 = MSerialize.ByteOfString(this.RecieverFB);
			keyLen.Vlen = (short)array2.Length;
			array = MSerialize.AppendByte(array, MSerialize.ByteOfKL(keyLen));
			array = MSerialize.AppendByte(array, array2);
		}
		if (this.SenderFB.Length > 0)
		{
			keyLen.key = 15198;
			byte[] array3 = MSerialize.ByteOfString(this.SenderFB);
			keyLen.Vlen = (short)array3.Length;
			array = MSerialize.AppendByte(array, MSerialize.ByteOfKL(keyLen));
			array = MSerialize.AppendByte(array, array3);
		}
		return array;
	}

	/// <summary>
	/// Each present ID adds its Length plus 4. The header is not counted.
	/// </summary>
	public override int EncoSize()
	{
		int num = 0;
		if (this.RecieverFB.Length > 0)
		{
			num += this.RecieverFB.Length + 4;
		}
		if (this.SenderFB.Length > 0)
		{
			num += this.SenderFB.Length + 4;
		}
		return num;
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
