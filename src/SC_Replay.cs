/*
 * Holds the fields of a battle replay message (identifiers, attacker and defender names and medal
 * counts, resource figures, packet counters and several string fields) and converts them to and
 * from keyed records. Deco sends each record by key into its matching field, so record order is
 * free. Enco writes the fields in a fixed order starting with Ref, leaving out zero integers and
 * empty strings. EncoSize follows Enco field by field to give the encoded length without the
 * prefix.
 */
using System;

public class SC_Replay : MSerialize
{
	public string RId = string.Empty;
	public int BattleTime;
	public int AId;
	public string AttackName = string.Empty;
	public int AttackMedal;
	public int DId;
	public string DefenceName = string.Empty;
	public int DefenceMedal;
	public int CGGold;
	public int CGMeat;
	public int GGold;
	public int GMeat;
	public int GBlood1;
	public int GBlood2;
	public int GBlood3;
	public int GBlood4;
	public int AGMedal;
	public int DGMedal;
	public int IAW;
	public int DefencePro;
	public int AttackStar;
	public string AUs = string.Empty;
	/// <summary>
	/// PacketCount and PacketNum are stored and encoded like any other integer, and nothing in this
	/// class splits or joins messages based on them.
	/// </summary>
	public int PacketCount;
	public int PacketNum;
	public int Ref;
	/// <summary>
	/// RInfo and SkillInfoes are carried as plain strings, and neither Deco nor Enco looks inside
	/// them.
	/// </summary>
	public string RInfo = string.Empty;
	public string SkillInfoes = string.Empty;

public SC_Replay(byte[] buff){
		Deco(buff);
}
public SC_Replay(){}

	/// <summary>
	/// Fields missing from the buffer keep whatever value they already held, so calling Deco on a
	/// reused instance leaves stale fields in place. The byte[] constructor avoids this by starting
	/// from default values.
	/// </summary>
	public override void Deco(byte[] buff)
	{
		int ofs = 0;
		while (ofs < buff.Length)
		{
			if (buff.Length - ofs < 4) { break; }
			keyLen kl = ParseKL(buff, ofs);
			ofs += 4;
			// The length is checked against the bytes left after the header. For a 10-byte buffer
			// with a header at 0, ofs becomes 4 and 6 bytes remain, so Vlen 6 is read and Vlen 7
			// stops the loop.
			if ((kl.Vlen < 0) || (kl.Vlen > buff.Length - ofs)) { break; }
			byte[] raw = new byte[kl.Vlen];
			Array.Copy(buff, ofs, raw, 0, kl.Vlen);
			// Keys must match exactly. A record whose key has no case is skipped, and a repeated
			// key overwrites the value from the earlier record.
			switch(kl.key)
			{
				case 8236:
					Ref = ParseInt(raw);
					break;

				case 21480:
					RId = ParseString(raw);
					break;

				case 17488:
					BattleTime = ParseInt(raw);
					break;

				case 7741:
					AId = ParseInt(raw);
					break;

				case 18556:
					AttackName = ParseString(raw);
					break;

				case 21324:
					AttackMedal = ParseInt(raw);
					break;

				case 26456:
					DId = ParseInt(raw);
					break;

				case 27282:
					DefenceName = ParseString(raw);
					break;

				case 19690:
					DefenceMedal = ParseInt(raw);
					break;

				case 20531:
					CGGold = ParseInt(raw);
					break;

				case 32234:
					CGMeat = ParseInt(raw);
					break;

				case 19168:
					GGold = ParseInt(raw);
					break;

				case 30871:
					GMeat = ParseInt(raw);
					break;

				// GBlood1 to GBlood4 use the consecutive keys 9023 to 9026, and any change to one
				// of them needs the matching change in Enco.
				case 9023:
					GBlood1 = ParseInt(raw);
					break;

				case 9024:
					GBlood2 = ParseInt(raw);
					break;

				case 9025:
					GBlood3 = ParseInt(raw);
					break;

				case 9026:
					GBlood4 = ParseInt(raw);
					break;

				case 30426:
					AGMedal = ParseInt(raw);
					break;

				case 19045:
					DGMedal = ParseInt(raw);
					break;

				case 12896:
					IAW = ParseInt(raw);
					break;

				case 17296:
					DefencePro = ParseInt(raw);
					break;

				case 26961:
					AttackStar = ParseInt(raw);
					break;

				case 26242:
					AUs = ParseString(raw);
					break;

				case 16512:
					PacketCount = ParseInt(raw);
					break;

				case 21663:
					PacketNum = ParseInt(raw);
					break;

				case 32291:
					RInfo = ParseString(raw);
					break;

				case 32112:
					SkillInfoes = ParseString(raw);
					break;
			}
			ofs += kl.Vlen;
		}
	}

