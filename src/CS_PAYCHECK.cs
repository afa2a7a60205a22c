/*
 * Packs six fields into key-length-value records and reads them back: AccountId, Type and
 * ProductId as ints, and VELREZODeviceID, TradeInfo and Signature as strings. Enco writes them in
 * a fixed order after an optional header and skips zero ints and empty strings. Deco accepts
 * records in any order and ignores unknown keys. EncoSize adds 8 for each set int and the
 * character count plus 4 for each set string. RR_PayCheckReciept uses the same keys for these
 * field names, and SC_PAYCHECK reuses the TradeInfo, Type and ProductId keys.
 */
using System;

public class CS_PAYCHECK : MSerialize
{
	public int AccountId;
	public string VELREZODeviceID = string.Empty;
	public int Type;
	public string TradeInfo = string.Empty;
	public string Signature = string.Empty;
	public int ProductId;
	public CS_PAYCHECK(byte[] buff)
	{
		this.Deco(buff);
	}

	public CS_PAYCHECK()
	{
	}

	public override void Deco(byte[] buff)
	{
		int num = 0;
		// num is the read offset. Each pass consumes a 4-byte header and then exactly Vlen bytes,
		// so a header with a wrong length misaligns every record after it.
		while (num < buff.Length)
		{
			keyLen keyLen = MSerialize.ParseKL(buff, num);
			num += 4;
			byte[] array = new byte[(int)keyLen.Vlen];
			Array.Copy(buff, num, array, 0, (int)keyLen.Vlen);
			short key = keyLen.key;
			// The nested tests map each key to one field. A key not listed falls through every
			// branch, and its bytes are only skipped.
			if (key != 7093)
			{
				if (key != 12596)
				{
					if (key != 14947)
					{
						if (key != 21489)
						{
							if (key != 24137)
							{
								if (key == 28143)
								{
									this.ProductId = MSerialize.ParseInt(array);
								}
							}
							else
							{
								this.AccountId = MSerialize.ParseInt(array);
							}
						}
						else
						{
							this.Type = MSerialize.ParseInt(array);
						}
					}
					else
					{
						this.Signature = MSerialize.ParseString(array);
					}
				}
				else
				{
					this.VELREZODeviceID = MSerialize.ParseString(array);
				}
			}
			else
			{
				this.TradeInfo = MSerialize.ParseString(array);
			}
			num += (int)keyLen.Vlen;
		}
	}

	public override byte[] Enco(byte[] header)
	{
		keyLen keyLen = default(keyLen);
		byte[] array = new byte[0];
		if (header != null && header.Length > 0)
		{
			array = MSerialize.AppendByte(array, header);
		}
		// The order of these blocks sets the record order in the output. Deco does not depend on
		// that order.
		if (this.AccountId != 0)
		{
			keyLen.key = 24137;
			keyLen.Vlen = 4;
			array = MSerialize.AppendByte(array, MSerialize.ByteOfKL(keyLen));
			array = MSerialize.AppendByte(array, MSerialize.ByteOfInt(this.AccountId));
		}
		if (this.VELREZODeviceID.Length > 0)
		{
			keyLen.key = 12596;
			byte[] array2 = MSerialize.ByteOfString(this.VELREZODeviceID);
			// Vlen is taken from the encoded bytes rather than the string, so the header matches
			// what is appended.
			keyLen.Vlen = (short)array2.Length;
			array = MSerialize.AppendByte(array, MSerialize.ByteOfKL(keyLen));
			array = MSerialize.AppendByte(array, array2);
		}
		if (this.Type != 0)
		{
			keyLen.key = 21489;
			keyLen.Vlen = 4;
			array = MSerialize.AppendByte(array, MSerialize.ByteOfKL(keyLen));
			array = MSerialize.AppendByte(array, MSerialize.ByteOfInt(this.Type));
		}
		if (this.TradeInfo.Length > 0)
		{
			keyLen.key = 7093;
			byte[] array3 = MSerialize.ByteOfString(this.TradeInfo);
			keyLen.Vlen = (short)array3.Length;
			array = MSerialize.AppendByte(array, MSerialize.ByteOfKL(keyLen));
			array = MSerialize.AppendByte(array, array3);
		}
		if (this.Signature.Length > 0)
		{
			keyLen.key = 14947;
			byte[] array4 = MSerialize.ByteOfString(this.Signature);
			keyLen.Vlen = (short)array4.Length;
			array = MSerialize.AppendByte(array, MSerialize.ByteOfKL(keyLen));
			array = MSerialize.AppendByte(array, array4);
		}
		if (this.ProductId != 0)
		{
			keyLen.key = 28143;
			keyLen.Vlen = 4;
			array = MSerialize.AppendByte(array, MSerialize.ByteOfKL(keyLen));
			array = MSerialize.AppendByte(array, MSerialize.ByteOfInt(this.ProductId));
		}
		return array;
	}

	public override int EncoSize()
	{
		int num = 0;
		if (this.AccountId != 0)
		{
			// Example: AccountId 5 and Signature "xyz", with everything else unset, give 8 + (3 +
			// 4) = 15.
			num += 8;
		}
		if (this.VELREZODeviceID.Length > 0)
		{
			num += this.VELREZODeviceID.Length + 4;
		}
		if (this.Type != 0)
		{
			num += 8;
		}
		if (this.TradeInfo.Length > 0)
		{
			num += this.TradeInfo.Length + 4;
		}
		if (this.Signature.Length > 0)
		{
			num += this.Signature.Length + 4;
		}
		if (this.ProductId != 0)
		{
			num += 8;
		}
		return num;
	}

	public override string ToString()
	{
		string text = "{";
		object obj = text;
		// Builds text such as {AccountId=5,VELREZODeviceID="",...}. Every field is shown,
		// including zeros and empty strings, with a comma after each.
		text = string.Concat(new object[]
		{
			obj,
			"AccountId=",
			this.AccountId,
			","
		});
		string text2 = text;
		text = string.Concat(new string[]
		{
			text2,
			"VELREZODeviceID=\"",
			this.VELREZODeviceID,
			"\","
		});
		text2 = text;
		text = string.Concat(new object[]
		{
			text2,
			"Type=",
			this.Type,
			","
		});
		text2 = text;
		text = string.Concat(new string[]
		{
			text2,
			"TradeInfo=\"",
			this.TradeInfo,
			"\","
		});
		text2 = text;
		text = string.Concat(new string[]
		{
			text2,
			"Signature=\"",
			this.Signature,
			"\","
		});
		text2 = text;
		text = string.Concat(new object[]
		{
			text2,
			"ProductId=",
			this.ProductId,
			","
		});
		text += "}";
		return text;
	}
}
