/*
 * Guild records, converted to and from a flat key-length-value byte format through the MSerialize
 * helpers. Enco writes each field that is not at its default as a 4-byte key/length header
 * followed by the value bytes. Deco walks those headers and uses the numeric key to choose which
 * field to fill. EncoSize predicts the byte count Enco produces. Nested records and lists are
 * stored as repeated entries whose value bytes are a child's own Enco output. A parent's Deco
 * therefore passes each value slice to the child's byte[] constructor. A parent also writes the
 * child's EncoSize as that entry's length, so EncoSize and Enco must agree.
 */
using System;
using System.Collections.Generic;
/// <summary>
/// One guild member record. Fields left at 0, '\0' or empty are never written by Enco, so after a
/// round trip they come back as the same defaults, and a real zero cannot be told apart from an
/// absent field.
/// </summary>
public class DBGuildMember : MSerialize
{
	public int PlayerId;
	public string PlayerName = string.Empty;
	public short Medal;
	public short PlayerLevel;
	public int JoinTime;
	public int LastLoginTime;
	public char PositionId;
	public char WeekContributeLastIndex;
	public int WeekContributeLastTime;
	/// <summary>
	/// Each element is written as its own 4-byte entry under one shared key, in list order. Unlike
	/// the scalar fields, zero elements are still written, so the count survives a round trip.
	/// </summary>
	public List<int> WeekContribute = new List<int>();

	/// <summary>
	/// Decodes at once; any key missing from buff leaves its field at the initializer value.
	/// </summary>
	public DBGuildMember(byte[] buff)
	{
		Deco(buff);
	}

	public DBGuildMember()
	{
	}

	/// <summary>
	/// Reads entries in sequence; the key decides which field gets the value and the length decides
	/// how far to advance. Entry order does not matter, because dispatch is by key and not by
	/// position.
	/// </summary>
	public override void Deco(byte[] buff)
	{
		int pos = 0;
		// An empty buff skips the loop and leaves every field at its default. The loop stops only
		// when pos reaches exactly the end of buff.
		while(pos < buff.Length)
		{
			keyLen kl = MSerialize.ParseKL(buff, pos);
			// ParseKL reads the header at the old pos, so pos must advance past those 4 bytes
			// before the value is sliced out.
			pos += 4;
			byte[] vbuff = new byte[kl.Vlen];
			// Array.Copy throws ArgumentException when Vlen runs past the end of buff, so
			// truncated input aborts. Fields decoded before that point keep their new values.
			System.Array.Copy(buff, pos, vbuff, 0, kl.Vlen);
			// An unrecognised key matches no case, but pos is still advanced by Vlen below, so
			// later entries are read normally. A scalar key that appears twice keeps the last
			// value.
			switch(kl.key)
			{
				case 27535:
					PlayerId = MSerialize.ParseInt(vbuff);
					break;
				case 32485:
					PlayerName = MSerialize.ParseString(vbuff);
					break;
				case 31355:
					Medal = MSerialize.ParseShort(vbuff);
					break;
				case 21715:
					PlayerLevel = MSerialize.ParseShort(vbuff);
					break;
				case 21702:
					JoinTime = MSerialize.ParseInt(vbuff);
					break;
				case 25981:
					LastLoginTime = MSerialize.ParseInt(vbuff);
					break;
				case 2742:
					PositionId = MSerialize.ParseChar(vbuff);
					break;
				case 19549:
					WeekContributeLastIndex = MSerialize.ParseChar(vbuff);
					break;
				case 8807:
					WeekContributeLastTime = MSerialize.ParseInt(vbuff);
					break;
				case 1245:
					// Appends rather than replaces, so calling Deco again on a populated object
					// extends the list with the new entries.
					WeekContribute.Add(MSerialize.ParseInt(vbuff));
					break;
			}
			pos += kl.Vlen;
		}
	}

