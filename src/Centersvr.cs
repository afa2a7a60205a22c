/*
 * Defines messages and records exchanged between servers, each serialized as a flat run of
 * key-length-value members through helpers inherited from MSerialize. Enco optionally copies a
 * header and then, for each member that is set, appends a 4-byte key/length block from ByteOfKL
 * followed by the value bytes; ints declare 4 bytes and the char member declares 1. Deco walks
 * such a buffer, copies each value into its own array and dispatches on the key, skipping unknown
 * keys and stopping at the first truncated block. EncoSize predicts the body length without the
 * header, and ToString builds a brace-wrapped dump. Scalar ints equal to 0 and empty scalar
 * strings are not written, so after decoding they cannot be told apart from absent members.
 */
using System.Collections.Generic;
using UnityEngine;


/* 账号表 */
public class DBCenterAccount : MSerialize
{
	public int Key = 0;
	public string DeviceId = string.Empty;
	public string CheckCode = string.Empty;
	public string BindAccount = string.Empty;
	public string GoogleServiceAccount = string.Empty;
	public int CreateTime = 0;
	public string Accountname = string.Empty;
	/// <summary>
	/// Decodes straight from a buffer; Deco reads buff.Length first, so a null buff throws.
	/// </summary>
	public DBCenterAccount(byte[] buff)
	{
		Deco(buff);
	}
	/// <summary>
	/// Leaves every member at its default, which is also what Deco yields for an empty buffer.
	/// </summary>
	public DBCenterAccount()
	{
	}
	/// <summary>
	/// Walks the buffer block by block: a 4-byte key/length header, then Vlen value bytes, until
	/// the buffer ends or a block is malformed.
	/// </summary>
	public override void Deco(byte[] buff)
	{
		int pos = 0;
		while (pos < buff.Length)
		{
			// A header needs 4 bytes; fewer trailing bytes end decoding quietly and keep the
			// members already read.
			if (buff.Length - pos < 4)
				break;
			keyLen kl = ParseKL(buff, pos);
			pos += 4;
			// A negative length or one past the end also stops decoding; e.g. a 10-byte buffer
			// with pos 4 after the header has 6 bytes left, so Vlen 7 is rejected.
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - pos)
				break;
			// The value gets its own copy so each Parse helper sees only that member's bytes, not
			// the blocks after it.
			byte[] memberBuff = new byte[kl.Vlen];
			System.Array.Copy(buff, pos, memberBuff, 0, kl.Vlen);

			// A key that appears twice overwrites the earlier value, so the last occurrence wins.
			switch (kl.key)
			{
			case 19200:
				Key = ParseInt(memberBuff);
				break;
			case 25830:
				DeviceId = ParseString(memberBuff);
				break;
			case 21956:
				CheckCode = ParseString(memberBuff);
				break;
			case 7747:
				BindAccount = ParseString(memberBuff);
				break;
			case 13410:
				GoogleServiceAccount = ParseString(memberBuff);
				break;
			case 3900:
				CreateTime = ParseInt(memberBuff);
				break;
			case 31067:
				Accountname = ParseString(memberBuff);
				break;
			// Unknown keys land here and are still stepped over by the advance below, so buffers
			// carrying extra members decode.
			default:
				break;
			}

			// Advancing by the declared Vlen, not by what the parser read, keeps the walk on block
			// boundaries.
			pos += kl.Vlen;
		}
	}
	/// <summary>
	/// Appends members in declaration order after the optional header; each AppendByte result is
	/// reassigned to re, which holds the message built so far.
	/// </summary>
	public override byte[] Enco(byte[] header)
	{
		// kl is reused for every block; each block sets both key and Vlen before ByteOfKL reads
		// it, as C# requires for a struct passed by value.
		keyLen kl;
		byte[] re = new byte[0];
		// A null or empty header adds nothing, so Enco(null) returns only the member blocks.
		if (header != null && header.Length > 0)
		{
			re = AppendByte(re, header);
		}
		// A 0 Key is omitted and decodes back as the default 0 anyway.
		if (Key != 0)
		{
			kl.key = 19200;
			kl.Vlen = 4;
			re = AppendByte(re, ByteOfKL(kl));
			re = AppendByte(re, ByteOfInt(Key));
		}
        if (DeviceId.Length > 0)
        {
            kl.key = 25830;
            byte[] DeviceIdBuff = ByteOfString(DeviceId);
            // Vlen is a short, so the byte count from ByteOfString is cast down; the length
            // written is bytes produced, not characters.
            kl.Vlen = (short)DeviceIdBuff.Length;
            re = AppendByte(re, ByteOfKL(kl));
            re = AppendByte(re, DeviceIdBuff);
        }
        if (CheckCode.Length > 0)
        {
            kl.key = 21956;
            byte[] CheckCodeBuff = ByteOfString(CheckCode);
            kl.Vlen = (short)CheckCodeBuff.Length;
            re = AppendByte(re, ByteOfKL(kl));
            re = AppendByte(re, CheckCodeBuff);
        }
        if (BindAccount.Length > 0)
        {
            kl.key = 7747;
            byte[] BindAccountBuff = ByteOfString(BindAccount);
            kl.Vlen = (short)BindAccountBuff.Length;
            re = AppendByte(re, ByteOfKL(kl));
            re = AppendByte(re, BindAccountBuff);
        }
        if (GoogleServiceAccount.Length > 0)
        {
            kl.key = 13410;
            byte[] GoogleServiceAccountBuff = ByteOfString(GoogleServiceAccount);
            kl.Vlen = (short)GoogleServiceAccountBuff.Length;
            re = AppendByte(re, ByteOfKL(kl));
            re = AppendByte(re, GoogleServiceAccountBuff);
        }
		// CreateTime follows the same omit-when-zero rule as Key.
		if (CreateTime != 0)
		{
			kl.key = 3900;
			kl.Vlen = 4;
			re = AppendByte(re, ByteOfKL(kl));
			re = AppendByte(re, ByteOfInt(CreateTime));
		}
        if (Accountname.Length > 0)
        {
            kl.key = 31067;
            byte[] AccountnameBuff = ByteOfString(Accountname);
            kl.Vlen = (short)AccountnameBuff.Length;
            re = AppendByte(re, ByteOfKL(kl));
            re = AppendByte(re, AccountnameBuff);
        }
		return re;
	}
	/// <summary>
	/// Adds 4 header bytes plus the value size for each member Enco would write, ignoring the
	/// header argument; e.g. Key=5, CreateTime=7 and a 3-character Accountname give 8 + 8 + 7 = 23.
	/// Strings are counted by Length in characters, while Enco writes the ByteOfString byte count.
	/// </summary>
	public override int EncoSize()
	{
		int size = 0;
		if (Key != 0)
		{
			size += 8;
		}
        if (DeviceId.Length > 0)
        {
            size += DeviceId.Length + 4;
        }
        if (CheckCode.Length > 0)
        {
            size += CheckCode.Length + 4;
        }
        if (BindAccount.Length > 0)
        {
            size += BindAccount.Length + 4;
        }
        if (GoogleServiceAccount.Length > 0)
        {
            size += GoogleServiceAccount.Length + 4;
        }
		if (CreateTime != 0)
		{
			size += 8;
		}
        if (Accountname.Length > 0)
        {
            size += Accountname.Length + 4;
        }
		return size;
	}
	/// <summary>
	/// Prints every member, defaults included, in encoding order with a comma after each and
	/// strings in quotes, e.g. {Key=5,DeviceId="",...}.
	/// </summary>
	public override string ToString()
	{
		string re = "{";
		re += "Key="; re += (Key.ToString() + ",");
		re += "DeviceId=\"" + DeviceId + "\","; 
		re += "CheckCode=\"" + CheckCode + "\","; 
		re += "BindAccount=\"" + BindAccount + "\","; 
		re += "GoogleServiceAccount=\"" + GoogleServiceAccount + "\","; 
		re += "CreateTime="; re += (CreateTime.ToString() + ",");
		re += "Accountname=\"" + Accountname + "\","; 
		re += "}";
		return re;
	}
}
/* 发送给客户端的IP和端口号 */
public class NetTransData : MSerialize
{
	public int NetIndex = 0;
	public int NetOrder = 0;
	public string AddressIp = string.Empty;
	public int Port = 0;
	public string EndPoint = string.Empty;
	/// <summary>
	/// Result is declared with Vlen 1 when encoded; (char)0 marks it unset and keeps it out of
	/// Enco.
	/// </summary>
	public char Result = (char)0;
	public NetTransData(byte[] buff)
	{
		Deco(buff);
	}
	public NetTransData()
	{
	}
	/// <summary>
	/// Same block walk as DBCenterAccount.Deco; keys 12608 and 11660 match RP_SaveQuit's NetIndex
	/// and NetOrder, and 24514 matches PC_JoinServerNetwork's AddressIp.
	/// </summary>
	public override void Deco(byte[] buff)
	{
		int pos = 0;
		while (pos < buff.Length)
		{
			if (buff.Length - pos < 4)
				break;
			keyLen kl = ParseKL(buff, pos);
			pos += 4;
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - pos)
				break;
			byte[] memberBuff = new byte[kl.Vlen];
			System.Array.Copy(buff, pos, memberBuff, 0, kl.Vlen);

			switch (kl.key)
			{
			case 12608:
				NetIndex = ParseInt(memberBuff);
				break;
			case 11660:
				NetOrder = ParseInt(memberBuff);
				break;
			case 24514:
				AddressIp = ParseString(memberBuff);
				break;
			// Port is an int under key 64 here, unlike the string Port of PC_JoinServerNetwork
			// under 20342.
			case 64:
				Port = ParseInt(memberBuff);
				break;
			case 17914:
				EndPoint = ParseString(memberBuff);
				break;
			case 11711:
				Result = ParseChar(memberBuff);
				break;
			default:
				break;
			}

			pos += kl.Vlen;
		}
	}
	/// <summary>
	/// Writes NetIndex, NetOrder, AddressIp, Port, EndPoint and Result in that order, each only
	/// when set.
	/// </summary>
	public override byte[] Enco(byte[] header)
	{
		keyLen kl;
		byte[] re = new byte[0];
		if (header != null && header.Length > 0)
		{
			re = AppendByte(re, header);
		}
		if (NetIndex != 0)
		{
			kl.key = 12608;
			kl.Vlen = 4;
			re = AppendByte(re, ByteOfKL(kl));
			re = AppendByte(re, ByteOfInt(NetIndex));
		}
		if (NetOrder != 0)
		{
			kl.key = 11660;
			kl.Vlen = 4;
			re = AppendByte(re, ByteOfKL(kl));
			re = AppendByte(re, ByteOfInt(NetOrder));
		}
        if (AddressIp.Length > 0)
        {
            kl.key = 24514;
            byte[] AddressIpBuff = ByteOfString(AddressIp);
            kl.Vlen = (short)AddressIpBuff.Length;
            re = AppendByte(re, ByteOfKL(kl));
            re = AppendByte(re, AddressIpBuff);
        }
		if (Port != 0)
		{
			kl.key = 64;
			kl.Vlen = 4;
			re = AppendByte(re, ByteOfKL(kl));
			re = AppendByte(re, ByteOfInt(Port));
		}
        if (EndPoint.Length > 0)
        {
            kl.key = 17914;
            byte[] EndPointBuff = ByteOfString(EndPoint);
            kl.Vlen = (short)EndPointBuff.Length;
            re = AppendByte(re, ByteOfKL(kl));
            re = AppendByte(re, EndPointBuff);
        }
		// The comparison uses the char's code point, so only (char)0 is skipped.
		if (Result != 0)
		{
			kl.key = 11711;
			kl.Vlen = 1;
			re = AppendByte(re, ByteOfKL(kl));
			re = AppendByte(re, ByteOfChar(Result));
		}
		return re;
	}
	/// <summary>
	/// e.g. NetIndex, Port and Result set with an empty AddressIp and EndPoint gives 8 + 8 + 5 =
	/// 21.
	/// </summary>
	public override int EncoSize()
	{
		int size = 0;
		if (NetIndex != 0)
		{
			size += 8;
		}
		if (NetOrder != 0)
		{
			size += 8;
		}
        if (AddressIp.Length > 0)
        {
            size += AddressIp.Length + 4;
        }
		if (Port != 0)
		{
			size += 8;
		}
        if (EndPoint.Length > 0)
        {
            size += EndPoint.Length + 4;
        }
		// 5 is the 4-byte header plus the 1-byte Vlen that Enco declares for Result.
		if (Result != 0)
		{
			size += 5;
		}
		return size;
	}
	public override string ToString()
	{
		string re = "{";
		re += "NetIndex="; re += (NetIndex.ToString() + ",");
		re += "NetOrder="; re += (NetOrder.ToString() + ",");
		re += "AddressIp=\"" + AddressIp + "\","; 
		re += "Port="; re += (Port.ToString() + ",");
		re += "EndPoint=\"" + EndPoint + "\","; 
		// Result is appended as a character, not its numeric code, so an unset Result adds a NUL
		// character to the text.
		re += "Result="; re += (Result.ToString() + ",");
		re += "}";
		return re;
	}
}
/* 注册逻辑服务器的网络地址 */
public class RegisterServer : MSerialize
{
	public string Name = string.Empty;
	public int LowMark = 0;
	/// <summary>
	/// HightMark uses key 2364, while CB_JoinServerNetwork's HighMark uses 7134; LowMark shares
	/// 21886 in both types.
	/// </summary>
	public int HightMark = 0;
	public RegisterServer(byte[] buff)
	{
		Deco(buff);
	}
	public RegisterServer()
	{
	}
	/// <summary>
	/// Name under 1828 and LowMark under 21886 use the same keys as CB_JoinServerNetwork and
	/// RC_RegionServerInfo, so those members also decode from bodies of those types.
	/// </summary>
	public override void Deco(byte[] buff)
	{
		int pos = 0;
		while (pos < buff.Length)
		{
			if (buff.Length - pos < 4)
				break;
			keyLen kl = ParseKL(buff, pos);
			pos += 4;
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - pos)
				break;
			byte[] memberBuff = new byte[kl.Vlen];
			System.Array.Copy(buff, pos, memberBuff, 0, kl.Vlen);

			switch (kl.key)
			{
			case 1828:
				Name = ParseString(memberBuff);
				break;
			case 21886:
				LowMark = ParseInt(memberBuff);
				break;
			case 2364:
				HightMark = ParseInt(memberBuff);
				break;
			default:
				break;
			}

			pos += kl.Vlen;
		}
	}
	/// <summary>
	/// Order is Name, LowMark, HightMark; an object with all defaults returns just the header.
	/// </summary>
	public override byte[] Enco(byte[] header)
	{
		keyLen kl;
		byte[] re = new byte[0];
		if (header != null && header.Length > 0)
		{
			re = AppendByte(re, header);
		}
        if (Name.Length > 0)
        {
            kl.key = 1828;
            byte[] NameBuff = ByteOfString(Name);
            kl.Vlen = (short)NameBuff.Length;
            re = AppendByte(re, ByteOfKL(kl));
            re = AppendByte(re, NameBuff);
        }
		if (LowMark != 0)
		{
			kl.key = 21886;
			kl.Vlen = 4;
			re = AppendByte(re, ByteOfKL(kl));
			re = AppendByte(re, ByteOfInt(LowMark));
		}
		if (HightMark != 0)
		{
			kl.key = 2364;
			kl.Vlen = 4;
			re = AppendByte(re, ByteOfKL(kl));
			re = AppendByte(re, ByteOfInt(HightMark));
		}
		return re;
	}
	/// <summary>
	/// e.g. Name "s1" and LowMark 100 give (2 + 4) + 8 = 14.
	/// </summary>
	public override int EncoSize()
	{
		int size = 0;
        if (Name.Length > 0)
        {
            size += Name.Length + 4;
        }
		if (LowMark != 0)
		{
			size += 8;
		}
		if (HightMark != 0)
		{
			size += 8;
		}
		return size;
	}
	public override string ToString()
	{
		string re = "{";
		re += "Name=\"" + Name + "\","; 
		re += "LowMark="; re += (LowMark.ToString() + ",");
		re += "HightMark="; re += (HightMark.ToString() + ",");
		re += "}";
		return re;
	}
}
/* 通知对端IP和端口信息 */
public class PC_JoinServerNetwork : MSerialize
{
	public string AddressIp = string.Empty;
	/// <summary>
	/// Port is a string here, written as string bytes under 20342 rather than as a 4-byte int.
	/// </summary>
	public string Port = string.Empty;
	public PC_JoinServerNetwork(byte[] buff)
	{
		Deco(buff);
	}
	public PC_JoinServerNetwork()
	{
	}
	/// <summary>
	/// Reads only AddressIp (24514) and Port (20342); any other key, such as NetTransData's int
	/// Port under 64, is stepped over.
	/// </summary>
	public override void Deco(byte[] buff)
	{
		int pos = 0;
		while (pos < buff.Length)
		{
			if (buff.Length - pos < 4)
				break;
			keyLen kl = ParseKL(buff, pos);
			pos += 4;
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - pos)
				break;
			byte[] memberBuff = new byte[kl.Vlen];
			System.Array.Copy(buff, pos, memberBuff, 0, kl.Vlen);

			switch (kl.key)
			{
			case 24514:
				AddressIp = ParseString(memberBuff);
				break;
			case 20342:
				Port = ParseString(memberBuff);
				break;
			default:
				break;
			}

			pos += kl.Vlen;
		}
	}
	public override byte[] Enco(byte[] header)
	{
		keyLen kl;
		byte[] re = new byte[0];
		if (header != null && header.Length > 0)
		{
			re = AppendByte(re, header);
		}
        if (AddressIp.Length > 0)
        {
            kl.key = 24514;
            byte[] AddressIpBuff = ByteOfString(AddressIp);
            kl.Vlen = (short)AddressIpBuff.Length;
            re = AppendByte(re, ByteOfKL(kl));
            re = AppendByte(re, AddressIpBuff);
        }
        if (Port.Length > 0)
        {
            kl.key = 20342;
            byte[] PortBuff = ByteOfString(Port);
            kl.Vlen = (short)PortBuff.Length;
            re = AppendByte(re, ByteOfKL(kl));
            re = AppendByte(re, PortBuff);
        }
		return re;
	}
	/// <summary>
	/// Both strings empty gives 0, matching the empty body Enco produces.
	/// </summary>
	public override int EncoSize()
	{
		int size = 0;
        if (AddressIp.Length > 0)
        {
            size += AddressIp.Length + 4;
        }
        if (Port.Length > 0)
        {
            size += Port.Length + 4;
        }
		return size;
	}
	public override string ToString()
	{
		string re = "{";
		re += "AddressIp=\"" + AddressIp + "\","; 
		re += "Port=\"" + Port + "\","; 
		re += "}";
		return re;
	}
}
/* 通知对端dbserver的网络地址 */
public class CB_JoinServerNetwork : MSerialize
{
	public string Name = string.Empty;
	/// <summary>
	/// HighMark travels under 7134, a different key from RegisterServer's HightMark.
	/// </summary>
	public int HighMark = 0;
	public int LowMark = 0;
	public int DbPort = 0;
	public string DbHost = string.Empty;
	public string Dbname = string.Empty;
	public string DbPassword = string.Empty;
	public string Dbuser = string.Empty;
	public CB_JoinServerNetwork(byte[] buff)
	{
		Deco(buff);
	}
	public CB_JoinServerNetwork()
	{
	}
	/// <summary>
	/// Eight possible members; a key missing from the buffer leaves that member at its current
	/// value, so reusing an object keeps stale values.
	/// </summary>
	public override void Deco(byte[] buff)
	{
		int pos = 0;
		while (pos < buff.Length)
		{
			if (buff.Length - pos < 4)
				break;
			keyLen kl = ParseKL(buff, pos);
			pos += 4;
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - pos)
				break;
			byte[] memberBuff = new byte[kl.Vlen];
			System.Array.Copy(buff, pos, memberBuff, 0, kl.Vlen);

			switch (kl.key)
			{
			case 1828:
				Name = ParseString(memberBuff);
				break;
			case 7134:
				HighMark = ParseInt(memberBuff);
				break;
			case 21886:
				LowMark = ParseInt(memberBuff);
				break;
			case 5062:
				DbPort = ParseInt(memberBuff);
				break;
			case 4695:
				DbHost = ParseString(memberBuff);
				break;
			case 27066:
				Dbname = ParseString(memberBuff);
				break;
			case 19038:
				DbPassword = ParseString(memberBuff);
				break;
			case 15246:
				Dbuser = ParseString(memberBuff);
				break;
			default:
				break;
			}

			pos += kl.Vlen;
		}
	}
	/// <summary>
	/// Writes Name, HighMark, LowMark, DbPort, then the four database strings, each only when
	/// nonzero or nonempty.
	/// </summary>
	public override byte[] Enco(byte[] header)
	{
		keyLen kl;
		byte[] re = new byte[0];
		if (header != null && header.Length > 0)
		{
			re = AppendByte(re, header);
		}
        if (Name.Length > 0)
        {
            kl.key = 1828;
            byte[] NameBuff = ByteOfString(Name);
            kl.Vlen = (short)NameBuff.Length;
            re = AppendByte(re, ByteOfKL(kl));
            re = AppendByte(re, NameBuff);
        }
		if (HighMark != 0)
		{
			kl.key = 7134;
			kl.Vlen = 4;
			re = AppendByte(re, ByteOfKL(kl));
			re = AppendByte(re, ByteOfInt(HighMark));
		}
		if (LowMark != 0)
		{
			kl.key = 21886;
			kl.Vlen = 4;
			re = AppendByte(re, ByteOfKL(kl));
			re = AppendByte(re, ByteOfInt(LowMark));
		}
		if (DbPort != 0)
		{
			kl.key = 5062;
			kl.Vlen = 4;
			re = AppendByte(re, ByteOfKL(kl));
			re = AppendByte(re, ByteOfInt(DbPort));
		}
        if (DbHost.Length > 0)
        {
            kl.key = 4695;
            byte[] DbHostBuff = ByteOfString(DbHost);
            kl.Vlen = (short)DbHostBuff.Length;
            re = AppendByte(re, ByteOfKL(kl));
            re = AppendByte(re, DbHostBuff);
        }
        if (Dbname.Length > 0)
        {
            kl.key = 27066;
            byte[] DbnameBuff = ByteOfString(Dbname);
            kl.Vlen = (short)DbnameBuff.Length;
            re = AppendByte(re, ByteOfKL(kl));
            re = AppendByte(re, DbnameBuff);
        }
        if (DbPassword.Length > 0)
        {
            kl.key = 19038;
            byte[] DbPasswordBuff = ByteOfString(DbPassword);
            kl.Vlen = (short)DbPasswordBuff.Length;
            re = AppendByte(re, ByteOfKL(kl));
            re = AppendByte(re, DbPasswordBuff);
        }
        if (Dbuser.Length > 0)
        {
            kl.key = 15246;
            byte[] DbuserBuff = ByteOfString(Dbuser);
            kl.Vlen = (short)DbuserBuff.Length;
            re = AppendByte(re, ByteOfKL(kl));
            re = AppendByte(re, DbuserBuff);
        }
		return re;
	}
	/// <summary>
	/// e.g. a 4-character Name plus a nonzero DbPort gives (4 + 4) + 8 = 16.
	/// </summary>
	public override int EncoSize()
	{
		int size = 0;
        if (Name.Length > 0)
        {
            size += Name.Length + 4;
        }
		if (HighMark != 0)
		{
			size += 8;
		}
		if (LowMark != 0)
		{
			size += 8;
		}
		if (DbPort != 0)
		{
			size += 8;
		}
        if (DbHost.Length > 0)
        {
            size += DbHost.Length + 4;
        }
        if (Dbname.Length > 0)
        {
            size += Dbname.Length + 4;
        }
        if (DbPassword.Length > 0)
        {
            size += DbPassword.Length + 4;
        }
        if (Dbuser.Length > 0)
        {
            size += Dbuser.Length + 4;
        }
		return size;
	}
	public override string ToString()
	{
		string re = "{";
		re += "Name=\"" + Name + "\","; 
		re += "HighMark="; re += (HighMark.ToString() + ",");
		re += "LowMark="; re += (LowMark.ToString() + ",");
		re += "DbPort="; re += (DbPort.ToString() + ",");
		re += "DbHost=\"" + DbHost + "\","; 
		re += "Dbname=\"" + Dbname + "\","; 
		// DbPassword is copied into the dump as stored, like every other member.
		re += "DbPassword=\"" + DbPassword + "\","; 
		re += "Dbuser=\"" + Dbuser + "\","; 
		re += "}";
		return re;
	}
}
/* 上报logicserver信息给centersvr */
public class RC_RegionServerInfo : MSerialize
{
	public string Name = string.Empty;
	public int OnlineNum = 0;
	public int OnlinePortServerNum = 0;
	public int InQueueMsgNum = 0;
	public string MostConsumeProtoName = string.Empty;
	public int ProtocolMostTimeConsume = 0;
	public int MsgProcTimePercent = 0;
	public int SamplePeriod = 0;
	public RC_RegionServerInfo(byte[] buff)
	{
		Deco(buff);
	}
	public RC_RegionServerInfo()
	{
	}
	/// <summary>
	/// Two string members and six int members, each under its own key; Name shares key 1828 with
	/// RegisterServer and CB_JoinServerNetwork.
	/// </summary>
	public override void Deco(byte[] buff)
	{
		int pos = 0;
		while (pos < buff.Length)
		{
			if (buff.Length - pos < 4)
				break;
			keyLen kl = ParseKL(buff, pos);
			pos += 4;
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - pos)
				break;
			byte[] memberBuff = new byte[kl.Vlen];
			System.Array.Copy(buff, pos, memberBuff, 0, kl.Vlen);

			switch (kl.key)
			{
			case 1828:
				Name = ParseString(memberBuff);
				break;
			case 4108:
				OnlineNum = ParseInt(memberBuff);
				break;
			case 18248:
				OnlinePortServerNum = ParseInt(memberBuff);
				break;
			case 23762:
				InQueueMsgNum = ParseInt(memberBuff);
				break;
			case 13983:
				MostConsumeProtoName = ParseString(memberBuff);
				break;
			case 10557:
				ProtocolMostTimeConsume = ParseInt(memberBuff);
				break;
			case 30420:
				MsgProcTimePercent = ParseInt(memberBuff);
				break;
			case 1550:
				SamplePeriod = ParseInt(memberBuff);
				break;
			default:
				break;
			}

			pos += kl.Vlen;
		}
	}
	/// <summary>
	/// Counters left at 0 are omitted, so the receiver sees its own default for them.
	/// </summary>
	public override byte[] Enco(byte[] header)
	{
		keyLen kl;
		byte[] re = new byte[0];
		if (header != null && header.Length > 0)
		{
			re = AppendByte(re, header);
		}
        if (Name.Length > 0)
        {
            kl.key = 1828;
            byte[] NameBuff = ByteOfString(Name);
            kl.Vlen = (short)NameBuff.Length;
            re = AppendByte(re, ByteOfKL(kl));
            re = AppendByte(re, NameBuff);
        }
		if (OnlineNum != 0)
		{
			kl.key = 4108;
			kl.Vlen = 4;
			re = AppendByte(re, ByteOfKL(kl));
			re = AppendByte(re, ByteOfInt(OnlineNum));
		}
		if (OnlinePortServerNum != 0)
		{
			kl.key = 18248;
			kl.Vlen = 4;
			re = AppendByte(re, ByteOfKL(kl));
			re = AppendByte(re, ByteOfInt(OnlinePortServerNum));
		}
		if (InQueueMsgNum != 0)
		{
			kl.key = 23762;
			kl.Vlen = 4;
			re = AppendByte(re, ByteOfKL(kl));
			re = AppendByte(re, ByteOfInt(InQueueMsgNum));
		}
        if (MostConsumeProtoName.Length > 0)
        {
            kl.key = 13983;
            byte[] MostConsumeProtoNameBuff = ByteOfString(MostConsumeProtoName);
            kl.Vlen = (short)MostConsumeProtoNameBuff.Length;
            re = AppendByte(re, ByteOfKL(kl));
            re = AppendByte(re, MostConsumeProtoNameBuff);
        }
		if (ProtocolMostTimeConsume != 0)
		{
			kl.key = 10557;
			kl.Vlen = 4;
			re = AppendByte(re, ByteOfKL(kl));
			re = AppendByte(re, ByteOfInt(ProtocolMostTimeConsume));
		}
		if (MsgProcTimePercent != 0)
		{
			kl.key = 30420;
			kl.Vlen = 4;
			re = AppendByte(re, ByteOfKL(kl));
			re = AppendByte(re, ByteOfInt(MsgProcTimePercent));
		}
		if (SamplePeriod != 0)
		{
			kl.key = 1550;
			kl.Vlen = 4;
			re = AppendByte(re, ByteOfKL(kl));
			re = AppendByte(re, ByteOfInt(SamplePeriod));
		}
		return re;
	}
	/// <summary>
	/// Six int members at 8 bytes each plus two strings; with every int set and both strings empty
	/// the body is 48 bytes.
	/// </summary>
	public override int EncoSize()
	{
		int size = 0;
        if (Name.Length > 0)
        {
            size += Name.Length + 4;
        }
		if (OnlineNum != 0)
		{
			size += 8;
		}
		if (OnlinePortServerNum != 0)
		{
			size += 8;
		}
		if (InQueueMsgNum != 0)
		{
			size += 8;
		}
        if (MostConsumeProtoName.Length > 0)
        {
            size += MostConsumeProtoName.Length + 4;
        }
		if (ProtocolMostTimeConsume != 0)
		{
			size += 8;
		}
		if (MsgProcTimePercent != 0)
		{
			size += 8;
		}
		if (SamplePeriod != 0)
		{
			size += 8;
		}
		return size;
	}
	public override string ToString()
	{
		string re = "{";
		re += "Name=\"" + Name + "\","; 
		re += "OnlineNum="; re += (OnlineNum.ToString() + ",");
		re += "OnlinePortServerNum="; re += (OnlinePortServerNum.ToString() + ",");
		re += "InQueueMsgNum="; re += (InQueueMsgNum.ToString() + ",");
		re += "MostConsumeProtoName=\"" + MostConsumeProtoName + "\","; 
		re += "ProtocolMostTimeConsume="; re += (ProtocolMostTimeConsume.ToString() + ",");
		re += "MsgProcTimePercent="; re += (MsgProcTimePercent.ToString() + ",");
		re += "SamplePeriod="; re += (SamplePeriod.ToString() + ",");
		re += "}";
		return re;
	}
}
/* 通知对端logicserver地址，在gateserver的心跳包中返回给客户端 */
public class NotifyRegionInfo : MSerialize
{
	/// <summary>
	/// Each list is a repeated member: every element becomes its own block under the list's key.
	/// </summary>
	public List<string> AddressIp = new List<string>();
	public List<int> Port = new List<int>();
	public List<string> Name = new List<string>();
	public List<int> LowMark = new List<int>();
	public List<int> HighMark = new List<int>();
	public NotifyRegionInfo(byte[] buff)
	{
		Deco(buff);
	}
	public NotifyRegionInfo()
	{
	}
	/// <summary>
	/// Appends to the existing lists instead of clearing them, so decoding twice into one object
	/// doubles the entries; repeated keys are expected here.
	/// </summary>
	public override void Deco(byte[] buff)
	{
		int pos = 0;
		while (pos < buff.Length)
		{
			if (buff.Length - pos < 4)
				break;
			keyLen kl = ParseKL(buff, pos);
			pos += 4;
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - pos)
				break;
			byte[] memberBuff = new byte[kl.Vlen];
			System.Array.Copy(buff, pos, memberBuff, 0, kl.Vlen);

			switch (kl.key)
			{
			case 27225:
				// Keys 27225 and 2673 differ from the scalar AddressIp (24514) and Name (1828)
				// keys of the other types.
				AddressIp.Add(ParseString(memberBuff));
				break;
			case 18977:
				Port.Add(ParseInt(memberBuff));
				break;
			case 2673:
				Name.Add(ParseString(memberBuff));
				break;
			case 15801:
				LowMark.Add(ParseInt(memberBuff));
				break;
			case 29199:
				HighMark.Add(ParseInt(memberBuff));
				break;
			default:
				break;
			}

			pos += kl.Vlen;
		}
	}
	/// <summary>
	/// Writes every AddressIp element, then every Port, Name, LowMark and HighMark element, so
	/// lists are not interleaved; Deco still rebuilds each list in order because it appends per
	/// key.
	/// </summary>
	public override byte[] Enco(byte[] header)
	{
		keyLen kl;
		byte[] re = new byte[0];
		if (header != null && header.Length > 0)
		{
			re = AppendByte(re, header);
		}
		// Unlike scalar members, elements are written even when empty or zero, so each list's
		// element count survives a round trip.
		foreach (string AddressIpInt in AddressIp)
		{
			kl.key = 27225;
            byte[] AddressIpIntBuff = ByteOfString(AddressIpInt);
            kl.Vlen = (short)AddressIpIntBuff.Length;
			re = AppendByte(re, ByteOfKL(kl));
			re = AppendByte(re, AddressIpIntBuff);
		}
		foreach (int PortInt in Port)
		{
			kl.key = 18977;
			kl.Vlen = 4;
			re = AppendByte(re, ByteOfKL(kl));
			re = AppendByte(re, ByteOfInt(PortInt));
		}
		foreach (string NameInt in Name)
		{
			kl.key = 2673;
            byte[] NameIntBuff = ByteOfString(NameInt);
            kl.Vlen = (short)NameIntBuff.Length;
			re = AppendByte(re, ByteOfKL(kl));
			re = AppendByte(re, NameIntBuff);
		}
		foreach (int LowMarkInt in LowMark)
		{
			kl.key = 15801;
			kl.Vlen = 4;
			re = AppendByte(re, ByteOfKL(kl));
			re = AppendByte(re, ByteOfInt(LowMarkInt));
		}
		foreach (int HighMarkInt in HighMark)
		{
			kl.key = 29199;
			kl.Vlen = 4;
			re = AppendByte(re, ByteOfKL(kl));
			re = AppendByte(re, ByteOfInt(HighMarkInt));
		}
		return re;
	}
	/// <summary>
	/// e.g. AddressIp holding one 4-character string and Port holding one value give (4 + 4) + 8 =
	/// 16.
	/// </summary>
	public override int EncoSize()
	{
		int size = 0;
		foreach (string AddressIpInt in AddressIp)
		{
			size += (AddressIpInt.Length + 4);
		}
		// Each int element costs its 4-byte header plus its 4-byte value.
		size += (Port.Count * 8);
		foreach (string NameInt in Name)
		{
			size += (NameInt.Length + 4);
		}
		size += (LowMark.Count * 8);
		size += (HighMark.Count * 8);
		return size;
	}
	/// <summary>
	/// List elements are printed unquoted with a comma after each, e.g. Port={80,81,}.
	/// </summary>
	public override string ToString()
	{
		string re = "{";
		re += "AddressIp={";
		foreach (string AddressIpInt in AddressIp)
		{
			re += AddressIpInt;
			re += ",";
		}
		re += "},";
		re += "Port={";
		foreach (int PortInt in Port)
		{
			re += (PortInt.ToString() + ",");
		}
		re += "},";
		re += "Name={";
		foreach (string NameInt in Name)
		{
			re += NameInt;
			re += ",";
		}
		re += "},";
		re += "LowMark={";
		foreach (int LowMarkInt in LowMark)
		{
			re += (LowMarkInt.ToString() + ",");
		}
		re += "},";
		re += "HighMark={";
		foreach (int HighMarkInt in HighMark)
		{
			re += (HighMarkInt.ToString() + ",");
		}
		re += "},";
		re += "}";
		return re;
	}
}
/* 测试用，通知后台存盘退出服务器 */
public class RP_SaveQuit : MSerialize
{
	public int NetIndex = 0;
	public int NetOrder = 0;
	/// <summary>
	/// DelaySeconds uses key 21647; NetIndex and NetOrder reuse NetTransData's keys.
	/// </summary>
	public int DelaySeconds = 0;
	public RP_SaveQuit(byte[] buff)
	{
		Deco(buff);
	}
	public RP_SaveQuit()
	{
	}
	/// <summary>
	/// Because of the shared keys, NetIndex and NetOrder also decode from a NetTransData body.
	/// </summary>
	public override void Deco(byte[] buff)
	{
		int pos = 0;
		while (pos < buff.Length)
		{
			if (buff.Length - pos < 4)
				break;
			keyLen kl = ParseKL(buff, pos);
			pos += 4;
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - pos)
				break;
			byte[] memberBuff = new byte[kl.Vlen];
			System.Array.Copy(buff, pos, memberBuff, 0, kl.Vlen);

			switch (kl.key)
			{
			case 12608:
				NetIndex = ParseInt(memberBuff);
				break;
			case 11660:
				NetOrder = ParseInt(memberBuff);
				break;
			case 21647:
				DelaySeconds = ParseInt(memberBuff);
				break;
			default:
				break;
			}

			pos += kl.Vlen;
		}
	}
	public override byte[] Enco(byte[] header)
	{
		keyLen kl;
		byte[] re = new byte[0];
		if (header != null && header.Length > 0)
		{
			re = AppendByte(re, header);
		}
		if (NetIndex != 0)
		{
			kl.key = 12608;
			kl.Vlen = 4;
			re = AppendByte(re, ByteOfKL(kl));
			re = AppendByte(re, ByteOfInt(NetIndex));
		}
		if (NetOrder != 0)
		{
			kl.key = 11660;
			kl.Vlen = 4;
			re = AppendByte(re, ByteOfKL(kl));
			re = AppendByte(re, ByteOfInt(NetOrder));
		}
		if (DelaySeconds != 0)
		{
			kl.key = 21647;
			kl.Vlen = 4;
			re = AppendByte(re, ByteOfKL(kl));
			re = AppendByte(re, ByteOfInt(DelaySeconds));
		}
		return re;
	}
	/// <summary>
	/// All three set gives 24; all zero gives 0, and Enco then returns only the header.
	/// </summary>
	public override int EncoSize()
	{
		int size = 0;
		if (NetIndex != 0)
		{
			size += 8;
		}
		if (NetOrder != 0)
		{
			size += 8;
		}
		if (DelaySeconds != 0)
		{
			size += 8;
		}
		return size;
	}
	public override string ToString()
	{
		string re = "{";
		re += "NetIndex="; re += (NetIndex.ToString() + ",");
		re += "NetOrder="; re += (NetOrder.ToString() + ",");
		re += "DelaySeconds="; re += (DelaySeconds.ToString() + ",");
		re += "}";
		return re;
	}
}
/* 游戏服务开关 */
public class CP_GameService : MSerialize
{
	/// <summary>
	/// Sent under key 5217 only when nonzero, so 0 and a missing block decode the same.
	/// </summary>
	public int GameEnableService = 0;
	public CP_GameService(byte[] buff)
	{
		Deco(buff);
	}
	public CP_GameService()
	{
	}
	public override void Deco(byte[] buff)
	{
		int pos = 0;
		while (pos < buff.Length)
		{
			if (buff.Length - pos < 4)
				break;
			keyLen kl = ParseKL(buff, pos);
			pos += 4;
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - pos)
				break;
			byte[] memberBuff = new byte[kl.Vlen];
			System.Array.Copy(buff, pos, memberBuff, 0, kl.Vlen);

			switch (kl.key)
			{
			case 5217:
				GameEnableService = ParseInt(memberBuff);
				break;
			default:
				break;
			}

			pos += kl.Vlen;
		}
	}
	/// <summary>
	/// With GameEnableService at 0 and no header, the result is an empty array.
	/// </summary>
	public override byte[] Enco(byte[] header)
	{
		keyLen kl;
		byte[] re = new byte[0];
		if (header != null && header.Length > 0)
		{
			re = AppendByte(re, header);
		}
		if (GameEnableService != 0)
		{
			kl.key = 5217;
			kl.Vlen = 4;
			re = AppendByte(re, ByteOfKL(kl));
			re = AppendByte(re, ByteOfInt(GameEnableService));
		}
		return re;
	}
	/// <summary>
	/// Either 0 or 8, depending only on whether GameEnableService is nonzero.
	/// </summary>
	public override int EncoSize()
	{
		int size = 0;
		if (GameEnableService != 0)
		{
			size += 8;
		}
		return size;
	}
	public override string ToString()
	{
		string re = "{";
		re += "GameEnableService="; re += (GameEnableService.ToString() + ",");
		re += "}";
		return re;
	}
}
