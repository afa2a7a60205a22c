/*
 * Request and response message types that turn their public int and string fields into a byte
 * stream of key-length-value records and read them back. Each record is a 4-byte header, built by
 * ByteOfKL when writing and read by ParseKL when reading, followed by Vlen value bytes. Enco
 * starts with an optional caller-supplied header and adds a record for each field that is not zero
 * or empty. Deco walks the records and assigns fields by key, so a field with no record keeps its
 * initial value. EncoSize counts the record bytes, and ToString prints every field.
 */
using System;

/// <summary>
/// Carries an account number and two strings under keys 24137, 6648 and 25830; the same keys carry
/// same-named fields in several other messages here.
/// </summary>
public class CS_BindDevice : MSerialize {
	public int AccountId;
	public string CheckString = string.Empty;
	public string DeviceId = string.Empty;
	/// <summary>
	/// Decoding starts from the field initializers, so any key missing from buff leaves its field
	/// at 0 or string.Empty; a null buff throws at buff.Length inside Deco.
	/// </summary>
	public CS_BindDevice(byte[]buff){
		Deco(buff);
	}
	public CS_BindDevice(){
	}
	/// <summary>
	/// Reads records one after another until the buffer runs out or a record cannot fit; fields
	/// already assigned before a bad record are kept rather than rolled back.
	/// </summary>
	public override void Deco(byte[] buff)
	{
		int offset = 0;
		while (offset < buff.Length) {
			// A header needs 4 bytes. For example, with a 10-byte buffer whose first record has
			// Vlen 4, offset reaches 8 after that record, only 2 bytes remain, and the loop stops
			// here.
			if (buff.Length - offset < 4) {
				break;
			}
			keyLen kl = ParseKL(buff, offset);
			offset += 4;
			// Rejects a length that is negative or runs past the end of the buffer; for example,
			// Vlen 20 with only 6 bytes left ends decoding instead of letting Array.Copy throw.
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - offset) {
				break;
			}
			// The value is copied into its own array so that ParseInt and ParseString see exactly
			// Vlen bytes and nothing of the next record.
			byte[] leafbuff = new byte[kl.Vlen];
			Array.Copy (buff, offset, leafbuff, 0, kl.Vlen);
			// Order in the buffer does not matter because each record is matched by key; if a key
			// appears twice, the later record overwrites the earlier value.
			switch (kl.key) {
			case 24137:
				AccountId = ParseInt(leafbuff);
				break;
			case 6648:
				CheckString = ParseString(leafbuff);
				break;
			case 25830:
				DeviceId = ParseString(leafbuff);
				break;
			default:
				break;
			}
			// Advancing by Vlen also for unmatched keys skips records this class does not know and
			// keeps the next header aligned.
			offset += kl.Vlen;
		}
	}
	/// <summary>
	/// Writes the header first, then one record per non-default field in a fixed order; with a null
	/// or empty header and all fields at their defaults, the result is an empty array.
	/// </summary>
	public override byte[] Enco(byte[] header){
		keyLen kl;
		byte[] ret = new byte[0];
		if (header != null && header.Length > 0) {
			ret = AppendByte(ret, header);
		}
		// A zero account number is left out entirely; decoding then restores 0 because that is the
		// field's initial value, so zero survives a round trip.
		if(AccountId != 0)
		{
			kl.key = 24137;
			// Int values always take 4 value bytes, so an int record is 8 bytes including its
			// header.
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(AccountId));
		}
		if(CheckString.Length >0)
		{
			kl.key = 6648;
			byte[] leafbuff = ByteOfString(CheckString);
			// The length is taken from the encoded byte array, not from the string, so the header
			// describes exactly the bytes appended after it.
			kl.Vlen = (short)(leafbuff.Length);
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, leafbuff);
		}
		if(DeviceId.Length >0)
		{
			kl.key = 25830;
			byte[] leafbuff = ByteOfString(DeviceId);
			kl.Vlen = (short)(leafbuff.Length);
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, leafbuff);
		}
		return ret;
	}
	/// <summary>
	/// Counts only record bytes and never the header passed to Enco. For example, AccountId 7,
	/// empty CheckString and DeviceId "ab" give 8 + 0 + (2 + 4) = 14.
	/// </summary>
	public override int EncoSize()
	{
		int ret=0;
		if(AccountId != 0)
		{
			ret+=8;
		}
		if(CheckString.Length >0)
		{
			ret+=CheckString.Length + 4;
		}
		if(DeviceId.Length >0)
		{
			ret+=DeviceId.Length + 4;
		}
		return ret;
	}
	/// <summary>
	/// Always prints every field, including zeros and empty strings, each followed by a comma, with
	/// string values in double quotes.
	/// </summary>
	public override string ToString()
	{
		string ret="{";
		ret += "AccountId=" + AccountId + ",";
		ret += "CheckString=\"" + CheckString + "\",";
		ret += "DeviceId=\"" + DeviceId + "\",";
		ret +="}";
		return ret;
	}
}
/// <summary>
/// Holds a single int under key 600, the same key and shape used by SC_FBLogin and as the Result
/// field of SC_DeviceLogin.
/// </summary>
public class SC_BindDevice : MSerialize {
	public int Result;
	public SC_BindDevice(byte[]buff){
		Deco(buff);
	}
	public SC_BindDevice(){
	}
	public override void Deco(byte[] buff)
	{
		int offset = 0;
		while (offset < buff.Length) {
			if (buff.Length - offset < 4) {
				break;
			}
			keyLen kl = ParseKL(buff, offset);
			offset += 4;
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - offset) {
				break;
			}
			byte[] leafbuff = new byte[kl.Vlen];
			Array.Copy (buff, offset, leafbuff, 0, kl.Vlen);
			switch (kl.key) {
			case 600:
				Result = ParseInt(leafbuff);
				break;
			default:
				break;
			}
			offset += kl.Vlen;
		}
	}
	public override byte[] Enco(byte[] header){
		keyLen kl;
		byte[] ret = new byte[0];
		if (header != null && header.Length > 0) {
			ret = AppendByte(ret, header);
		}
		// When Result is 0, nothing is appended, so Enco returns only the header, or an empty
		// array if there is none.
		if(Result != 0)
		{
			kl.key = 600;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(Result));
		}
		return ret;
	}
	/// <summary>
	/// Returns either 0 or 8, since the only record possible is one int record.
	/// </summary>
	public override int EncoSize()
	{
		int ret=0;
		if(Result != 0)
		{
			ret+=8;
		}
		return ret;
	}
	/// <summary>
	/// For example, Result 3 prints as {Result=3,}.
	/// </summary>
	public override string ToString()
	{
		string ret="{";
		ret += "Result=" + Result + ",";
		ret +="}";
		return ret;
	}
}
/// <summary>
/// Holds one string under key 25830, the key that CS_BindDevice and CS_Login also use for DeviceId.
/// </summary>
public class CS_DeviceLogin : MSerialize {
	public string DeviceId = string.Empty;
	public CS_DeviceLogin(byte[]buff){
		Deco(buff);
	}
	public CS_DeviceLogin(){
	}
	public override void Deco(byte[] buff)
	{
		int offset = 0;
		while (offset < buff.Length) {
			if (buff.Length - offset < 4) {
				break;
			}
			keyLen kl = ParseKL(buff, offset);
			offset += 4;
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - offset) {
				break;
			}
			byte[] leafbuff = new byte[kl.Vlen];
			Array.Copy (buff, offset, leafbuff, 0, kl.Vlen);
			switch (kl.key) {
			case 25830:
				DeviceId = ParseString(leafbuff);
				break;
			default:
				break;
			}
			offset += kl.Vlen;
		}
	}
	public override byte[] Enco(byte[] header){
		keyLen kl;
		byte[] ret = new byte[0];
		if (header != null && header.Length > 0) {
			ret = AppendByte(ret, header);
		}
		// An empty DeviceId produces no record, and decoding that output yields string.Empty
		// again.
		if(DeviceId.Length >0)
		{
			kl.key = 25830;
			byte[] leafbuff = ByteOfString(DeviceId);
			kl.Vlen = (short)(leafbuff.Length);
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, leafbuff);
		}
		return ret;
	}
	public override int EncoSize()
	{
		int ret=0;
		if(DeviceId.Length >0)
		{
			// For example, DeviceId "abc" gives 3 + 4 = 7.
			ret+=DeviceId.Length + 4;
		}
		return ret;
	}
	public override string ToString()
	{
		string ret="{";
		ret += "DeviceId=\"" + DeviceId + "\",";
		ret +="}";
		return ret;
	}
}
/// <summary>
/// Combines the int Result (key 600) with the account number, check string and region name under
/// the same keys the other messages use for them.
/// </summary>
public class SC_DeviceLogin : MSerialize {
	public int Result;
	public int AccountId;
	public string CheckString = string.Empty;
	public string RegionName = string.Empty;
	public SC_DeviceLogin(byte[]buff){
		Deco(buff);
	}
	public SC_DeviceLogin(){
	}
	public override void Deco(byte[] buff)
	{
		int offset = 0;
		while (offset < buff.Length) {
			if (buff.Length - offset < 4) {
				break;
			}
			keyLen kl = ParseKL(buff, offset);
			offset += 4;
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - offset) {
				break;
			}
			byte[] leafbuff = new byte[kl.Vlen];
			Array.Copy (buff, offset, leafbuff, 0, kl.Vlen);
			// The order of the cases does not matter, because the switch matches on the key value
			// alone.
			switch (kl.key) {
			case 600:
				Result = ParseInt(leafbuff);
				break;
			case 24137:
				AccountId = ParseInt(leafbuff);
				break;
			case 6648:
				CheckString = ParseString(leafbuff);
				break;
			case 13872:
				RegionName = ParseString(leafbuff);
				break;
			default:
				break;
			}
			offset += kl.Vlen;
		}
	}
	public override byte[] Enco(byte[] header){
		keyLen kl;
		byte[] ret = new byte[0];
		if (header != null && header.Length > 0) {
			ret = AppendByte(ret, header);
		}
		// Records are written as Result, AccountId, CheckString, RegionName; Deco reads them in
		// any order, so this order only fixes the byte layout.
		if(Result != 0)
		{
			kl.key = 600;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(Result));
		}
		if(AccountId != 0)
		{
			kl.key = 24137;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(AccountId));
		}
		if(CheckString.Length >0)
		{
			kl.key = 6648;
			byte[] leafbuff = ByteOfString(CheckString);
			kl.Vlen = (short)(leafbuff.Length);
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, leafbuff);
		}
		if(RegionName.Length >0)
		{
			kl.key = 13872;
			byte[] leafbuff = ByteOfString(RegionName);
			kl.Vlen = (short)(leafbuff.Length);
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, leafbuff);
		}
		return ret;
	}
	/// <summary>
	/// For example, Result 1, AccountId 0, CheckString "xy" and RegionName "" give 8 + 0 + 6 + 0 =
	/// 14.
	/// </summary>
	public override int EncoSize()
	{
		int ret=0;
		if(Result != 0)
		{
			ret+=8;
		}
		if(AccountId != 0)
		{
			ret+=8;
		}
		if(CheckString.Length >0)
		{
			ret+=CheckString.Length + 4;
		}
		if(RegionName.Length >0)
		{
			ret+=RegionName.Length + 4;
		}
		return ret;
	}
	public override string ToString()
	{
		string ret="{";
		ret += "Result=" + Result + ",";
		ret += "AccountId=" + AccountId + ",";
		ret += "CheckString=\"" + CheckString + "\",";
		ret += "RegionName=\"" + RegionName + "\",";
		ret +="}";
		return ret;
	}
}
/// <summary>
/// The largest request here: three ints and five strings, each sent only when it is not zero or
/// empty.
/// </summary>
public class CS_Login : MSerialize {
	public int AccountId;
	public int Platform;
	public int ReturnCode;
	public string CheckString = string.Empty;
	public string DeviceId = string.Empty;
	public string PushKey = string.Empty;
	public string RegionName = string.Empty;
	public string Ip = string.Empty;
	public CS_Login(byte[]buff){
		Deco(buff);
	}
	public CS_Login(){
	}
	public override void Deco(byte[] buff)
	{
		int offset = 0;
		while (offset < buff.Length) {
			if (buff.Length - offset < 4) {
				break;
			}
			keyLen kl = ParseKL(buff, offset);
			offset += 4;
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - offset) {
				break;
			}
			byte[] leafbuff = new byte[kl.Vlen];
			Array.Copy (buff, offset, leafbuff, 0, kl.Vlen);
			switch (kl.key) {
			case 24137:
				AccountId = ParseInt(leafbuff);
				break;
			case 6648:
				CheckString = ParseString(leafbuff);
				break;
			case 25830:
				DeviceId = ParseString(leafbuff);
				break;
			case 18940:
				PushKey = ParseString(leafbuff);
				break;
			case 13872:
				RegionName = ParseString(leafbuff);
				break;
			case 30078:
				Platform = ParseInt(leafbuff);
				break;
			case 8376:
				ReturnCode = ParseInt(leafbuff);
				break;
			case 15032:
				Ip = ParseString(leafbuff);
				break;
			default:
				break;
			}
			offset += kl.Vlen;
		}
	}
	/// <summary>
	/// Write order differs from declaration order: the strings for CheckString, DeviceId, PushKey
	/// and RegionName come before Platform and ReturnCode, and Ip comes last.
	/// </summary>
	public override byte[] Enco(byte[] header){
		keyLen kl;
		byte[] ret = new byte[0];
		if (header != null && header.Length > 0) {
			ret = AppendByte(ret, header);
		}
		if(AccountId != 0)
		{
			kl.key = 24137;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(AccountId));
		}
		if(CheckString.Length >0)
		{
			kl.key = 6648;
			byte[] leafbuff = ByteOfString(CheckString);
			kl.Vlen = (short)(leafbuff.Length);
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, leafbuff);
		}
		if(DeviceId.Length >0)
		{
			kl.key = 25830;
			byte[] leafbuff = ByteOfString(DeviceId);
			kl.Vlen = (short)(leafbuff.Length);
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, leafbuff);
		}
		if(PushKey.Length >0)
		{
			kl.key = 18940;
			byte[] leafbuff = ByteOfString(PushKey);
			kl.Vlen = (short)(leafbuff.Length);
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, leafbuff);
		}
		if(RegionName.Length >0)
		{
			kl.key = 13872;
			byte[] leafbuff = ByteOfString(RegionName);
			kl.Vlen = (short)(leafbuff.Length);
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, leafbuff);
		}
		if(Platform != 0)
		{
			kl.key = 30078;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(Platform));
		}
		if(ReturnCode != 0)
		{
			kl.key = 8376;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(ReturnCode));
		}
		if(Ip.Length >0)
		{
			kl.key = 15032;
			byte[] leafbuff = ByteOfString(Ip);
			kl.Vlen = (short)(leafbuff.Length);
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, leafbuff);
		}
		return ret;
	}
	/// <summary>
	/// For example, AccountId 5, Platform 2 and DeviceId "d1" with every other field at its default
	/// give 8 + 6 + 8 = 22.
	/// </summary>
	public override int EncoSize()
	{
		int ret=0;
		if(AccountId != 0)
		{
			ret+=8;
		}
		if(CheckString.Length >0)
		{
			ret+=CheckString.Length + 4;
		}
		if(DeviceId.Length >0)
		{
			ret+=DeviceId.Length + 4;
		}
		if(PushKey.Length >0)
		{
			ret+=PushKey.Length + 4;
		}
		if(RegionName.Length >0)
		{
			ret+=RegionName.Length + 4;
		}
		if(Platform != 0)
		{
			ret+=8;
		}
		if(ReturnCode != 0)
		{
			ret+=8;
		}
		if(Ip.Length >0)
		{
			ret+=Ip.Length + 4;
		}
		return ret;
	}
	/// <summary>
	/// Fields print in the same order that Enco writes them, not in declaration order.
	/// </summary>
	public override string ToString()
	{
		string ret="{";
		ret += "AccountId=" + AccountId + ",";
		ret += "CheckString=\"" + CheckString + "\",";
		ret += "DeviceId=\"" + DeviceId + "\",";
		ret += "PushKey=\"" + PushKey + "\",";
		ret += "RegionName=\"" + RegionName + "\",";
		ret += "Platform=" + Platform + ",";
		ret += "ReturnCode=" + ReturnCode + ",";
		ret += "Ip=\"" + Ip + "\",";
		ret +="}";
		return ret;
	}
}
/// <summary>
/// Two ints and one string; Platform reuses key 30078 from CS_Login.
/// </summary>
public class CS_VerDesc : MSerialize {
	public int Platform;
	public int DistributorId;
	public string VerDesc = string.Empty;
	public CS_VerDesc(byte[]buff){
		Deco(buff);
	}
	public CS_VerDesc(){
	}
	public override void Deco(byte[] buff)
	{
		int offset = 0;
		while (offset < buff.Length) {
			if (buff.Length - offset < 4) {
				break;
			}
			keyLen kl = ParseKL(buff, offset);
			offset += 4;
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - offset) {
				break;
			}
			byte[] leafbuff = new byte[kl.Vlen];
			Array.Copy (buff, offset, leafbuff, 0, kl.Vlen);
			switch (kl.key) {
			case 30078:
				Platform = ParseInt(leafbuff);
				break;
			case 28611:
				VerDesc = ParseString(leafbuff);
				break;
			case 13243:
				DistributorId = ParseInt(leafbuff);
				break;
			default:
				break;
			}
			offset += kl.Vlen;
		}
	}
	/// <summary>
	/// DistributorId is written after VerDesc, although it is declared before it.
	/// </summary>
	public override byte[] Enco(byte[] header){
		keyLen kl;
		byte[] ret = new byte[0];
		if (header != null && header.Length > 0) {
			ret = AppendByte(ret, header);
		}
		if(Platform != 0)
		{
			kl.key = 30078;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(Platform));
		}
		if(VerDesc.Length >0)
		{
			kl.key = 28611;
			byte[] leafbuff = ByteOfString(VerDesc);
			kl.Vlen = (short)(leafbuff.Length);
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, leafbuff);
		}
		if(DistributorId != 0)
		{
			kl.key = 13243;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(DistributorId));
		}
		return ret;
	}
	public override int EncoSize()
	{
		int ret=0;
		if(Platform != 0)
		{
			ret+=8;
		}
		if(VerDesc.Length >0)
		{
			ret+=VerDesc.Length + 4;
		}
		if(DistributorId != 0)
		{
			ret+=8;
		}
		return ret;
	}
	public override string ToString()
	{
		string ret="{";
		ret += "Platform=" + Platform + ",";
		ret += "VerDesc=\"" + VerDesc + "\",";
		ret += "DistributorId=" + DistributorId + ",";
		ret +="}";
		return ret;
	}
}
/// <summary>
/// One int code followed by five strings; ReturnCode shares key 8376 with CS_Login and SC_Login.
/// </summary>
public class SC_VerDesc : MSerialize {
	public int ReturnCode;
	public string NewClientUrl = string.Empty;
	public string BasicAddress = string.Empty;
	public string LConfig = string.Empty;
	public string DConfig = string.Empty;
	public string ABConfig = string.Empty;
	public SC_VerDesc(byte[]buff){
		Deco(buff);
	}
	public SC_VerDesc(){
	}
	public override void Deco(byte[] buff)
	{
		int offset = 0;
		while (offset < buff.Length) {
			if (buff.Length - offset < 4) {
				break;
			}
			keyLen kl = ParseKL(buff, offset);
			offset += 4;
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - offset) {
				break;
			}
			byte[] leafbuff = new byte[kl.Vlen];
			Array.Copy (buff, offset, leafbuff, 0, kl.Vlen);
			switch (kl.key) {
			case 8376:
				ReturnCode = ParseInt(leafbuff);
				break;
			case 18833:
				NewClientUrl = ParseString(leafbuff);
				break;
			case 21119:
				BasicAddress = ParseString(leafbuff);
				break;
			case 10861:
				LConfig = ParseString(leafbuff);
				break;
			case 19365:
				DConfig = ParseString(leafbuff);
				break;
			case 15660:
				ABConfig = ParseString(leafbuff);
				break;
			default:
				break;
			}
			offset += kl.Vlen;
		}
	}
	/// <summary>
	/// Each string is written only when it is non-empty, so a reply with only ReturnCode set is 8
	/// bytes plus the header.
	/// </summary>
	public override byte[] Enco(byte[] header){
		keyLen kl;
		byte[] ret = new byte[0];
		if (header != null && header.Length > 0) {
			ret = AppendByte(ret, header);
		}
		if(ReturnCode != 0)
		{
			kl.key = 8376;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(ReturnCode));
		}
		if(NewClientUrl.Length >0)
		{
			kl.key = 18833;
			byte[] leafbuff = ByteOfString(NewClientUrl);
			kl.Vlen = (short)(leafbuff.Length);
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, leafbuff);
		}
		if(BasicAddress.Length >0)
		{
			kl.key = 21119;
			byte[] leafbuff = ByteOfString(BasicAddress);
			kl.Vlen = (short)(leafbuff.Length);
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, leafbuff);
		}
		if(LConfig.Length >0)
		{
			kl.key = 10861;
			byte[] leafbuff = ByteOfString(LConfig);
			kl.Vlen = (short)(leafbuff.Length);
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, leafbuff);
		}
		if(DConfig.Length >0)
		{
			kl.key = 19365;
			byte[] leafbuff = ByteOfString(DConfig);
			kl.Vlen = (short)(leafbuff.Length);
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, leafbuff);
		}
		if(ABConfig.Length >0)
		{
			kl.key = 15660;
			byte[] leafbuff = ByteOfString(ABConfig);
			kl.Vlen = (short)(leafbuff.Length);
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, leafbuff);
		}
		return ret;
	}
	/// <summary>
	/// For example, ReturnCode 0, NewClientUrl "u" and LConfig "abc" with the rest empty give 5 + 7
	/// = 12.
	/// </summary>
	public override int EncoSize()
	{
		int ret=0;
		if(ReturnCode != 0)
		{
			ret+=8;
		}
		if(NewClientUrl.Length >0)
		{
			ret+=NewClientUrl.Length + 4;
		}
		if(BasicAddress.Length >0)
		{
			ret+=BasicAddress.Length + 4;
		}
		if(LConfig.Length >0)
		{
			ret+=LConfig.Length + 4;
		}
		if(DConfig.Length >0)
		{
			ret+=DConfig.Length + 4;
		}
		if(ABConfig.Length >0)
		{
			ret+=ABConfig.Length + 4;
		}
		return ret;
	}
	public override string ToString()
	{
		string ret="{";
		ret += "ReturnCode=" + ReturnCode + ",";
		ret += "NewClientUrl=\"" + NewClientUrl + "\",";
		ret += "BasicAddress=\"" + BasicAddress + "\",";
		ret += "LConfig=\"" + LConfig + "\",";
		ret += "DConfig=\"" + DConfig + "\",";
		ret += "ABConfig=\"" + ABConfig + "\",";
		ret +="}";
		return ret;
	}
}
/// <summary>
/// Nine int fields and one string; each int that is 0 is left off the wire and decodes back to 0.
/// </summary>
public class SC_Login : MSerialize {
	public int ReturnCode;
	public int ServerTime;
	public int AccountId;
	public int GuildId;
	public int WorldChatOff;
	public int LastLeaveTime;
	public int NetIndex;
	public int NetOrder;
	public int Relogin;
	public string RegionName = string.Empty;
	public SC_Login(byte[]buff){
		Deco(buff);
	}
	public SC_Login(){
	}
	public override void Deco(byte[] buff)
	{
		int offset = 0;
		while (offset < buff.Length) {
			if (buff.Length - offset < 4) {
				break;
			}
			keyLen kl = ParseKL(buff, offset);
			offset += 4;
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - offset) {
				break;
			}
			byte[] leafbuff = new byte[kl.Vlen];
			Array.Copy (buff, offset, leafbuff, 0, kl.Vlen);
			// Keys 8376, 13872 and 24137 match ReturnCode, RegionName and AccountId in the other
			// messages; the remaining keys appear only in this class.
			switch (kl.key) {
			case 8376:
				ReturnCode = ParseInt(leafbuff);
				break;
			case 31739:
				ServerTime = ParseInt(leafbuff);
				break;
			case 13872:
				RegionName = ParseString(leafbuff);
				break;
			case 24137:
				AccountId = ParseInt(leafbuff);
				break;
			case 12387:
				GuildId = ParseInt(leafbuff);
				break;
			case 27056:
				WorldChatOff = ParseInt(leafbuff);
				break;
			case 10743:
				LastLeaveTime = ParseInt(leafbuff);
				break;
			case 12608:
				NetIndex = ParseInt(leafbuff);
				break;
			case 11660:
				NetOrder = ParseInt(leafbuff);
				break;
			case 4303:
				Relogin = ParseInt(leafbuff);
				break;
			default:
				break;
			}
			offset += kl.Vlen;
		}
	}
	/// <summary>
	/// RegionName is written third, between ServerTime and AccountId, following this fixed order
	/// rather than declaration order.
	/// </summary>
	public override byte[] Enco(byte[] header){
		keyLen kl;
		byte[] ret = new byte[0];
		if (header != null && header.Length > 0) {
			ret = AppendByte(ret, header);
		}
		if(ReturnCode != 0)
		{
			kl.key = 8376;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(ReturnCode));
		}
		if(ServerTime != 0)
		{
			kl.key = 31739;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(ServerTime));
		}
		if(RegionName.Length >0)
		{
			kl.key = 13872;
			byte[] leafbuff = ByteOfString(RegionName);
			kl.Vlen = (short)(leafbuff.Length);
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, leafbuff);
		}
		if(AccountId != 0)
		{
			kl.key = 24137;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(AccountId));
		}
		if(GuildId != 0)
		{
			kl.key = 12387;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(GuildId));
		}
		if(WorldChatOff != 0)
		{
			kl.key = 27056;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(WorldChatOff));
		}
		if(LastLeaveTime != 0)
		{
			kl.key = 10743;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(LastLeaveTime));
		}
		if(NetIndex != 0)
		{
			kl.key = 12608;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(NetIndex));
		}
		if(NetOrder != 0)
		{
			kl.key = 11660;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(NetOrder));
		}
		if(Relogin != 0)
		{
			kl.key = 4303;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(Relogin));
		}
		return ret;
	}
	/// <summary>
	/// For example, all nine ints set to non-zero values with an empty RegionName give 9 × 8 = 72.
	/// </summary>
	public override int EncoSize()
	{
		int ret=0;
		if(ReturnCode != 0)
		{
			ret+=8;
		}
		if(ServerTime != 0)
		{
			ret+=8;
		}
		if(RegionName.Length >0)
		{
			ret+=RegionName.Length + 4;
		}
		if(AccountId != 0)
		{
			ret+=8;
		}
		if(GuildId != 0)
		{
			ret+=8;
		}
		if(WorldChatOff != 0)
		{
			ret+=8;
		}
		if(LastLeaveTime != 0)
		{
			ret+=8;
		}
		if(NetIndex != 0)
		{
			ret+=8;
		}
		if(NetOrder != 0)
		{
			ret+=8;
		}
		if(Relogin != 0)
		{
			ret+=8;
		}
		return ret;
	}
	public override string ToString()
	{
		string ret="{";
		ret += "ReturnCode=" + ReturnCode + ",";
		ret += "ServerTime=" + ServerTime + ",";
		ret += "RegionName=\"" + RegionName + "\",";
		ret += "AccountId=" + AccountId + ",";
		ret += "GuildId=" + GuildId + ",";
		ret += "WorldChatOff=" + WorldChatOff + ",";
		ret += "LastLeaveTime=" + LastLeaveTime + ",";
		ret += "NetIndex=" + NetIndex + ",";
		ret += "NetOrder=" + NetOrder + ",";
		ret += "Relogin=" + Relogin + ",";
		ret +="}";
		return ret;
	}
}
/// <summary>
/// One string under key 32339 plus two ints, AccountId and IsSure, each sent only when not default.
/// </summary>
public class CS_FBLogin : MSerialize {
	public int AccountId;
	public int IsSure;
	public string FBUserId = string.Empty;
	public CS_FBLogin(byte[]buff){
		Deco(buff);
	}
	public CS_FBLogin(){
	}
	public override void Deco(byte[] buff)
	{
		int offset = 0;
		while (offset < buff.Length) {
			if (buff.Length - offset < 4) {
				break;
			}
			keyLen kl = ParseKL(buff, offset);
			offset += 4;
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - offset) {
				break;
			}
			byte[] leafbuff = new byte[kl.Vlen];
			Array.Copy (buff, offset, leafbuff, 0, kl.Vlen);
			switch (kl.key) {
			case 32339:
				FBUserId = ParseString(leafbuff);
				break;
			case 24137:
				AccountId = ParseInt(leafbuff);
				break;
			case 9054:
				IsSure = ParseInt(leafbuff);
				break;
			default:
				break;
			}
			offset += kl.Vlen;
		}
	}
	public override byte[] Enco(byte[] header){
		keyLen kl;
		byte[] ret = new byte[0];
		if (header != null && header.Length > 0) {
			ret = AppendByte(ret, header);
		}
		// FBUserId is written first, ahead of the two int records, although it is declared last.
		if(FBUserId.Length >0)
		{
			kl.key = 32339;
			byte[] leafbuff = ByteOfString(FBUserId);
			kl.Vlen = (short)(leafbuff.Length);
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, leafbuff);
		}
		if(AccountId != 0)
		{
			kl.key = 24137;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(AccountId));
		}
		if(IsSure != 0)
		{
			kl.key = 9054;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(IsSure));
		}
		return ret;
	}
	/// <summary>
	/// For example, FBUserId "abcd", AccountId 9 and IsSure 0 give (4 + 4) + 8 = 16.
	/// </summary>
	public override int EncoSize()
	{
		int ret=0;
		if(FBUserId.Length >0)
		{
			ret+=FBUserId.Length + 4;
		}
		if(AccountId != 0)
		{
			ret+=8;
		}
		if(IsSure != 0)
		{
			ret+=8;
		}
		return ret;
	}
	public override string ToString()
	{
		string ret="{";
		ret += "FBUserId=\"" + FBUserId + "\",";
		ret += "AccountId=" + AccountId + ",";
		ret += "IsSure=" + IsSure + ",";
		ret +="}";
		return ret;
	}
}
/// <summary>
/// Same layout as SC_BindDevice: one int Result under key 600, so the bytes of either message
/// decode into the other.
/// </summary>
public class SC_FBLogin : MSerialize {
	public int Result;
	public SC_FBLogin(byte[]buff){
		Deco(buff);
	}
	public SC_FBLogin(){
	}
	public override void Deco(byte[] buff)
	{
		int offset = 0;
		while (offset < buff.Length) {
			if (buff.Length - offset < 4) {
				break;
			}
			keyLen kl = ParseKL(buff, offset);
			offset += 4;
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - offset) {
				break;
			}
			byte[] leafbuff = new byte[kl.Vlen];
			Array.Copy (buff, offset, leafbuff, 0, kl.Vlen);
			switch (kl.key) {
			case 600:
				Result = ParseInt(leafbuff);
				break;
			default:
				break;
			}
			offset += kl.Vlen;
		}
	}
	public override byte[] Enco(byte[] header){
		keyLen kl;
		byte[] ret = new byte[0];
		if (header != null && header.Length > 0) {
			ret = AppendByte(ret, header);
		}
		// A zero Result adds nothing, and a decoder given that output leaves Result at 0.
		if(Result != 0)
		{
			kl.key = 600;
			kl.Vlen = 4;
			ret = AppendByte(ret, ByteOfKL(kl));
			ret = AppendByte(ret, ByteOfInt(Result));
		}
		return ret;
	}
	public override int EncoSize()
	{
		int ret=0;
		if(Result != 0)
		{
			ret+=8;
		}
		return ret;
	}
	public override string ToString()
	{
		string ret="{";
		ret += "Result=" + Result + ",";
		ret +="}";
		return ret;
	}
}