	/// <summary>
	/// header is copied to the front unchanged and is not counted by EncoSize. Nested callers pass
	/// null so the child bytes start directly with the first entry.
	/// </summary>
	public override byte[] Enco(byte[] header)
	{
		keyLen kl;
		byte[] buff = new byte[0];
		// A null or empty header adds nothing, so a record with all default fields encodes to an
		// empty array.
		if (header != default(byte[]) && header.Length > 0)
			buff = MSerialize.AppendByte(buff, header);
		// A zero PlayerId is skipped entirely; Deco then leaves the field at 0, which gives the
		// same value back.
		if (PlayerId != default(int))
		{
			kl.key = 27535;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(PlayerId));
		}
		if (PlayerName.Length > 0)
		{
			kl.key = 32485;
			byte[] tmp = MSerialize.ByteOfString(PlayerName);
			// The entry length is taken from the encoded bytes rather than the string, and is
			// stored in the header's short length.
			kl.Vlen = (short)tmp.Length;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, tmp);
		}
		if (Medal != default(short))
		{
			kl.key = 31355;
			kl.Vlen = 2;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfShort(Medal));
		}
		if (PlayerLevel != default(short))
		{
			kl.key = 21715;
			kl.Vlen = 2;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfShort(PlayerLevel));
		}
		if (JoinTime != default(int))
		{
			kl.key = 21702;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(JoinTime));
		}
		if (LastLoginTime != default(int))
		{
			kl.key = 25981;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(LastLoginTime));
		}
		if (PositionId != default(char))
		{
			kl.key = 2742;
			kl.Vlen = 1;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfChar(PositionId));
		}
		if (WeekContributeLastIndex != default(char))
		{
			kl.key = 19549;
			kl.Vlen = 1;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfChar(WeekContributeLastIndex));
		}
		if (WeekContributeLastTime != default(int))
		{
			kl.key = 8807;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(WeekContributeLastTime));
		}
		// Written after all scalars; Deco accepts the entries anywhere, because it only appends on
		// this key.
		foreach(int item in WeekContribute)
		{
			kl.key = 1245;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(item));
		}
		return buff;
	}

	/// <summary>
	/// Mirrors Enco field by field. Each present scalar costs the 4-byte header plus its width: int
	/// 8, short 6, char 5. For example, PlayerId=7, Medal=3 and WeekContribute {1,2}, with
	/// everything else at default, give 8+6+8*2=30.
	/// </summary>
	public override int EncoSize()
	{
		int size = 0;
		if (PlayerId != default(int))
		{
			size += 8;
		}
		if (PlayerName.Length > 0)
		{
			// Counts one byte per character plus the header, so "Tom" adds 3+4=7.
			size += PlayerName.Length + 4;
		}
		if (Medal != default(short))
		{
			size += 6;
		}
		if (PlayerLevel != default(short))
		{
			size += 6;
		}
		if (JoinTime != default(int))
		{
			size += 8;
		}
		if (LastLoginTime != default(int))
		{
			size += 8;
		}
		if (PositionId != default(char))
		{
			size += 5;
		}
		if (WeekContributeLastIndex != default(char))
		{
			size += 5;
		}
		if (WeekContributeLastTime != default(int))
		{
			size += 8;
		}
		// Every list element is counted, zeros included, matching the unconditional loop in Enco.
		size += 8 * WeekContribute.Count;
		return size;
	}

	/// <summary>
	/// Lists every field, including defaults that Enco would omit. Each item is followed by a
	/// comma, the trailing one included. Strings are wrapped in quotes without escaping.
	/// </summary>
	public override string ToString()
	{
		string source = "{";
		source += "PlayerId=" + PlayerId.ToString() + ",";
		source += "PlayerName=\"" + PlayerName + "\",";
		source += "Medal=" + Medal.ToString() + ",";
		source += "PlayerLevel=" + PlayerLevel.ToString() + ",";
		source += "JoinTime=" + JoinTime.ToString() + ",";
		source += "LastLoginTime=" + LastLoginTime.ToString() + ",";
		source += "PositionId=" + PositionId.ToString() + ",";
		source += "WeekContributeLastIndex=" + WeekContributeLastIndex.ToString() + ",";
		source += "WeekContributeLastTime=" + WeekContributeLastTime.ToString() + ",";
		source += "WeekContribute={";
		foreach (int item in WeekContribute)
		{
			source += item.ToString() + ",";
		}
		source += "},";
		source += "}";
		return source;
	}

}
/// <summary>
/// A join request with the same layout rules as DBGuildMember. It uses the same keys for PlayerId,
/// PlayerName, PlayerLevel and Medal, plus its own key for Timestamp.
/// </summary>
public class DBGuildApply : MSerialize
{
	public int PlayerId;
	public string PlayerName = string.Empty;
	public short PlayerLevel;
	public short Medal;
	public int Timestamp;

	public DBGuildApply(byte[] buff)
	{
		Deco(buff);
	}

	public DBGuildApply()
	{
	}

