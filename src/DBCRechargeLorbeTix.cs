/*
 * Converts a record of four ints and three strings to and from a flat byte stream of
 * key-length-value entries. Deco walks the buffer and fills fields by key. Enco writes an optional
 * header, then only the non-zero ints and non-empty strings. EncoSize predicts Enco's length
 * without the header. A key absent from the stream leaves its field at 0 or empty.
 */
using System;

public class DBCRechargeLorbeTix : MSerialize  {
    public int	AccountId;
    public int	CreateTime;
    public int	Result;
    public int	Type;
    /// <summary>
    /// Strings start empty rather than null because Enco and EncoSize read their Length.
    /// </summary>
    public string	TradeNo = string.Empty;
    public string	DeviceId = string.Empty;
    public string	ProduceId = string.Empty;

	public DBCRechargeLorbeTix(byte[] buff) {
		Deco(buff);
	}
	public DBCRechargeLorbeTix() {
	}
	public override void Deco(byte[] buff) {
		// Each entry is a 4-byte key-and-length header followed by its body, and buffIndex always
		// points at the next header.
		int buffIndex = 0;
		while (buffIndex + 4 <= buff.Length) {
			keyLen kl = ParseKL (buff, buffIndex);
			buffIndex += 4;
			// A negative length, or one past the end, stops decoding but keeps the fields read so
			// far. For example, in a 10-byte buffer whose first header gives length 8, the body
			// would need bytes 4 to 11, so the loop breaks.
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - buffIndex) {
				break;
			}
			byte[] pbody = new byte[kl.Vlen];
			Array.Copy (buff, buffIndex, pbody, 0, kl.Vlen);
			// A key with no case is skipped by the advance below. A repeated key overwrites the
			// earlier value.
			switch (kl.key) {
		case 24137:
			AccountId = ParseInt(pbody);
			break;
		case 3900:
			CreateTime = ParseInt(pbody);
			break;
		case 4612:
			TradeNo = ParseString(pbody);
			break;
		case 25830:
			DeviceId = ParseString(pbody);
			break;
		case 600:
			Result = ParseInt(pbody);
			break;
		case 21489:
			Type = ParseInt(pbody);
			break;
		case 26538:
			ProduceId = ParseString(pbody);
			break;
			}
			buffIndex += kl.Vlen;
		}
	}
	/// <summary>
	/// Entries are written in this fixed order, each as a header and then a body: 4 bytes for an
	/// int, or ByteOfString's bytes for a string, whose count becomes the length.
	/// </summary>
	public override byte[] Enco(byte[] header) {
		keyLen kl;
		byte[] buff = new byte[0];
		if (header != null && header.Length > 0) {
			buff = AppendByte(buff, header);
		}
		if (AccountId != 0) {
		kl.key = 24137;
		kl.Vlen = 4;
		buff = AppendByte (buff, ByteOfKL (kl));
		buff = AppendByte (buff, ByteOfInt (AccountId));
		}
		if (CreateTime != 0) {
		kl.key = 3900;
		kl.Vlen = 4;
		buff = AppendByte (buff, ByteOfKL (kl));
		buff = AppendByte (buff, ByteOfInt (CreateTime));
		}
		if (TradeNo.Length > 0) {
		kl.key = 4612;
		byte[] bs4612 = ByteOfString (TradeNo);
		kl.Vlen = (short)bs4612.Length;
		buff = AppendByte (buff, ByteOfKL (kl));
		buff = AppendByte (buff, bs4612);
		}
		if (DeviceId.Length > 0) {
		kl.key = 25830;
		byte[] bs25830 = ByteOfString (DeviceId);
		kl.Vlen = (short)bs25830.Length;
		buff = AppendByte (buff, ByteOfKL (kl));
		buff = AppendByte (buff, bs25830);
		}
		if (Result != 0) {
		kl.key = 600;
		kl.Vlen = 4;
		buff = AppendByte (buff, ByteOfKL (kl));
		buff = AppendByte (buff, ByteOfInt (Result));
		}
		if (Type != 0) {
		kl.key = 21489;
		kl.Vlen = 4;
		buff = AppendByte (buff, ByteOfKL (kl));
		buff = AppendByte (buff, ByteOfInt (Type));
		}
		if (ProduceId.Length > 0) {
		kl.key = 26538;
		byte[] bs26538 = ByteOfString (ProduceId);
		kl.Vlen = (short)bs26538.Length;
		buff = AppendByte (buff, ByteOfKL (kl));
		buff = AppendByte (buff, bs26538);
		}
		return buff;
	}
	/// <summary>
	/// Adds 8 for each non-zero int and, for each non-empty string, its character count plus 4. The
	/// Enco header is not counted.
	/// </summary>
	public override int EncoSize() {
		int size = 0;
		if (AccountId != 0) {
			size += 8;
		}
		if (CreateTime != 0) {
			size += 8;
		}
		if (TradeNo.Length > 0) {
			size += TradeNo.Length + 4;
		}
		if (DeviceId.Length > 0) {
			size += DeviceId.Length + 4;
		}
		if (Result != 0) {
			size += 8;
		}
		if (Type != 0) {
			size += 8;
		}
		if (ProduceId.Length > 0) {
			size += ProduceId.Length + 4;
		}
		return size;
	}

	public override string ToString() {
		string result = "{";
		result += "AccountId=" + AccountId.ToString () + ",";
		result += "CreateTime=" + CreateTime.ToString () + ",";
		result += "TradeNo=\"" + TradeNo + "\",";
		result += "DeviceId=\"" + DeviceId + "\",";
		result += "Result=" + Result.ToString () + ",";
		result += "Type=" + Type.ToString () + ",";
		result += "ProduceId=\"" + ProduceId + "\",";
		result += "}";
		return result;
	}
}
