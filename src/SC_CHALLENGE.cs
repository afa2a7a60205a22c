/*
 * Carries a challenge result: a nested town record, a list of bonus pairs and an int result code,
 * encoded as key/length entries. Nested values are written through their own Enco and EncoSize and
 * read by handing the value bytes to their own Deco or constructor.
 */
using System;
using System.Collections.Generic;
public class SC_CHALLENGE:MSerialize
{
	//嵌套解析成员
	public SCTOWN Town = new SCTOWN();

	/// <summary>
	/// Each pair is its own entry under one repeated key. Decoding appends, so the order is kept
	/// and an existing list is not cleared.
	/// </summary>
	public List<IntPair> ChallengeBonus = new List<IntPair>();

	public int Result;
	// required functions
	public SC_CHALLENGE(byte[] buff){ Deco(buff); }
	public SC_CHALLENGE(){}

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
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - kpos)
			{
				break;
			}
			byte[] vbuff = new byte[kl.Vlen];
			Array.Copy(buff, kpos, vbuff, 0, kl.Vlen);
			switch (kl.key)
            {
            	case 7592:
		            // Several Town entries would all decode into the same object rather than
		            // replacing it.
		            Town.Deco(vbuff);
		            break;
            	case 22834:
		            ChallengeBonus.Add(new IntPair(vbuff));
		            break;
            	case 600:
		            Result = ParseInt(vbuff);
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
		
		// check required field Town
		kl.key = 7592;
		// Town is written every time, even with a zero-length value, so its size is asked for
		// first to fill the header.
		kl.Vlen = (short)Town.EncoSize();
		outMsg = AppendByte(outMsg, ByteOfKL(kl));
		outMsg = AppendByte(outMsg, Town.Enco(null));

		foreach (IntPair m1 in ChallengeBonus)
		{
			kl.key = 22834;
			kl.Vlen = (short)m1.EncoSize();
			outMsg = AppendByte(outMsg, ByteOfKL(kl));
			outMsg = AppendByte(outMsg, m1.Enco(null));
		}

		if (Result != default(int)) {
			kl.key = 600;
			kl.Vlen = 4;
			outMsg = AppendByte(outMsg, ByteOfKL(kl));
			outMsg = AppendByte(outMsg, ByteOfInt(Result));
		}

		return outMsg;
	}

	/// <summary>
	/// calculate corresponding serialized data size
	/// </summary>
	public override int EncoSize()
	{
		int len = 0;

		// For example, a Town size of 10, two pairs of size 8 each and a Result of 3 give 14 + 24
		// + 8 = 46.
		len += Town.EncoSize() + 4;
		
		foreach (IntPair m1 in ChallengeBonus)
		{
			len += m1.EncoSize() + 4 /* size of kl */;
		}
		
		if (Result != default(int)) {
			len += 4 /* data */ + 4 /* size of kl */;
		}
		
		return len;
	}


	/// <summary>
	/// dump all properties to string
	/// </summary>
	public override string ToString()
	{
		string outString = "{";
		
		outString += "Town={" + Town.ToString() + "},";
		outString += "ChallengeBonus={";
		foreach (IntPair m1 in ChallengeBonus)
		{
			outString += m1.ToString() + ",";
		}
		outString += "},"; //end of ChallengeBonus
		outString += "Result=" + Result.ToString() + ",";
		
		outString += "}";
		return outString;
	}
}