	/// <summary>
	/// Same walk as DBGuildMember.Deco. Here PlayerLevel comes before Medal, which is harmless
	/// because the key, not the order, picks the field.
	/// </summary>
	public override void Deco(byte[] buff)
	{
		int pos = 0;
		while(pos < buff.Length)
		{
			keyLen kl = MSerialize.ParseKL(buff, pos);
			pos += 4;
			byte[] vbuff = new byte[kl.Vlen];
			System.Array.Copy(buff, pos, vbuff, 0, kl.Vlen);
			switch(kl.key)
			{
				case 27535:
					PlayerId = MSerialize.ParseInt(vbuff);
					break;
				case 32485:
					PlayerName = MSerialize.ParseString(vbuff);
					break;
				case 21715:
					PlayerLevel = MSerialize.ParseShort(vbuff);
					break;
				case 31355:
					Medal = MSerialize.ParseShort(vbuff);
					break;
				case 11079:
					Timestamp = MSerialize.ParseInt(vbuff);
					break;
			}
			pos += kl.Vlen;
		}
	}

	/// <summary>
	/// Fields are emitted in declaration order, each only when non-default, after the optional raw
	/// header.
	/// </summary>
	public override byte[] Enco(byte[] header)
	{
		keyLen kl;
		byte[] buff = new byte[0];
		if (header != default(byte[]) && header.Length > 0)
			buff = MSerialize.AppendByte(buff, header);
		if (PlayerId != default(int))
		{
			kl.key = 27535;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(PlayerId));
		}
		if (PlayerName.Length > 0)
		{
			kl.key = 32485;
			byte[] tmp = MSerialize.ByteOfString(PlayerName);
			kl.Vlen = (short)tmp.Length;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, tmp);
		}
		if (PlayerLevel != default(short))
		{
			kl.key = 21715;
			kl.Vlen = 2;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfShort(PlayerLevel));
		}
		if (Medal != default(short))
		{
			kl.key = 31355;
			kl.Vlen = 2;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfShort(Medal));
		}
		if (Timestamp != default(int))
		{
			kl.key = 11079;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(Timestamp));
		}
		return buff;
	}

	/// <summary>
	/// Must equal the length of Enco(null), since DBGuild and DBGuildApplyList write this value as
	/// the entry length. For example, PlayerId=5 and Timestamp=9 give 8+8=16.
	/// </summary>
	public override int EncoSize()
	{
		int size = 0;
		if (PlayerId != default(int))
		{
			size += 8;
		}
		if (PlayerName.Length > 0)
		{
			size += PlayerName.Length + 4;
		}
		if (PlayerLevel != default(short))
		{
			size += 6;
		}
		if (Medal != default(short))
		{
			size += 6;
		}
		if (Timestamp != default(int))
		{
			size += 8;
		}
		return size;
	}

	/// <summary>
	/// Prints all five fields, defaults included, in the brace-and-comma form used by the other
	/// records.
	/// </summary>
	public override string ToString()
	{
		string source = "{";
		source += "PlayerId=" + PlayerId.ToString() + ",";
		source += "PlayerName=\"" + PlayerName + "\",";
		source += "PlayerLevel=" + PlayerLevel.ToString() + ",";
		source += "Medal=" + Medal.ToString() + ",";
		source += "Timestamp=" + Timestamp.ToString() + ",";
		source += "}";
		return source;
	}

}
/// <summary>
/// Smallest nested record, with one int and one short. PlayerId=5 and Count=3 encode to 4+4 plus
/// 4+2, which is 14 bytes, the same figure EncoSize gives.
/// </summary>
public class DBGuildTechContribute : MSerialize
{
	public int PlayerId;
	public short Count;

	public DBGuildTechContribute(byte[] buff)
	{
		Deco(buff);
	}

	public DBGuildTechContribute()
	{
	}

	/// <summary>
	/// Only two keys are recognised; any other entry is skipped by its length.
	/// </summary>
	public override void Deco(byte[] buff)
	{
		int pos = 0;
		while(pos < buff.Length)
		{
			keyLen kl = MSerialize.ParseKL(buff, pos);
			pos += 4;
			byte[] vbuff = new byte[kl.Vlen];
			System.Array.Copy(buff, pos, vbuff, 0, kl.Vlen);
			switch(kl.key)
			{
				case 27535:
					PlayerId = MSerialize.ParseInt(vbuff);
					break;
				case 23975:
					Count = MSerialize.ParseShort(vbuff);
					break;
			}
			pos += kl.Vlen;
		}
	}

