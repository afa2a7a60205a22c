using System;
/// <summary>
/// Response that carries a nested town, a revenge time point and a result code, each as a keyed
/// record of a 4-byte key/length header followed by the value bytes.
/// </summary>
public class SC_Revenge:MSerialize
{
	//嵌套解析成员
	public SCTOWN Town = new SCTOWN();

	public int RevengeTimePoint;
	
	public int Result;
	// required functions
	public SC_Revenge(byte[] buff){ Deco(buff); }
	public SC_Revenge(){}

	/// <summary>
	/// deserialization
	/// </summary>
	public override void Deco(byte[] buff)
	{
		int kpos = 0;
		// Stops once fewer than 4 bytes remain, so a trailing partial header is ignored rather
		// than read past the end.
		while (buff.Length - kpos >= 4)
		{
			keyLen kl = ParseKL(buff, kpos);
			kpos += 4;
			// A negative or oversized length ends decoding and keeps the fields read so far;
			// nothing is thrown.
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - kpos)
			{
				break;
			}
			byte[] vbuff = new byte[kl.Vlen];
			Array.Copy(buff, kpos, vbuff, 0, kl.Vlen);
			// Unknown keys fall through, and their value bytes are still skipped by the advance
			// below.
			switch (kl.key)
            {
            	case 7592:
		            Town.Deco(vbuff);
		            break;
            	case 3456:
		            RevengeTimePoint = ParseInt(vbuff);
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
		// The length is cast to short, so a town encoding over 32767 bytes would not fit this
		// header.
		kl.Vlen = (short)Town.EncoSize();
		outMsg = AppendByte(outMsg, ByteOfKL(kl));
		// The town record is always written, even when empty; its header alone then adds 4 bytes.
		outMsg = AppendByte(outMsg, Town.Enco(null));

		// Zero is never written, so a zero value reads back as the default and round-trips
		// unchanged.
		if (RevengeTimePoint != default(int)) {
			kl.key = 3456;
			kl.Vlen = 4;
			outMsg = AppendByte(outMsg, ByteOfKL(kl));
			outMsg = AppendByte(outMsg, ByteOfInt(RevengeTimePoint));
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

		// Must match Enco byte for byte: town size plus its 4-byte header, e.g. a 20-byte town
		// with both ints set gives 24 + 8 + 8 = 40.
		len += Town.EncoSize() + 4;
		
		if (RevengeTimePoint != default(int)) {
			len += 4 /* data */ + 4 /* size of kl */;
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
		outString += "RevengeTimePoint=" + RevengeTimePoint.ToString() + ",";
		outString += "Result=" + Result.ToString() + ",";
		
		outString += "}";
		return outString;
	}
}
