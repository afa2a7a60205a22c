/*
 * Packs Result, Type, ProductId and CrystalNumber as 4-byte ints and TradeInfo as a string into
 * key-length-value records, and decodes them back. Type, TradeInfo and ProductId share keys with
 * CS_PAYCHECK, and Result shares key 600 with RR_PayCheckReciept. CrystalNumber uses its own key,
 * 29564, not the 8147 that RR_PayCheckReciept uses for Crystal. Enco writes the set fields in the
 * order Result, Type, ProductId, CrystalNumber, TradeInfo.
 */
using System;

public class SC_PAYCHECK : MSerialize
{
	public int Result;
	public int Type;
	public string TradeInfo = string.Empty;
	public int ProductId;
	public int CrystalNumber;
	public SC_PAYCHECK(byte[] buff)
	{
		this.Deco(buff);
	}

	public SC_PAYCHECK()
	{
	}

	public override void Deco(byte[] buff)
	{
		int num = 0;
		while (num < buff.Length)
		{
			keyLen keyLen = MSerialize.ParseKL(buff, num);
			num += 4;
			byte[] array = new byte[(int)keyLen.Vlen];
			Array.Copy(buff, num, array, 0, (int)keyLen.Vlen);
			// The switch matches 600 and 7093, and the if chain matches the remaining keys.
			// Anything else is skipped.
			switch (keyLen.key)
			{
			case 600:
				this.Result = MSerialize.ParseInt(array);
				break;
			case 7093:
				this.TradeInfo = MSerialize.ParseString(array);
				break;
			default:
				if (keyLen.key != 28143)
				{
					if (keyLen.key != 29564)
					{
						if (keyLen.key == 21489)
						{
							this.Type = MSerialize.ParseInt(array);
						}
					}
					else
					{
						this.CrystalNumber = MSerialize.ParseInt(array);
					}
				}
				else
				{
					this.ProductId = MSerialize.ParseInt(array);
				}
				break;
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
		// Zero ints are left out, so a decoded 0 means either an explicit zero or no record at
		// all.
		if (this.Result != 0)
		{
			keyLen.key = 600;
			keyLen.Vlen = 4;
			array = MSerialize.AppendByte(array, MSerialize.ByteOfKL(keyLen));
			array = MSerialize.AppendByte(array, MSerialize.ByteOfInt(this.Result));
		}
		if (this.Type != 0)
		{
			keyLen.key = 21489;
			keyLen.Vlen = 4;
			array = MSerialize.AppendByte(array, MSerialize.ByteOfKL(keyLen));
			array = MSerialize.AppendByte(array, MSerialize.ByteOfInt(this.Type));
		}
		if (this.ProductId != 0)
		{
			keyLen.key = 28143;
			keyLen.Vlen = 4;
			array = MSerialize.AppendByte(array, MSerialize.ByteOfKL(keyLen));
			array = MSerialize.AppendByte(array, MSerialize.ByteOfInt(this.ProductId));
		}
		if (this.CrystalNumber != 0)
		{
			keyLen.key = 29564;
			keyLen.Vlen = 4;
			array = MSerialize.AppendByte(array, MSerialize.ByteOfKL(keyLen));
			array = MSerialize.AppendByte(array, MSerialize.ByteOfInt(this.CrystalNumber));
		}
		if (this.TradeInfo.Length > 0)
		{
			keyLen.key = 7093;
			byte[] array2 = MSerialize.ByteOfString(this.TradeInfo);
			keyLen.Vlen = (short)array2.Length;
			array = MSerialize.AppendByte(array, MSerialize.ByteOfKL(keyLen));
			array = MSerialize.AppendByte(array, array2);
		}
		return array;
	}

	public override int EncoSize()
	{
		int num = 0;
		if (this.Result != 0)
		{
			num += 8;
		}
		if (this.Type != 0)
		{
			num += 8;
		}
		if (this.ProductId != 0)
		{
			num += 8;
		}
		if (this.CrystalNumber != 0)
		{
			num += 8;
		}
		// Example: Result 1, CrystalNumber 50 and TradeInfo "t1" give 8 + 8 + (2 + 4) = 22.
		if (this.TradeInfo.Length > 0)
		{
			num += this.TradeInfo.Length + 4;
		}
		return num;
	}

	public override string ToString()
	{
		string text = "{";
		object obj = text;
		text = string.Concat(new object[]
		{
			obj,
			"Result=",
			this.Result,
			","
		});
		string text2 = text;
		text = string.Concat(new object[]
		{
			text2,
			"Type=",
			this.Type,
			","
		});
		text2 = text;
		text = string.Concat(new object[]
		{
			text2,
			"ProductId=",
			this.ProductId,
			","
		});
		text2 = text;
		text = string.Concat(new object[]
		{
			text2,
			"CrystalNumber=",
			this.CrystalNumber,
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
		text += "}";
		return text;
	}
}