	/// <summary>
	/// A record with both fields at zero encodes to an empty array. A parent still writes a 4-byte
	/// entry with length 0 for it, which decodes back to an all-default child.
	/// </summary>
	public override byte[] Enco(byte[] header)
	{
		keyLen kl;
		byte[] buff = new byte[0];
		if (header != default(byte[]) && header.Length > 0)
			buff = MSerialize.AppendByte(buff, header);
		if (PlayerId != default(int))
		{
			kl.key = 27535;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(PlayerId));
		}
		if (Count != default(short))
		{
			kl.key = 23975;
			kl.Vlen = 2;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfShort(Count));
		}
		return buff;
	}

	/// <summary>
	/// The 8 is the 4-byte header plus the int, and the 6 is the header plus the short.
	/// </summary>
	public override int EncoSize()
	{
		int size = 0;
		if (PlayerId != default(int))
		{
			size += 8;
		}
		if (Count != default(short))
		{
			size += 6;
		}
		return size;
	}

	public override string ToString()
	{
		string source = "{";
		source += "PlayerId=" + PlayerId.ToString() + ",";
		source += "Count=" + Count.ToString() + ",";
		source += "}";
		return source;
	}

}
/// <summary>
/// A tech entry: two int ids, a short point value, and a nested list of per-player contribution
/// records.
/// </summary>
public class DBGuildTech : MSerialize
{
	public int TechTypeId;
	public int TechId;
	public short Point;
	public List<DBGuildTechContribute> Contributes = new List<DBGuildTechContribute>();

	public DBGuildTech(byte[] buff)
	{
		Deco(buff);
	}

	public DBGuildTech()
	{
	}

	/// <summary>
	/// Scalars are parsed in place, while each contribution entry becomes a separate child object.
	/// </summary>
	public override void Deco(byte[] buff)
	{
		int pos = 0;
		while(pos < buff.Length)
		{
			keyLen kl = MSerialize.ParseKL(buff, pos);
			pos += 4;
			byte[] vbuff = new byte[kl.Vlen];
			System.Array.Copy(buff, pos, vbuff, 0, kl.Vlen);
			switch(kl.key)
			{
				case 11986:
					TechTypeId = MSerialize.ParseInt(vbuff);
					break;
				case 17952:
					TechId = MSerialize.ParseInt(vbuff);
					break;
				case 31576:
					Point = MSerialize.ParseShort(vbuff);
					break;
				case 11211:
					// vbuff holds exactly one child's bytes, so the child's Deco stops at the end
					// of that slice and cannot read into the next entry.
					Contributes.Add(new DBGuildTechContribute(vbuff));
					break;
			}
			pos += kl.Vlen;
		}
	}

	/// <summary>
	/// Scalars come first, then one nested entry per contribution, in list order.
	/// </summary>
	public override byte[] Enco(byte[] header)
	{
		keyLen kl;
		byte[] buff = new byte[0];
		if (header != default(byte[]) && header.Length > 0)
			buff = MSerialize.AppendByte(buff, header);
		if (TechTypeId != default(int))
		{
			kl.key = 11986;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(TechTypeId));
		}
		if (TechId != default(int))
		{
			kl.key = 17952;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(TechId));
		}
		if (Point != default(short))
		{
			kl.key = 31576;
			kl.Vlen = 2;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfShort(Point));
		}
		foreach(DBGuildTechContribute item in Contributes)
		{
			kl.key = 11211;
			// The length comes from EncoSize, computed before the child is encoded. If it differed
			// from the bytes item.Enco(null) returns, the next header would land at the wrong
			// offset when decoding.
			kl.Vlen = (short)item.EncoSize();
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			// A null header keeps the child bytes free of any prefix, so they match the length
			// just written.
			buff = MSerialize.AppendByte(buff, item.Enco(null));
		}
		return buff;
	}

	/// <summary>
	/// Recursive: each contribution adds its header plus its own size. Point=2 and one contribution
	/// of 14 bytes give 6+4+14=24.
	/// </summary>
	public override int EncoSize()
	{
		int size = 0;
		if (TechTypeId != default(int))
		{
			size += 8;
		}
		if (TechId != default(int))
		{
			size += 8;
		}
		if (Point != default(short))
		{
			size += 6;
		}
		foreach(DBGuildTechContribute item in Contributes)
		{
			size += 4 + item.EncoSize();
		}
		return size;
	}

	/// <summary>
	/// Nested contributions are printed with their own ToString inside an inner brace pair.
	/// </summary>
	public override string ToString()
	{
		string source = "{";
		source += "TechTypeId=" + TechTypeId.ToString() + ",";
		source += "TechId=" + TechId.ToString() + ",";
		source += "Point=" + Point.ToString() + ",";
		source += "Contributes={";
		foreach (DBGuildTechContribute item in Contributes)
		{
			source += item.ToString() + ",";
		}
		source += "},";
		source += "}";
		return source;
	}

}
/// <summary>
/// The full guild record: scalar metadata, several strings, and three nested lists. The Techs list
/// itself nests contribution lists, so one encoded guild can hold three levels.
/// </summary>
public class DBGuild : MSerialize
{
	public int CreateTime;
	public int DissolveTime;
	public int Exp;
	public short Level;
	public int GuildId;
	public string Banner = string.Empty;
	public short MedalMin;
	public string ContactWay = string.Empty;
	public string Notice = string.Empty;
	public string Description = string.Empty;
	/// <summary>
	/// Stored as a one-byte entry, like the other char fields.
	/// </summary>
	public char IviteType;
	public string Name = string.Empty;
	public int GuildActWinNum;
	public List<DBGuildMember> Members = new List<DBGuildMember>();
	public List<DBGuildApply> Applys = new List<DBGuildApply>();
	public List<DBGuildTech> Techs = new List<DBGuildTech>();

