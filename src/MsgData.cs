/*
 * Turns a set of message classes into byte buffers and back as a flat run of records, each a
 * 4-byte key/length header followed by the value bytes. Each class derives from MSerialize and
 * keeps only public fields. Enco starts with an optional caller header, then adds one record for
 * every non-zero int and non-empty string. Deco walks the buffer header by header, copies each
 * value out and uses the key to pick the field to fill. EncoSize repeats Enco's per-field choices
 * to total the record size without the header. Parsing and byte-conversion helpers come from the
 * MSerialize base.
 */
using System;

/// <summary>
/// Holds four int fields and two string fields, each tied to one fixed numeric key that appears in
/// both Deco and Enco. If a key is changed in only one of those methods, that field will no longer
/// come back after an encode and decode.
/// </summary>
public class SC_NotifyActivityGift : MSerialize
{

	public int RecvPlayerId;
	public int GiftId;
	public int Timestamp;
	public int ActivityTypeId;
	/// <summary>
	/// Starts empty rather than null so Enco and EncoSize can read Length directly. Assigning null
	/// to this or Res makes both methods throw.
	/// </summary>
	public string ActivityDesc = string.Empty;
	public string Res = string.Empty;

	/// <summary>
	/// Decodes right away. A null buffer throws at the Length access in Deco, and an empty buffer
	/// leaves every field at its default.
	/// </summary>
	public SC_NotifyActivityGift(byte[] buff)
	{
		Deco(buff);
	}
	public SC_NotifyActivityGift()
	{
	}
	/// <summary>
	/// Reads records until the buffer runs out or a record is malformed, and stops quietly instead
	/// of throwing. Fields decoded before the stop keep their values. Fields never seen keep
	/// whatever they already held, because nothing is reset first, so calling Deco again on a used
	/// object merges the results.
	/// </summary>
	public override void Deco(byte[] buff)
	{
		int pos = 0;

		while(pos<buff.Length)
		{
			// A trailing piece shorter than a header is ignored. For a 10-byte buffer holding one
			// int record, pos goes from 0 to 4 to 8, and the 2 bytes left end the loop.
			if(buff.Length - pos < 4)
			{
				break;
			}
			// ParseKL reads a 4-byte header at pos, so pos must advance by 4 before the value
			// is copied.
			keyLen lkl = ParseKL(buff, pos);
			pos += 4;

			// Rejects a negative length, or one that would run past the end, so the Array.Copy
			// below stays inside buff. Decoding stops at the first such record.
			if(lkl.Vlen < 0 || lkl.Vlen > buff.Length - pos)
			{
				break;
			}
			// Each value gets its own array, so ParseInt and ParseString see only this record's
			// bytes.
			byte[] buf = new byte[lkl.Vlen];
			Array.Copy(buff,pos,buf,0,lkl.Vlen);

			// A key with no matching case is skipped by the advance below, so unknown records are
			// passed over. If a key appears twice, the later value overwrites the earlier one.
			switch(lkl.key)
			{
			case 29905:RecvPlayerId  = ParseInt(buf);
				break;
			case 22474:GiftId  = ParseInt(buf);
				break;
			case 11079:Timestamp  = ParseInt(buf);
				break;
			case 10275:ActivityTypeId  = ParseInt(buf);
				break;
			case 24157:ActivityDesc  = ParseString(buf);
				break;
			case 25163:Res  = ParseString(buf);
				break;

			}
			// Moving by Vlen, rather than by the size the field type implies, keeps pos on the
			// next header even when an int record declares a length other than 4.
			pos += lkl.Vlen;
		}
	}
	/// <summary>
	/// Writes the caller's header, then one record for each field that holds a value. Zero ints and
	/// empty strings are left out, so after Deco they read back as defaults, the same as fields
	/// that were never sent.
	/// </summary>
	public override byte[] Enco(byte[] header)
	{
		// One keyLen is reused for every record. Each block sets both key and Vlen before calling
		// ByteOfKL, so nothing carries over from the previous record.
		keyLen lkl = new keyLen();

		// Each AppendByte returns a new array, so newBuf must be reassigned every time.
		byte[] newBuf = new byte[0];
		// A null or empty header adds nothing, so Enco(null) returns only the records, or an empty
		// array when every field is zero or empty.
		if(header != null && header.Length > 0)
		{
			newBuf = AppendByte(newBuf, header);
		}
		// Int records always declare a 4-byte value. Together with the 4-byte header, that is the
		// 8 bytes EncoSize counts for each int.
		if(RecvPlayerId!=0)
		{
			lkl.key = 29905;
			lkl.Vlen = 4;
			newBuf = AppendByte(newBuf, ByteOfKL(lkl));
			newBuf = AppendByte(newBuf, ByteOfInt(RecvPlayerId));
		}
		if(GiftId!=0)
		{
			lkl.key = 22474;
			lkl.Vlen = 4;
			newBuf = AppendByte(newBuf, ByteOfKL(lkl));
			newBuf = AppendByte(newBuf, ByteOfInt(GiftId));
		}
		if(Timestamp!=0)
		{
			lkl.key = 11079;
			lkl.Vlen = 4;
			newBuf = AppendByte(newBuf, ByteOfKL(lkl));
			newBuf = AppendByte(newBuf, ByteOfInt(Timestamp));
		}
		if(ActivityTypeId!=0)
		{
			lkl.key = 10275;
			lkl.Vlen = 4;
			newBuf = AppendByte(newBuf, ByteOfKL(lkl));
			newBuf = AppendByte(newBuf, ByteOfInt(ActivityTypeId));
		}
		if(ActivityDesc.Length>0)
		{
			lkl.key = 24157;
			// The length in the header comes from the encoded bytes, not from the string's
			// character count, because Deco copies exactly Vlen bytes back out.
			byte[] valueBytes = ByteOfString(ActivityDesc);
			lkl.Vlen = (short)valueBytes.Length;;
			newBuf = AppendByte(newBuf, ByteOfKL(lkl));
			newBuf = AppendByte(newBuf, valueBytes);
		}
		if(Res.Length>0)
		{
			lkl.key = 25163;
			byte[] valueBytes = ByteOfString(Res);
			lkl.Vlen = (short)valueBytes.Length;;
			newBuf = AppendByte(newBuf, ByteOfKL(lkl));
			newBuf = AppendByte(newBuf, valueBytes);
		}
		return newBuf;
	}
	/// <summary>
	/// Makes the same per-field choices as Enco but leaves out any header. Each int adds 8, and
	/// each string adds its Length plus 4. With RecvPlayerId = 7, Res = "ok" and everything else
	/// empty, the result is 8 + (2 + 4) = 14.
	/// </summary>
	public override int  EncoSize()
	{
		int len = 0;
		if(RecvPlayerId!=0)
		{
			len+=8;
		}
		if(GiftId!=0)
		{
			len+=8;
		}
		if(Timestamp!=0)
		{
			len+=8;
		}
		if(ActivityTypeId!=0)
		{
			len+=8;
		}
		if(ActivityDesc.Length>0)
		{
			len+=ActivityDesc.Length+4;
		}
		if(Res.Length>0)
		{
			len+=Res.Length+4;
		}
		return len;
	}

