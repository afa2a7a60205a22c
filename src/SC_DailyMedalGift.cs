/*
 * Holds a string Gift and two integers, Medal and NextTime, and moves them to and from keyed
 * records. The string is a variable-length record whose length comes from ByteOfString's output,
 * while the integers use fixed 4-byte values. An empty Gift and zero integers are left out on
 * encode, so they decode back as their defaults.
 */
using System;

public class SC_DailyMedalGift : MSerialize
{
	public string Gift = string.Empty;
	public int Medal;
	public int NextTime;
public SC_DailyMedalGift(byte[] buff){
		Deco(buff);
}
public SC_DailyMedalGift(){}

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
				case 31913:
					Gift = ParseString(raw);
					break;

				case 16884:
					Medal = ParseInt(raw);
					break;

				case 28699:
					NextTime = ParseInt(raw);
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
		if (Gift.Length > 0)
		{
			kl.key = 31913;
			byte[] raw = ByteOfString(Gift);
			// The header's length field comes from the encoded byte array, so the decoder reads
			// back exactly those bytes for key 31913.
			kl.Vlen = (short)raw.Length;
			rtn = AppendByte(rtn , ByteOfKL(kl));
			rtn = AppendByte(rtn , raw);
		}

		if (Medal != 0)
		{
			kl.key = 16884;
			kl.Vlen = 4;
			rtn = AppendByte(rtn , ByteOfKL(kl));
			rtn = AppendByte(rtn , ByteOfInt(Medal));
		}

		if (NextTime != 0)
		{
			kl.key = 28699;
			kl.Vlen = 4;
			rtn = AppendByte(rtn , ByteOfKL(kl));
			rtn = AppendByte(rtn , ByteOfInt(NextTime));
		}

		return rtn;
	}

	public override int EncoSize()
	{
		int rtn = 0;
		// The string term adds 4 header bytes to Gift.Length. With Gift "ab", Medal 5 and NextTime
		// 0, this gives 6 + 8 = 14.
		if (Gift.Length > 0) { rtn += (Gift.Length+4); }
		if (Medal != 0) { rtn += 8; }
		if (NextTime != 0) { rtn += 8; }
		return rtn;
	}
	public override string ToString()
	{
		string rtn="{";
		rtn+="Gift=\"" + Gift+"\",";
		rtn+="Medal=" + Medal.ToString()+",";
		rtn+="NextTime=" + NextTime.ToString()+",";
		rtn+="}";
		return rtn;
	}
}
