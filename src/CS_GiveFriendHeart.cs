using System;

/// <summary>
/// Client request to send a heart from one social ID to another, with the receiver's account ID.
/// </summary>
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

	/// <summary>
	/// Entries are matched by key. Keys 15198 and 20092 are shared with the other heart messages
	/// for the sender and receiver IDs.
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
			switch (keyLen.key)
			{
			case 14162:
				this.RecieverAccountId = MSerialize.ParseInt(array);
				break;
			default:
				if (keyLen.key != 15198)
				{
					if (keyLen.key == 20092)
					{
						this.RecieverFB = MSerialize.ParseString(array);
					}
				}
				else
				{
					this.SenderFB = MSerialize.ParseString(array);
				}
				break;
			}
			// Advancing by Vlen skips each value, including the ones for unknown keys.
			num += keyLen.Vlen;
		}
	}

	/// <summary>
	/// Empty IDs and a RecieverAccountId of 0 are left out, and they decode back to empty and 0.
	/// </summary>
	public override byte[] Enco(byte[] header)
	{
		keyLen keyLen = default(keyLen);
		byte[] array = new byte[0];
		if (header != null && header.Length > 0)
		{
			array = MSerialize.AppendByte(array, header);
		}
		if (this.SenderFB.Length > 0)
		{
			keyLen.key = 15198;
			byte[] array2 = MSerialize.ByteOfString(this.SenderFB);
			keyLen.Vlen = (short)array2.Length;
			array = MSerialize.AppendByte(array, MSerialize.ByteOfKL(keyLen));
			array = MSerialize.AppendByte(array, array2);
		}
		if (this.RecieverFB.Length > 0)
		{
			keyLen.key = 20092;
			byte[] array3 = MSerialize.ByteOfString(this.RecieverFB);
			keyLen.Vlen = (short)array3.Length;
			array = MSerialize.AppendByte(array, MSerialize.ByteOfKL(keyLen));
			array = MSerialize.AppendByte(array, array3);
		}
		if (this.RecieverAccountId != 0)
		{
			keyLen.key = 14162;
			keyLen.Vlen = 4;
			array = MSerialize.AppendByte(array, MSerialize.ByteOfKL(keyLen));
			array = MSerialize.AppendByte(array, MSerialize.ByteOfInt(this.RecieverAccountId));
		}
		return array;
	}

	/// <summary>
	/// For example, SenderFB "a", RecieverFB "bc" and an account ID give 5 + 6 + 8 = 19, excluding
	/// the header.
	/// </summary>
	public override int EncoSize()
	{
		int num = 0;
		if (this.SenderFB.Length > 0)
		{
			num += this.SenderFB.Length + 4;
		}
		if (this.RecieverFB.Length > 0)
		{
			num += this.RecieverFB.Length + 4;
		}
		if (this.RecieverAccountId != 0)
		{
			num += 8;
		}
		return num;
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