	/// <summary>
	/// Lists every field, including the zero and empty ones Enco leaves out. Strings are quoted and
	/// every entry ends with a comma. A fresh instance gives
	/// {RecvPlayerId=0,GiftId=0,Timestamp=0,ActivityTypeId=0,ActivityDesc="",Res="",}.
	/// </summary>
	public override string ToString()
	{
		string log = "{";
		log+="RecvPlayerId="+RecvPlayerId+",";
		log+="GiftId="+GiftId+",";
		log+="Timestamp="+Timestamp+",";
		log+="ActivityTypeId="+ActivityTypeId+",";
		log+="ActivityDesc=\""+ActivityDesc+"\",";
		log+="Res=\""+Res+"\",";
		log+="}";
		return log;
	}
}

/// <summary>
/// Mixes six string fields and four int fields. Keys 2252, 7059, 12954, 32749, 801 and 22304 belong
/// to the same-named fields in CS_GuildModify. Keys 32485, 11620 and 16884 belong to PlayerName,
/// PlayerLevel and Medal in CS_JoinGuild.
/// </summary>
public class CS_GuildCreate : MSerialize
{

	public string Name = string.Empty;
	public int IviteType;
	public string Description = string.Empty;
	public int MedalMin;
	public string Banner = string.Empty;
	public string Notice = string.Empty;
	public string ContactWay = string.Empty;
	public string PlayerName = string.Empty;
	public int PlayerLevel;
	public int Medal;

