/*
 * Carries two integers, IdNumber and RevengeTimePoint, each stored as its own keyed record. Deco
 * matches records by key, so their order in the buffer does not matter. Enco writes IdNumber and
 * then RevengeTimePoint, skipping any field that is zero.
 */
using System;

public class CS_Revenge : MSerialize
{
	public int IdNumber;
	public int RevengeTimePoint;
public CS_Revenge(byte[] buff){
		Deco(buff);
}
public CS_Revenge(){}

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
			// If a key appears twice, the later record overwrites the earlier value.
			switch(kl.key)
			{
				case 9303:
					IdNumber = ParseInt(raw);
					break;

				case 3456:
					RevengeTimePoint = ParseInt(raw);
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
		if (IdNumber != 0)
		{
			kl.key = 9303;
			kl.Vlen = 4;
			rtn = AppendByte(rtn , ByteOfKL(kl));
			rtn = AppendByte(rtn , ByteOfInt(IdNumber));
		}

		if (RevengeTimePoint != 0)
		{
			kl.key = 3456;
			kl.Vlen = 4;
			rtn = AppendByte(rtn , ByteOfKL(kl));
			rtn = AppendByte(rtn , ByteOfInt(RevengeTimePoint));
		}

		return rtn;
	}

	public override int EncoSize()
	{
		int rtn = 0;
		if (IdNumber != 0) { rtn += 8; }
		// Each nonzero integer costs 8 bytes, 4 of header and 4 of value. With both fields set the
		// total is 16; with only one it is 8.
		if (RevengeTimePoint != 0) { rtn += 8; }
		return rtn;
	}
	public override string ToString()
	{
		string rtn="{";
		rtn+="IdNumber=" + IdNumber.ToString()+",";
		rtn+="RevengeTimePoint=" + RevengeTimePoint.ToString()+",";
		rtn+="}";
		return rtn;
	}
}