	public DBGuild(byte[] buff)
	{
		Deco(buff);
	}

	public DBGuild()
	{
	}

	/// <summary>
	/// Decodes up to sixteen keys. Each of the three list keys builds a fresh child from its slice
	/// and appends it, so entries of all three lists may be interleaved in any order.
	/// </summary>
	public override void Deco(byte[] buff)
	{
		int pos = 0;
		while(pos < buff.Length)
		{
			keyLen kl = MSerialize.ParseKL(buff, pos);
			pos += 4;
			byte[] vbuff = new byte[kl.Vlen];
			System.Array.Copy(buff, pos, vbuff, 0, kl.Vlen);
			switch(kl.key)
			{
				case 3900:
					CreateTime = MSerialize.ParseInt(vbuff);
					break;
				case 10057:
					DissolveTime = MSerialize.ParseInt(vbuff);
					break;
				case 17018:
					Exp = MSerialize.ParseInt(vbuff);
					break;
				case 31960:
					Level = MSerialize.ParseShort(vbuff);
					break;
				case 12387:
					GuildId = MSerialize.ParseInt(vbuff);
					break;
				case 32749:
					Banner = MSerialize.ParseString(vbuff);
					break;
				case 1879:
					MedalMin = MSerialize.ParseShort(vbuff);
					break;
				case 22304:
					ContactWay = MSerialize.ParseString(vbuff);
					break;
				case 801:
					Notice = MSerialize.ParseString(vbuff);
					break;
				case 7059:
					Description = MSerialize.ParseString(vbuff);
					break;
				case 19241:
					IviteType = MSerialize.ParseChar(vbuff);
					break;
				case 1828:
					Name = MSerialize.ParseString(vbuff);
					break;
				case 29300:
					GuildActWinNum = MSerialize.ParseInt(vbuff);
					break;
				case 27589:
					// Appends, so decoding into a guild that already has members keeps the old
					// ones as well.
					Members.Add(new DBGuildMember(vbuff));
					break;
				case 22355:
					Applys.Add(new DBGuildApply(vbuff));
					break;
				case 12109:
					Techs.Add(new DBGuildTech(vbuff));
					break;
			}
			pos += kl.Vlen;
		}
	}