	public CS_GuildCreate(byte[] buff)
	{
		Deco(buff);
	}
	public CS_GuildCreate()
	{
	}
	/// <summary>
	/// Uses the same record walk as the other Deco methods. Only the key-to-field table differs.
	/// </summary>
	public override void Deco(byte[] buff)
	{
		int pos = 0;

		while(pos<buff.Length)
		{
			if(buff.Length - pos < 4)
			{
				break;
			}
			keyLen lkl = ParseKL(buff, pos);
			pos += 4;

			if(lkl.Vlen < 0 || lkl.Vlen > buff.Length - pos)
			{
				break;
			}
			byte[] buf = new byte[lkl.Vlen];
			Array.Copy(buff,pos,buf,0,lkl.Vlen);

			switch(lkl.key)
			{
			case 1828:Name  = ParseString(buf);
				break;
			case 2252:IviteType  = ParseInt(buf);
				break;
			case 7059:Description  = ParseString(buf);
				break;
			case 12954:MedalMin  = ParseInt(buf);
				break;
			case 32749:Banner  = ParseString(buf);
				break;
			case 801:Notice  = ParseString(buf);
				break;
			case 22304:ContactWay  = ParseString(buf);
				break;
			case 32485:PlayerName  = ParseString(buf);
				break;
			case 11620:PlayerLevel  = ParseInt(buf);
				break;
			case 16884:Medal  = ParseInt(buf);
				break;

			}
			pos += lkl.Vlen;
		}
	}
	/// <summary>
	/// Records are written in the order the fields are declared. Deco does not depend on that
	/// order, because it dispatches on each key.
	/// </summary>
	public override byte[] Enco(byte[] header)
	{
		keyLen lkl = new keyLen();

		byte[] newBuf = new byte[0];
		if(header != null && header.Length > 0)
		{
			newBuf = AppendByte(newBuf, header);
		}
		if(Name.Length>0)
		{
			lkl.key = 1828;
			byte[] valueBytes = ByteOfString(Name);
			lkl.Vlen = (short)valueBytes.Length;;
			newBuf = AppendByte(newBuf, ByteOfKL(lkl));
			newBuf = AppendByte(newBuf, valueBytes);
		}
		if(IviteType!=0)
		{
			lkl.key = 2252;
			lkl.Vlen = 4;
			newBuf = AppendByte(newBuf, ByteOfKL(lkl));
			newBuf = AppendByte(newBuf, ByteOfInt(IviteType));
		}
		if(Description.Length>0)
		{
			lkl.key = 7059;
			byte[] valueBytes = ByteOfString(Description);
			lkl.Vlen = (short)valueBytes.Length;;
			newBuf = AppendByte(newBuf, ByteOfKL(lkl));
			newBuf = AppendByte(newBuf, valueBytes);
		}
		if(MedalMin!=0)
		{
			lkl.key = 12954;
			lkl.Vlen = 4;
			newBuf = AppendByte(newBuf, ByteOfKL(lkl));
			newBuf = AppendByte(newBuf, ByteOfInt(MedalMin));
		}
		if(Banner.Length>0)
		{
			lkl.key = 32749;
			byte[] valueBytes = ByteOfString(Banner);
			lkl.Vlen = (short)valueBytes.Length;;
			newBuf = AppendByte(newBuf, ByteOfKL(lkl));
			newBuf = AppendByte(newBuf, valueBytes);
		}
		if(Notice.Length>0)
		{
			lkl.key = 801;
			byte[] valueBytes = ByteOfString(Notice);
			lkl.Vlen = (short)valueBytes.Length;;
			newBuf = AppendByte(newBuf, ByteOfKL(lkl));
			newBuf = AppendByte(newBuf, valueBytes);
		}
		if(ContactWay.Length>0)
		{
			lkl.key = 22304;
			byte[] valueBytes = ByteOfString(ContactWay);
			lkl.Vlen = (short)valueBytes.Length;;
			newBuf = AppendByte(newBuf, ByteOfKL(lkl));
			newBuf = AppendByte(newBuf, valueBytes);
		}
		if(PlayerName.Length>0)
		{
			lkl.key = 32485;
			byte[] valueBytes = ByteOfString(PlayerName);
			lkl.Vlen = (short)valueBytes.Length;;
			newBuf = AppendByte(newBuf, ByteOfKL(lkl));
			newBuf = AppendByte(newBuf, valueBytes);
		}
		if(PlayerLevel!=0)
		{
			lkl.key = 11620;
			lkl.Vlen = 4;
			newBuf = AppendByte(newBuf, ByteOfKL(lkl));
			newBuf = AppendByte(newBuf, ByteOfInt(PlayerLevel));
		}
		if(Medal!=0)
		{
			lkl.key = 16884;
			lkl.Vlen = 4;
			newBuf = AppendByte(newBuf, ByteOfKL(lkl));
			newBuf = AppendByte(newBuf, ByteOfInt(Medal));
		}
		return newBuf;
	}
	/// <summary>
	/// With Name = "Guild", MedalMin = 10 and everything else empty, this returns (5 + 4) + 8 = 17.
	/// </summary>
	public override int  EncoSize()
	{
		int len = 0;
		if(Name.Length>0)
		{
			len+=Name.Length+4;
		}
		if(IviteType!=0)
		{
			len+=8;
		}
		if(Description.Length>0)
		{
			len+=Description.Length+4;
		}
		if(MedalMin!=0)
		{
			len+=8;
		}
		if(Banner.Length>0)
		{
			len+=Banner.Length+4;
		}
		if(Notice.Length>0)
		{
			len+=Notice.Length+4;
		}
		if(ContactWay.Length>0)
		{
			len+=ContactWay.Length+4;
		}
		if(PlayerName.Length>0)
		{
			len+=PlayerName.Length+4;
		}
		if(PlayerLevel!=0)
		{
			len+=8;
		}
		if(Medal!=0)
		{
			len+=8;
		}
		return len;
	}

	public override string ToString()
	{
		string log = "{";
		log+="Name=\""+Name+"\",";
		log+="IviteType="+IviteType+",";
		log+="Description=\""+Description+"\",";
		log+="MedalMin="+MedalMin+",";
		log+="Banner=\""+Banner+"\",";
		log+="Notice=\""+Notice+"\",";
		log+="ContactWay=\""+ContactWay+"\",";
		log+="PlayerName=\""+PlayerName+"\",";
		log+="PlayerLevel="+PlayerLevel+",";
		log+="Medal="+Medal+",";
		log+="}";
		return log;
	}
}

