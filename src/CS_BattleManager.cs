/*
 * Two message classes convert between their public fields and a flat byte buffer of key-tagged
 * records, using helpers inherited from MSerialize. Each record is a 4-byte key/length header
 * followed by that many value bytes. Deco walks the buffer record by record and assigns fields by
 * key. Enco builds a buffer by appending only the fields that differ from their defaults, and
 * EncoSize predicts how many record bytes Enco will write. CS_SaveReplay carries a full set of
 * battle fields, and CS_Replay carries only RId, under the same key.
 */
using UnityEngine;

/// <summary>
/// Message holding one battle's fields; the key written by Enco for each field must match the case
/// that Deco reads for it, or that field silently stays at its default after a round trip.
/// </summary>
public class CS_SaveReplay : MSerialize
{
	/// <summary>
	/// String fields start empty rather than null because Enco and EncoSize read Length on each one
	/// and would throw on null; an empty string also means the field is left out of the encoding.
	/// </summary>
	public string RId = string.Empty;
	/// <summary>
	/// Int fields treat 0 as absent: Enco skips them, so an object decoded from its own encoding
	/// gets 0 back for them without a record.
	/// </summary>
	public int BattleTime;
	public int AId;
	public string AttackName = string.Empty;
	public int AttackMedal;
	public int DId;
	public string DefenceName = string.Empty;
	public int DefenceMedal;
	public int DefenceLevel;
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
	public string RInfo = string.Empty;
	public string LootMeat = string.Empty;
	public string LootGod = string.Empty;
	public int RevengeTimePoint;
	public int DestroyAll;
	public string SurplusArmy = string.Empty;
	public string HeroSkills = string.Empty;
	public int Read;
	/// <summary>
	/// Decodes at construction; buff must not be null, because Deco reads buff.Length.
	/// </summary>
	public CS_SaveReplay(byte[] buff)
	{
		Deco(buff);
	}
	/// <summary>
	/// Parameterless form for filling fields by hand before calling Enco.
	/// </summary>
	public CS_SaveReplay()
	{
	}
	/// <summary>
	/// Fields with no record in buff keep whatever value they already had, so calling Deco on a
	/// used object mixes old and new values.
	/// </summary>
	override public void Deco(byte[] buff)
	{
		int offset = 0;
		// Runs until offset reaches the end of the buffer; it does not check that a full 4-byte
		// header remains before calling ParseKL.
		while (offset < buff.Length)
		{
			keyLen kl = ParseKL(buff, offset);
			// Steps past the 4-byte key/length header so offset points at the value bytes.
			offset += 4;

			// A negative Vlen makes this allocation throw OverflowException.
			byte[] sub = new byte[kl.Vlen];
			// If Vlen is larger than the bytes left after offset, Array.Copy throws
			// ArgumentException and decoding stops partway.
			System.Array.Copy (buff, offset, sub, 0, kl.Vlen);
			// Keys with no case are ignored; if a key appears twice, the later record wins because
			// it overwrites the field.
			switch(kl.key)
			{
			case 21480:	// RId
				this.RId = ParseString(sub);
				break;
			case 17488:	// BattleTime
				this.BattleTime = ParseInt(sub);
				break;
			case 7741:	// AId
				this.AId = ParseInt(sub);
				break;
			case 18556:	// AttackName
				this.AttackName = ParseString(sub);
				break;
			case 21324:	// AttackMedal
				this.AttackMedal = ParseInt(sub);
				break;
			case 26456:	// DId
				this.DId = ParseInt(sub);
				break;
			case 27282:	// DefenceName
				this.DefenceName = ParseString(sub);
				break;
			case 19690:	// DefenceMedal
				this.DefenceMedal = ParseInt(sub);
				break;
			case 20295:	// DefenceLevel
				this.DefenceLevel = ParseInt(sub);
				break;
			case 20531:	// CGGold
				this.CGGold = ParseInt(sub);
				break;
			case 32234:	// CGMeat
				this.CGMeat = ParseInt(sub);
				break;
			case 19168:	// GGold
				this.GGold = ParseInt(sub);
				break;
			case 30871:	// GMeat
				this.GMeat = ParseInt(sub);
				break;
			case 9023:	// GBlood1
				this.GBlood1 = ParseInt(sub);
				break;
			case 9024:	// GBlood2
				this.GBlood2 = ParseInt(sub);
				break;
			case 9025:	// GBlood3
				this.GBlood3 = ParseInt(sub);
				break;
			case 9026:	// GBlood4
				this.GBlood4 = ParseInt(sub);
				break;
			case 30426:	// AGMedal
				this.AGMedal = ParseInt(sub);
				break;
			case 19045:	// DGMedal
				this.DGMedal = ParseInt(sub);
				break;
			case 12896:	// IAW
				this.IAW = ParseInt(sub);
				break;
			case 17296:	// DefencePro
				this.DefencePro = ParseInt(sub);
				break;
			case 26961:	// AttackStar
				this.AttackStar = ParseInt(sub);
				break;
			case 26242:	// AUs
				this.AUs = ParseString(sub);
				break;
			case 32291:	// RInfo
				this.RInfo = ParseString(sub);
				break;
			case 8724:	// LootMeat
				this.LootMeat = ParseString(sub);
				break;
			case 22731:	// LootGod
				this.LootGod = ParseString(sub);
				break;
			case 3456:	// RevengeTimePoint
				this.RevengeTimePoint = ParseInt(sub);
				break;
			case 32494:	// DestroyAll
				this.DestroyAll = ParseInt(sub);
				break;
			case 23374:	// SurplusArmy
				this.SurplusArmy = ParseString(sub);
				break;
			case 31905:	// HeroSkills
				this.HeroSkills = ParseString(sub);
				break;
			case 29785:	// Read
				this.Read = ParseInt(sub);
				break;
			}
			// Advancing by Vlen for every record, matched or not, is what lets unknown keys be
			// skipped without losing alignment.
			offset += kl.Vlen;
		}
	}
	/// <summary>
	/// Appends each record to the optional header bytes. The result is the header followed by the
	/// records, and it is empty when the header is missing and every field is at its default.
	/// </summary>
	override public byte[] Enco(byte[] header)
	{
		// One keyLen is reused for every record; each block sets both key and Vlen before
		// ByteOfKL, so no value carries over from the record before.
		keyLen kl;
		byte[] data = new byte[0];
		// The header is copied as-is and is not counted by EncoSize.
		if (header != null && header.Length > 0)
		{
			data = AppendByte (data, header);
		}
		if(RId.Length>0)
		{
			kl.key = 21480;
			// For string records, Vlen comes from the length of the encoded byte array, not from
			// the string's character count.
			byte[] sub = ByteOfString( this.RId );
			// The length field is a short, so a value's length must fit in that type to be written
			// correctly.
			kl.Vlen = (short)sub.Length;
			data = AppendByte (data, ByteOfKL(kl));
			data = AppendByte (data, sub);
		}
		if(BattleTime!=0)
		{
			kl.key = 17488;
			// Int values always take exactly 4 bytes, which is why EncoSize adds 8 (4 header plus
			// 4 value) for each nonzero int.
			kl.Vlen = 4;
			data = AppendByte (data, ByteOfKL(kl));
			data = AppendByte (data, ByteOfInt( this.BattleTime ));
		}
		if(AId!=0)
		{
			kl.key = 7741;
			kl.Vlen = 4;
			data = AppendByte (data, ByteOfKL(kl));
			data = AppendByte (data, ByteOfInt( this.AId ));
		}
		if(AttackName.Length>0)
		{
			kl.key = 18556;
			byte[] sub = ByteOfString( this.AttackName );
			kl.Vlen = (short)sub.Length;
			data = AppendByte (data, ByteOfKL(kl));
			data = AppendByte (data, sub);
		}
		if(AttackMedal!=0)
		{
			kl.key = 21324;
			kl.Vlen = 4;
			data = AppendByte (data, ByteOfKL(kl));
			data = AppendByte (data, ByteOfInt( this.AttackMedal ));
		}
		if(DId!=0)
		{
			kl.key = 26456;
			kl.Vlen = 4;
			data = AppendByte (data, ByteOfKL(kl));
			data = AppendByte (data, ByteOfInt( this.DId ));
		}
		if(DefenceName.Length>0)
		{
			kl.key = 27282;
			byte[] sub = ByteOfString( this.DefenceName );
			kl.Vlen = (short)sub.Length;
			data = AppendByte (data, ByteOfKL(kl));
			data = AppendByte (data, sub);
		}
		if(DefenceMedal!=0)
		{
			kl.key = 19690;
			kl.Vlen = 4;
			data = AppendByte (data, ByteOfKL(kl));
			data = AppendByte (data, ByteOfInt( this.DefenceMedal ));
		}
		if(DefenceLevel!=0)
		{
			kl.key = 20295;
			kl.Vlen = 4;
			data = AppendByte (data, ByteOfKL(kl));
			data = AppendByte (data, ByteOfInt( this.DefenceLevel ));
		}
		if(CGGold!=0)
		{
			kl.key = 20531;
			kl.Vlen = 4;
			data = AppendByte (data, ByteOfKL(kl));
			data = AppendByte (data, ByteOfInt( this.CGGold ));
		}
		if(CGMeat!=0)
		{
			kl.key = 32234;
			kl.Vlen = 4;
			data = AppendByte (data, ByteOfKL(kl));
			data = AppendByte (data, ByteOfInt( this.CGMeat ));
		}
		if(GGold!=0)
		{
			kl.key = 19168;
			kl.Vlen = 4;
			data = AppendByte (data, ByteOfKL(kl));
			data = AppendByte (data, ByteOfInt( this.GGold ));
		}
		if(GMeat!=0)
		{
			kl.key = 30871;
			kl.Vlen = 4;
			data = AppendByte (data, ByteOfKL(kl));
			data = AppendByte (data, ByteOfInt( this.GMeat ));
		}
		if(GBlood1!=0)
		{
			kl.key = 9023;
			kl.Vlen = 4;
			data = AppendByte (data, ByteOfKL(kl));
			data = AppendByte (data, ByteOfInt( this.GBlood1 ));
		}
		if(GBlood2!=0)
		{
			kl.key = 9024;
			kl.Vlen = 4;
			data = AppendByte (data, ByteOfKL(kl));
			data = AppendByte (data, ByteOfInt( this.GBlood2 ));
		}
		if(GBlood3!=0)
		{
			kl.key = 9025;
			kl.Vlen = 4;
			data = AppendByte (data, ByteOfKL(kl));
			data = AppendByte (data, ByteOfInt( this.GBlood3 ));
		}
		if(GBlood4!=0)
		{
			kl.key = 9026;
			kl.Vlen = 4;
			data = AppendByte (data, ByteOfKL(kl));
			data = AppendByte (data, ByteOfInt( this.GBlood4 ));
		}
		if(AGMedal!=0)
		{
			kl.key = 30426;
			kl.Vlen = 4;
			data = AppendByte (data, ByteOfKL(kl));
			data = AppendByte (data, ByteOfInt( this.AGMedal ));
		}
		if(DGMedal!=0)
		{
			kl.key = 19045;
			kl.Vlen = 4;
			data = AppendByte (data, ByteOfKL(kl));
			data = AppendByte (data, ByteOfInt( this.DGMedal ));
		}
		if(IAW!=0)
		{
			kl.key = 12896;
			kl.Vlen = 4;
			data = AppendByte (data, ByteOfKL(kl));
			data = AppendByte (data, ByteOfInt( this.IAW ));
		}
		if(DefencePro!=0)
		{
			kl.key = 17296;
			kl.Vlen = 4;
			data = AppendByte (data, ByteOfKL(kl));
			data = AppendByte (data, ByteOfInt( this.DefencePro ));
		}
		if(AttackStar!=0)
		{
			kl.key = 26961;
			kl.Vlen = 4;
			data = AppendByte (data, ByteOfKL(kl));
			data = AppendByte (data, ByteOfInt( this.AttackStar ));
		}
		if(AUs.Length>0)
		{
			kl.key = 26242;
			byte[] sub = ByteOfString( this.AUs );
			kl.Vlen = (short)sub.Length;
			data = AppendByte (data, ByteOfKL(kl));
			data = AppendByte (data, sub);
		}
		if(RInfo.Length>0)
		{
			kl.key = 32291;
			byte[] sub = ByteOfString( this.RInfo );
			kl.Vlen = (short)sub.Length;
			data = AppendByte (data, ByteOfKL(kl));
			data = AppendByte (data, sub);
		}
		if(LootMeat.Length>0)
		{
			kl.key = 8724;
			byte[] sub = ByteOfString( this.LootMeat );
			kl.Vlen = (short)sub.Length;
			data = AppendByte (data, ByteOfKL(kl));
			data = AppendByte (data, sub);
		}
		if(LootGod.Length>0)
		{
			kl.key = 22731;
			byte[] sub = ByteOfString( this.LootGod );
			kl.Vlen = (short)sub.Length;
			data = AppendByte (data, ByteOfKL(kl));
			data = AppendByte (data, sub);
		}
		if(RevengeTimePoint!=0)
		{
			kl.key = 3456;
			kl.Vlen = 4;
			data = AppendByte (data, ByteOfKL(kl));
			data = AppendByte (data, ByteOfInt( this.RevengeTimePoint ));
		}
		if(DestroyAll!=0)
		{
			kl.key = 32494;
			kl.Vlen = 4;
			data = AppendByte (data, ByteOfKL(kl));
			data = AppendByte (data, ByteOfInt( this.DestroyAll ));
		}
		if(SurplusArmy.Length>0)
		{
			kl.key = 23374;
			byte[] sub = ByteOfString( this.SurplusArmy );
			kl.Vlen = (short)sub.Length;
			data = AppendByte (data, ByteOfKL(kl));
			data = AppendByte (data, sub);
		}
		if(HeroSkills.Length>0)
		{
			kl.key = 31905;
			byte[] sub = ByteOfString( this.HeroSkills );
			kl.Vlen = (short)sub.Length;
			data = AppendByte (data, ByteOfKL(kl));
			data = AppendByte (data, sub);
		}
		if(Read!=0)
		{
			kl.key = 29785;
			kl.Vlen = 4;
			data = AppendByte (data, ByteOfKL(kl));
			data = AppendByte (data, ByteOfInt( this.Read ));
		}
		// Records are written in this fixed order, but Deco does not depend on order.
		return data;
	}
	/// <summary>
	/// Sums the record sizes Enco would write for the current field values. Example: RId of 2
	/// characters, BattleTime 100 and every other field at its default gives (2 + 4) + 8 = 14.
	/// </summary>
	override public int EncoSize()
	{
		int size = 0;
		if(RId.Length>0)
		{
			// Counts the string's characters plus the 4-byte header.
			size += (RId.Length + 4);
		}
		if(BattleTime!=0)
		{
			size += 8;
		}
		if(AId!=0)
		{
			size += 8;
		}
		if(AttackName.Length>0)
		{
			size += (AttackName.Length + 4);
		}
		if(AttackMedal!=0)
		{
			size += 8;
		}
		if(DId!=0)
		{
			size += 8;
		}
		if(DefenceName.Length>0)
		{
			size += (DefenceName.Length + 4);
		}
		if(DefenceMedal!=0)
		{
			size += 8;
		}
		if(DefenceLevel!=0)
		{
			size += 8;
		}
		if(CGGold!=0)
		{
			size += 8;
		}
		if(CGMeat!=0)
		{
			size += 8;
		}
		if(GGold!=0)
		{
			size += 8;
		}
		if(GMeat!=0)
		{
			size += 8;
		}
		if(GBlood1!=0)
		{
			size += 8;
		}
		if(GBlood2!=0)
		{
			size += 8;
		}
		if(GBlood3!=0)
		{
			size += 8;
		}
		if(GBlood4!=0)
		{
			size += 8;
		}
		if(AGMedal!=0)
		{
			size += 8;
		}
		if(DGMedal!=0)
		{
			size += 8;
		}
		if(IAW!=0)
		{
			size += 8;
		}
		if(DefencePro!=0)
		{
			size += 8;
		}
		if(AttackStar!=0)
		{
			size += 8;
		}
		if(AUs.Length>0)
		{
			size += (AUs.Length + 4);
		}
		if(RInfo.Length>0)
		{
			size += (RInfo.Length + 4);
		}
		if(LootMeat.Length>0)
		{
			size += (LootMeat.Length + 4);
		}
		if(LootGod.Length>0)
		{
			size += (LootGod.Length + 4);
		}
		if(RevengeTimePoint!=0)
		{
			size += 8;
		}
		if(DestroyAll!=0)
		{
			size += 8;
		}
		if(SurplusArmy.Length>0)
		{
			size += (SurplusArmy.Length + 4);
		}
		if(HeroSkills.Length>0)
		{
			size += (HeroSkills.Length + 4);
		}
		if(Read!=0)
		{
			size += 8;
		}
		return size;
	}
	/// <summary>
	/// Lists every field, including zeros and empty strings. String values go inside quotes without
	/// escaping, and each entry, the last one included, ends with a comma before the closing brace.
	/// </summary>
	override public string ToString()
	{
		string ret = "{";
		ret += "RId=\"" + this.RId + "\",";
		ret += "BattleTime=" + this.BattleTime + ",";
		ret += "AId=" + this.AId + ",";
		ret += "AttackName=\"" + this.AttackName + "\",";
		ret += "AttackMedal=" + this.AttackMedal + ",";
		ret += "DId=" + this.DId + ",";
		ret += "DefenceName=\"" + this.DefenceName + "\",";
		ret += "DefenceMedal=" + this.DefenceMedal + ",";
		ret += "DefenceLevel=" + this.DefenceLevel + ",";
		ret += "CGGold=" + this.CGGold + ",";
		ret += "CGMeat=" + this.CGMeat + ",";
		ret += "GGold=" + this.GGold + ",";
		ret += "GMeat=" + this.GMeat + ",";
		ret += "GBlood1=" + this.GBlood1 + ",";
		ret += "GBlood2=" + this.GBlood2 + ",";
		ret += "GBlood3=" + this.GBlood3 + ",";
		ret += "GBlood4=" + this.GBlood4 + ",";
		ret += "AGMedal=" + this.AGMedal + ",";
		ret += "DGMedal=" + this.DGMedal + ",";
		ret += "IAW=" + this.IAW + ",";
		ret += "DefencePro=" + this.DefencePro + ",";
		ret += "AttackStar=" + this.AttackStar + ",";
		ret += "AUs=\"" + this.AUs + "\",";
		ret += "RInfo=\"" + this.RInfo + "\",";
		ret += "LootMeat=\"" + this.LootMeat + "\",";
		ret += "LootGod=\"" + this.LootGod + "\",";
		ret += "RevengeTimePoint=" + this.RevengeTimePoint + ",";
		ret += "DestroyAll=" + this.DestroyAll + ",";
		ret += "SurplusArmy=\"" + this.SurplusArmy + "\",";
		ret += "HeroSkills=\"" + this.HeroSkills + "\",";
		ret += "Read=" + this.Read + ",";
		ret += "}";
		return ret;
	}
}

