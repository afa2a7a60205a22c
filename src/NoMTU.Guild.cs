/*
 * Converts a set of message classes to and from a flat key-length-value byte layout, using helpers
 * inherited from MSerialize. Deco walks records made of a 4-byte key/length header followed by
 * Vlen value bytes. It stores each known key into its field and steps over unknown ones. Enco
 * writes an optional caller-supplied header, then one record per field that is non-zero or
 * non-empty, and EncoSize predicts the bytes those records take. Several classes reuse the same
 * key numbers for the same field names, so their records are read the same way by each of them.
 * The byte[] constructor decodes at once, while the empty constructor leaves default values to be
 * filled and encoded.
 */
using System;

/// <summary>
/// Reply carrying an int Code under key 2088 and one string GuildBases under key 21980; the string
/// is kept as text here, with no parsing of any inner structure.
/// </summary>
public class SC_SearchGuild : MSerialize {
	//[protocol('agLists', 'SC', 'SearchGuild')]
	//# 搜索的公会列表 - 公会的标志、等级、名字、军衔、公会人数
	//msc("code:Code|guilds:GuildBases")
	public int Code;
	/// <summary>
	/// Starts as an empty string, not null, because Enco and EncoSize read GuildBases.Length and
	/// would throw on null.
	/// </summary>
	public string GuildBases = string.Empty;
	/// <summary>
	/// Decodes immediately; a null buff throws as soon as Deco reads buff.Length.
	/// </summary>
	public SC_SearchGuild(byte[] buff) {
		Deco(buff);
	}
	public SC_SearchGuild() {
	}
	/// <summary>
	/// Example: a 10-byte buffer whose header gives Vlen 4 moves index 0 to 4, copies bytes 4..7
	/// into the field, and moves index to 8; the 2 bytes left are too few for a header, so the loop
	/// ends. Fields whose key never appears keep their current values; they are not reset.
	/// </summary>
	public override void Deco(byte[] buff) {
		int index = 0;
		while (index < buff.Length) {
			// Trailing bytes shorter than a header are ignored rather than read out of range.
			if (buff.Length - index < 4) {
				break;
			}
			keyLen kl = ParseKL(buff, index);
			index += 4;
			// A negative length or one running past the buffer end stops decoding; fields set by
			// earlier records stay set.
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - index) {
				break;
			}
			// The value is copied out so ParseInt and ParseString see only this record's bytes.
			byte[] b = new byte[kl.Vlen];
			Array.Copy(buff, index, b, 0, kl.Vlen);
			// Unknown keys match no case and are skipped by the index step below; if a key
			// repeats, the last record wins.
			switch(kl.key) {
			case 2088:
				Code = ParseInt(b);
				break;
			case 21980:
				GuildBases = ParseString(b);
				break;
			}
			index += kl.Vlen;
		}
	}
	/// <summary>
	/// The header bytes, if any, go first unchanged; every AppendByte result is assigned back to
	/// ret, so ret always holds everything written so far.
	/// </summary>
	public override byte[] Enco(byte[] header) {
		byte[] ret = new byte[0];
		keyLen kl;
		if(header != null && header.Length > 0) {
			ret = AppendByte(ret, header);
		}
		// A zero Code is not written at all; a decoder that never sees key 2088 leaves Code at its
		// default 0, so the value survives the round trip.
		if(Code != 0) {
			kl.key = 2088;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(Code));
		}
		if(GuildBases.Length > 0) {
			kl.key = 21980;
			byte[] v = ByteOfString(GuildBases);
			// The length comes from the encoded bytes, not the character count, and is stored as a
			// short in the header.
			kl.Vlen = (short)v.Length;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, v);
		}
		return ret;
	}
	/// <summary>
	/// Counts only the records, not the header passed to Enco, and must test the same conditions as
	/// Enco. Example: Code=5 and GuildBases="abc" give 8 + (3 + 4) = 15.
	/// </summary>
	public override int EncoSize() {
		int ret = 0;
		if(Code != 0) {
			ret += 8;
		}
		if(GuildBases.Length > 0) {
			// Adds the string's character count plus the 4-byte record header.
			ret += GuildBases.Length + 4;
		}
		return ret;
	}
	/// <summary>
	/// Produces text such as {Code=0,GuildBases="",}, with a trailing comma before the brace and
	/// the string quoted but not escaped.
	/// </summary>
	public override string ToString() {
		string ret = "{";
		ret += "Code=" + Code.ToString() + ",";
		ret += "GuildBases=\"" + GuildBases + "\",";
		ret += "}";
		return ret;
	}
}
/// <summary>
/// Request with one int GuildId under key 12387; SC_NotifyPlayerJoin reads the same key into its
/// own GuildId.
/// </summary>
public class CS_QueryGuildApprove : MSerialize {
	//[Protocol('query_guild_apply', 'CS', 'QueryGuildApprove')]
	//!公会军衔和权限信息
	//msc("gid:GuildId")
	public int GuildId;
	public CS_QueryGuildApprove(byte[] buff) {
		Deco(buff);
	}
	public CS_QueryGuildApprove() {
	}
	public override void Deco(byte[] buff) {
		// The for loop has no increment clause; i moves forward only inside the body, first past
		// the header and then past the value.
		for(int i = 0; i < buff.Length; ) {
			if (buff.Length - i < 4) {
				break;
			}
			keyLen kl = ParseKL(buff, i);
			i += 4;
			// Same bounds rule as the reply decoders: stop at a negative or overrunning length.
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - i) {
				break;
			}
			byte[] b = new byte[kl.Vlen];
			Array.Copy(buff, i, b, 0, kl.Vlen);
			switch(kl.key) {
			case 12387:
				GuildId = ParseInt(b);
				break;
			}
			i += kl.Vlen;
		}
	}
	/// <summary>
	/// With GuildId left at 0 no record is written, so the result is the header alone, or an empty
	/// array if there is none.
	/// </summary>
	public override byte[] Enco(byte[] header) {
		byte[] ret = new byte[0];
		keyLen kl;
		if(header != null && header.Length > 0) {
			ret = AppendByte(ret, header);
		}
		if(GuildId != 0) {
			kl.key = 12387;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(GuildId));
		}
		return ret;
	}
	/// <summary>
	/// Either 0 or 8, the size of one int record.
	/// </summary>
	public override int EncoSize() {
		int ret = 0;
		if(GuildId != 0) {
			ret += 8;
		}
		return ret;
	}
	public override string ToString() {
		string ret = "{";
		ret += "GuildId=" + GuildId.ToString() + ",";
		ret += "}";
		return ret;
	}
}
/// <summary>
/// Reply with Code under key 2088 and a string Approves under key 8319, decoded and encoded with
/// the same record rules as SC_SearchGuild.
/// </summary>
public class SC_QueryGuildApprove : MSerialize {
	//[protocol('query_guild_apply', 'SC', 'QueryGuildApprove')]
	//# 公会军衔和权限信息
	//msc("code:Code|appr:Approves")
	public int Code;
	/// <summary>
	/// Kept non-null for the Length checks in Enco and EncoSize.
	/// </summary>
	public string Approves = string.Empty;
	public SC_QueryGuildApprove(byte[] buff) {
		Deco(buff);
	}
	public SC_QueryGuildApprove() {
	}
	public override void Deco(byte[] buff) {
		int index = 0;
		while (index < buff.Length) {
			if (buff.Length - index < 4) {
				break;
			}
			keyLen kl = ParseKL(buff, index);
			index += 4;
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - index) {
				break;
			}
			byte[] b = new byte[kl.Vlen];
			Array.Copy(buff, index, b, 0, kl.Vlen);
			// Key 2088 is the same Code key used by the other replies that carry a Code field.
			switch(kl.key) {
			case 2088:
				Code = ParseInt(b);
				break;
			case 8319:
				Approves = ParseString(b);
				break;
			}
			index += kl.Vlen;
		}
	}
	public override byte[] Enco(byte[] header) {
		byte[] ret = new byte[0];
		keyLen kl;
		if(header != null && header.Length > 0) {
			ret = AppendByte(ret, header);
		}
		if(Code != 0) {
			kl.key = 2088;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(Code));
		}
		// An empty Approves string is left out, and decoding without key 8319 leaves it at its
		// previous value.
		if(Approves.Length > 0) {
			kl.key = 8319;
			byte[] v = ByteOfString(Approves);
			kl.Vlen = (short)v.Length;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, v);
		}
		return ret;
	}
	public override int EncoSize() {
		int ret = 0;
		if(Code != 0) {
			ret += 8;
		}
		// Example: Approves="xyz" alone gives 3 + 4 = 7.
		if(Approves.Length > 0) {
			ret += Approves.Length + 4;
		}
		return ret;
	}
	public override string ToString() {
		string ret = "{";
		ret += "Code=" + Code.ToString() + ",";
		ret += "Approves=\"" + Approves + "\",";
		ret += "}";
		return ret;
	}
}
/// <summary>
/// Request whose only field is an int Nothing under key 12238.
/// </summary>
public class CS_QueryGuildTech : MSerialize {
	//[protocol('query_guild_tech', 'CS', 'QueryGuildTech')]
	//!公会科技
	//msc("nothing:Nothing")
	public int Nothing;
	public CS_QueryGuildTech(byte[] buff) {
		Deco(buff);
	}
	public CS_QueryGuildTech() {
	}
	public override void Deco(byte[] buff) {
		// Same header-then-value walk as the other decoders; unknown keys are stepped over.
		for(int i = 0; i < buff.Length; ) {
			if (buff.Length - i < 4) {
				break;
			}
			keyLen kl = ParseKL(buff, i);
			i += 4;
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - i) {
				break;
			}
			byte[] b = new byte[kl.Vlen];
			Array.Copy(buff, i, b, 0, kl.Vlen);
			switch(kl.key) {
			case 12238:
				Nothing = ParseInt(b);
				break;
			}
			i += kl.Vlen;
		}
	}
	public override byte[] Enco(byte[] header) {
		byte[] ret = new byte[0];
		keyLen kl;
		if(header != null && header.Length > 0) {
			ret = AppendByte(ret, header);
		}
		// Nothing defaults to 0, so a freshly constructed request encodes to just the header and
		// EncoSize returns 0.
		if(Nothing != 0) {
			kl.key = 12238;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(Nothing));
		}
		return ret;
	}
	public override int EncoSize() {
		int ret = 0;
		if(Nothing != 0) {
			ret += 8;
		}
		return ret;
	}
	public override string ToString() {
		string ret = "{";
		ret += "Nothing=" + Nothing.ToString() + ",";
		ret += "}";
		return ret;
	}
}
/// <summary>
/// Reply with Code under key 2088 and a string Techs under key 1888.
/// </summary>
public class SC_QueryGuildTech : MSerialize {
	//[protocol('query_guild_tech', 'SC', 'QueryGuildTech')]
	//# 公会科技
	//msc("code:Code|techs:Techs")
	public int Code;
	public string Techs = string.Empty;
	public SC_QueryGuildTech(byte[] buff) {
		Deco(buff);
	}
	public SC_QueryGuildTech() {
	}
	public override void Deco(byte[] buff) {
		int index = 0;
		while (index < buff.Length) {
			if (buff.Length - index < 4) {
				break;
			}
			keyLen kl = ParseKL(buff, index);
			index += 4;
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - index) {
				break;
			}
			byte[] b = new byte[kl.Vlen];
			Array.Copy(buff, index, b, 0, kl.Vlen);
			// Records may come in any order; each is matched by its key alone.
			switch(kl.key) {
			case 2088:
				Code = ParseInt(b);
				break;
			case 1888:
				Techs = ParseString(b);
				break;
			}
			index += kl.Vlen;
		}
	}
	public override byte[] Enco(byte[] header) {
		byte[] ret = new byte[0];
		keyLen kl;
		if(header != null && header.Length > 0) {
			ret = AppendByte(ret, header);
		}
		if(Code != 0) {
			kl.key = 2088;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(Code));
		}
		// Techs is written only when non-empty; its header length is the encoded byte count.
		if(Techs.Length > 0) {
			kl.key = 1888;
			byte[] v = ByteOfString(Techs);
			kl.Vlen = (short)v.Length;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, v);
		}
		return ret;
	}
	public override int EncoSize() {
		int ret = 0;
		if(Code != 0) {
			ret += 8;
		}
		// Example: Code=1 and Techs="ab" give 8 + 6 = 14.
		if(Techs.Length > 0) {
			ret += Techs.Length + 4;
		}
		return ret;
	}
	public override string ToString() {
		string ret = "{";
		ret += "Code=" + Code.ToString() + ",";
		ret += "Techs=\"" + Techs + "\",";
		ret += "}";
		return ret;
	}
}
/// <summary>
/// Request with one int TechType under key 26171; SC_QueryGuildTechRank and both TechClearCooldown
/// classes use the same key for TechType.
/// </summary>
public class CS_QueryGuildTechRank : MSerialize {
	//[protocol('query_guild_tech_rank', 'CS', 'QueryGuildTechRank')]
	//!公会科技
	//msc("type:TechType")
	public int TechType;
	public CS_QueryGuildTechRank(byte[] buff) {
		Deco(buff);
	}
	public CS_QueryGuildTechRank() {
	}
	public override void Deco(byte[] buff) {
		for(int i = 0; i < buff.Length; ) {
			if (buff.Length - i < 4) {
				break;
			}
			keyLen kl = ParseKL(buff, i);
			i += 4;
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - i) {
				break;
			}
			byte[] b = new byte[kl.Vlen];
			Array.Copy(buff, i, b, 0, kl.Vlen);
			switch(kl.key) {
			case 26171:
				TechType = ParseInt(b);
				break;
			}
			i += kl.Vlen;
		}
	}
	/// <summary>
	/// A TechType of 0 is not written and is indistinguishable on the wire from an absent field.
	/// </summary>
	public override byte[] Enco(byte[] header) {
		byte[] ret = new byte[0];
		keyLen kl;
		if(header != null && header.Length > 0) {
			ret = AppendByte(ret, header);
		}
		if(TechType != 0) {
			kl.key = 26171;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(TechType));
		}
		return ret;
	}
	public override int EncoSize() {
		int ret = 0;
		if(TechType != 0) {
			ret += 8;
		}
		return ret;
	}
	public override string ToString() {
		string ret = "{";
		ret += "TechType=" + TechType.ToString() + ",";
		ret += "}";
		return ret;
	}
}
/// <summary>
/// Reply combining Code (2088), TechType (26171) and a string Ranks (18238).
/// </summary>
public class SC_QueryGuildTechRank : MSerialize {
	//[protocol('query_guild_tech_rank', 'SC', 'QueryGuildTechRank')]
	//# 公会科技排行榜
	//msc("code:Code|type:TechType|ranks:Ranks")
	public int Code;
	public int TechType;
	/// <summary>
	/// Non-null start for the Length checks below.
	/// </summary>
	public string Ranks = string.Empty;
	public SC_QueryGuildTechRank(byte[] buff) {
		Deco(buff);
	}
	public SC_QueryGuildTechRank() {
	}
	public override void Deco(byte[] buff) {
		int index = 0;
		while (index < buff.Length) {
			if (buff.Length - index < 4) {
				break;
			}
			keyLen kl = ParseKL(buff, index);
			index += 4;
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - index) {
				break;
			}
			byte[] b = new byte[kl.Vlen];
			Array.Copy(buff, index, b, 0, kl.Vlen);
			// Three known keys; anything else is skipped without error.
			switch(kl.key) {
			case 2088:
				Code = ParseInt(b);
				break;
			case 26171:
				TechType = ParseInt(b);
				break;
			case 18238:
				Ranks = ParseString(b);
				break;
			}
			index += kl.Vlen;
		}
	}
	/// <summary>
	/// Records come out in field order: Code, then TechType, then Ranks, each only if set.
	/// </summary>
	public override byte[] Enco(byte[] header) {
		byte[] ret = new byte[0];
		keyLen kl;
		if(header != null && header.Length > 0) {
			ret = AppendByte(ret, header);
		}
		if(Code != 0) {
			kl.key = 2088;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(Code));
		}
		if(TechType != 0) {
			kl.key = 26171;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(TechType));
		}
		if(Ranks.Length > 0) {
			kl.key = 18238;
			byte[] v = ByteOfString(Ranks);
			kl.Vlen = (short)v.Length;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, v);
		}
		return ret;
	}
	/// <summary>
	/// Example: Code=1, TechType=2 and Ranks="ab" give 8 + 8 + 6 = 22 bytes of records.
	/// </summary>
	public override int EncoSize() {
		int ret = 0;
		if(Code != 0) {
			ret += 8;
		}
		if(TechType != 0) {
			ret += 8;
		}
		if(Ranks.Length > 0) {
			ret += Ranks.Length + 4;
		}
		return ret;
	}
	/// <summary>
	/// Quotes only the string field; the int fields are written bare.
	/// </summary>
	public override string ToString() {
		string ret = "{";
		ret += "Code=" + Code.ToString() + ",";
		ret += "TechType=" + TechType.ToString() + ",";
		ret += "Ranks=\"" + Ranks + "\",";
		ret += "}";
		return ret;
	}
}
/// <summary>
/// Request with one int TechTemplateId under key 3678, the same key SC_TechContribute uses for its
/// field of that name.
/// </summary>
public class CS_TechContribute : MSerialize {
	//[protocol('tech_contribute', 'CS', 'TechContribute')]
	//!公会科技贡献
	//msc("tid:TechTemplateId")
	public int TechTemplateId;
	public CS_TechContribute(byte[] buff) {
		Deco(buff);
	}
	public CS_TechContribute() {
	}
	public override void Deco(byte[] buff) {
		for(int i = 0; i < buff.Length; ) {
			if (buff.Length - i < 4) {
				break;
			}
			keyLen kl = ParseKL(buff, i);
			i += 4;
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - i) {
				break;
			}
			byte[] b = new byte[kl.Vlen];
			Array.Copy(buff, i, b, 0, kl.Vlen);
			switch(kl.key) {
			case 3678:
				TechTemplateId = ParseInt(b);
				break;
			}
			i += kl.Vlen;
		}
	}
	public override byte[] Enco(byte[] header) {
		byte[] ret = new byte[0];
		keyLen kl;
		if(header != null && header.Length > 0) {
			ret = AppendByte(ret, header);
		}
		// Written only when non-zero.
		if(TechTemplateId != 0) {
			kl.key = 3678;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(TechTemplateId));
		}
		return ret;
	}
	public override int EncoSize() {
		int ret = 0;
		if(TechTemplateId != 0) {
			ret += 8;
		}
		return ret;
	}
	public override string ToString() {
		string ret = "{";
		ret += "TechTemplateId=" + TechTemplateId.ToString() + ",";
		ret += "}";
		return ret;
	}
}
/// <summary>
/// Reply with seven int fields, each under its own key; there is no string, so every record is 8
/// bytes.
/// </summary>
public class SC_TechContribute : MSerialize {
	//[protocol('tech_contribute', 'SC', 'TechContribute')]
	//# 公会科技贡献
	//msc("code:Code|gg:GiftId|tid:TechTemplateId|cddat:CDStartTime|maxp:MaxContributePlayerId|maxc:MaxContributeResCount|res:ContributeResCount")
	public int Code;
	public int GiftId;
	public int TechTemplateId;
	public int CDStartTime;
	public int MaxContributePlayerId;
	public int MaxContributeResCount;
	public int ContributeResCount;
	public SC_TechContribute(byte[] buff) {
		Deco(buff);
	}
	public SC_TechContribute() {
	}
	/// <summary>
	/// Each of the seven keys fills one int field; a missing key leaves that field unchanged.
	/// </summary>
	public override void Deco(byte[] buff) {
		int index = 0;
		while (index < buff.Length) {
			if (buff.Length - index < 4) {
				break;
			}
			keyLen kl = ParseKL(buff, index);
			index += 4;
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - index) {
				break;
			}
			byte[] b = new byte[kl.Vlen];
			Array.Copy(buff, index, b, 0, kl.Vlen);
			// Every case calls ParseInt on the copied value bytes, whatever Vlen the header gave.
			switch(kl.key) {
			case 2088:
				Code = ParseInt(b);
				break;
			case 22474:
				GiftId = ParseInt(b);
				break;
			case 3678:
				TechTemplateId = ParseInt(b);
				break;
			case 20455:
				CDStartTime = ParseInt(b);
				break;
			case 15414:
				MaxContributePlayerId = ParseInt(b);
				break;
			case 13957:
				MaxContributeResCount = ParseInt(b);
				break;
			case 13503:
				ContributeResCount = ParseInt(b);
				break;
			}
			index += kl.Vlen;
		}
	}
	/// <summary>
	/// Writes up to seven records in the fixed field order, skipping each field that is zero.
	/// </summary>
	public override byte[] Enco(byte[] header) {
		byte[] ret = new byte[0];
		keyLen kl;
		if(header != null && header.Length > 0) {
			ret = AppendByte(ret, header);
		}
		if(Code != 0) {
			kl.key = 2088;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(Code));
		}
		if(GiftId != 0) {
			kl.key = 22474;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(GiftId));
		}
		if(TechTemplateId != 0) {
			kl.key = 3678;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(TechTemplateId));
		}
		if(CDStartTime != 0) {
			kl.key = 20455;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(CDStartTime));
		}
		if(MaxContributePlayerId != 0) {
			kl.key = 15414;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(MaxContributePlayerId));
		}
		if(MaxContributeResCount != 0) {
			kl.key = 13957;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(MaxContributeResCount));
		}
		if(ContributeResCount != 0) {
			kl.key = 13503;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(ContributeResCount));
		}
		return ret;
	}
	/// <summary>
	/// Equals 8 times the number of non-zero fields; for example, Code, GiftId and CDStartTime set
	/// and the rest 0 give 24.
	/// </summary>
	public override int EncoSize() {
		int ret = 0;
		if(Code != 0) {
			ret += 8;
		}
		if(GiftId != 0) {
			ret += 8;
		}
		if(TechTemplateId != 0) {
			ret += 8;
		}
		if(CDStartTime != 0) {
			ret += 8;
		}
		if(MaxContributePlayerId != 0) {
			ret += 8;
		}
		if(MaxContributeResCount != 0) {
			ret += 8;
		}
		if(ContributeResCount != 0) {
			ret += 8;
		}
		return ret;
	}
	/// <summary>
	/// Lists all seven fields, including those that are zero and so would not be encoded.
	/// </summary>
	public override string ToString() {
		string ret = "{";
		ret += "Code=" + Code.ToString() + ",";
		ret += "GiftId=" + GiftId.ToString() + ",";
		ret += "TechTemplateId=" + TechTemplateId.ToString() + ",";
		ret += "CDStartTime=" + CDStartTime.ToString() + ",";
		ret += "MaxContributePlayerId=" + MaxContributePlayerId.ToString() + ",";
		ret += "MaxContributeResCount=" + MaxContributeResCount.ToString() + ",";
		ret += "ContributeResCount=" + ContributeResCount.ToString() + ",";
		ret += "}";
		return ret;
	}
}
/// <summary>
/// Request with one int TechType under key 26171.
/// </summary>
public class CS_TechClearCooldown : MSerialize {
	//[protocol('tech_clear_cooldown', 'CS', 'TechClearCooldown')]
	//!清除CD
	//msc("type:TechType")
	public int TechType;
	public CS_TechClearCooldown(byte[] buff) {
		Deco(buff);
	}
	public CS_TechClearCooldown() {
	}
	/// <summary>
	/// Same decode loop as CS_QueryGuildTechRank, reading only key 26171.
	/// </summary>
	public override void Deco(byte[] buff) {
		for(int i = 0; i < buff.Length; ) {
			if (buff.Length - i < 4) {
				break;
			}
			keyLen kl = ParseKL(buff, i);
			i += 4;
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - i) {
				break;
			}
			byte[] b = new byte[kl.Vlen];
			Array.Copy(buff, i, b, 0, kl.Vlen);
			switch(kl.key) {
			case 26171:
				TechType = ParseInt(b);
				break;
			}
			i += kl.Vlen;
		}
	}
	public override byte[] Enco(byte[] header) {
		byte[] ret = new byte[0];
		keyLen kl;
		if(header != null && header.Length > 0) {
			ret = AppendByte(ret, header);
		}
		if(TechType != 0) {
			kl.key = 26171;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(TechType));
		}
		return ret;
	}
	public override int EncoSize() {
		int ret = 0;
		if(TechType != 0) {
			ret += 8;
		}
		return ret;
	}
	public override string ToString() {
		string ret = "{";
		ret += "TechType=" + TechType.ToString() + ",";
		ret += "}";
		return ret;
	}
}
/// <summary>
/// Reply with the same single field and key as CS_TechClearCooldown, so bytes encoded by either
/// class decode into the other.
/// </summary>
public class SC_TechClearCooldown : MSerialize {
	//[protocol('tech_clear_cooldown', 'SC', 'TechClearCooldown')]
	//# 清除CD
	//msc("type:TechType")
	public int TechType;
	public SC_TechClearCooldown(byte[] buff) {
		Deco(buff);
	}
	public SC_TechClearCooldown() {
	}
	/// <summary>
	/// Only key 26171 is read; a Code record under 2088 would be skipped here.
	/// </summary>
	public override void Deco(byte[] buff) {
		for(int i = 0; i < buff.Length; ) {
			if (buff.Length - i < 4) {
				break;
			}
			keyLen kl = ParseKL(buff, i);
			i += 4;
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - i) {
				break;
			}
			byte[] b = new byte[kl.Vlen];
			Array.Copy(buff, i, b, 0, kl.Vlen);
			switch(kl.key) {
			case 26171:
				TechType = ParseInt(b);
				break;
			}
			i += kl.Vlen;
		}
	}
	public override byte[] Enco(byte[] header) {
		byte[] ret = new byte[0];
		keyLen kl;
		if(header != null && header.Length > 0) {
			ret = AppendByte(ret, header);
		}
		// A zero TechType yields no record.
		if(TechType != 0) {
			kl.key = 26171;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(TechType));
		}
		return ret;
	}
	public override int EncoSize() {
		int ret = 0;
		if(TechType != 0) {
			ret += 8;
		}
		return ret;
	}
	public override string ToString() {
		string ret = "{";
		ret += "TechType=" + TechType.ToString() + ",";
		ret += "}";
		return ret;
	}
}
/// <summary>
/// Notification with five int fields and one string PlayerName (key 32485); RecvPlayerId (29905)
/// and PlayerId (27535) share keys with SC_NotifyGuildApplyChange.
/// </summary>
public class SC_NotifyGuildApply : MSerialize {
	//[protocol('notify_guild_apply', 'SC', 'NotifyGuildApply')]
	//# 有玩家申请公会
	//msc("recv:RecvPlayerId|pid:PlayerId|nm:PlayerName|lv:PlayerLevel|medal:Medal|dt:ApplyTime")
	public int RecvPlayerId;
	public int PlayerId;
	/// <summary>
	/// Kept non-null for the Length checks in Enco and EncoSize.
	/// </summary>
	public string PlayerName = string.Empty;
	public int PlayerLevel;
	public int Medal;
	public int ApplyTime;
	public SC_NotifyGuildApply(byte[] buff) {
		Deco(buff);
	}
	public SC_NotifyGuildApply() {
	}
	public override void Deco(byte[] buff) {
		int index = 0;
		while (index < buff.Length) {
			if (buff.Length - index < 4) {
				break;
			}
			keyLen kl = ParseKL(buff, index);
			index += 4;
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - index) {
				break;
			}
			byte[] b = new byte[kl.Vlen];
			Array.Copy(buff, index, b, 0, kl.Vlen);
			// The string case uses ParseString and all the others use ParseInt; a record whose key
			// matches no case is skipped.
			switch(kl.key) {
			case 29905:
				RecvPlayerId = ParseInt(b);
				break;
			case 27535:
				PlayerId = ParseInt(b);
				break;
			case 32485:
				PlayerName = ParseString(b);
				break;
			case 11620:
				PlayerLevel = ParseInt(b);
				break;
			case 16884:
				Medal = ParseInt(b);
				break;
			case 20244:
				ApplyTime = ParseInt(b);
				break;
			}
			index += kl.Vlen;
		}
	}
	/// <summary>
	/// Records follow field order: RecvPlayerId, PlayerId, PlayerName, PlayerLevel, Medal,
	/// ApplyTime.
	/// </summary>
	public override byte[] Enco(byte[] header) {
		byte[] ret = new byte[0];
		keyLen kl;
		if(header != null && header.Length > 0) {
			ret = AppendByte(ret, header);
		}
		if(RecvPlayerId != 0) {
			kl.key = 29905;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(RecvPlayerId));
		}
		if(PlayerId != 0) {
			kl.key = 27535;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(PlayerId));
		}
		// The name's header length is taken from its encoded bytes.
		if(PlayerName.Length > 0) {
			kl.key = 32485;
			byte[] v = ByteOfString(PlayerName);
			kl.Vlen = (short)v.Length;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, v);
		}
		if(PlayerLevel != 0) {
			kl.key = 11620;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(PlayerLevel));
		}
		if(Medal != 0) {
			kl.key = 16884;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(Medal));
		}
		if(ApplyTime != 0) {
			kl.key = 20244;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(ApplyTime));
		}
		return ret;
	}
	/// <summary>
	/// Example: all ints non-zero and PlayerName="abcd" give 5 × 8 + (4 + 4) = 48.
	/// </summary>
	public override int EncoSize() {
		int ret = 0;
		if(RecvPlayerId != 0) {
			ret += 8;
		}
		if(PlayerId != 0) {
			ret += 8;
		}
		if(PlayerName.Length > 0) {
			ret += PlayerName.Length + 4;
		}
		if(PlayerLevel != 0) {
			ret += 8;
		}
		if(Medal != 0) {
			ret += 8;
		}
		if(ApplyTime != 0) {
			ret += 8;
		}
		return ret;
	}
	public override string ToString() {
		string ret = "{";
		ret += "RecvPlayerId=" + RecvPlayerId.ToString() + ",";
		ret += "PlayerId=" + PlayerId.ToString() + ",";
		ret += "PlayerName=\"" + PlayerName + "\",";
		ret += "PlayerLevel=" + PlayerLevel.ToString() + ",";
		ret += "Medal=" + Medal.ToString() + ",";
		ret += "ApplyTime=" + ApplyTime.ToString() + ",";
		ret += "}";
		return ret;
	}
}
/// <summary>
/// Notification with two int fields, using the same keys as in SC_NotifyGuildApply.
/// </summary>
public class SC_NotifyGuildApplyChange : MSerialize {
	//[protocol('notify_guild_apply_change', 'SC', 'NotifyGuildApplyChange')]
	//# 公会申请从列表删除某人
	//msc("recv:RecvPlayerId|pid:PlayerId")
	public int RecvPlayerId;
	public int PlayerId;
	public SC_NotifyGuildApplyChange(byte[] buff) {
		Deco(buff);
	}
	public SC_NotifyGuildApplyChange() {
	}
	public override void Deco(byte[] buff) {
		int index = 0;
		while (index < buff.Length) {
			if (buff.Length - index < 4) {
				break;
			}
			keyLen kl = ParseKL(buff, index);
			index += 4;
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - index) {
				break;
			}
			byte[] b = new byte[kl.Vlen];
			Array.Copy(buff, index, b, 0, kl.Vlen);
			// A message that carries only one of the two keys leaves the other field at its
			// current value.
			switch(kl.key) {
			case 29905:
				RecvPlayerId = ParseInt(b);
				break;
			case 27535:
				PlayerId = ParseInt(b);
				break;
			}
			index += kl.Vlen;
		}
	}
	public override byte[] Enco(byte[] header) {
		byte[] ret = new byte[0];
		keyLen kl;
		if(header != null && header.Length > 0) {
			ret = AppendByte(ret, header);
		}
		if(RecvPlayerId != 0) {
			kl.key = 29905;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(RecvPlayerId));
		}
		if(PlayerId != 0) {
			kl.key = 27535;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(PlayerId));
		}
		return ret;
	}
	/// <summary>
	/// Ranges over 0, 8 or 16, depending on how many of the two fields are non-zero.
	/// </summary>
	public override int EncoSize() {
		int ret = 0;
		if(RecvPlayerId != 0) {
			ret += 8;
		}
		if(PlayerId != 0) {
			ret += 8;
		}
		return ret;
	}
	public override string ToString() {
		string ret = "{";
		ret += "RecvPlayerId=" + RecvPlayerId.ToString() + ",";
		ret += "PlayerId=" + PlayerId.ToString() + ",";
		ret += "}";
		return ret;
	}
}
/// <summary>
/// Notification with RecvPlayerId (29905), GuildId (12387) and a string GuildName (30421).
/// </summary>
public class SC_NotifyPlayerJoin : MSerialize {
	//[protocol('notify_player_join', 'SC', 'NotifyPlayerJoin')]
	//# 成功加入某个公会的通知
	//msc("recv:RecvPlayerId|gid:GuildId|gname:GuildName")
	public int RecvPlayerId;
	public int GuildId;
	public string GuildName = string.Empty;
	public SC_NotifyPlayerJoin(byte[] buff) {
		Deco(buff);
	}
	public SC_NotifyPlayerJoin() {
	}
	public override void Deco(byte[] buff) {
		int index = 0;
		while (index < buff.Length) {
			if (buff.Length - index < 4) {
				break;
			}
			keyLen kl = ParseKL(buff, index);
			index += 4;
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - index) {
				break;
			}
			byte[] b = new byte[kl.Vlen];
			Array.Copy(buff, index, b, 0, kl.Vlen);
			// GuildId is read under key 12387, the same key CS_QueryGuildApprove uses.
			switch(kl.key) {
			case 29905:
				RecvPlayerId = ParseInt(b);
				break;
			case 12387:
				GuildId = ParseInt(b);
				break;
			case 30421:
				GuildName = ParseString(b);
				break;
			}
			index += kl.Vlen;
		}
	}
	public override byte[] Enco(byte[] header) {
		byte[] ret = new byte[0];
		keyLen kl;
		if(header != null && header.Length > 0) {
			ret = AppendByte(ret, header);
		}
		if(RecvPlayerId != 0) {
			kl.key = 29905;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(RecvPlayerId));
		}
		if(GuildId != 0) {
			kl.key = 12387;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(GuildId));
		}
		// An empty GuildName is omitted; otherwise its encoded bytes follow a header holding their
		// length.
		if(GuildName.Length > 0) {
			kl.key = 30421;
			byte[] v = ByteOfString(GuildName);
			kl.Vlen = (short)v.Length;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, v);
		}
		return ret;
	}
	public override int EncoSize() {
		int ret = 0;
		if(RecvPlayerId != 0) {
			ret += 8;
		}
		if(GuildId != 0) {
			ret += 8;
		}
		// Example: RecvPlayerId and GuildId set and GuildName="abc" give 8 + 8 + 7 = 23.
		if(GuildName.Length > 0) {
			ret += GuildName.Length + 4;
		}
		return ret;
	}
	/// <summary>
	/// Example output for a default instance: {RecvPlayerId=0,GuildId=0,GuildName="",}.
	/// </summary>
	public override string ToString() {
		string ret = "{";
		ret += "RecvPlayerId=" + RecvPlayerId.ToString() + ",";
		ret += "GuildId=" + GuildId.ToString() + ",";
		ret += "GuildName=\"" + GuildName + "\",";
		ret += "}";
		return ret;
	}
}