/// <summary>
/// Uses the same three keys and field types as SC_JoinGuild, so a buffer decodes the same way into
/// either class. Key 2088 fills Code here and in SC_GuildModify and SC_GuildExit as well.
/// </summary>
public class SC_GuildCreate : MSerialize
{

	public int Code;
	public int GuildId;
	public string GuildName = string.Empty;

	public SC_GuildCreate(byte[] buff)
	{
		Deco(buff);
	}
	public SC_GuildCreate()
	{
	}
	public override void Deco(byte[] buff)
	{
		int pos = 0;

		while(pos<buff.Length)
		{
			if(buff.Length - pos < 4)
			{
				break;
			}
			keyLen lkl = ParseKL(buff, pos);
			pos += 4;

			if(lkl.Vlen < 0 || lkl.Vlen > buff.Length - pos)
			{
				break;
			}
			byte[] buf = new byte[lkl.Vlen];
			Array.Copy(buff,pos,buf,0,lkl.Vlen);

			switch(lkl.key)
			{
			case 2088:Code  = ParseInt(buf);
				break;
			case 12387:GuildId  = ParseInt(buf);
				break;
			case 30421:GuildName  = ParseString(buf);
				break;

			}
			pos += lkl.Vlen;
		}
	}
	/// <summary>
	/// A Code of 0 is not written. With GuildId also 0 and GuildName empty, the output is only the
	/// header.
	/// </summary>
	public override byte[] Enco(byte[] header)
	{
		keyLen lkl = new keyLen();

		byte[] newBuf = new byte[0];
		if(header != null && header.Length > 0)
		{
			newBuf = AppendByte(newBuf, header);
		}
		if(Code!=0)
		{
			lkl.key = 2088;
			lkl.Vlen = 4;
			newBuf = AppendByte(newBuf, ByteOfKL(lkl));
			newBuf = AppendByte(newBuf, ByteOfInt(Code));
		}
		if(GuildId!=0)
		{
			lkl.key = 12387;
			lkl.Vlen = 4;
			newBuf = AppendByte(newBuf, ByteOfKL(lkl));
			newBuf = AppendByte(newBuf, ByteOfInt(GuildId));
		}
		if(GuildName.Length>0)
		{
			lkl.key = 30421;
			byte[] valueBytes = ByteOfString(GuildName);
			lkl.Vlen = (short)valueBytes.Length;;
			newBuf = AppendByte(newBuf, ByteOfKL(lkl));
			newBuf = AppendByte(newBuf, valueBytes);
		}
		return newBuf;
	}
	public override int  EncoSize()
	{
		int len = 0;
		if(Code!=0)
		{
			len+=8;
		}
		if(GuildId!=0)
		{
			len+=8;
		}
		if(GuildName.Length>0)
		{
			len+=GuildName.Length+4;
		}
		return len;
	}

	public override string ToString()
	{
		string log = "{";
		log+="Code="+Code+",";
		log+="GuildId="+GuildId+",";
		log+="GuildName=\""+GuildName+"\",";
		log+="}";
		return log;
	}
}

/// <summary>
/// Shares keys with CS_GuildCreate for the overlapping fields, and adds Flag under key 9815.
/// Because zero values are never written, setting IviteType or MedalMin to 0 produces no record for
/// that field.
/// </summary>
public class CS_GuildModify : MSerialize
{

	public int GuildId;
	public int Flag;
	public int IviteType;
	public string Description = string.Empty;
	public int MedalMin;
	public string Banner = string.Empty;
	public string Notice = string.Empty;
	public string ContactWay = string.Empty;

