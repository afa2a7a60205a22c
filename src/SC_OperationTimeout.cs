/*
 * Transports one integer, ReturnCode, as a key 8376 record. Deco scans every record but keeps only
 * that key. Enco writes it only when nonzero, so a zero ReturnCode encodes to nothing but the
 * optional prefix.
 */
using System;

public class SC_OperationTimeout : MSerialize
{
	public int ReturnCode;
public SC_OperationTimeout(byte[] buff){
		Deco(buff);
}
public SC_OperationTimeout(){}

	public override void Deco(byte[] buff)
	{
		int ofs = 0;
		while (ofs < buff.Length)
		{
			if (buff.Length - ofs < 4) { break; }
			keyLen kl = ParseKL(buff, ofs);
			ofs += 4;
			if ((kl.Vlen < 0) || (kl.Vlen > buff.Length - ofs)) { break; }
			byte[] raw = new byte[kl.Vlen];
			Array.Copy(buff, ofs, raw, 0, kl.Vlen);
			switch(kl.key)
			{
				case 8376:
					ReturnCode = ParseInt(raw);
					break;
			}
			ofs += kl.Vlen;
		}
	}

	public override byte[] Enco(byte[] header)
	{
		keyLen kl;
		byte[] rtn = new byte[0];
		if ((header != null) && (header.Length > 0)) { rtn = AppendByte(rtn, header); }
		if (ReturnCode != 0)
		{
			kl.key = 8376;
			kl.Vlen = 4;
			rtn = AppendByte(rtn , ByteOfKL(kl));
			rtn = AppendByte(rtn , ByteOfInt(ReturnCode));
		}

		return rtn;
	}

	public override int EncoSize()
	{
		int rtn = 0;
		// Returns 8 when ReturnCode is set (a 4-byte header plus a 4-byte value) and 0 otherwise,
		// matching Enco's output after the prefix.
		if (ReturnCode != 0) { rtn += 8; }
		return rtn;
	}
	public override string ToString()
	{
		string rtn="{";
		rtn+="ReturnCode=" + ReturnCode.ToString()+",";
		rtn+="}";
		return rtn;
	}
}