	/// <summary>
	/// Scalars and strings are written first, then Members, Applys and Techs, each in list order.
	/// The string fields use the same conditional length-from-bytes pattern as PlayerName.
	/// </summary>
	public override byte[] Enco(byte[] header)
	{
		keyLen kl;
		byte[] buff = new byte[0];
		if (header != default(byte[]) && header.Length > 0)
			buff = MSerialize.AppendByte(buff, header);
		if (CreateTime != default(int))
		{
			kl.key = 3900;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(CreateTime));
		}
		if (DissolveTime != default(int))
		{
			kl.key = 10057;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(DissolveTime));
		}
		if (Exp != default(int))
		{
			kl.key = 17018;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(Exp));
		}
		if (Level != default(short))
		{
			kl.key = 31960;
			kl.Vlen = 2;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfShort(Level));
		}
		if (GuildId != default(int))
		{
			kl.key = 12387;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(GuildId));
		}
		// Skipped when empty, so Deco leaves an absent Banner as string.Empty rather than null.
		if (Banner.Length > 0)
		{
			kl.key = 32749;
			byte[] tmp = MSerialize.ByteOfString(Banner);
			kl.Vlen = (short)tmp.Length;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, tmp);
		}
		if (MedalMin != default(short))
		{
			kl.key = 1879;
			kl.Vlen = 2;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfShort(MedalMin));
		}
		if (ContactWay.Length > 0)
		{
			kl.key = 22304;
			byte[] tmp = MSerialize.ByteOfString(ContactWay);
			kl.Vlen = (short)tmp.Length;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, tmp);
		}
		if (Notice.Length > 0)
		{
			kl.key = 801;
			byte[] tmp = MSerialize.ByteOfString(Notice);
			kl.Vlen = (short)tmp.Length;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, tmp);
		}
		if (Description.Length > 0)
		{
			kl.key = 7059;
			byte[] tmp = MSerialize.ByteOfString(Description);
			kl.Vlen = (short)tmp.Length;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, tmp);
		}
		if (IviteType != default(char))
		{
			kl.key = 19241;
			kl.Vlen = 1;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfChar(IviteType));
		}
		if (Name.Length > 0)
		{
			kl.key = 1828;
			byte[] tmp = MSerialize.ByteOfString(Name);
			kl.Vlen = (short)tmp.Length;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, tmp);
		}
		if (GuildActWinNum != default(int))
		{
			kl.key = 29300;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(GuildActWinNum));
		}
		// Each member's length comes from its EncoSize. Because the header stores a short, the
		// count has to stay within that type for the entry to decode back.
		foreach(DBGuildMember item in Members)
		{
			kl.key = 27589;
			kl.Vlen = (short)item.EncoSize();
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, item.Enco(null));
		}
		foreach(DBGuildApply item in Applys)
		{
			kl.key = 22355;
			kl.Vlen = (short)item.EncoSize();
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, item.Enco(null));
		}
		foreach(DBGuildTech item in Techs)
		{
			kl.key = 12109;
			kl.Vlen = (short)item.EncoSize();
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, item.Enco(null));
		}
		return buff;
	}

	/// <summary>
	/// Adds up the same conditions Enco tests. Strings count Length+4, and each nested item counts
	/// 4 plus its recursive EncoSize.
	/// </summary>
	public override int EncoSize()
	{
		int size = 0;
		if (CreateTime != default(int))
		{
			size += 8;
		}
		if (DissolveTime != default(int))
		{
			size += 8;
		}
		if (Exp != default(int))
		{
			size += 8;
		}
		if (Level != default(short))
		{
			size += 6;
		}
		if (GuildId != default(int))
		{
			size += 8;
		}
		if (Banner.Length > 0)
		{
			size += Banner.Length + 4;
		}
		if (MedalMin != default(short))
		{
			size += 6;
		}
		if (ContactWay.Length > 0)
		{
			size += ContactWay.Length + 4;
		}
		if (Notice.Length > 0)
		{
			size += Notice.Length + 4;
		}
		if (Description.Length > 0)
		{
			size += Description.Length + 4;
		}
		if (IviteType != default(char))
		{
			size += 5;
		}
		if (Name.Length > 0)
		{
			size += Name.Length + 4;
		}
		if (GuildActWinNum != default(int))
		{
			size += 8;
		}
		// A member whose encoded size is 30 contributes 34 here: the 4-byte entry header plus the
		// member's own bytes.
		foreach(DBGuildMember item in Members)
		{
			size += 4 + item.EncoSize();
		}
		foreach(DBGuildApply item in Applys)
		{
			size += 4 + item.EncoSize();
		}
		// Recursion reaches DBGuildTechContribute through DBGuildTech.EncoSize, so tech sizes
		// already include their contributions.
		foreach(DBGuildTech item in Techs)
		{
			size += 4 + item.EncoSize();
		}
		return size;
	}

	/// <summary>
	/// Builds the whole tree into one string, nesting each child's ToString in inner braces.
	/// </summary>
	public override string ToString()
	{
		string source = "{";
		source += "CreateTime=" + CreateTime.ToString() + ",";
		source += "DissolveTime=" + DissolveTime.ToString() + ",";
		source += "Exp=" + Exp.ToString() + ",";
		source += "Level=" + Level.ToString() + ",";
		source += "GuildId=" + GuildId.ToString() + ",";
		source += "Banner=\"" + Banner + "\",";
		source += "MedalMin=" + MedalMin.ToString() + ",";
		source += "ContactWay=\"" + ContactWay + "\",";
		source += "Notice=\"" + Notice + "\",";
		source += "Description=\"" + Description + "\",";
		source += "IviteType=" + IviteType.ToString() + ",";
		source += "Name=\"" + Name + "\",";
		source += "GuildActWinNum=" + GuildActWinNum.ToString() + ",";
		source += "Members={";
		foreach (DBGuildMember item in Members)
		{
			source += item.ToString() + ",";
		}
		source += "},";
		source += "Applys={";
		foreach (DBGuildApply item in Applys)
		{
			source += item.ToString() + ",";
		}
		source += "},";
		source += "Techs={";
		foreach (DBGuildTech item in Techs)
		{
			source += item.ToString() + ",";
		}
		source += "},";
		source += "}";
		return source;
	}

}
/// <summary>
/// A one-field record. A zero GuildNextId encodes to an empty array, and decoding an empty array
/// gives 0 back.
/// </summary>
public class DBGuildContext : MSerialize
{
	public int GuildNextId;