	public CS_GuildModify(byte[] buff)
	{
		Deco(buff);
	}
	public CS_GuildModify()
	{
	}
	public override void Deco(byte[] buff)
	{
		int pos = 0;

		while(pos<buff.Length)
		{
			if(buff.Length - pos < 4)
			{
				break;
			}
			keyLen lkl = ParseKL(buff, pos);
			pos += 4;

			if(lkl.Vlen < 0 || lkl.Vlen > buff.Length - pos)
			{
				break;
			}
			byte[] buf = new byte[lkl.Vlen];
			Array.Copy(buff,pos,buf,0,lkl.Vlen);

			switch(lkl.key)
			{
			case 12387:GuildId  = ParseInt(buf);
				break;
			case 9815:Flag  = ParseInt(buf);
				break;
			case 2252:IviteType  = ParseInt(buf);
				break;
			case 7059:Description  = ParseString(buf);
				break;
			case 12954:MedalMin  = ParseInt(buf);
				break;
			case 32749:Banner  = ParseString(buf);
				break;
			case 801:Notice  = ParseString(buf);
				break;
			case 22304:ContactWay  = ParseString(buf);
				break;

			}
			pos += lkl.Vlen;
		}
	}
	/// <summary>
	/// Same scheme as the other Enco methods: the header first, then records only for non-zero ints
	/// and non-empty strings, in declaration order.
	/// </summary>
	public override byte[] Enco(byte[] header)
	{
		keyLen lkl = new keyLen();

		byte[] newBuf = new byte[0];
		if(header != null && header.Length > 0)
		{
			newBuf = AppendByte(newBuf, header);
		}
		if(GuildId!=0)
		{
			lkl.key = 12387;
			lkl.Vlen = 4;
			newBuf = AppendByte(newBuf, ByteOfKL(lkl));
			newBuf = AppendByte(newBuf, ByteOfInt(GuildId));
		}
		if(Flag!=0)
		{
			lkl.key = 9815;
			lkl.Vlen = 4;
			newBuf = AppendByte(newBuf, ByteOfKL(lkl));
			newBuf = AppendByte(newBuf, ByteOfInt(Flag));
		}
		if(IviteType!=0)
		{
			lkl.key = 2252;
			lkl.Vlen = 4;
			newBuf = AppendByte(newBuf, ByteOfKL(lkl));
			newBuf = AppendByte(newBuf, ByteOfInt(IviteType));
		}
		if(Description.Length>0)
		{
			lkl.key = 7059;
			byte[] valueBytes = ByteOfString(Description);
			lkl.Vlen = (short)valueBytes.Length;;
			newBuf = AppendByte(newBuf, ByteOfKL(lkl));
			newBuf = AppendByte(newBuf, valueBytes);
		}
		if(MedalMin!=0)
		{
			lkl.key = 12954;
			lkl.Vlen = 4;
			newBuf = AppendByte(newBuf, ByteOfKL(lkl));
			newBuf = AppendByte(newBuf, ByteOfInt(MedalMin));
		}
		if(Banner.Length>0)
		{
			lkl.key = 32749;
			byte[] valueBytes = ByteOfString(Banner);
			lkl.Vlen = (short)valueBytes.Length;;
			newBuf = AppendByte(newBuf, ByteOfKL(lkl));
			newBuf = AppendByte(newBuf, valueBytes);
		}
		if(Notice.Length>0)
		{
			lkl.key = 801;
			byte[] valueBytes = ByteOfString(Notice);
			lkl.Vlen = (short)valueBytes.Length;;
			newBuf = AppendByte(newBuf, ByteOfKL(lkl));
			newBuf = AppendByte(newBuf, valueBytes);
		}
		if(ContactWay.Length>0)
		{
			lkl.key = 22304;
			byte[] valueBytes = ByteOfString(ContactWay);
			lkl.Vlen = (short)valueBytes.Length;;
			newBuf = AppendByte(newBuf, ByteOfKL(lkl));
			newBuf = AppendByte(newBuf, valueBytes);
		}
		return newBuf;
	}
	/// <summary>
	/// With GuildId = 4, Flag = 1 and Notice = "hi", this returns 8 + 8 + (2 + 4) = 22.
	/// </summary>
	public override int  EncoSize()
	{
		int len = 0;
		if(GuildId!=0)
		{
			len+=8;
		}
		if(Flag!=0)
		{
			len+=8;
		}
		if(IviteType!=0)
		{
			len+=8;
		}
		if(Description.Length>0)
		{
			len+=Description.Length+4;
		}
		if(MedalMin!=0)
		{
			len+=8;
		}
		if(Banner.Length>0)
		{
			len+=Banner.Length+4;
		}
		if(Notice.Length>0)
		{
			len+=Notice.Length+4;
		}
		if(ContactWay.Length>0)
		{
			len+=ContactWay.Length+4;
		}
		return len;
	}

	public override string ToString()
	{
		string log = "{";
		log+="GuildId="+GuildId+",";
		log+="Flag="+Flag+",";
		log+="IviteType="+IviteType+",";
		log+="Description=\""+Description+"\",";
		log+="MedalMin="+MedalMin+",";
		log+="Banner=\""+Banner+"\",";
		log+="Notice=\""+Notice+"\",";
		log+="ContactWay=\""+ContactWay+"\",";
		log+="}";
		return log;
	}
}

/// <summary>
/// Encodes at most one record. With Code = 3 and a null header, Enco writes 4 header bytes plus 4
/// value bytes, and EncoSize returns 8.
/// </summary>
public class SC_GuildModify : MSerialize
{

	public int Code;

