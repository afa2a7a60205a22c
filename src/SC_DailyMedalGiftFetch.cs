/*
 * Carries only the string Gift, as one length-prefixed record under key 31913, the same key
 * SC_DailyMedalGift uses for its Gift field. An empty Gift produces no record, and a buffer
 * without key 31913 leaves Gift as string.Empty.
 */
using System;

public class SC_DailyMedalGiftFetch : MSerialize
{
	public string Gift = string.Empty;
public SC_DailyMedalGiftFetch(byte[] buff){
		Deco(buff);
}
public SC_DailyMedalGiftFetch(){}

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
			}
			ofs += kl.Vlen;
		}
	}

	public override byte[] Enco(byte[] header)
	{
		keyLen kl;
		byte[] rtn = new byte[0];
		if ((header != null) && (header.Length > 0)) { rtn = AppendByte(rtn, header); }
		// Gift.Length is read without a null check, and the string.Empty initializer keeps a newly
		// built instance from failing here.
		if (Gift.Length > 0)
		{
			kl.key = 31913;
			byte[] raw = ByteOfString(Gift);
			kl.Vlen = (short)raw.Length;
			rtn = AppendByte(rtn , ByteOfKL(kl));
			rtn = AppendByte(rtn , raw);
		}

		return rtn;
	}

	public override int EncoSize()
	{
		int rtn = 0;
		if (Gift.Length > 0) { rtn += (Gift.Length+4); }
		return rtn;
	}
	public override string ToString()
	{
		string rtn="{";
		rtn+="Gift=\"" + Gift+"\",";
		rtn+="}";
		return rtn;
	}
}
