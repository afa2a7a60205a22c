/*
 * Reads and writes one action entry in a flat binary record format, where each field is stored as
 * a 4-byte key/length header followed by its value. Deco walks the buffer header by header and
 * fills the matching Int32 fields, adding each key-10013 value to the Param list. Enco writes all
 * Param entries, then each non-zero scalar in a fixed order. EncoSize gives the same byte count
 * without the optional header, and CS_TownSave relies on it to fill in the length header for every
 * nested record.
 */
using System;
using System.Collections.Generic;

public class CS_ActionRecord : MSerialize 
{
	/// <summary>
	/// Each step parses a 4-byte key/length header at pos, copies the next Vlen bytes into tmp, and
	/// moves pos past both. Fields whose key never appears keep their current values, and Param is
	/// not cleared first, so decoding into a used instance appends to it.
	/// </summary>
	public override void Deco(byte[] buff) {
		int pos = 0;
		while (pos < buff.Length) {
			// A remainder shorter than a header ends the loop, so trailing bytes are ignored: in a
			// 10-byte buffer holding one 4-byte value, pos reaches 8 and the last 2 bytes are
			// skipped.
			if (buff.Length - pos < 4) { break; }
			keyLen kl = ParseKL(buff, pos);
			pos += 4;
			// A negative length, or one running past the end of the buffer, stops decoding and
			// keeps only the fields read so far.
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - pos) { break; }
			byte[] tmp = new byte[kl.Vlen]; Array.Copy(buff, pos, tmp, 0, kl.Vlen);
			// Keys with no case fall through and are skipped by the pos += kl.Vlen step below. A
			// repeated scalar key overwrites the earlier value.
			switch(kl.key)
			{
				// Key 10013 may appear any number of times, and each occurrence appends one value
				// in stream order.
				case 10013  : Param.Add(ParseInt(tmp)); break;
				case 31015  : ActionType = ParseInt(tmp); break;
				case 27535  : PlayerId = ParseInt(tmp); break;
				case 8147   : Crystal = ParseInt(tmp); break;
				case 17067  : Gold = ParseInt(tmp); break;
				case 28770  : Meat = ParseInt(tmp); break;
				case 31330  : Blood1 = ParseInt(tmp); break;
				case 31331  : Blood2 = ParseInt(tmp); break;
				case 31332  : Blood3 = ParseInt(tmp); break;
				case 31333  : Blood4 = ParseInt(tmp); break;
				case 10633  : HeroPiece = ParseInt(tmp); break;
				case 29183  : Heart = ParseInt(tmp); break;
			}
			pos += kl.Vlen;
		}
	}
	
	
	/// <summary>
	/// The output is header + records, grown by AppendByte one piece at a time.
	/// </summary>
	public override byte[] Enco(byte[] header) {
		keyLen kl;
		byte[] buff = new byte[0];
		// A null or empty header adds nothing, which is how nested callers pass null.
		if (header != null && header.Length > 0) { buff = AppendByte(buff, header); }
		foreach (Int32 v in Param) {
			kl.key = 10013; kl.Vlen = 4; 
			buff = AppendByte(buff, ByteOfKL(kl));
			buff = AppendByte(buff, ByteOfInt(v));
		}
		// Zero scalars are omitted, so after a round trip a zero and an absent field both read
		// back as 0.
		if (ActionType != 0) { 
			kl.key = 31015; kl.Vlen = 4; 
			buff = AppendByte(buff, ByteOfKL(kl));
			buff = AppendByte(buff, ByteOfInt(ActionType)); 
		}
		if (PlayerId != 0) { 
			kl.key = 27535; kl.Vlen = 4; 
			buff = AppendByte(buff, ByteOfKL(kl));
			buff = AppendByte(buff, ByteOfInt(PlayerId)); 
		}
		if (Crystal != 0) { 
			kl.key = 8147; kl.Vlen = 4; 
			buff = AppendByte(buff, ByteOfKL(kl));
			buff = AppendByte(buff, ByteOfInt(Crystal)); 
		}
		if (Gold != 0) { 
			kl.key = 17067; kl.Vlen = 4; 
			buff = AppendByte(buff, ByteOfKL(kl));
			buff = AppendByte(buff, ByteOfInt(Gold)); 
		}
		if (Meat != 0) { 
			kl.key = 28770; kl.Vlen = 4; 
			buff = AppendByte(buff, ByteOfKL(kl));
			buff = AppendByte(buff, ByteOfInt(Meat)); 
		}
		if (Blood1 != 0) { 
			kl.key = 31330; kl.Vlen = 4; 
			buff = AppendByte(buff, ByteOfKL(kl));
			buff = AppendByte(buff, ByteOfInt(Blood1)); 
		}
		if (Blood2 != 0) { 
			kl.key = 31331; kl.Vlen = 4; 
			buff = AppendByte(buff, ByteOfKL(kl));
			buff = AppendByte(buff, ByteOfInt(Blood2)); 
		}
		if (Blood3 != 0) { 
			kl.key = 31332; kl.Vlen = 4; 
			buff = AppendByte(buff, ByteOfKL(kl));
			buff = AppendByte(buff, ByteOfInt(Blood3)); 
		}
		if (Blood4 != 0) { 
			kl.key = 31333; kl.Vlen = 4; 
			buff = AppendByte(buff, ByteOfKL(kl));
			buff = AppendByte(buff, ByteOfInt(Blood4)); 
		}
		if (HeroPiece != 0) { 
			kl.key = 10633; kl.Vlen = 4; 
			buff = AppendByte(buff, ByteOfKL(kl));
			buff = AppendByte(buff, ByteOfInt(HeroPiece)); 
		}
		if (Heart != 0) { 
			kl.key = 29183; kl.Vlen = 4; 
			buff = AppendByte(buff, ByteOfKL(kl));
			buff = AppendByte(buff, ByteOfInt(Heart)); 
		}
		return buff;
	}
	/// <summary>
	/// Must equal Enco's output length minus the header. For example, Param {7, 9} plus Gold = 100
	/// gives 2 × 8 + 8 = 24 bytes.
	/// </summary>
	public override int EncoSize() {
		int size = 0;
		size += 8 * Param.Count;
		if (ActionType != 0) { size += 4 + 4; }
		if (PlayerId != 0) { size += 4 + 4; }
		if (Crystal != 0) { size += 4 + 4; }
		if (Gold != 0) { size += 4 + 4; }
		if (Meat != 0) { size += 4 + 4; }
		if (Blood1 != 0) { size += 4 + 4; }
		if (Blood2 != 0) { size += 4 + 4; }
		if (Blood3 != 0) { size += 4 + 4; }
		if (Blood4 != 0) { size += 4 + 4; }
		if (HeroPiece != 0) { size += 4 + 4; }
		if (Heart != 0) { size += 4 + 4; }
		return size;
	}
	/// <summary>
	/// Lists every field, zeros included, each followed by a comma, so the text shows values that
	/// Enco would omit.
	/// </summary>
	public override string ToString() {
		string repr = "{";
		repr += "Param={";
		foreach (Int32 v in Param) {
			repr += v.ToString() + ",";
		}
		repr += "},";
		repr += "ActionType=" + ActionType.ToString() + ",";
		repr += "PlayerId=" + PlayerId.ToString() + ",";
		repr += "Crystal=" + Crystal.ToString() + ",";
		repr += "Gold=" + Gold.ToString() + ",";
		repr += "Meat=" + Meat.ToString() + ",";
		repr += "Blood1=" + Blood1.ToString() + ",";
		repr += "Blood2=" + Blood2.ToString() + ",";
		repr += "Blood3=" + Blood3.ToString() + ",";
		repr += "Blood4=" + Blood4.ToString() + ",";
		repr += "HeroPiece=" + HeroPiece.ToString() + ",";
		repr += "Heart=" + Heart.ToString() + ",";
		repr += "}";
		return repr;
	}
	/// <summary>
	/// Decodes the given buffer directly into the new instance.
	/// </summary>
	public CS_ActionRecord(byte[] buff) { Deco(buff); } 
	public CS_ActionRecord() { ; }

	public List<Int32> Param = new List<Int32>();
	public Int32 ActionType;
	public Int32 PlayerId;
	public Int32 Crystal;
	public Int32 Gold;
	public Int32 Meat;
	public Int32 Blood1;
	public Int32 Blood2;
	public Int32 Blood3;
	public Int32 Blood4;
	public Int32 HeroPiece;
	public Int32 Heart;
}