	public SC_GuildModify(byte[] buff)
	{
		Deco(buff);
	}
	public SC_GuildModify()
	{
	}
	public override void Deco(byte[] buff)
	{
		int pos = 0;

		while(pos<buff.Length)
		{
			if(buff.Length - pos < 4)
			{
				break;
			}
			keyLen lkl = ParseKL(buff, pos);
			pos += 4;

			if(lkl.Vlen < 0 || lkl.Vlen > buff.Length - pos)
			{
				break;
			}
			byte[] buf = new byte[lkl.Vlen];
			Array.Copy(buff,pos,buf,0,lkl.Vlen);

			switch(lkl.key)
			{
			case 2088:Code  = ParseInt(buf);
				break;

			}
			pos += lkl.Vlen;
		}
	}
	public override byte[] Enco(byte[] header)
	{
		keyLen lkl = new keyLen();

		byte[] newBuf = new byte[0];
		if(header != null && header.Length > 0)
		{
			newBuf = AppendByte(newBuf, header);
		}
		if(Code!=0)
		{
			lkl.key = 2088;
			lkl.Vlen = 4;
			newBuf = AppendByte(newBuf, ByteOfKL(lkl));
			newBuf = AppendByte(newBuf, ByteOfInt(Code));
		}
		return newBuf;
	}
	public override int  EncoSize()
	{
		int len = 0;
		if(Code!=0)
		{
			len+=8;
		}
		return len;
	}

	public override string ToString()
	{
		string log = "{";
		log+="Code="+Code+",";
		log+="}";
		return log;
	}
}

/// <summary>
/// Has a single int field. While Nothing is 0, Enco returns just the header, or an empty array when
/// the header is null or empty, and EncoSize returns 0.
/// </summary>
public class CS_GuildExit : MSerialize
{

	public int Nothing;

	public CS_GuildExit(byte[] buff)
	{
		Deco(buff);
	}
	public CS_GuildExit()
	{
	}
	public override void Deco(byte[] buff)
	{
		int pos = 0;

		while(pos<buff.Length)
		{
			if(buff.Length - pos < 4)
			{
				break;
			}
			keyLen lkl = ParseKL(buff, pos);
			pos += 4;

			if(lkl.Vlen < 0 || lkl.Vlen > buff.Length - pos)
			{
				break;
			}
			byte[] buf = new byte[lkl.Vlen];
			Array.Copy(buff,pos,buf,0,lkl.Vlen);

			switch(lkl.key)
			{
			case 12238:Nothing  = ParseInt(buf);
				break;

			}
			pos += lkl.Vlen;
		}
	}
	public override byte[] Enco(byte[] header)
	{
		keyLen lkl = new keyLen();

		byte[] newBuf = new byte[0];
		if(header != null && header.Length > 0)
		{
			newBuf = AppendByte(newBuf, header);
		}
		if(Nothing!=0)
		{
			lkl.key = 12238;
			lkl.Vlen = 4;
			newBuf = AppendByte(newBuf, ByteOfKL(lkl));
			newBuf = AppendByte(newBuf, ByteOfInt(Nothing));
		}
		return newBuf;
	}
	public override int  EncoSize()
	{
		int len = 0;
		if(Nothing!=0)
		{
			len+=8;
		}
		return len;
	}

	public override string ToString()
	{
		string log = "{";
		log+="Nothing="+Nothing+",";
		log+="}";
		return log;
	}
}

/// <summary>
/// All four fields are ints, so EncoSize is 8 times the number of non-zero fields. For example, it
/// returns 24 when Code, QuitPlayerId and GuildId are set and IsDissolve is 0.
/// </summary>
public class SC_GuildExit : MSerialize
{

	public int Code;
	public int IsDissolve;
	public int QuitPlayerId;
	public int GuildId;

	public SC_GuildExit(byte[] buff)
	{
		Deco(buff);
	}
	public SC_GuildExit()
	{
	}
	public override void Deco(byte[] buff)
	{
		int pos = 0;

		while(pos<buff.Length)
		{
			if(buff.Length - pos < 4)
			{
				break;
			}
			keyLen lkl = ParseKL(buff, pos);
			pos += 4;

			if(lkl.Vlen < 0 || lkl.Vlen > buff.Length - pos)
			{
				break;
			}
			byte[] buf = new byte[lkl.Vlen];
			Array.Copy(buff,pos,buf,0,lkl.Vlen);

			switch(lkl.key)
			{
			case 2088:Code  = ParseInt(buf);
				break;
			case 25750:IsDissolve  = ParseInt(buf);
				break;
			case 30454:QuitPlayerId  = ParseInt(buf);
				break;
			case 12387:GuildId  = ParseInt(buf);
				break;

			}
			pos += lkl.Vlen;
		}
	}
	public override byte[] Enco(byte[] header)
	{
		keyLen lkl = new keyLen();

		byte[] newBuf = new byte[0];
		if(header != null && header.Length > 0)
		{
			newBuf = AppendByte(newBuf, header);
		}
		if(Code!=0)
		{
			lkl.key = 2088;
			lkl.Vlen = 4;
			newBuf = AppendByte(newBuf, ByteOfKL(lkl));
			newBuf = AppendByte(newBuf, ByteOfInt(Code));
		}
		if(IsDissolve!=0)
		{
			lkl.key = 25750;
			lkl.Vlen = 4;
			newBuf = AppendByte(newBuf, ByteOfKL(lkl));
			newBuf = AppendByte(newBuf, ByteOfInt(IsDissolve));
		}
		if(QuitPlayerId!=0)
		{
			lkl.key = 30454;
			lkl.Vlen = 4;
			newBuf = AppendByte(newBuf, ByteOfKL(lkl));
			newBuf = AppendByte(newBuf, ByteOfInt(QuitPlayerId));
		}
		if(GuildId!=0)
		{
			lkl.key = 12387;
			lkl.Vlen = 4;
			newBuf = AppendByte(newBuf, ByteOfKL(lkl));
			newBuf = AppendByte(newBuf, ByteOfInt(GuildId));
		}
		return newBuf;
	}
	public override int  EncoSize()
	{
		int len = 0;
		if(Code!=0)
		{
			len+=8;
		}
		if(IsDissolve!=0)
		{
			len+=8;
		}
		if(QuitPlayerId!=0)
		{
			len+=8;
		}
		if(GuildId!=0)
		{
			len+=8;
		}
		return len;
	}