	public DBGuildContext(byte[] buff)
	{
		Deco(buff);
	}

	public DBGuildContext()
	{
	}

	/// <summary>
	/// The single recognised key sets GuildNextId; every other entry is skipped by its length.
	/// </summary>
	public override void Deco(byte[] buff)
	{
		int pos = 0;
		while(pos < buff.Length)
		{
			keyLen kl = MSerialize.ParseKL(buff, pos);
			pos += 4;
			byte[] vbuff = new byte[kl.Vlen];
			System.Array.Copy(buff, pos, vbuff, 0, kl.Vlen);
			switch(kl.key)
			{
				case 18270:
					GuildNextId = MSerialize.ParseInt(vbuff);
					break;
			}
			pos += kl.Vlen;
		}
	}

	/// <summary>
	/// The output is at most the optional header plus one 8-byte entry.
	/// </summary>
	public override byte[] Enco(byte[] header)
	{
		keyLen kl;
		byte[] buff = new byte[0];
		if (header != default(byte[]) && header.Length > 0)
			buff = MSerialize.AppendByte(buff, header);
		if (GuildNextId != default(int))
		{
			kl.key = 18270;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(GuildNextId));
		}
		return buff;
	}

	/// <summary>
	/// Either 0 or 8, depending only on whether GuildNextId is non-zero.
	/// </summary>
	public override int EncoSize()
	{
		int size = 0;
		if (GuildNextId != default(int))
		{
			size += 8;
		}
		return size;
	}

	public override string ToString()
	{
		string source = "{";
		source += "GuildNextId=" + GuildNextId.ToString() + ",";
		source += "}";
		return source;
	}

}
/// <summary>
/// A standalone list of tech entries. It uses the same key and entry layout as DBGuild.Techs, so
/// each entry's value bytes are the same DBGuildTech encoding.
/// </summary>
public class DBGuildTechList : MSerialize
{
	public List<DBGuildTech> Techs = new List<DBGuildTech>();

	public DBGuildTechList(byte[] buff)
	{
		Deco(buff);
	}

	public DBGuildTechList()
	{
	}

	/// <summary>
	/// Each matching entry becomes a new DBGuildTech built from its slice; other keys are skipped.
	/// </summary>
	public override void Deco(byte[] buff)
	{
		int pos = 0;
		while(pos < buff.Length)
		{
			keyLen kl = MSerialize.ParseKL(buff, pos);
			pos += 4;
			byte[] vbuff = new byte[kl.Vlen];
			System.Array.Copy(buff, pos, vbuff, 0, kl.Vlen);
			switch(kl.key)
			{
				case 12109:
					Techs.Add(new DBGuildTech(vbuff));
					break;
			}
			pos += kl.Vlen;
		}
	}

	/// <summary>
	/// An empty Techs list yields only the optional header, or an empty array when there is none.
	/// </summary>
	public override byte[] Enco(byte[] header)
	{
		keyLen kl;
		byte[] buff = new byte[0];
		if (header != default(byte[]) && header.Length > 0)
			buff = MSerialize.AppendByte(buff, header);
		foreach(DBGuildTech item in Techs)
		{
			kl.key = 12109;
			kl.Vlen = (short)item.EncoSize();
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, item.Enco(null));
		}
		return buff;
	}

	/// <summary>
	/// Two techs of 24 and 8 bytes give (4+24)+(4+8)=40.
	/// </summary>
	public override int EncoSize()
	{
		int size = 0;
		foreach(DBGuildTech item in Techs)
		{
			size += 4 + item.EncoSize();
		}
		return size;
	}

	public override string ToString()
	{
		string source = "{";
		source += "Techs={";
		foreach (DBGuildTech item in Techs)
		{
			source += item.ToString() + ",";
		}
		source += "},";
		source += "}";
		return source;
	}

}
/// <summary>
/// A standalone list of join requests, using the same key and entry layout as DBGuild.Applys.
/// </summary>
public class DBGuildApplyList : MSerialize
{
	public List<DBGuildApply> Applys = new List<DBGuildApply>();

