/*
 * Reads and writes a town save message in the same key/length record format, nesting other records
 * inside it. An SCTOWN record and a list of CS_ActionRecord entries are each written as one record
 * whose length comes from their EncoSize. Deco hands each nested slice back to that type's Deco or
 * constructor. Facility ids are repeated Int32 records, and the two Int16 flags are written only
 * when non-zero.
 */
using System;
using System.Collections.Generic;

public class CS_TownSave : MSerialize 
{
	public override void Deco(byte[] buff) {
		int pos = 0;
		while (pos < buff.Length) {
			if (buff.Length - pos < 4) { break; }
			keyLen kl = ParseKL(buff, pos);
			pos += 4;
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - pos) { break; }
			byte[] tmp = new byte[kl.Vlen]; Array.Copy(buff, pos, tmp, 0, kl.Vlen);
			switch(kl.key)
			{
				// Decodes into the existing TownChange instance, so fields from an earlier decode
				// persist unless overwritten.
				case 5660   : TownChange.Deco(tmp); break;
				case 24268  : DeleteFacilities.Add(ParseInt(tmp)); break;
				case 5038   : MonsterChanged = ParseShort(tmp); break;
				case 31058  : HeroChanged = ParseShort(tmp); break;
				// Each key-14622 record becomes a new CS_ActionRecord, appended in stream order.
				case 14622  : RecordResLog.Add(new CS_ActionRecord(tmp)); break;
			}
			pos += kl.Vlen;
		}
	}
	
	
	public override byte[] Enco(byte[] header) {
		keyLen kl;
		byte[] buff = new byte[0];
		if (header != null && header.Length > 0) { buff = AppendByte(buff, header); }
		// TownChange is written on every call, even when it encodes to zero bytes, which leaves a
		// bare 4-byte header.
		kl.key = 5660; 
		// The nested size is narrowed to short, so it must fit that range; otherwise Deco sees a
		// negative length and stops.
		kl.Vlen = (short)(TownChange.EncoSize());
		buff = AppendByte(buff, ByteOfKL(kl)); 
		buff = AppendByte(buff, TownChange.Enco(null)); 
		foreach (Int32 v in DeleteFacilities) {
			kl.key = 24268; kl.Vlen = 4; 
			buff = AppendByte(buff, ByteOfKL(kl));
			buff = AppendByte(buff, ByteOfInt(v));
		}
		if (MonsterChanged != 0) { 
			kl.key = 5038; kl.Vlen = 2; 
			buff = AppendByte(buff, ByteOfKL(kl));
			buff = AppendByte(buff, ByteOfShort(MonsterChanged)); 
		}
		if (HeroChanged != 0) { 
			kl.key = 31058; kl.Vlen = 2; 
			buff = AppendByte(buff, ByteOfKL(kl));
			buff = AppendByte(buff, ByteOfShort(HeroChanged)); 
		}
		foreach (CS_ActionRecord v in RecordResLog) {
			kl.key = 14622; 
			kl.Vlen = (short)(v.EncoSize());
			buff = AppendByte(buff, ByteOfKL(kl)); 
			buff = AppendByte(buff, v.Enco(null)); 
		}
		return buff;
	}
	public override int EncoSize() {
		int size = 0;
		// Always adds the 4-byte header for TownChange, matching Enco's unconditional write; an
		// empty save is therefore TownChange.EncoSize() + 4 bytes.
		size += TownChange.EncoSize() + 4;
		size += 8 * DeleteFacilities.Count;
		// The Int16 flags take a 2-byte value plus the 4-byte header.
		if (MonsterChanged != 0) { size += 2 + 4; }
		if (HeroChanged != 0) { size += 2 + 4; }
		// Each log entry counts its own encoded size plus one header, the same value Enco writes
		// into Vlen.
		foreach (CS_ActionRecord v in RecordResLog) {
			size += v.EncoSize() + 4; 
		}
		return size;
	}
	/// <summary>
	/// Nested records are printed inside braces, using their own ToString.
	/// </summary>
	public override string ToString() {
		string repr = "{";
		repr += "TownChange={" + TownChange.ToString() + "},";
		repr += "DeleteFacilities={";
		foreach (Int32 v in DeleteFacilities) {
			repr += v.ToString() + ",";
		}
		repr += "},";
		repr += "MonsterChanged=" + MonsterChanged.ToString() + ",";
		repr += "HeroChanged=" + HeroChanged.ToString() + ",";
		repr += "RecordResLog={";
		foreach (CS_ActionRecord v in RecordResLog) {
			repr += v.ToString() + ",";
		}
		repr += "},";
		repr += "}";
		return repr;
	}
	public CS_TownSave(byte[] buff) { Deco(buff); } 
	public CS_TownSave() { ; }

	public SCTOWN TownChange = new SCTOWN();
	public List<Int32> DeleteFacilities = new List<Int32>();
	public Int16 MonsterChanged;
	public Int16 HeroChanged;
	public List<CS_ActionRecord> RecordResLog = new List<CS_ActionRecord>();
}
