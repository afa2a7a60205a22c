using System;
/// <summary>
/// Response carrying a nested town and a result code in the keyed record format.
/// </summary>
public class SC_VisitFriend:MSerialize
{
	//嵌套解析成员
	public SCTOWN Town = new SCTOWN();

	public int Result;
	// required functions
	public SC_VisitFriend(byte[] buff){ Deco(buff); }
	public SC_VisitFriend(){}

	/// <summary>
	/// deserialization
	/// </summary>
	public override void Deco(byte[] buff)
	{
		int kpos = 0;
		// Decoding stops when fewer than 4 bytes remain for a header.
		while (buff.Length - kpos >= 4)
		{
			keyLen kl = ParseKL(buff, kpos);
			kpos += 4;
			// A bad length ends decoding early, keeping fields already read.
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - kpos)
			{
				break;
			}
			byte[] vbuff = new byte[kl.Vlen];
			Array.Copy(buff, kpos, vbuff, 0, kl.Vlen);
			switch (kl.key)
            {
            	case 7592:
		            Town.Deco(vbuff);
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
		// Town is always encoded; its length must fit in a short.
		kl.Vlen = (short)Town.EncoSize();
		outMsg = AppendByte(outMsg, ByteOfKL(kl));
		outMsg = AppendByte(outMsg, Town.Enco(null));

		// A zero result is omitted and decodes back to zero.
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

		// Mirrors Enco: town bytes plus 4 header bytes, plus 8 when the result is nonzero.
		len += Town.EncoSize() + 4;
		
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
		outString += "Result=" + Result.ToString() + ",";
		
		outString += "}";
		return outString;
	}
}