	public DBGuildApplyList(byte[] buff)
	{
		Deco(buff);
	}

	public DBGuildApplyList()
	{
	}

	/// <summary>
	/// Every matching entry adds one DBGuildApply, so a repeated Deco call keeps extending Applys.
	/// </summary>
	public override void Deco(byte[] buff)
	{
		int pos = 0;
		while(pos < buff.Length)
		{
			keyLen kl = MSerialize.ParseKL(buff, pos);
			pos += 4;
			byte[] vbuff = new byte[kl.Vlen];
			System.Array.Copy(buff, pos, vbuff, 0, kl.Vlen);
			switch(kl.key)
			{
				case 22355:
					Applys.Add(new DBGuildApply(vbuff));
					break;
			}
			pos += kl.Vlen;
		}
	}

	/// <summary>
	/// Each request is written with a length taken from its EncoSize, then its header-free bytes.
	/// </summary>
	public override byte[] Enco(byte[] header)
	{
		keyLen kl;
		byte[] buff = new byte[0];
		if (header != default(byte[]) && header.Length > 0)
			buff = MSerialize.AppendByte(buff, header);
		foreach(DBGuildApply item in Applys)
		{
			kl.key = 22355;
			kl.Vlen = (short)item.EncoSize();
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, item.Enco(null));
		}
		return buff;
	}

	/// <summary>
	/// Three applications of 16 bytes each give 3*(4+16)=60.
	/// </summary>
	public override int EncoSize()
	{
		int size = 0;
		foreach(DBGuildApply item in Applys)
		{
			size += 4 + item.EncoSize();
		}
		return size;
	}

	public override string ToString()
	{
		string source = "{";
		source += "Applys={";
		foreach (DBGuildApply item in Applys)
		{
			source += item.ToString() + ",";
		}
		source += "},";
		source += "}";
		return source;
	}

}
/// <summary>
/// A two-field activity record: a one-byte status and an int id, each omitted when zero.
/// </summary>
public class DBGuildActivityContext : MSerialize
{
	public char status;
	public int ActivityId;

	public DBGuildActivityContext(byte[] buff)
	{
		Deco(buff);
	}

	public DBGuildActivityContext()
	{
	}

	/// <summary>
	/// Recognises only the status and ActivityId keys; other entries are skipped by their length.
	/// </summary>
	public override void Deco(byte[] buff)
	{
		int pos = 0;
		while(pos < buff.Length)
		{
			keyLen kl = MSerialize.ParseKL(buff, pos);
			pos += 4;
			byte[] vbuff = new byte[kl.Vlen];
			System.Array.Copy(buff, pos, vbuff, 0, kl.Vlen);
			switch(kl.key)
			{
				case 25340:
					status = MSerialize.ParseChar(vbuff);
					break;
				case 6433:
					ActivityId = MSerialize.ParseInt(vbuff);
					break;
			}
			pos += kl.Vlen;
		}
	}

	/// <summary>
	/// A non-zero status is written as a 1-byte value behind its header, and ActivityId as 4 bytes.
	/// </summary>
	public override byte[] Enco(byte[] header)
	{
		keyLen kl;
		byte[] buff = new byte[0];
		if (header != default(byte[]) && header.Length > 0)
			buff = MSerialize.AppendByte(buff, header);
		if (status != default(char))
		{
			kl.key = 25340;
			kl.Vlen = 1;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfChar(status));
		}
		if (ActivityId != default(int))
		{
			kl.key = 6433;
			kl.Vlen = 4;
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
			buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(ActivityId));
		}
		return buff;
	}

	/// <summary>
	/// A non-zero status with ActivityId=9 gives 5+8=13, matching the bytes Enco writes.
	/// </summary>
	public override int EncoSize()
	{
		int size = 0;
		if (status != default(char))
		{
			size += 5;
		}
		if (ActivityId != default(int))
		{
			size += 8;
		}
		return size;
	}

	/// <summary>
	/// Prints both fields even when they are default; status goes through char.ToString, so a '\0'
	/// status appears as that character.
	/// </summary>
	public override string ToString()
	{
		string source = "{";
		source += "status=" + status.ToString() + ",";
		source += "ActivityId=" + ActivityId.ToString() + ",";
		source += "}";
		return source;
	}

}