	public override byte[] Enco(byte[] header)
	{
		// The single kl struct is reused for every record, and both key and Vlen are assigned
		// before each ByteOfKL call, so no value carries over.
		keyLen kl;
		byte[] rtn = new byte[0];
		if ((header != null) && (header.Length > 0)) { rtn = AppendByte(rtn, header); }
		// Ref is written first even though it is declared after the other fields. Because Deco
		// matches by key, reordering these blocks changes the bytes but not what decodes.
		if (Ref != 0)
		{
			kl.key = 8236;
			kl.Vlen = 4;
			rtn = AppendByte(rtn , ByteOfKL(kl));
			rtn = AppendByte(rtn , ByteOfInt(Ref));
		}

		// A string field gets a variable-length record: the value is encoded first so that its
		// byte length can go into the header.
		if (RId.Length > 0)
		{
			kl.key = 21480;
			byte[] raw = ByteOfString(RId);
			kl.Vlen = (short)raw.Length;
			rtn = AppendByte(rtn , ByteOfKL(kl));
			rtn = AppendByte(rtn , raw);
		}

		if (BattleTime != 0)
		{
			kl.key = 17488;
			kl.Vlen = 4;
			rtn = AppendByte(rtn , ByteOfKL(kl));
			rtn = AppendByte(rtn , ByteOfInt(BattleTime));
		}

		if (AId != 0)
		{
			kl.key = 7741;
			kl.Vlen = 4;
			rtn = AppendByte(rtn , ByteOfKL(kl));
			rtn = AppendByte(rtn , ByteOfInt(AId));
		}

		if (AttackName.Length > 0)
		{
			kl.key = 18556;
			byte[] raw = ByteOfString(AttackName);
			kl.Vlen = (short)raw.Length;
			rtn = AppendByte(rtn , ByteOfKL(kl));
			rtn = AppendByte(rtn , raw);
		}

		if (AttackMedal != 0)
		{
			kl.key = 21324;
			kl.Vlen = 4;
			rtn = AppendByte(rtn , ByteOfKL(kl));
			rtn = AppendByte(rtn , ByteOfInt(AttackMedal));
		}

		if (DId != 0)
		{
			kl.key = 26456;
			kl.Vlen = 4;
			rtn = AppendByte(rtn , ByteOfKL(kl));
			rtn = AppendByte(rtn , ByteOfInt(DId));
		}

		if (DefenceName.Length > 0)
		{
			kl.key = 27282;
			byte[] raw = ByteOfString(DefenceName);
			kl.Vlen = (short)raw.Length;
			rtn = AppendByte(rtn , ByteOfKL(kl));
			rtn = AppendByte(rtn , raw);
		}

		if (DefenceMedal != 0)
		{
			kl.key = 19690;
			kl.Vlen = 4;
			rtn = AppendByte(rtn , ByteOfKL(kl));
			rtn = AppendByte(rtn , ByteOfInt(DefenceMedal));
		}

		if (CGGold != 0)
		{
			kl.key = 20531;
			kl.Vlen = 4;
			rtn = AppendByte(rtn , ByteOfKL(kl));
			rtn = AppendByte(rtn , ByteOfInt(CGGold));
		}

		if (CGMeat != 0)
		{
			kl.key = 32234;
			kl.Vlen = 4;
			rtn = AppendByte(rtn , ByteOfKL(kl));
			rtn = AppendByte(rtn , ByteOfInt(CGMeat));
		}

		if (GGold != 0)
		{
			kl.key = 19168;
			kl.Vlen = 4;
			rtn = AppendByte(rtn , ByteOfKL(kl));
			rtn = AppendByte(rtn , ByteOfInt(GGold));
		}

		if (GMeat != 0)
		{
			kl.key = 30871;
			kl.Vlen = 4;
			rtn = AppendByte(rtn , ByteOfKL(kl));
			rtn = AppendByte(rtn , ByteOfInt(GMeat));
		}

		if (GBlood1 != 0)
		{
			kl.key = 9023;
			kl.Vlen = 4;
			rtn = AppendByte(rtn , ByteOfKL(kl));
			rtn = AppendByte(rtn , ByteOfInt(GBlood1));
		}

		if (GBlood2 != 0)
		{
			kl.key = 9024;
			kl.Vlen = 4;
			rtn = AppendByte(rtn , ByteOfKL(kl));
			rtn = AppendByte(rtn , ByteOfInt(GBlood2));
		}

		if (GBlood3 != 0)
		{
			kl.key = 9025;
			kl.Vlen = 4;
			rtn = AppendByte(rtn , ByteOfKL(kl));
			rtn = AppendByte(rtn , ByteOfInt(GBlood3));
		}

		if (GBlood4 != 0)
		{
			kl.key = 9026;
			kl.Vlen = 4;
			rtn = AppendByte(rtn , ByteOfKL(kl));
			rtn = AppendByte(rtn , ByteOfInt(GBlood4));
		}

		if (AGMedal != 0)
		{
			kl.key = 30426;
			kl.Vlen = 4;
			rtn = AppendByte(rtn , ByteOfKL(kl));
			rtn = AppendByte(rtn , ByteOfInt(AGMedal));
		}

		if (DGMedal != 0)
		{
			kl.key = 19045;
			kl.Vlen = 4;
			rtn = AppendByte(rtn , ByteOfKL(kl));
			rtn = AppendByte(rtn , ByteOfInt(DGMedal));
		}

		if (IAW != 0)
		{
			kl.key = 12896;
			kl.Vlen = 4;
			rtn = AppendByte(rtn , ByteOfKL(kl));
			rtn = AppendByte(rtn , ByteOfInt(IAW));
		}

		if (DefencePro != 0)
		{
			kl.key = 17296;
			kl.Vlen = 4;
			rtn = AppendByte(rtn , ByteOfKL(kl));
			rtn = AppendByte(rtn , ByteOfInt(DefencePro));
		}

		if (AttackStar != 0)
		{
			kl.key = 26961;
			kl.Vlen = 4;
			rtn = AppendByte(rtn , ByteOfKL(kl));
			rtn = AppendByte(rtn , ByteOfInt(AttackStar));
		}

		if (AUs.Length > 0)
		{
			kl.key = 26242;
			byte[] raw = ByteOfString(AUs);
			kl.Vlen = (short)raw.Length;
			rtn = AppendByte(rtn , ByteOfKL(kl));
			rtn = AppendByte(rtn , raw);
		}

		if (PacketCount != 0)
		{
			kl.key = 16512;
			kl.Vlen = 4;
			rtn = AppendByte(rtn , ByteOfKL(kl));
			rtn = AppendByte(rtn , ByteOfInt(PacketCount));
		}

		if (PacketNum != 0)
		{
			kl.key = 21663;
			kl.Vlen = 4;
			rtn = AppendByte(rtn , ByteOfKL(kl));
			rtn = AppendByte(rtn , ByteOfInt(PacketNum));
		}

		if (RInfo.Length > 0)
		{
			kl.key = 32291;
			byte[] raw = ByteOfString(RInfo);
			kl.Vlen = (short)raw.Length;
			rtn = AppendByte(rtn , ByteOfKL(kl));
			rtn = AppendByte(rtn , raw);
		}

		// SkillInfoes is the last record. Adding a field needs a new case in Deco, a block here, a
		// term in EncoSize and an entry in ToString.
		if (SkillInfoes.Length > 0)
		{
			kl.key = 32112;
			byte[] raw = ByteOfString(SkillInfoes);
			kl.Vlen = (short)raw.Length;
			rtn = AppendByte(rtn , ByteOfKL(kl));
			rtn = AppendByte(rtn , raw);
		}

		// For a replay with only Ref 1 and RId "ab" set, the result is the prefix, then 8 bytes
		// for Ref, then 4 header bytes plus the encoded RId.
		return rtn;
	}