/// <summary>
/// Message carrying only RId, under the same key that CS_SaveReplay uses for RId. Decoding a
/// CS_SaveReplay buffer here fills RId and skips every other record, and a CS_Replay buffer decoded
/// as CS_SaveReplay sets only RId.
/// </summary>
public class CS_Replay : MSerialize
{
	public string RId = string.Empty;
	public CS_Replay(byte[] buff)
	{
		Deco(buff);
	}
	public CS_Replay()
	{
	}
	/// <summary>
	/// Same record walk as CS_SaveReplay.Deco, with the same exceptions on short or malformed
	/// buffers; every key except RId's is skipped.
	/// </summary>
	override public void Deco(byte[] buff)
	{
		int offset = 0;
		while (offset < buff.Length)
		{
			keyLen kl = ParseKL(buff, offset);
			offset += 4;

			byte[] sub = new byte[kl.Vlen];
			System.Array.Copy (buff, offset, sub, 0, kl.Vlen);
			switch(kl.key)
			{
			// This key must stay equal to the one CS_Replay.Enco writes for RId.
			case 21480:	// RId
				this.RId = ParseString(sub);
				break;
			}
			// Skipping by Vlen keeps later records aligned even when a record's key is not RId's.
			offset += kl.Vlen;
		}
	}
	/// <summary>
	/// Returns just the header bytes, or an empty array, when RId is empty.
	/// </summary>
	override public byte[] Enco(byte[] header)
	{
		keyLen kl;
		byte[] data = new byte[0];
		if (header != null && header.Length > 0)
		{
			data = AppendByte (data, header);
		}
		if(RId.Length>0)
		{
			kl.key = 21480;
			byte[] sub = ByteOfString( this.RId );
			kl.Vlen = (short)sub.Length;
			data = AppendByte (data, ByteOfKL(kl));
			data = AppendByte (data, sub);
		}
		return data;
	}
	/// <summary>
	/// Header bytes are not included; an empty RId gives 0.
	/// </summary>
	override public int EncoSize()
	{
		int size = 0;
		if(RId.Length>0)
		{
			size += (RId.Length + 4);
		}
		return size;
	}
	/// <summary>
	/// Renders RId in quotes with a trailing comma, in the same format as CS_SaveReplay.ToString.
	/// </summary>
	override public string ToString()
	{
		string ret = "{";
		ret += "RId=\"" + this.RId + "\",";
		ret += "}";
		return ret;
	}
}
