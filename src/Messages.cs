/*
 * Defines message types that turn their public fields into a flat stream of key-length-value
 * records and back, each subclassing MSerialize and relying on its helpers for the byte work. Enco
 * starts from an optional header and appends, for every field that is nonzero or nonempty, a
 * 4-byte key/length record followed by the value bytes, so default values never go on the wire.
 * Deco walks such a buffer record by record, switching on the key and skipping keys it does not
 * handle. EncoSize predicts the body length without the header, and ToString builds a
 * brace-delimited dump. The same key number is reused for the same field across several classes,
 * so both ends of a message must agree on it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Four-field message whose key set is identical to RD_PlayerInfoChange, so bytes produced by
/// either decode into the other.
/// </summary>
public class RD_PlayerLogin: MSerialize
{
	public int PlayerId;
	/// <summary>
	/// Starts as an empty string so Enco and EncoSize can read Length directly; assigning null
	/// would make both throw a NullReferenceException.
	/// </summary>
	public string PlayerName=string.Empty;
	public int PlayerLevel;
	public int Medal;

	/// <summary>
	/// Decodes at construction, so buff must not be null because Deco reads buff.Length; the
	/// parameterless constructor leaves every field at its default.
	/// </summary>
	public RD_PlayerLogin(byte[] buff){
		Deco(buff);
	}
	public RD_PlayerLogin(){
	}

	/// <summary>
	/// Reads records in stream order, each one a 4-byte key/length part and then Vlen value bytes.
	/// Example: a buffer holding PlayerId=5 and Medal=3 is 16 bytes; the first pass reads key 27535
	/// with Vlen 4, copies bytes 4 to 7 and moves si to 8, the second reads key 16884 and moves si
	/// to 16, which ends the loop.
	/// </summary>
	public override void  Deco(byte[] buff)
	{
		int si = 0;
		// An empty buffer skips the loop and leaves all fields at their current values.
		while( si < buff.Length)
		{
			keyLen kl = ParseKL(buff,si);
			// Steps over the key/length part that ParseKL just read; the value begins right after
			// it.
			si+=4;
			byte[] v = new byte[kl.Vlen];
			// Array.Copy throws an ArgumentException when fewer than Vlen bytes remain, so a
			// truncated buffer fails here rather than producing a partial field.
			Array.Copy(buff,si,v,0,kl.Vlen);
			// Keys with no matching case fall through without effect, so fields this class does
			// not know are ignored; when a key appears twice the later value overwrites the
			// earlier.
			switch(kl.key){
				case 27535: PlayerId=ParseInt(v);break;
				case 32485: PlayerName=ParseString(v);break;
				case 11620: PlayerLevel=ParseInt(v);break;
				case 16884: Medal=ParseInt(v);break;
			}
			// Advances by the value length whatever the key, which keeps the cursor aligned on the
			// next record even for skipped keys.
			si += kl.Vlen;
		}
	}


	/// <summary>
	/// Returns header followed by the body; passing null or an empty header yields the body alone.
	/// One keyLen instance is reused and its key and Vlen are reset before each record is written.
	/// </summary>
	public override byte[] Enco(byte[] header)
	{
		keyLen kl = new keyLen();
		byte[] _tmpBuf = new byte[0];
		if(header!=null && header.Length>0){
			_tmpBuf = AppendByte(_tmpBuf,header);
		}
		// A zero int is omitted, and Deco then leaves the field at its default, so zero and absent
		// are indistinguishable to the receiver.
		if(PlayerId!=0){
			kl.key = 27535; kl.Vlen = 4;
		_tmpBuf = AppendByte(_tmpBuf,ByteOfKL(kl));
			_tmpBuf = AppendByte(_tmpBuf,ByteOfInt(PlayerId));
		}

		if(PlayerName.Length>0){
			kl.key = 32485;
			byte[] strBytes = ByteOfString(PlayerName);
			// The length written is the byte count ByteOfString produced, which is what Deco uses
			// to size the value it copies.
			kl.Vlen = (short)strBytes.Length;
			_tmpBuf = AppendByte(_tmpBuf,ByteOfKL(kl));
			_tmpBuf = AppendByte(_tmpBuf,strBytes);
		}

		if(PlayerLevel!=0){
			kl.key = 11620; kl.Vlen = 4;
		_tmpBuf = AppendByte(_tmpBuf,ByteOfKL(kl));
			_tmpBuf = AppendByte(_tmpBuf,ByteOfInt(PlayerLevel));
		}

		if(Medal!=0){
			kl.key = 16884; kl.Vlen = 4;
		_tmpBuf = AppendByte(_tmpBuf,ByteOfKL(kl));
			_tmpBuf = AppendByte(_tmpBuf,ByteOfInt(Medal));
		}
		return _tmpBuf;
	}


	/// <summary>
	/// Adds 8 for each nonzero int (4 header plus 4 value) and string Length plus 4 for a nonempty
	/// name; the header passed to Enco is not counted. Example: PlayerId=5, PlayerName="Ann",
	/// others zero gives 8 + 7 = 15.
	/// </summary>
	public override int EncoSize()
	{
		int _size_=0;
		if(PlayerId!=0) _size_+=8;
		if(PlayerName.Length>0) _size_+=PlayerName.Length + 4;
		if(PlayerLevel!=0) _size_+=8;
		if(Medal!=0) _size_+=8;
		return _size_;
	}
	/// <summary>
	/// Lists every field, including zero and empty ones, each followed by a comma, so the result
	/// ends with ",}"; string values are wrapped in quotes without escaping.
	/// </summary>
	public override string ToString()
	{
		string txt = "{";
		txt+="PlayerId="+PlayerId.ToString()+",";
		txt+="PlayerName=\""+PlayerName+"\",";
		txt+="PlayerLevel="+PlayerLevel.ToString()+",";
		txt+="Medal="+Medal.ToString()+",";
		txt+="}";
		return txt;
	}
}

/// <summary>
/// Reply counterpart whose RecvPlayerId uses key 29905, the same key DR_QueryLoardWarPlayerTown
/// uses for its only field.
/// </summary>
public class DR_PlayerLogin: MSerialize
{
	public int RecvPlayerId;
	public int GuildId;
	public string GuildName=string.Empty;
	public string Gift=string.Empty;

	public DR_PlayerLogin(byte[] buff){
		Deco(buff);
	}
	public DR_PlayerLogin(){
	}

	/// <summary>
	/// Two int keys and two string keys; string values are converted with ParseString from exactly
	/// Vlen bytes.
	/// </summary>
	public override void  Deco(byte[] buff)
	{
		int si = 0;
		while( si < buff.Length)
		{
			keyLen kl = ParseKL(buff,si);
			si+=4;
			byte[] v = new byte[kl.Vlen];
			Array.Copy(buff,si,v,0,kl.Vlen);
			switch(kl.key){
				case 29905: RecvPlayerId=ParseInt(v);break;
				case 12387: GuildId=ParseInt(v);break;
				case 30421: GuildName=ParseString(v);break;
				case 31913: Gift=ParseString(v);break;
			}
			si += kl.Vlen;
		}
	}


	public override byte[] Enco(byte[] header)
	{
		keyLen kl = new keyLen();
		byte[] _tmpBuf = new byte[0];
		if(header!=null && header.Length>0){
			_tmpBuf = AppendByte(_tmpBuf,header);
		}
		if(RecvPlayerId!=0){
			kl.key = 29905; kl.Vlen = 4;
		_tmpBuf = AppendByte(_tmpBuf,ByteOfKL(kl));
			_tmpBuf = AppendByte(_tmpBuf,ByteOfInt(RecvPlayerId));
		}

		if(GuildId!=0){
			kl.key = 12387; kl.Vlen = 4;
		_tmpBuf = AppendByte(_tmpBuf,ByteOfKL(kl));
			_tmpBuf = AppendByte(_tmpBuf,ByteOfInt(GuildId));
		}

		// Empty GuildName is not written, and after decoding it stays empty because its
		// initializer already set it so.
		if(GuildName.Length>0){
			kl.key = 30421;
			byte[] strBytes = ByteOfString(GuildName);
			kl.Vlen = (short)strBytes.Length;
			_tmpBuf = AppendByte(_tmpBuf,ByteOfKL(kl));
			_tmpBuf = AppendByte(_tmpBuf,strBytes);
		}

		// Gift is written last, after GuildName, matching the order of the field declarations.
		if(Gift.Length>0){
			kl.key = 31913;
			byte[] strBytes = ByteOfString(Gift);
			kl.Vlen = (short)strBytes.Length;
			_tmpBuf = AppendByte(_tmpBuf,ByteOfKL(kl));
			_tmpBuf = AppendByte(_tmpBuf,strBytes);
		}
		return _tmpBuf;
	}


	/// <summary>
	/// Example: GuildId=7, GuildName="Red", Gift empty, RecvPlayerId zero gives 8 + 7 = 15.
	/// </summary>
	public override int EncoSize()
	{
		int _size_=0;
		if(RecvPlayerId!=0) _size_+=8;
		if(GuildId!=0) _size_+=8;
		if(GuildName.Length>0) _size_+=GuildName.Length + 4;
		if(Gift.Length>0) _size_+=Gift.Length + 4;
		return _size_;
	}
	public override string ToString()
	{
		string txt = "{";
		txt+="RecvPlayerId="+RecvPlayerId.ToString()+",";
		txt+="GuildId="+GuildId.ToString()+",";
		txt+="GuildName=\""+GuildName+"\",";
		txt+="Gift=\""+Gift+"\",";
		txt+="}";
		return txt;
	}
}

/// <summary>
/// Same keys, types and write order as RD_PlayerLogin.
/// </summary>
public class RD_PlayerInfoChange: MSerialize
{
	public int PlayerId;
	public string PlayerName=string.Empty;
	public int PlayerLevel;
	public int Medal;

	public RD_PlayerInfoChange(byte[] buff){
		Deco(buff);
	}
	public RD_PlayerInfoChange(){
	}

	/// <summary>
	/// Fields missing from buff are not reset, so calling Deco again on a used instance keeps their
	/// earlier values.
	/// </summary>
	public override void  Deco(byte[] buff)
	{
		int si = 0;
		while( si < buff.Length)
		{
			keyLen kl = ParseKL(buff,si);
			si+=4;
			byte[] v = new byte[kl.Vlen];
			Array.Copy(buff,si,v,0,kl.Vlen);
			switch(kl.key){
				case 27535: PlayerId=ParseInt(v);break;
				case 32485: PlayerName=ParseString(v);break;
				case 11620: PlayerLevel=ParseInt(v);break;
				case 16884: Medal=ParseInt(v);break;
			}
			si += kl.Vlen;
		}
	}


	/// <summary>
	/// Writes PlayerId, PlayerName, PlayerLevel and Medal in that order, each only when set.
	/// </summary>
	public override byte[] Enco(byte[] header)
	{
		keyLen kl = new keyLen();
		byte[] _tmpBuf = new byte[0];
		if(header!=null && header.Length>0){
			_tmpBuf = AppendByte(_tmpBuf,header);
		}
		if(PlayerId!=0){
			kl.key = 27535; kl.Vlen = 4;
		_tmpBuf = AppendByte(_tmpBuf,ByteOfKL(kl));
			_tmpBuf = AppendByte(_tmpBuf,ByteOfInt(PlayerId));
		}

		if(PlayerName.Length>0){
			kl.key = 32485;
			byte[] strBytes = ByteOfString(PlayerName);
			kl.Vlen = (short)strBytes.Length;
			_tmpBuf = AppendByte(_tmpBuf,ByteOfKL(kl));
			_tmpBuf = AppendByte(_tmpBuf,strBytes);
		}

		if(PlayerLevel!=0){
			kl.key = 11620; kl.Vlen = 4;
		_tmpBuf = AppendByte(_tmpBuf,ByteOfKL(kl));
			_tmpBuf = AppendByte(_tmpBuf,ByteOfInt(PlayerLevel));
		}

		if(Medal!=0){
			kl.key = 16884; kl.Vlen = 4;
		_tmpBuf = AppendByte(_tmpBuf,ByteOfKL(kl));
			_tmpBuf = AppendByte(_tmpBuf,ByteOfInt(Medal));
		}
		return _tmpBuf;
	}


	/// <summary>
	/// All four fields set with a 5-character name gives 8 + 9 + 8 + 8 = 33.
	/// </summary>
	public override int EncoSize()
	{
		int _size_=0;
		if(PlayerId!=0) _size_+=8;
		if(PlayerName.Length>0) _size_+=PlayerName.Length + 4;
		if(PlayerLevel!=0) _size_+=8;
		if(Medal!=0) _size_+=8;
		return _size_;
	}
	public override string ToString()
	{
		string txt = "{";
		txt+="PlayerId="+PlayerId.ToString()+",";
		txt+="PlayerName=\""+PlayerName+"\",";
		txt+="PlayerLevel="+PlayerLevel.ToString()+",";
		txt+="Medal="+Medal.ToString()+",";
		txt+="}";
		return txt;
	}
}

/// <summary>
/// Single-field message carrying only RecvPlayerId under key 29905.
/// </summary>
public class DR_QueryLoardWarPlayerTown: MSerialize
{
	public int RecvPlayerId;

	public DR_QueryLoardWarPlayerTown(byte[] buff){
		Deco(buff);
	}
	public DR_QueryLoardWarPlayerTown(){
	}

	public override void  Deco(byte[] buff)
	{
		int si = 0;
		while( si < buff.Length)
		{
			keyLen kl = ParseKL(buff,si);
			si+=4;
			byte[] v = new byte[kl.Vlen];
			Array.Copy(buff,si,v,0,kl.Vlen);
			switch(kl.key){
				case 29905: RecvPlayerId=ParseInt(v);break;
			}
			si += kl.Vlen;
		}
	}


	/// <summary>
	/// With RecvPlayerId left at 0 the result is just the header, or an empty array when no header
	/// is given.
	/// </summary>
	public override byte[] Enco(byte[] header)
	{
		keyLen kl = new keyLen();
		byte[] _tmpBuf = new byte[0];
		if(header!=null && header.Length>0){
			_tmpBuf = AppendByte(_tmpBuf,header);
		}
		if(RecvPlayerId!=0){
			kl.key = 29905; kl.Vlen = 4;
		_tmpBuf = AppendByte(_tmpBuf,ByteOfKL(kl));
			_tmpBuf = AppendByte(_tmpBuf,ByteOfInt(RecvPlayerId));
		}
		return _tmpBuf;
	}


	/// <summary>
	/// Returns either 0 or 8, depending only on whether RecvPlayerId is nonzero.
	/// </summary>
	public override int EncoSize()
	{
		int _size_=0;
		if(RecvPlayerId!=0) _size_+=8;
		return _size_;
	}
	public override string ToString()
	{
		string txt = "{";
		txt+="RecvPlayerId="+RecvPlayerId.ToString()+",";
		txt+="}";
		return txt;
	}
}

/// <summary>
/// Single-field message reusing PlayerId's key 27535 from the login messages.
/// </summary>
public class RD_ActivityGiftAck: MSerialize
{
	public int PlayerId;

	public RD_ActivityGiftAck(byte[] buff){
		Deco(buff);
	}
	public RD_ActivityGiftAck(){
	}

	/// <summary>
	/// Only key 27535 is read; any other record in the buffer is stepped over.
	/// </summary>
	public override void  Deco(byte[] buff)
	{
		int si = 0;
		while( si < buff.Length)
		{
			keyLen kl = ParseKL(buff,si);
			si+=4;
			byte[] v = new byte[kl.Vlen];
			Array.Copy(buff,si,v,0,kl.Vlen);
			switch(kl.key){
				case 27535: PlayerId=ParseInt(v);break;
			}
			si += kl.Vlen;
		}
	}


	public override byte[] Enco(byte[] header)
	{
		keyLen kl = new keyLen();
		byte[] _tmpBuf = new byte[0];
		if(header!=null && header.Length>0){
			_tmpBuf = AppendByte(_tmpBuf,header);
		}
		if(PlayerId!=0){
			kl.key = 27535; kl.Vlen = 4;
		_tmpBuf = AppendByte(_tmpBuf,ByteOfKL(kl));
			_tmpBuf = AppendByte(_tmpBuf,ByteOfInt(PlayerId));
		}
		return _tmpBuf;
	}


	public override int EncoSize()
	{
		int _size_=0;
		if(PlayerId!=0) _size_+=8;
		return _size_;
	}
	public override string ToString()
	{
		string txt = "{";
		txt+="PlayerId="+PlayerId.ToString()+",";
		txt+="}";
		return txt;
	}
}

/// <summary>
/// Carries one int, Nothing, under key 12238, the same key CS_GetLordWarResult uses; with the
/// default value of 0 its body is empty.
/// </summary>
public class CS_QueryGuildRank: MSerialize
{
	public int Nothing;

	public CS_QueryGuildRank(byte[] buff){
		Deco(buff);
	}
	public CS_QueryGuildRank(){
	}

	public override void  Deco(byte[] buff)
	{
		int si = 0;
		while( si < buff.Length)
		{
			keyLen kl = ParseKL(buff,si);
			si+=4;
			byte[] v = new byte[kl.Vlen];
			Array.Copy(buff,si,v,0,kl.Vlen);
			switch(kl.key){
				case 12238: Nothing=ParseInt(v);break;
			}
			si += kl.Vlen;
		}
	}


	/// <summary>
	/// A default instance encodes to the header alone, so sending it transmits no field records.
	/// </summary>
	public override byte[] Enco(byte[] header)
	{
		keyLen kl = new keyLen();
		byte[] _tmpBuf = new byte[0];
		if(header!=null && header.Length>0){
			_tmpBuf = AppendByte(_tmpBuf,header);
		}
		if(Nothing!=0){
			kl.key = 12238; kl.Vlen = 4;
		_tmpBuf = AppendByte(_tmpBuf,ByteOfKL(kl));
			_tmpBuf = AppendByte(_tmpBuf,ByteOfInt(Nothing));
		}
		return _tmpBuf;
	}


	public override int EncoSize()
	{
		int _size_=0;
		if(Nothing!=0) _size_+=8;
		return _size_;
	}
	public override string ToString()
	{
		string txt = "{";
		txt+="Nothing="+Nothing.ToString()+",";
		txt+="}";
		return txt;
	}
}

/// <summary>
/// Reply with a Code under key 2088, the same key SC_SummonHero and SC_ExchangeGiftCode use for
/// their Code fields.
/// </summary>
public class SC_QueryGuildRank: MSerialize
{
	public int Code;
	public int RankTime;
	public string Ranks=string.Empty;

	public SC_QueryGuildRank(byte[] buff){
		Deco(buff);
	}
	public SC_QueryGuildRank(){
	}

	public override void  Deco(byte[] buff)
	{
		int si = 0;
		while( si < buff.Length)
		{
			keyLen kl = ParseKL(buff,si);
			si+=4;
			byte[] v = new byte[kl.Vlen];
			Array.Copy(buff,si,v,0,kl.Vlen);
			switch(kl.key){
				case 2088: Code=ParseInt(v);break;
				case 9612: RankTime=ParseInt(v);break;
				// Ranks arrives as one string value; any inner structure is left to ParseString's
				// output and the caller.
				case 18238: Ranks=ParseString(v);break;
			}
			si += kl.Vlen;
		}
	}


	public override byte[] Enco(byte[] header)
	{
		keyLen kl = new keyLen();
		byte[] _tmpBuf = new byte[0];
		if(header!=null && header.Length>0){
			_tmpBuf = AppendByte(_tmpBuf,header);
		}
		if(Code!=0){
			kl.key = 2088; kl.Vlen = 4;
		_tmpBuf = AppendByte(_tmpBuf,ByteOfKL(kl));
			_tmpBuf = AppendByte(_tmpBuf,ByteOfInt(Code));
		}

		if(RankTime!=0){
			kl.key = 9612; kl.Vlen = 4;
		_tmpBuf = AppendByte(_tmpBuf,ByteOfKL(kl));
			_tmpBuf = AppendByte(_tmpBuf,ByteOfInt(RankTime));
		}

		// Ranks is the only variable-length value here, so its record length comes from the
		// encoded bytes instead of the fixed 4.
		if(Ranks.Length>0){
			kl.key = 18238;
			byte[] strBytes = ByteOfString(Ranks);
			kl.Vlen = (short)strBytes.Length;
			_tmpBuf = AppendByte(_tmpBuf,ByteOfKL(kl));
			_tmpBuf = AppendByte(_tmpBuf,strBytes);
		}
		return _tmpBuf;
	}


	/// <summary>
	/// Code and RankTime set with a 10-character Ranks gives 8 + 8 + 14 = 30.
	/// </summary>
	public override int EncoSize()
	{
		int _size_=0;
		if(Code!=0) _size_+=8;
		if(RankTime!=0) _size_+=8;
		if(Ranks.Length>0) _size_+=Ranks.Length + 4;
		return _size_;
	}
	public override string ToString()
	{
		string txt = "{";
		txt+="Code="+Code.ToString()+",";
		txt+="RankTime="+RankTime.ToString()+",";
		txt+="Ranks=\""+Ranks+"\",";
		txt+="}";
		return txt;
	}
}

/// <summary>
/// Three int fields whose keys 26246, 24762 and 3131 match the same-named fields in SC_SummonHero.
/// </summary>
public class CS_SummonHero: MSerialize
{
	public int SummonType;
	public int SummonSubType;
	public int Energy;

	public CS_SummonHero(byte[] buff){
		Deco(buff);
	}
	public CS_SummonHero(){
	}

	public override void  Deco(byte[] buff)
	{
		int si = 0;
		while( si < buff.Length)
		{
			keyLen kl = ParseKL(buff,si);
			si+=4;
			byte[] v = new byte[kl.Vlen];
			Array.Copy(buff,si,v,0,kl.Vlen);
			switch(kl.key){
				case 26246: SummonType=ParseInt(v);break;
				case 24762: SummonSubType=ParseInt(v);break;
				case 3131: Energy=ParseInt(v);break;
			}
			si += kl.Vlen;
		}
	}


	/// <summary>
	/// Writes SummonType, SummonSubType, Energy in order; each is skipped when zero.
	/// </summary>
	public override byte[] Enco(byte[] header)
	{
		keyLen kl = new keyLen();
		byte[] _tmpBuf = new byte[0];
		if(header!=null && header.Length>0){
			_tmpBuf = AppendByte(_tmpBuf,header);
		}
		if(SummonType!=0){
			kl.key = 26246; kl.Vlen = 4;
		_tmpBuf = AppendByte(_tmpBuf,ByteOfKL(kl));
			_tmpBuf = AppendByte(_tmpBuf,ByteOfInt(SummonType));
		}

		if(SummonSubType!=0){
			kl.key = 24762; kl.Vlen = 4;
		_tmpBuf = AppendByte(_tmpBuf,ByteOfKL(kl));
			_tmpBuf = AppendByte(_tmpBuf,ByteOfInt(SummonSubType));
		}

		if(Energy!=0){
			kl.key = 3131; kl.Vlen = 4;
		_tmpBuf = AppendByte(_tmpBuf,ByteOfKL(kl));
			_tmpBuf = AppendByte(_tmpBuf,ByteOfInt(Energy));
		}
		return _tmpBuf;
	}


	/// <summary>
	/// Ranges from 0 to 24 in steps of 8, one step for each nonzero field.
	/// </summary>
	public override int EncoSize()
	{
		int _size_=0;
		if(SummonType!=0) _size_+=8;
		if(SummonSubType!=0) _size_+=8;
		if(Energy!=0) _size_+=8;
		return _size_;
	}
	public override string ToString()
	{
		string txt = "{";
		txt+="SummonType="+SummonType.ToString()+",";
		txt+="SummonSubType="+SummonSubType.ToString()+",";
		txt+="Energy="+Energy.ToString()+",";
		txt+="}";
		return txt;
	}
}

/// <summary>
/// Reply with five ints and one string; field order on the wire differs from the declaration order.
/// </summary>
public class SC_SummonHero: MSerialize
{
	public int Code;
	public int SummonType;
	public string Awards=string.Empty;
	public int SummonSubType;
	public int FreeSummonTime;
	public int Energy;

	public SC_SummonHero(byte[] buff){
		Deco(buff);
	}
	public SC_SummonHero(){
	}

	/// <summary>
	/// Deco does not depend on record order, so Awards is accepted wherever it appears in the
	/// buffer.
	/// </summary>
	public override void  Deco(byte[] buff)
	{
		int si = 0;
		while( si < buff.Length)
		{
			keyLen kl = ParseKL(buff,si);
			si+=4;
			byte[] v = new byte[kl.Vlen];
			Array.Copy(buff,si,v,0,kl.Vlen);
			switch(kl.key){
				case 2088: Code=ParseInt(v);break;
				case 26246: SummonType=ParseInt(v);break;
				case 31283: Awards=ParseString(v);break;
				case 24762: SummonSubType=ParseInt(v);break;
				case 4565: FreeSummonTime=ParseInt(v);break;
				case 3131: Energy=ParseInt(v);break;
			}
			si += kl.Vlen;
		}
	}


	/// <summary>
	/// Writes Code, SummonType, SummonSubType, FreeSummonTime and Energy, then Awards last even
	/// though Awards is declared third.
	/// </summary>
	public override byte[] Enco(byte[] header)
	{
		keyLen kl = new keyLen();
		byte[] _tmpBuf = new byte[0];
		if(header!=null && header.Length>0){
			_tmpBuf = AppendByte(_tmpBuf,header);
		}
		if(Code!=0){
			kl.key = 2088; kl.Vlen = 4;
		_tmpBuf = AppendByte(_tmpBuf,ByteOfKL(kl));
			_tmpBuf = AppendByte(_tmpBuf,ByteOfInt(Code));
		}

		if(SummonType!=0){
			kl.key = 26246; kl.Vlen = 4;
		_tmpBuf = AppendByte(_tmpBuf,ByteOfKL(kl));
			_tmpBuf = AppendByte(_tmpBuf,ByteOfInt(SummonType));
		}

		if(SummonSubType!=0){
			kl.key = 24762; kl.Vlen = 4;
		_tmpBuf = AppendByte(_tmpBuf,ByteOfKL(kl));
			_tmpBuf = AppendByte(_tmpBuf,ByteOfInt(SummonSubType));
		}

		if(FreeSummonTime!=0){
			kl.key = 4565; kl.Vlen = 4;
		_tmpBuf = AppendByte(_tmpBuf,ByteOfKL(kl));
			_tmpBuf = AppendByte(_tmpBuf,ByteOfInt(FreeSummonTime));
		}

		if(Energy!=0){
			kl.key = 3131; kl.Vlen = 4;
		_tmpBuf = AppendByte(_tmpBuf,ByteOfKL(kl));
			_tmpBuf = AppendByte(_tmpBuf,ByteOfInt(Energy));
		}

		// Awards goes after all fixed-size records, so the int fields sit at predictable offsets
		// when all of them are set.
		if(Awards.Length>0){
			kl.key = 31283;
			byte[] strBytes = ByteOfString(Awards);
			kl.Vlen = (short)strBytes.Length;
			_tmpBuf = AppendByte(_tmpBuf,ByteOfKL(kl));
			_tmpBuf = AppendByte(_tmpBuf,strBytes);
		}
		return _tmpBuf;
	}


	/// <summary>
	/// Five nonzero ints and a 12-character Awards give 40 + 16 = 56.
	/// </summary>
	public override int EncoSize()
	{
		int _size_=0;
		if(Code!=0) _size_+=8;
		if(SummonType!=0) _size_+=8;
		if(Awards.Length>0) _size_+=Awards.Length + 4;
		if(SummonSubType!=0) _size_+=8;
		if(FreeSummonTime!=0) _size_+=8;
		if(Energy!=0) _size_+=8;
		return _size_;
	}
	/// <summary>
	/// Prints the fields in the same order Enco writes them, with Awards last.
	/// </summary>
	public override string ToString()
	{
		string txt = "{";
		txt+="Code="+Code.ToString()+",";
		txt+="SummonType="+SummonType.ToString()+",";
		txt+="SummonSubType="+SummonSubType.ToString()+",";
		txt+="FreeSummonTime="+FreeSummonTime.ToString()+",";
		txt+="Energy="+Energy.ToString()+",";
		txt+="Awards=\""+Awards+"\",";
		txt+="}";
		return txt;
	}
}

/// <summary>
/// Single-field request carrying PayTemplateId under key 12070.
/// </summary>
public class CS_SetPayGiftPackage: MSerialize
{
	public int PayTemplateId;

	public CS_SetPayGiftPackage(byte[] buff){
		Deco(buff);
	}
	public CS_SetPayGiftPackage(){
	}

	public override void  Deco(byte[] buff)
	{
		int si = 0;
		while( si < buff.Length)
		{
			keyLen kl = ParseKL(buff,si);
			si+=4;
			byte[] v = new byte[kl.Vlen];
			Array.Copy(buff,si,v,0,kl.Vlen);
			switch(kl.key){
				case 12070: PayTemplateId=ParseInt(v);break;
			}
			si += kl.Vlen;
		}
	}


	/// <summary>
	/// A zero PayTemplateId yields no record at all.
	/// </summary>
	public override byte[] Enco(byte[] header)
	{
		keyLen kl = new keyLen();
		byte[] _tmpBuf = new byte[0];
		if(header!=null && header.Length>0){
			_tmpBuf = AppendByte(_tmpBuf,header);
		}
		if(PayTemplateId!=0){
			kl.key = 12070; kl.Vlen = 4;
		_tmpBuf = AppendByte(_tmpBuf,ByteOfKL(kl));
			_tmpBuf = AppendByte(_tmpBuf,ByteOfInt(PayTemplateId));
		}
		return _tmpBuf;
	}


	public override int EncoSize()
	{
		int _size_=0;
		if(PayTemplateId!=0) _size_+=8;
		return _size_;
	}
	public override string ToString()
	{
		string txt = "{";
		txt+="PayTemplateId="+PayTemplateId.ToString()+",";
		txt+="}";
		return txt;
	}
}

/// <summary>
/// String field first, then an int; both are optional on the wire.
/// </summary>
public class CS_ExchangeGiftCode: MSerialize
{
	public string GiftCode=string.Empty;
	public int PlaceLevel;

	public CS_ExchangeGiftCode(byte[] buff){
		Deco(buff);
	}
	public CS_ExchangeGiftCode(){
	}

	public override void  Deco(byte[] buff)
	{
		int si = 0;
		while( si < buff.Length)
		{
			keyLen kl = ParseKL(buff,si);
			si+=4;
			byte[] v = new byte[kl.Vlen];
			Array.Copy(buff,si,v,0,kl.Vlen);
			switch(kl.key){
				// GiftCode is decoded from the bytes given by Vlen, so its length is whatever the
				// sender wrote.
				case 11138: GiftCode=ParseString(v);break;
				case 10252: PlaceLevel=ParseInt(v);break;
			}
			si += kl.Vlen;
		}
	}


	public override byte[] Enco(byte[] header)
	{
		keyLen kl = new keyLen();
		byte[] _tmpBuf = new byte[0];
		if(header!=null && header.Length>0){
			_tmpBuf = AppendByte(_tmpBuf,header);
		}
		// An empty GiftCode is not written, so the receiver sees the same result as when the field
		// was never set.
		if(GiftCode.Length>0){
			kl.key = 11138;
			byte[] strBytes = ByteOfString(GiftCode);
			kl.Vlen = (short)strBytes.Length;
			_tmpBuf = AppendByte(_tmpBuf,ByteOfKL(kl));
			_tmpBuf = AppendByte(_tmpBuf,strBytes);
		}

		if(PlaceLevel!=0){
			kl.key = 10252; kl.Vlen = 4;
		_tmpBuf = AppendByte(_tmpBuf,ByteOfKL(kl));
			_tmpBuf = AppendByte(_tmpBuf,ByteOfInt(PlaceLevel));
		}
		return _tmpBuf;
	}


	/// <summary>
	/// GiftCode "ABC123" with PlaceLevel 2 gives 10 + 8 = 18.
	/// </summary>
	public override int EncoSize()
	{
		int _size_=0;
		if(GiftCode.Length>0) _size_+=GiftCode.Length + 4;
		if(PlaceLevel!=0) _size_+=8;
		return _size_;
	}
	public override string ToString()
	{
		string txt = "{";
		txt+="GiftCode=\""+GiftCode+"\",";
		txt+="PlaceLevel="+PlaceLevel.ToString()+",";
		txt+="}";
		return txt;
	}
}

/// <summary>
/// Single-field reply carrying only Code under key 2088.
/// </summary>
public class SC_ExchangeGiftCode: MSerialize
{
	public int Code;

	public SC_ExchangeGiftCode(byte[] buff){
		Deco(buff);
	}
	public SC_ExchangeGiftCode(){
	}

	public override void  Deco(byte[] buff)
	{
		int si = 0;
		while( si < buff.Length)
		{
			keyLen kl = ParseKL(buff,si);
			si+=4;
			byte[] v = new byte[kl.Vlen];
			Array.Copy(buff,si,v,0,kl.Vlen);
			switch(kl.key){
				case 2088: Code=ParseInt(v);break;
			}
			si += kl.Vlen;
		}
	}


	/// <summary>
	/// Code 0 encodes to nothing, so the receiver reads the same result as when the field is
	/// absent.
	/// </summary>
	public override byte[] Enco(byte[] header)
	{
		keyLen kl = new keyLen();
		byte[] _tmpBuf = new byte[0];
		if(header!=null && header.Length>0){
			_tmpBuf = AppendByte(_tmpBuf,header);
		}
		if(Code!=0){
			kl.key = 2088; kl.Vlen = 4;
		_tmpBuf = AppendByte(_tmpBuf,ByteOfKL(kl));
			_tmpBuf = AppendByte(_tmpBuf,ByteOfInt(Code));
		}
		return _tmpBuf;
	}


	public override int EncoSize()
	{
		int _size_=0;
		if(Code!=0) _size_+=8;
		return _size_;
	}
	public override string ToString()
	{
		string txt = "{";
		txt+="Code="+Code.ToString()+",";
		txt+="}";
		return txt;
	}
}

/// <summary>
/// Same layout as CS_QueryGuildRank: one int, Nothing, under key 12238.
/// </summary>
public class CS_GetLordWarResult: MSerialize
{
	public int Nothing;

	public CS_GetLordWarResult(byte[] buff){
		Deco(buff);
	}
	public CS_GetLordWarResult(){
	}

	/// <summary>
	/// A buffer containing only unknown keys leaves Nothing at its current value.
	/// </summary>
	public override void  Deco(byte[] buff)
	{
		int si = 0;
		while( si < buff.Length)
		{
			keyLen kl = ParseKL(buff,si);
			si+=4;
			byte[] v = new byte[kl.Vlen];
			Array.Copy(buff,si,v,0,kl.Vlen);
			switch(kl.key){
				case 12238: Nothing=ParseInt(v);break;
			}
			si += kl.Vlen;
		}
	}


	public override byte[] Enco(byte[] header)
	{
		keyLen kl = new keyLen();
		byte[] _tmpBuf = new byte[0];
		if(header!=null && header.Length>0){
			_tmpBuf = AppendByte(_tmpBuf,header);
		}
		if(Nothing!=0){
			kl.key = 12238; kl.Vlen = 4;
		_tmpBuf = AppendByte(_tmpBuf,ByteOfKL(kl));
			_tmpBuf = AppendByte(_tmpBuf,ByteOfInt(Nothing));
		}
		return _tmpBuf;
	}


	public override int EncoSize()
	{
		int _size_=0;
		if(Nothing!=0) _size_+=8;
		return _size_;
	}
	public override string ToString()
	{
		string txt = "{";
		txt+="Nothing="+Nothing.ToString()+",";
		txt+="}";
		return txt;
	}
}

/// <summary>
/// Encodes a list of ints as repeated records sharing key 7248, one record per element.
/// </summary>
public class DBIntList: MSerialize
{
	/// <summary>
	/// Created empty so Deco can append to it and Enco can loop over it without a null check.
	/// </summary>
	public List<int> ids=new List<int>();

	public DBIntList(byte[] buff){
		Deco(buff);
	}
	public DBIntList(){
	}

	public override void  Deco(byte[] buff)
	{
		int si = 0;
		while( si < buff.Length)
		{
			keyLen kl = ParseKL(buff,si);
			si+=4;
			byte[] v = new byte[kl.Vlen];
			Array.Copy(buff,si,v,0,kl.Vlen);
			switch(kl.key){
				// Each matching record appends rather than overwrites, so element order in the
				// buffer is preserved; decoding into a reused instance adds to the entries already
				// present.
				case 7248: ids.Add(ParseInt(v));break;
			}
			si += kl.Vlen;
		}
	}


	public override byte[] Enco(byte[] header)
	{
		keyLen kl = new keyLen();
		byte[] _tmpBuf = new byte[0];
		if(header!=null && header.Length>0){
			_tmpBuf = AppendByte(_tmpBuf,header);
		}
		// Every element is written, including zeros, unlike the single-int fields elsewhere that
		// skip zero.
		foreach(int eId in ids){
			kl.key = 7248; kl.Vlen = 4;
		_tmpBuf = AppendByte(_tmpBuf,ByteOfKL(kl));
			_tmpBuf = AppendByte(_tmpBuf,ByteOfInt(eId));
		}
		return _tmpBuf;
	}


	public override int EncoSize()
	{
		int _size_=0;
		// Each element costs 8 bytes, so three ids give 24 and an empty list gives 0.
		_size_ += 8*ids.Count;
		return _size_;
	}
	/// <summary>
	/// Produces a nested form, e.g. ids 1 and 2 become "{ids={1,2,},}".
	/// </summary>
	public override string ToString()
	{
		string txt = "{";
		txt+="ids={";
		foreach(int eId in ids){
			txt+=eId.ToString()+",";
		}
		txt+="},";
		txt+="}";
		return txt;
	}
}