	public override string ToString()
	{
		string log = "{";
		log+="Code="+Code+",";
		log+="IsDissolve="+IsDissolve+",";
		log+="QuitPlayerId="+QuitPlayerId+",";
		log+="GuildId="+GuildId+",";
		log+="}";
		return log;
	}
}

/// <summary>
/// PlayerId uses key 27535, the same key CS_JoinGuild uses for its PlayerId.
/// </summary>
public class CS_GuildKick : MSerialize
{

	public int PlayerId;

	public CS_GuildKick(byte[] buff)
	{
		Deco(buff);
	}
	public CS_GuildKick()
	{
	}
	public override void Deco(byte[] buff)
	{
		int pos = 0;

		while(pos<buff.Length)
		{
			if(buff.Length - pos < 4)
			{
				break;
			}
			keyLen lkl = ParseKL(buff, pos);
			pos += 4;

			if(lkl.Vlen < 0 || lkl.Vlen > buff.Length - pos)
			{
				break;
			}
			byte[] buf = new byte[lkl.Vlen];
			Array.Copy(buff,pos,buf,0,lkl.Vlen);

			switch(lkl.key)
			{
			case 27535:PlayerId  = ParseInt(buf);
				break;

			}
			pos += lkl.Vlen;
		}
	}
	public override byte[] Enco(byte[] header)
	{
		keyLen lkl = new keyLen();

		byte[] newBuf = new byte[0];
		if(header != null && header.Length > 0)
		{
			newBuf = AppendByte(newBuf, header);
		}
		if(PlayerId!=0)
		{
			lkl.key = 27535;
			lkl.Vlen = 4;
			newBuf = AppendByte(newBuf, ByteOfKL(lkl));
			newBuf = AppendByte(newBuf, ByteOfInt(PlayerId));
		}
		return newBuf;
	}
	public override int  EncoSize()
	{
		int len = 0;
		if(PlayerId!=0)
		{
			len+=8;
		}
		return len;
	}

	public override string ToString()
	{
		string log = "{";
		log+="PlayerId="+PlayerId+",";
		log+="}";
		return log;
	}
}

public class CS_JoinGuild : MSerialize
{

	public int GuildId;
	public int PlayerId;
	public string PlayerName = string.Empty;
	public int Medal;
	public int PlayerLevel;

	public CS_JoinGuild(byte[] buff)
	{
		Deco(buff);
	}
	public CS_JoinGuild()
	{
	}
	/// <summary>
	/// A buffer that ends partway through a record fails the length check. For example, a header
	/// announcing 6 bytes with only 3 left ends decoding and leaves later fields untouched.
	/// </summary>
	public override void Deco(byte[] buff)
	{
		int pos = 0;

		while(pos<buff.Length)
		{
			if(buff.Length - pos < 4)
			{
				break;
			}
			keyLen lkl = ParseKL(buff, pos);
			pos += 4;

			if(lkl.Vlen < 0 || lkl.Vlen > buff.Length - pos)
			{
				break;
			}
			byte[] buf = new byte[lkl.Vlen];
			Array.Copy(buff,pos,buf,0,lkl.Vlen);

			switch(lkl.key)
			{
			case 12387:GuildId  = ParseInt(buf);
				break;
			case 27535:PlayerId  = ParseInt(buf);
				break;
			case 32485:PlayerName  = ParseString(buf);
				break;
			case 16884:Medal  = ParseInt(buf);
				break;
			case 11620:PlayerLevel  = ParseInt(buf);
				break;

			}
			pos += lkl.Vlen;
		}
	}
	public override byte[] Enco(byte[] header)
	{
		keyLen lkl = new keyLen();

		byte[] newBuf = new byte[0];
		if(header != null && header.Length > 0)
		{
			newBuf = AppendByte(newBuf, header);
		}
		if(GuildId!=0)
		{
			lkl.key = 12387;
			lkl.Vlen = 4;
			newBuf = AppendByte(newBuf, ByteOfKL(lkl));
			newBuf = AppendByte(newBuf, ByteOfInt(GuildId));
		}
		if(PlayerId!=0)
		{
			lkl.key = 27535;
			lkl.Vlen = 4;
			newBuf = AppendByte(newBuf, ByteOfKL(lkl));
			newBuf = AppendByte(newBuf, ByteOfInt(PlayerId));
		}
		if(PlayerName.Length>0)
		{
			lkl.key = 32485;
			byte[] valueBytes = ByteOfString(PlayerName);
			lkl.Vlen = (short)valueBytes.Length;;
			newBuf = AppendByte(newBuf, ByteOfKL(lkl));
			newBuf = AppendByte(newBuf, valueBytes);
		}
		if(Medal!=0)
		{
			lkl.key = 16884;
			lkl.Vlen = 4;
			newBuf = AppendByte(newBuf, ByteOfKL(lkl));
			newBuf = AppendByte(newBuf, ByteOfInt(Medal));
		}
		if(PlayerLevel!=0)
		{
			lkl.key = 11620;
			lkl.Vlen = 4;
			newBuf = AppendByte(newBuf, ByteOfKL(lkl));
			newBuf = AppendByte(newBuf, ByteOfInt(PlayerLevel));
		}
		return newBuf;
	}
	/// <summary>
	/// With GuildId = 2, PlayerName = "abc" and everything else zero, this returns 8 + (3 + 4) =
	/// 15.
	/// </summary>
	public override int  EncoSize()
	{
		int len = 0;
		if(GuildId!=0)
		{
			len+=8;
		}
		if(PlayerId!=0)
		{
			len+=8;
		}
		if(PlayerName.Length>0)
		{
			len+=PlayerName.Length+4;
		}
		if(Medal!=0)
		{
			len+=8;
		}
		if(PlayerLevel!=0)
		{
			len+=8;
		}
		return len;
	}

