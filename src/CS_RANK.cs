using System;
/// <summary>
/// Request holding only a rank type.
/// </summary>
public class CS_RANK:MSerialize
{
	public int RankType;
	// required functions
	public CS_RANK(byte[] buff){ Deco(buff); }
	public CS_RANK(){}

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
				// A bad length ends decoding early and leaves RankType as read so far.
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

		// A zero rank type is not sent, so the receiver sees the default.
		if (RankType != default(int)) {
			kl.key = 22437;
			kl.Vlen = 4;
			outMsg = AppendByte(outMsg, ByteOfKL(kl));
			outMsg = AppendByte(outMsg, ByteOfInt(RankType));
		}

		return outMsg;
	}

	/// <summary>
	/// calculate corresponding serialized data size
	/// </summary>
	public override int EncoSize()
	{
		int len = 0;
		// Either 0 or 8 bytes: 4 for the header and 4 for the int.
		if (RankType != default(int)) {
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
		
		outString += "RankType=" + RankType.ToString() + ",";
		
		outString += "}";
		return outString;
	}
}
