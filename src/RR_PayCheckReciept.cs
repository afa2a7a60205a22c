/*
 * Extends the six fields of CS_PAYCHECK with two more ints, Crystal and Result. The shared fields
 * use identical keys, so either class's Deco reads those fields from the other's output. Deco's
 * nested switches send each record's key to a field. Enco writes the non-zero and non-empty fields
 * in declaration order after an optional header, and EncoSize follows the same skipping rules.
 * ToString prints every field whatever its value.
 */
using System;

public class RR_PayCheckReciept : MSerialize
{
	public int AccountId;
	public string VELREZODeviceID = string.Empty;
	public int Type;
	public string TradeInfo = string.Empty;
	public string Signature = string.Empty;
	public int ProductId;
	public int Crystal;
	public int Result;
	public RR_PayCheckReciept(byte[] buff)
	{
		this.Deco(buff);
	}

	public RR_PayCheckReciept()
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
			short key = keyLen.key;
			// Three cascaded switches split the keys: 600, 7093 and 8147 first, then 12596 and
			// 14947, then 21489, 24137 and 28143. A key in none of them is skipped.
			switch (key)
			{
			case 600:
				this.Result = MSerialize.ParseInt(array);
				break;
			case 7093:
				this.TradeInfo = MSerialize.ParseString(array);
				break;
			case 8147:
				this.Crystal = MSerialize.ParseInt(array);
				break;
			default:
				switch (key)
				{
				case 12596:
					this.VELREZODeviceID = MSerialize.ParseString(array);
					break;
				case 14947:
					this.Signature = MSerialize.ParseString(array);
					break;
				default:
					switch (key)
					{
					case 21489:
						this.Type = MSerialize.ParseInt(array);
						break;
					case 24137:
						this.AccountId = MSerialize.ParseInt(array);
						break;
					case 28143:
						this.ProductId = MSerialize.ParseInt(array);
						break;
					}
					break;
				}
				break;
			}
			// The advance runs for every record, matched or not. Even with Vlen 0 the offset still
			// moves past the 4-byte header, so the loop keeps moving.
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
		// Crystal and Result come last in the output. Since they are written only when non-zero, a
		// decoded 0 cannot be told apart from a missing record.
		if (this.Crystal != 0)
		{
			keyLen.key = 8147;
			keyLen.Vlen = 4;
			array = MSerialize.AppendByte(array, MSerialize.ByteOfKL(keyLen));
			array = MSerialize.AppendByte(array, MSerialize.ByteOfInt(this.Crystal));
		}
		if (this.Result != 0)
		{
			keyLen.key = 600;
			keyLen.Vlen = 4;
			array = MSerialize.AppendByte(array, MSerialize.ByteOfKL(keyLen));
			array = MSerialize.AppendByte(array, MSerialize.ByteOfInt(this.Result));
		}
		return array;
	}

	public override int EncoSize()
	{
		int num = 0;
		if (this.AccountId != 0)
		{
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
		if (this.Crystal != 0)
		{
			num += 8;
		}
		if (this.Result != 0)
		{
			// Example: Result 1 and Crystal 100 alone give 8 + 8 = 16, not counting any header
			// given to Enco.
			num += 8;
		}
		return num;
	}

	public override string ToString()
	{
		string text = "{";
		object obj = text;
		// Fields appear in declaration order, strings quoted and ints bare, e.g.
		// {AccountId=0,VELREZODeviceID="",...,Result=1,}.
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
		text2 = text;
		text = string.Concat(new object[]
		{
			text2,
			"Crystal=",
			this.Crystal,
			","
		});
		text2 = text;
		text = string.Concat(new object[]
		{
			text2,
			"Result=",
			this.Result,
			","
		});
		text += "}";
		return text;
	}
}