	public override string ToString()
	{
		string log = "{";
		log+="GuildId="+GuildId+",";
		log+="PlayerId="+PlayerId+",";
		log+="PlayerName=\""+PlayerName+"\",";
		log+="Medal="+Medal+",";
		log+="PlayerLevel="+PlayerLevel+",";
		log+="}";
		return log;
	}
}

/// <summary>
/// Has the same layout as SC_GuildCreate: key 2088 for Code, 12387 for GuildId and 30421 for
/// GuildName.
/// </summary>
public class SC_JoinGuild : MSerialize
{

	public int Code;
	public int GuildId;
	public string GuildName = string.Empty;

	public SC_JoinGuild(byte[] buff)
	{
		Deco(buff);
	}
	public SC_JoinGuild()
	{
	}
	public override void Deco(byte[] buff)
	{
		int pos = 0;

		while(pos<buff.Length)
		{
			if(buff.Length - pos < 4)
			{
				break;
			}
			keyLen lkl = ParseKL(buff, pos);
			pos += 4;

			if(lkl.Vlen < 0 || lkl.Vlen > buff.Length - pos)
			{
				break;
			}
			byte[] buf = new byte[lkl.Vlen];
			Array.Copy(buff,pos,buf,0,lkl.Vlen);

			// If key 2088 appears twice, Code ends up holding the second value, because each match
			// simply overwrites the field.
			switch(lkl.key)
			{
			case 2088:Code  = ParseInt(buf);
				break;
			case 12387:GuildId  = ParseInt(buf);
				break;
			case 30421:GuildName  = ParseString(buf);
				break;

			}
			pos += lkl.Vlen;
		}
	}
	public override byte[] Enco(byte[] header)
	{
		keyLen lkl = new keyLen();

		byte[] newBuf = new byte[0];
		if(header != null && header.Length > 0)
		{
			newBuf = AppendByte(newBuf, header);
		}
		if(Code!=0)
		{
			lkl.key = 2088;
			lkl.Vlen = 4;
			newBuf = AppendByte(newBuf, ByteOfKL(lkl));
			newBuf = AppendByte(newBuf, ByteOfInt(Code));
		}
		if(GuildId!=0)
		{
			lkl.key = 12387;
			lkl.Vlen = 4;
			newBuf = AppendByte(newBuf, ByteOfKL(lkl));
			newBuf = AppendByte(newBuf, ByteOfInt(GuildId));
		}
		if(GuildName.Length>0)
		{
			lkl.key = 30421;
			byte[] valueBytes = ByteOfString(GuildName);
			lkl.Vlen = (short)valueBytes.Length;;
			newBuf = AppendByte(newBuf, ByteOfKL(lkl));
			newBuf = AppendByte(newBuf, valueBytes);
		}
		return newBuf;
	}
	/// <summary>
	/// Counts nothing for the header, so when a header is passed, Enco's output is longer than this
	/// value by the header's length.
	/// </summary>
	public override int  EncoSize()
	{
		int len = 0;
		if(Code!=0)
		{
			len+=8;
		}
		if(GuildId!=0)
		{
			len+=8;
		}
		if(GuildName.Length>0)
		{
			len+=GuildName.Length+4;
		}
		return len;
	}

	public override string ToString()
	{
		string log = "{";
		log+="Code="+Code+",";
		log+="GuildId="+GuildId+",";
		log+="GuildName=\""+GuildName+"\",";
		log+="}";
		return log;
	}
}