	/// <summary>
	/// Adds 8 bytes for each nonzero integer and the encoded length plus 4 for each nonempty
	/// string, using the same conditions as Enco, and leaves out the prefix passed to Enco.
	/// </summary>
	public override int EncoSize()
	{
		int rtn = 0;
		if (Ref != 0) { rtn += 8; }
		// Strings count their encoded byte length plus a 4-byte header, matching what Enco writes.
		if (RId.Length > 0) { rtn += (ByteOfString(RId).Length+4); }
		if (BattleTime != 0) { rtn += 8; }
		if (AId != 0) { rtn += 8; }
		if (AttackName.Length > 0) { rtn += (ByteOfString(AttackName).Length+4); }
		if (AttackMedal != 0) { rtn += 8; }
		if (DId != 0) { rtn += 8; }
		if (DefenceName.Length > 0) { rtn += (ByteOfString(DefenceName).Length+4); }
		if (DefenceMedal != 0) { rtn += 8; }
		if (CGGold != 0) { rtn += 8; }
		if (CGMeat != 0) { rtn += 8; }
		if (GGold != 0) { rtn += 8; }
		if (GMeat != 0) { rtn += 8; }
		if (GBlood1 != 0) { rtn += 8; }
		if (GBlood2 != 0) { rtn += 8; }
		if (GBlood3 != 0) { rtn += 8; }
		if (GBlood4 != 0) { rtn += 8; }
		if (AGMedal != 0) { rtn += 8; }
		if (DGMedal != 0) { rtn += 8; }
		if (IAW != 0) { rtn += 8; }
		if (DefencePro != 0) { rtn += 8; }
		if (AttackStar != 0) { rtn += 8; }
		if (AUs.Length > 0) { rtn += (ByteOfString(AUs).Length+4); }
		if (PacketCount != 0) { rtn += 8; }
		if (PacketNum != 0) { rtn += 8; }
		if (RInfo.Length > 0) { rtn += (ByteOfString(RInfo).Length+4); }
		if (SkillInfoes.Length > 0) { rtn += (ByteOfString(SkillInfoes).Length+4); }
		return rtn;
	}
	/// <summary>
	/// Lists every field, including zero and empty ones, in Enco's order, with strings in quotes
	/// and a comma after each entry, the last one too.
	/// </summary>
	public override string ToString()
	{
		string rtn="{";
		rtn+="Ref=" + Ref.ToString()+",";
		rtn+="RId=\"" + RId+"\",";
		rtn+="BattleTime=" + BattleTime.ToString()+",";
		rtn+="AId=" + AId.ToString()+",";
		rtn+="AttackName=\"" + AttackName+"\",";
		rtn+="AttackMedal=" + AttackMedal.ToString()+",";
		rtn+="DId=" + DId.ToString()+",";
		rtn+="DefenceName=\"" + DefenceName+"\",";
		rtn+="DefenceMedal=" + DefenceMedal.ToString()+",";
		rtn+="CGGold=" + CGGold.ToString()+",";
		rtn+="CGMeat=" + CGMeat.ToString()+",";
		rtn+="GGold=" + GGold.ToString()+",";
		rtn+="GMeat=" + GMeat.ToString()+",";
		rtn+="GBlood1=" + GBlood1.ToString()+",";
		rtn+="GBlood2=" + GBlood2.ToString()+",";
		rtn+="GBlood3=" + GBlood3.ToString()+",";
		rtn+="GBlood4=" + GBlood4.ToString()+",";
		rtn+="AGMedal=" + AGMedal.ToString()+",";
		rtn+="DGMedal=" + DGMedal.ToString()+",";
		rtn+="IAW=" + IAW.ToString()+",";
		rtn+="DefencePro=" + DefencePro.ToString()+",";
		rtn+="AttackStar=" + AttackStar.ToString()+",";
		rtn+="AUs=\"" + AUs+"\",";
		rtn+="PacketCount=" + PacketCount.ToString()+",";
		rtn+="PacketNum=" + PacketNum.ToString()+",";
		rtn+="RInfo=\"" + RInfo+"\",";
		rtn+="SkillInfoes=\"" + SkillInfoes+"\",";
		rtn+="}";
		return rtn;
	}
}
