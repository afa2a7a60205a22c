/*
 * Carries a ranking reply: a rank type number plus two strings, exchanged as key/length entries
 * that Deco reads, Enco writes after an optional header, and EncoSize sizes.
 */
using System;
public class SC_RANK:MSerialize
{
	/// <summary>
	/// Uses the same key as RankType in the rank request type, so both messages use one entry
	/// layout for it.
	/// </summary>
	public int RankType;
	public string RankInfo = string.Empty;
	public string MyRank = string.Empty;
	// required functions
	public SC_RANK(byte[] buff){ Deco(buff); }
	public SC_RANK(){}

	/// <summary>
	/// deserialization
	/// </summary>
	public override void Deco(byte[] buff)
	{
		int kpos = 0;
		while (buff.Length - kpos >= 4)
		{
			keyLen kl = ParseKL(buff, kpos);
			kpos += 4;
			// A bad length stops decoding and keeps the fields already parsed; unknown keys are
			// skipped by advancing kpos by Vlen.
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - kpos)
			{
				break;
			}
			byte[] vbuff = new byte[kl.Vlen];
			Array.Copy(buff, kpos, vbuff, 0, kl.Vlen);
			switch (kl.key)
            {
            	case 22437:
		            RankType = ParseInt(vbuff);
		            break;
            	case 3995:
		            RankInfo = ParseString(vbuff);
		            break;
            	case 30113:
		            MyRank = ParseString(vbuff);
		            break;
			}
			kpos += kl.Vlen;
		}
	}

	/// <summary>
	/// serialization
	/// </summary>
	/// <remarks> notice: header data will be filled if provided </remarks>
	public override byte[] Enco(byte[] header)
	{
		keyLen kl;
		byte[] outMsg = new byte[0];
		if (header != null && header.Length > 0)
		{
			outMsg = AppendByte(outMsg, header);
		}

		// A zero RankType and empty strings are left out, so the result can be empty when nothing
		// is set.
		if (RankType != default(int)) {
			kl.key = 22437;
			kl.Vlen = 4;
			outMsg = AppendByte(outMsg, ByteOfKL(kl));
			outMsg = AppendByte(outMsg, ByteOfInt(RankType));
		}
		if (RankInfo.Length > 0) {
			kl.key = 3995;
			byte[] m3 = ByteOfString(RankInfo);
			kl.Vlen = (short)m3.Length;
			outMsg = AppendByte(outMsg, ByteOfKL(kl));
			outMsg = AppendByte(outMsg, m3);
		}
		if (MyRank.Length > 0) {
			kl.key = 30113;
			byte[] m4 = ByteOfString(MyRank);
			kl.Vlen = (short)m4.Length;
			outMsg = AppendByte(outMsg, ByteOfKL(kl));
			outMsg = AppendByte(outMsg, m4);
		}

		return outMsg;
	}

	/// <summary>
	/// calculate corresponding serialized data size
	/// </summary>
	public override int EncoSize()
	{
		int len = 0;
		if (RankType != default(int)) {
			len += 4 /* data */ + 4 /* size of kl */;
		}
		if (RankInfo.Length > 0) {
			// Adds the string's character count plus 4; for a RankInfo of "abc" that is 3 + 4 = 7.
			len += RankInfo.Length + 4 /* size of kl */;
		}
		if (MyRank.Length > 0) {
			len += MyRank.Length + 4 /* size of kl */;
		}
		
		return len;
	}


	/// <summary>
	/// dump all properties to string
	/// </summary>
	public override string ToString()
	{
		// Strings are quoted in the output; numbers are not.
		string outString = "{";
		
		outString += "RankType=" + RankType.ToString() + ",";
		outString += "RankInfo=\"" + RankInfo + "\",";
		outString += "MyRank=\"" + MyRank + "\",";
		
		outString += "}";
		return outString;
	}
}
