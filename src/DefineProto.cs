/*
 * Defines game network message types as subclasses of MSerialize, each with public fields that
 * travel as a flat run of key/length/value records. Enco writes an optional header and then one
 * record per field that holds a value. Deco walks a buffer record by record and assigns each value
 * by its numeric key, so the order of records does not matter. EncoSize predicts the encoded body
 * length without the header, and ToString gives a brace-wrapped text dump for logs. Both
 * constructors share the same fields, and the byte-array constructor just runs Deco.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Login request carrying a user id string and an account id.
/// </summary>
public class CS_GPGLogin : MSerialize
{
	//string
	public string GPGUserId = String.Empty;
	//int
	public int AccountId ;

	/// <summary>
	/// Decodes at construction, so buff must not be null, since Deco reads buff.Length straight
	/// away.
	/// </summary>
	public CS_GPGLogin(byte[] buff){
		Deco(buff);
	}
	public CS_GPGLogin(){
	}
	/// <summary>
	/// Fields whose keys never appear keep their current values, which on a fresh instance are the
	/// defaults (String.Empty or 0).
	/// </summary>
	public override void Deco(byte[] buff){
		int idx = 0;
		while(idx < buff.Length){
			// ParseKL reads the key and value length at idx, and the fixed 4-byte advance below
			// means that prefix always takes 4 bytes.
			keyLen curr = ParseKL(buff,idx);
			idx += 4;
			byte[] _byte = new byte[curr.Vlen];
			// If Vlen runs past the end of buff, Array.Copy throws ArgumentException, so a
			// truncated buffer aborts decoding rather than giving a partial value.
			Array.Copy(buff,idx,_byte,0,curr.Vlen);
			// Unknown keys match no case and fall through, and their Vlen bytes are still skipped,
			// so extra records are ignored.
			switch(curr.key){
				case 17391: GPGUserId = ParseString(_byte);break;
				case 24137: AccountId = ParseInt(_byte);break;
			}
			// Moving past exactly Vlen bytes keeps idx aligned on the next 4-byte prefix; the loop
			// ends once idx reaches buff.Length.
			idx += curr.Vlen;
		}	
	}
	/// <summary>
	/// Builds the wire form by growing a fresh array with each append: header first, then records
	/// in field order.
	/// </summary>
	public override byte[] Enco(byte[] header){
		keyLen k ;
		byte[] b = new byte[0];
		// A null or empty header adds nothing, so Enco(null) returns only the records.
		if(header != null && header.Length > 0){
			b = AppendByte(b,header);
		}
		// An empty string is not written at all, and on decode the field stays String.Empty, so
		// empty and absent look the same.
		if(GPGUserId.Length > 0){
			k.key = 17391;
			byte[] _byte = ByteOfString(GPGUserId);
			// The length written is the byte count from ByteOfString, not the char count. Casts in
			// C# are unchecked by default, so a count above 32767 would wrap.
			k.Vlen = (short)(_byte.Length);
			b = AppendByte(b,ByteOfKL(k));
			b = AppendByte(b,_byte);
		}
		// Zero is skipped, and a decoded message missing this key leaves AccountId at 0, so 0
		// round-trips as 0.
		if(AccountId != 0 ){
			k.key = 24137;
			k.Vlen = 4;
			b = AppendByte(b,ByteOfKL(k));
			b = AppendByte(b,ByteOfInt(AccountId));
		}
		return b;
	}
	/// <summary>
	/// Counts 4 prefix bytes plus the value width for each field that Enco would write, and leaves
	/// out the header. For example, AccountId 5 with an empty user id gives 8.
	/// </summary>
	public override int EncoSize(){
		int tmp = 0 ;
		if(GPGUserId.Length > 0){
			// Uses the string's char count plus the 4-byte prefix for this record.
			tmp += GPGUserId.Length + 4;
		}
		if(AccountId != 0 ){
			tmp += 8;
		}
		return tmp;
	}
	 /// <summary>
	 /// Trailing commas are kept inside the braces. For example, an empty user id and AccountId 5
	 /// print as {GPGUserId="",AccountId=5,}.
	 /// </summary>
	 public override string ToString(){
		string stream = "{";
		stream+= "GPGUserId=\"" +GPGUserId + "\",";
		stream+= "AccountId=" +AccountId.ToString() + ",";
		stream += "}";
		return stream;
	}
}

/// <summary>
/// Login reply with a result code, account id and check string. The account id uses the same key as
/// in CS_GPGLogin.
/// </summary>
public class SC_GPGLogin : MSerialize {
	//int
	public int Result ;
	//int
	public int AccountId ;
	//string
	public string CheckString = String.Empty;

	public SC_GPGLogin(byte[] buff){
		Deco(buff);
	}
	public SC_GPGLogin(){
	}
	/// <summary>
	/// Same record walk as the other Deco methods. The three keys are told apart only by the
	/// switch, so records may arrive in any order.
	/// </summary>
	public override void Deco(byte[] buff){
		int idx = 0;
		while(idx < buff.Length){
			keyLen curr = ParseKL(buff,idx);
			idx += 4;
			byte[] _byte = new byte[curr.Vlen];
			Array.Copy(buff,idx,_byte,0,curr.Vlen);
			switch(curr.key){
				case 600: Result = ParseInt(_byte);break;
				case 24137: AccountId = ParseInt(_byte);break;
				case 6648: CheckString = ParseString(_byte);break;
			}
			idx += curr.Vlen;
		}	
	}
	/// <summary>
	/// Writes Result, AccountId and then CheckString. Each is omitted when it is zero or empty.
	/// </summary>
	public override byte[] Enco(byte[] header){
		keyLen k ;
		byte[] b = new byte[0];
		if(header != null && header.Length > 0){
			b = AppendByte(b,header);
		}
		// A zero Result is not sent, so a receiver sees 0 whether the field was zero or absent.
		if(Result != 0 ){
			k.key = 600;
			k.Vlen = 4;
			b = AppendByte(b,ByteOfKL(k));
			b = AppendByte(b,ByteOfInt(Result));
		}
		if(AccountId != 0 ){
			k.key = 24137;
			k.Vlen = 4;
			b = AppendByte(b,ByteOfKL(k));
			b = AppendByte(b,ByteOfInt(AccountId));
		}
		if(CheckString.Length > 0){
			k.key = 6648;
			byte[] _byte = ByteOfString(CheckString);
			k.Vlen = (short)(_byte.Length);
			b = AppendByte(b,ByteOfKL(k));
			b = AppendByte(b,_byte);
		}
		return b;
	}
	/// <summary>
	/// Each nonzero int adds 8 (4 prefix and 4 value), and the string adds its length plus 4.
	/// Result 1, AccountId 0 and CheckString "ab" give 8 + 0 + 6 = 14.
	/// </summary>
	public override int EncoSize(){
		int tmp = 0 ;
		if(Result != 0 ){
			tmp += 8;
		}
		if(AccountId != 0 ){
			tmp += 8;
		}
		if(CheckString.Length > 0){
			tmp += CheckString.Length + 4;
		}
		return tmp;
	}
	 public override string ToString(){
		string stream = "{";
		stream+= "Result=" +Result.ToString() + ",";
		stream+= "AccountId=" +AccountId.ToString() + ",";
		stream+= "CheckString=\"" +CheckString + "\",";
		stream += "}";
		return stream;
	}
}

/// <summary>
/// Message pairing a player id with an email string, encoded as one int record and one string
/// record.
/// </summary>
public class CS_RecordingEmail : MSerialize {
	//int
	public int PlayerId ;
	//string
	public string Email = String.Empty;

	public CS_RecordingEmail(byte[] buff){
		Deco(buff);
	}
	public CS_RecordingEmail(){
	}
	public override void Deco(byte[] buff){
		int idx = 0;
		while(idx < buff.Length){
			keyLen curr = ParseKL(buff,idx);
			idx += 4;
			byte[] _byte = new byte[curr.Vlen];
			Array.Copy(buff,idx,_byte,0,curr.Vlen);
			switch(curr.key){
				case 27535: PlayerId = ParseInt(_byte);break;
				case 16355: Email = ParseString(_byte);break;
			}
			idx += curr.Vlen;
		}	
	}
	public override byte[] Enco(byte[] header){
		keyLen k ;
		byte[] b = new byte[0];
		if(header != null && header.Length > 0){
			b = AppendByte(b,header);
		}
		if(PlayerId != 0 ){
			k.key = 27535;
			k.Vlen = 4;
			b = AppendByte(b,ByteOfKL(k));
			b = AppendByte(b,ByteOfInt(PlayerId));
		}
		// An empty Email produces no record, so Enco can return just the header.
		if(Email.Length > 0){
			k.key = 16355;
			byte[] _byte = ByteOfString(Email);
			k.Vlen = (short)(_byte.Length);
			b = AppendByte(b,ByteOfKL(k));
			b = AppendByte(b,_byte);
		}
		return b;
	}
	public override int EncoSize(){
		int tmp = 0 ;
		if(PlayerId != 0 ){
			tmp += 8;
		}
		// Email length plus 4, so "a@b" adds 7.
		if(Email.Length > 0){
			tmp += Email.Length + 4;
		}
		return tmp;
	}
	 public override string ToString(){
		string stream = "{";
		stream+= "PlayerId=" +PlayerId.ToString() + ",";
		stream+= "Email=\"" +Email + "\",";
		stream += "}";
		return stream;
	}
}

/// <summary>
/// Message with a single int field. Its key is the same one used by the other single-field Nothing
/// messages below.
/// </summary>
public class SS_ClientConnected : MSerialize {

	//int
	public int Nothing ;

	public SS_ClientConnected(byte[] buff){
		Deco(buff);
	}
	public SS_ClientConnected(){
	}
	/// <summary>
	/// Only one key is recognized, and every other record is skipped by its length.
	/// </summary>
	public override void Deco(byte[] buff){
		int idx = 0;
		while(idx < buff.Length){
			keyLen curr = ParseKL(buff,idx);
			idx += 4;
			byte[] _byte = new byte[curr.Vlen];
			Array.Copy(buff,idx,_byte,0,curr.Vlen);
			switch(curr.key){
				case 12238: Nothing = ParseInt(_byte);break;
			}
			idx += curr.Vlen;
		}	
	}
	public override byte[] Enco(byte[] header){
		keyLen k ;
		byte[] b = new byte[0];
		if(header != null && header.Length > 0){
			b = AppendByte(b,header);
		}
		// When Nothing is 0, no record is written, and Enco returns just the header (or an empty
		// array when there is none).
		if(Nothing != 0 ){
			k.key = 12238;
			k.Vlen = 4;
			b = AppendByte(b,ByteOfKL(k));
			b = AppendByte(b,ByteOfInt(Nothing));
		}
		return b;
	}
	/// <summary>
	/// Either 0 or 8, depending only on whether Nothing is nonzero.
	/// </summary>
	public override int EncoSize(){
		int tmp = 0 ;
		if(Nothing != 0 ){
			tmp += 8;
		}
		return tmp;
	}
	 public override string ToString(){
		string stream = "{";
		stream+= "Nothing=" +Nothing.ToString() + ",";
		stream += "}";
		return stream;
	}
}

/// <summary>
/// Same layout and key as SS_ClientConnected, so the bytes alone do not tell the two apart; the
/// type the caller chooses does.
/// </summary>
public class SS_ClientDisconnect : MSerialize {

	//int
	public int Nothing ;

	public SS_ClientDisconnect(byte[] buff){
		Deco(buff);
	}
	public SS_ClientDisconnect(){
	}
	/// <summary>
	/// Decodes a single keyed int, exactly as in SS_ClientConnected.
	/// </summary>
	public override void Deco(byte[] buff){
		int idx = 0;
		while(idx < buff.Length){
			keyLen curr = ParseKL(buff,idx);
			idx += 4;
			byte[] _byte = new byte[curr.Vlen];
			Array.Copy(buff,idx,_byte,0,curr.Vlen);
			switch(curr.key){
				case 12238: Nothing = ParseInt(_byte);break;
			}
			idx += curr.Vlen;
		}	
	}
	public override byte[] Enco(byte[] header){
		keyLen k ;
		byte[] b = new byte[0];
		if(header != null && header.Length > 0){
			b = AppendByte(b,header);
		}
		if(Nothing != 0 ){
			k.key = 12238;
			k.Vlen = 4;
			b = AppendByte(b,ByteOfKL(k));
			b = AppendByte(b,ByteOfInt(Nothing));
		}
		return b;
	}
	public override int EncoSize(){
		int tmp = 0 ;
		if(Nothing != 0 ){
			tmp += 8;
		}
		return tmp;
	}
	 public override string ToString(){
		string stream = "{";
		stream+= "Nothing=" +Nothing.ToString() + ",";
		stream += "}";
		return stream;
	}
}

/// <summary>
/// Carries one int return code under its own key.
/// </summary>
public class SC_ServerBusyNow : MSerialize {

	//int
	public int ReturnCode ;

	public SC_ServerBusyNow(byte[] buff){
		Deco(buff);
	}
	public SC_ServerBusyNow(){
	}
	public override void Deco(byte[] buff){
		int idx = 0;
		while(idx < buff.Length){
			keyLen curr = ParseKL(buff,idx);
			idx += 4;
			byte[] _byte = new byte[curr.Vlen];
			Array.Copy(buff,idx,_byte,0,curr.Vlen);
			switch(curr.key){
				case 8376: ReturnCode = ParseInt(_byte);break;
			}
			idx += curr.Vlen;
		}	
	}
	public override byte[] Enco(byte[] header){
		keyLen k ;
		byte[] b = new byte[0];
		if(header != null && header.Length > 0){
			b = AppendByte(b,header);
		}
		// A zero ReturnCode is omitted and decodes back as 0.
		if(ReturnCode != 0 ){
			k.key = 8376;
			k.Vlen = 4;
			b = AppendByte(b,ByteOfKL(k));
			b = AppendByte(b,ByteOfInt(ReturnCode));
		}
		return b;
	}
	public override int EncoSize(){
		int tmp = 0 ;
		if(ReturnCode != 0 ){
			tmp += 8;
		}
		return tmp;
	}
	 public override string ToString(){
		string stream = "{";
		stream+= "ReturnCode=" +ReturnCode.ToString() + ",";
		stream += "}";
		return stream;
	}

}



/// <summary>
/// Another single-field message sharing the Nothing key, with identical encoding.
/// </summary>
public class CC_ClientConnectSuccess : MSerialize {

	//int
	public int Nothing ;

	public CC_ClientConnectSuccess(byte[] buff){
		Deco(buff);
	}
	public CC_ClientConnectSuccess(){
	}
	public override void Deco(byte[] buff){
		int idx = 0;
		while(idx < buff.Length){
			keyLen curr = ParseKL(buff,idx);
			idx += 4;
			byte[] _byte = new byte[curr.Vlen];
			Array.Copy(buff,idx,_byte,0,curr.Vlen);
			switch(curr.key){
				case 12238: Nothing = ParseInt(_byte);break;
			}
			idx += curr.Vlen;
		}	
	}
	/// <summary>
	/// Output is header only unless Nothing is nonzero.
	/// </summary>
	public override byte[] Enco(byte[] header){
		keyLen k ;
		byte[] b = new byte[0];
		if(header != null && header.Length > 0){
			b = AppendByte(b,header);
		}
		if(Nothing != 0 ){
			k.key = 12238;
			k.Vlen = 4;
			b = AppendByte(b,ByteOfKL(k));
			b = AppendByte(b,ByteOfInt(Nothing));
		}
		return b;
	}
	public override int EncoSize(){
		int tmp = 0 ;
		if(Nothing != 0 ){
			tmp += 8;
		}
		return tmp;
	}
	 public override string ToString(){
		string stream = "{";
		stream+= "Nothing=" +Nothing.ToString() + ",";
		stream += "}";
		return stream;
	}
}

/// <summary>
/// Same layout and key as CC_ClientConnectSuccess.
/// </summary>
public class CC_ClientConnectFail : MSerialize {

	//int
	public int Nothing ;

	public CC_ClientConnectFail(byte[] buff){
		Deco(buff);
	}
	public CC_ClientConnectFail(){
	}
	public override void Deco(byte[] buff){
		int idx = 0;
		while(idx < buff.Length){
			keyLen curr = ParseKL(buff,idx);
			idx += 4;
			byte[] _byte = new byte[curr.Vlen];
			Array.Copy(buff,idx,_byte,0,curr.Vlen);
			switch(curr.key){
				case 12238: Nothing = ParseInt(_byte);break;
			}
			idx += curr.Vlen;
		}	
	}
	/// <summary>
	/// Encodes the same way as the other Nothing messages.
	/// </summary>
	public override byte[] Enco(byte[] header){
		keyLen k ;
		byte[] b = new byte[0];
		if(header != null && header.Length > 0){
			b = AppendByte(b,header);
		}
		if(Nothing != 0 ){
			k.key = 12238;
			k.Vlen = 4;
			b = AppendByte(b,ByteOfKL(k));
			b = AppendByte(b,ByteOfInt(Nothing));
		}
		return b;
	}
	public override int EncoSize(){
		int tmp = 0 ;
		if(Nothing != 0 ){
			tmp += 8;
		}
		return tmp;
	}
	 public override string ToString(){
		string stream = "{";
		stream+= "Nothing=" +Nothing.ToString() + ",";
		stream += "}";
		return stream;
	}

}



/// <summary>
/// Five int fields, each sent under its own key when nonzero.
/// </summary>
public class PlayerBuff : MSerialize {
	//int
	public int Type ;
	//int
	public int SubType ;
	//int
	public int StartTime ;
	//int
	public int EndTime ;
	//int
	public int BuffId ;

	public PlayerBuff(byte[] buff){
		Deco(buff);
	}
	public PlayerBuff(){
	}
	/// <summary>
	/// The same buffer can carry these fields in any order, and a repeated key overwrites the
	/// earlier value.
	/// </summary>
	public override void Deco(byte[] buff){
		int idx = 0;
		while(idx < buff.Length){
			keyLen curr = ParseKL(buff,idx);
			idx += 4;
			byte[] _byte = new byte[curr.Vlen];
			Array.Copy(buff,idx,_byte,0,curr.Vlen);
			switch(curr.key){
				case 21489: Type = ParseInt(_byte);break;
				case 20355: SubType = ParseInt(_byte);break;
				case 18424: StartTime = ParseInt(_byte);break;
				case 29705: EndTime = ParseInt(_byte);break;
				case 16345: BuffId = ParseInt(_byte);break;
			}
			idx += curr.Vlen;
		}	
	}
	/// <summary>
	/// Writes at most five 8-byte records, so the body is never longer than 40 bytes past the
	/// header.
	/// </summary>
	public override byte[] Enco(byte[] header){
		keyLen k ;
		byte[] b = new byte[0];
		if(header != null && header.Length > 0){
			b = AppendByte(b,header);
		}
		if(Type != 0 ){
			k.key = 21489;
			k.Vlen = 4;
			b = AppendByte(b,ByteOfKL(k));
			b = AppendByte(b,ByteOfInt(Type));
		}
		if(SubType != 0 ){
			k.key = 20355;
			k.Vlen = 4;
			b = AppendByte(b,ByteOfKL(k));
			b = AppendByte(b,ByteOfInt(SubType));
		}
		if(StartTime != 0 ){
			k.key = 18424;
			k.Vlen = 4;
			b = AppendByte(b,ByteOfKL(k));
			b = AppendByte(b,ByteOfInt(StartTime));
		}
		if(EndTime != 0 ){
			k.key = 29705;
			k.Vlen = 4;
			b = AppendByte(b,ByteOfKL(k));
			b = AppendByte(b,ByteOfInt(EndTime));
		}
		if(BuffId != 0 ){
			k.key = 16345;
			k.Vlen = 4;
			b = AppendByte(b,ByteOfKL(k));
			b = AppendByte(b,ByteOfInt(BuffId));
		}
		return b;
	}
	/// <summary>
	/// Adds 8 per nonzero field. With all five set the total is 40; with only BuffId set it is 8.
	/// </summary>
	public override int EncoSize(){
		int tmp = 0 ;
		if(Type != 0 ){
			tmp += 8;
		}
		if(SubType != 0 ){
			tmp += 8;
		}
		if(StartTime != 0 ){
			tmp += 8;
		}
		if(EndTime != 0 ){
			tmp += 8;
		}
		if(BuffId != 0 ){
			tmp += 8;
		}
		return tmp;
	}
	 public override string ToString(){
		string stream = "{";
		stream+= "Type=" +Type.ToString() + ",";
		stream+= "SubType=" +SubType.ToString() + ",";
		stream+= "StartTime=" +StartTime.ToString() + ",";
		stream+= "EndTime=" +EndTime.ToString() + ",";
		stream+= "BuffId=" +BuffId.ToString() + ",";
		stream += "}";
		return stream;
	}
}



/// <summary>
/// Two short fields, each sent as a 2-byte value.
/// </summary>
public class MonsterInformation : MSerialize {
	//short
	public short MonsterType ;
	//short
	public short Number ;

	public MonsterInformation(byte[] buff){
		Deco(buff);
	}
	public MonsterInformation(){
	}
	/// <summary>
	/// Values are read with ParseShort to match the 2-byte records Enco writes.
	/// </summary>
	public override void Deco(byte[] buff){
		int idx = 0;
		while(idx < buff.Length){
			keyLen curr = ParseKL(buff,idx);
			idx += 4;
			byte[] _byte = new byte[curr.Vlen];
			Array.Copy(buff,idx,_byte,0,curr.Vlen);
			switch(curr.key){
				case 1340: MonsterType = ParseShort(_byte);break;
				case 22477: Number = ParseShort(_byte);break;
			}
			idx += curr.Vlen;
		}	
	}
	/// <summary>
	/// Each nonzero short takes a 4-byte prefix plus 2 value bytes.
	/// </summary>
	public override byte[] Enco(byte[] header){
		keyLen k ;
		byte[] b = new byte[0];
		if(header != null && header.Length > 0){
			b = AppendByte(b,header);
		}
		if(MonsterType != 0 ){
			k.key = 1340;
			k.Vlen = 2;
			b = AppendByte(b,ByteOfKL(k));
			b = AppendByte(b,ByteOfShort(MonsterType));
		}
		if(Number != 0 ){
			k.key = 22477;
			k.Vlen = 2;
			b = AppendByte(b,ByteOfKL(k));
			b = AppendByte(b,ByteOfShort(Number));
		}
		return b;
	}
	/// <summary>
	/// Adds 6 per nonzero short, so both fields set give 12.
	/// </summary>
	public override int EncoSize(){
		int tmp = 0 ;
		if(MonsterType != 0 ){
			tmp += 6;
		}
		if(Number != 0 ){
			tmp += 6;
		}
		return tmp;
	}
	 public override string ToString(){
		string stream = "{";
		stream+= "MonsterType=" +MonsterType.ToString() + ",";
		stream+= "Number=" +Number.ToString() + ",";
		stream += "}";
		return stream;
	}
}

/// <summary>
/// Mixes a short type field with an int count, so the two records have different value widths.
/// </summary>
public class ResourceInformation : MSerialize {
	//short
	public short ResourceType ;
	//int
	public int Number ;

	public ResourceInformation(byte[] buff){
		Deco(buff);
	}
	public ResourceInformation(){
	}
	public override void Deco(byte[] buff){
		int idx = 0;
		while(idx < buff.Length){
			keyLen curr = ParseKL(buff,idx);
			idx += 4;
			byte[] _byte = new byte[curr.Vlen];
			Array.Copy(buff,idx,_byte,0,curr.Vlen);
			switch(curr.key){
				case 21648: ResourceType = ParseShort(_byte);break;
				case 27320: Number = ParseInt(_byte);break;
			}
			idx += curr.Vlen;
		}	
	}
	/// <summary>
	/// ResourceType is written with Vlen 2, and Number with Vlen 4.
	/// </summary>
	public override byte[] Enco(byte[] header){
		keyLen k ;
		byte[] b = new byte[0];
		if(header != null && header.Length > 0){
			b = AppendByte(b,header);
		}
		if(ResourceType != 0 ){
			k.key = 21648;
			k.Vlen = 2;
			b = AppendByte(b,ByteOfKL(k));
			b = AppendByte(b,ByteOfShort(ResourceType));
		}
		if(Number != 0 ){
			k.key = 27320;
			k.Vlen = 4;
			b = AppendByte(b,ByteOfKL(k));
			b = AppendByte(b,ByteOfInt(Number));
		}
		return b;
	}
	/// <summary>
	/// ResourceType adds 6 and Number adds 8, so both set give 14.
	/// </summary>
	public override int EncoSize(){
		int tmp = 0 ;
		if(ResourceType != 0 ){
			tmp += 6;
		}
		if(Number != 0 ){
			tmp += 8;
		}
		return tmp;
	}
	 public override string ToString(){
		string stream = "{";
		stream+= "ResourceType=" +ResourceType.ToString() + ",";
		stream+= "Number=" +Number.ToString() + ",";
		stream += "}";
		return stream;
	}
}

/// <summary>
/// Three short fields, each a 6-byte record when nonzero.
/// </summary>
public class ResearchInformation : MSerialize {
	//short
	public short TypeId ;
	//short
	public short Level ;
	//short
	public short TypeResearch ;

	public ResearchInformation(byte[] buff){
		Deco(buff);
	}
	public ResearchInformation(){
	}
	public override void Deco(byte[] buff){
		int idx = 0;
		while(idx < buff.Length){
			keyLen curr = ParseKL(buff,idx);
			idx += 4;
			byte[] _byte = new byte[curr.Vlen];
			Array.Copy(buff,idx,_byte,0,curr.Vlen);
			switch(curr.key){
				case 6477: TypeId = ParseShort(_byte);break;
				case 31960: Level = ParseShort(_byte);break;
				case 13549: TypeResearch = ParseShort(_byte);break;
			}
			idx += curr.Vlen;
		}	
	}
	/// <summary>
	/// Records are written in field order, and zero fields are skipped.
	/// </summary>
	public override byte[] Enco(byte[] header){
		keyLen k ;
		byte[] b = new byte[0];
		if(header != null && header.Length > 0){
			b = AppendByte(b,header);
		}
		if(TypeId != 0 ){
			k.key = 6477;
			k.Vlen = 2;
			b = AppendByte(b,ByteOfKL(k));
			b = AppendByte(b,ByteOfShort(TypeId));
		}
		if(Level != 0 ){
			k.key = 31960;
			k.Vlen = 2;
			b = AppendByte(b,ByteOfKL(k));
			b = AppendByte(b,ByteOfShort(Level));
		}
		if(TypeResearch != 0 ){
			k.key = 13549;
			k.Vlen = 2;
			b = AppendByte(b,ByteOfKL(k));
			b = AppendByte(b,ByteOfShort(TypeResearch));
		}
		return b;
	}
	/// <summary>
	/// Ranges from 0 to 18 depending on how many fields are nonzero.
	/// </summary>
	public override int EncoSize(){
		int tmp = 0 ;
		if(TypeId != 0 ){
			tmp += 6;
		}
		if(Level != 0 ){
			tmp += 6;
		}
		if(TypeResearch != 0 ){
			tmp += 6;
		}
		return tmp;
	}
	 public override string ToString(){
		string stream = "{";
		stream+= "TypeId=" +TypeId.ToString() + ",";
		stream+= "Level=" +Level.ToString() + ",";
		stream+= "TypeResearch=" +TypeResearch.ToString() + ",";
		stream += "}";
		return stream;
	}
}

/// <summary>
/// Hero state with scalar fields and two int lists. Each list element travels as its own record
/// under the list's key.
/// </summary>
public class HeroInformation : MSerialize {
	//short
	public short MonsterId ;
	//int
	public int Experience ;
	//list int
	public List<int> PassiveSkills = new List<int>();
	//list int
	public List<int> UnLearnSkills = new List<int>();
	//short
	public short FreeLearnSkill ;
	//short
	public short HpLife ;
	//short
	public short StarNumber ;
	//int
	public int EvolutionStartTime ;
	//short
	public short State ;
	//int
	public int SpiritStartTime ;
	//int
	public int HpRecoverStartTime ;

	public HeroInformation(byte[] buff){
		Deco(buff);
	}
	public HeroInformation(){
	}
	/// <summary>
	/// Lists fill by repeated records, while scalar keys simply overwrite.
	/// </summary>
	public override void Deco(byte[] buff){
		int idx = 0;
		while(idx < buff.Length){
			keyLen curr = ParseKL(buff,idx);
			idx += 4;
			byte[] _byte = new byte[curr.Vlen];
			Array.Copy(buff,idx,_byte,0,curr.Vlen);
			switch(curr.key){
				case 26713: MonsterId = ParseShort(_byte);break;
				case 22365: Experience = ParseInt(_byte);break;
				// Each matching record appends, so decoding into an instance that already holds
				// items adds to them instead of replacing them.
				case 16961: PassiveSkills.Add( ParseInt(_byte));break;
				case 31865: UnLearnSkills.Add( ParseInt(_byte));break;
				case 3697: FreeLearnSkill = ParseShort(_byte);break;
				case 22592: HpLife = ParseShort(_byte);break;
				case 26727: StarNumber = ParseShort(_byte);break;
				case 5391: EvolutionStartTime = ParseInt(_byte);break;
				case 3341: State = ParseShort(_byte);break;
				case 17991: SpiritStartTime = ParseInt(_byte);break;
				case 16906: HpRecoverStartTime = ParseInt(_byte);break;
			}
			idx += curr.Vlen;
		}	
	}
	/// <summary>
	/// Writes scalars and list records in a fixed order. Deco only needs the keys, so the order is
	/// not required for reading.
	/// </summary>
	public override byte[] Enco(byte[] header){
		keyLen k ;
		byte[] b = new byte[0];
		if(header != null && header.Length > 0){
			b = AppendByte(b,header);
		}
		if(MonsterId != 0 ){
			k.key = 26713;
			k.Vlen = 2;
			b = AppendByte(b,ByteOfKL(k));
			b = AppendByte(b,ByteOfShort(MonsterId));
		}
		if(Experience != 0 ){
			k.key = 22365;
			k.Vlen = 4;
			b = AppendByte(b,ByteOfKL(k));
			b = AppendByte(b,ByteOfInt(Experience));
		}
		// Every element is written, zeros included, unlike the scalar fields, so list length and
		// contents survive a round trip.
		foreach(int _v in PassiveSkills){
			k.key = 16961;
			k.Vlen = 4;
			b = AppendByte(b,ByteOfKL(k));
			b = AppendByte(b,ByteOfInt(_v));
		}
		// Works the same way as PassiveSkills, with its own key.
		foreach(int _v in UnLearnSkills){
			k.key = 31865;
			k.Vlen = 4;
			b = AppendByte(b,ByteOfKL(k));
			b = AppendByte(b,ByteOfInt(_v));
		}
		if(FreeLearnSkill != 0 ){
			k.key = 3697;
			k.Vlen = 2;
			b = AppendByte(b,ByteOfKL(k));
			b = AppendByte(b,ByteOfShort(FreeLearnSkill));
		}
		if(HpLife != 0 ){
			k.key = 22592;
			k.Vlen = 2;
			b = AppendByte(b,ByteOfKL(k));
			b = AppendByte(b,ByteOfShort(HpLife));
		}
		if(StarNumber != 0 ){
			k.key = 26727;
			k.Vlen = 2;
			b = AppendByte(b,ByteOfKL(k));
			b = AppendByte(b,ByteOfShort(StarNumber));
		}
		if(EvolutionStartTime != 0 ){
			k.key = 5391;
			k.Vlen = 4;
			b = AppendByte(b,ByteOfKL(k));
			b = AppendByte(b,ByteOfInt(EvolutionStartTime));
		}
		if(State != 0 ){
			k.key = 3341;
			k.Vlen = 2;
			b = AppendByte(b,ByteOfKL(k));
			b = AppendByte(b,ByteOfShort(State));
		}
		if(SpiritStartTime != 0 ){
			k.key = 17991;
			k.Vlen = 4;
			b = AppendByte(b,ByteOfKL(k));
			b = AppendByte(b,ByteOfInt(SpiritStartTime));
		}
		if(HpRecoverStartTime != 0 ){
			k.key = 16906;
			k.Vlen = 4;
			b = AppendByte(b,ByteOfKL(k));
			b = AppendByte(b,ByteOfInt(HpRecoverStartTime));
		}
		return b;
	}
	/// <summary>
	/// Shorts add 6 and ints add 8 when nonzero, and each list element adds 8 whatever its value.
	/// </summary>
	public override int EncoSize(){
		int tmp = 0 ;
		if(MonsterId != 0 ){
			tmp += 6;
		}
		if(Experience != 0 ){
			tmp += 8;
		}
		// Three passive skills add 24, and empty lists add nothing.
		tmp += 8 * PassiveSkills.Count;
		tmp += 8 * UnLearnSkills.Count;
		if(FreeLearnSkill != 0 ){
			tmp += 6;
		}
		if(HpLife != 0 ){
			tmp += 6;
		}
		if(StarNumber != 0 ){
			tmp += 6;
		}
		if(EvolutionStartTime != 0 ){
			tmp += 8;
		}
		if(State != 0 ){
			tmp += 6;
		}
		if(SpiritStartTime != 0 ){
			tmp += 8;
		}
		if(HpRecoverStartTime != 0 ){
			tmp += 8;
		}
		return tmp;
	}
	 public override string ToString(){
		string stream = "{";
		stream+= "MonsterId=" +MonsterId.ToString() + ",";
		stream+= "Experience=" +Experience.ToString() + ",";
		// Lists print as nested braces, so two skills 1 and 2 show as PassiveSkills={1,2,},
		stream += "PassiveSkills={" ;
		foreach(int _v in PassiveSkills ){
			stream+= _v.ToString() + ",";
		}
		stream += "},";
		stream += "UnLearnSkills={" ;
		foreach(int _v in UnLearnSkills ){
			stream+= _v.ToString() + ",";
		}
		stream += "},";
		stream+= "FreeLearnSkill=" +FreeLearnSkill.ToString() + ",";
		stream+= "HpLife=" +HpLife.ToString() + ",";
		stream+= "StarNumber=" +StarNumber.ToString() + ",";
		stream+= "EvolutionStartTime=" +EvolutionStartTime.ToString() + ",";
		stream+= "State=" +State.ToString() + ",";
		stream+= "SpiritStartTime=" +SpiritStartTime.ToString() + ",";
		stream+= "HpRecoverStartTime=" +HpRecoverStartTime.ToString() + ",";
		stream += "}";
		return stream;
	}
}
