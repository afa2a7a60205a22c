/*
 * Encodes and decodes one integer field, Nothing, as a key 12238 record in the same
 * key/length/value format as the other messages. A zero value writes no record, so an empty
 * payload decodes back to zero.
 */
using System;

public class CS_DailyMedalGiftFetch : MSerialize
{
	public int Nothing;
public CS_DailyMedalGiftFetch(byte[] buff){
		Deco(buff);
}
public CS_DailyMedalGiftFetch(){}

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
				case 12238:
					Nothing = ParseInt(raw);
					break;
			}
			// The offset moves on by Vlen after the switch rather than inside a case, so records
			// with unrecognised keys are skipped.
			ofs += kl.Vlen;
		}
	}

	public override byte[] Enco(byte[] header)
	{
		keyLen kl;
		byte[] rtn = new byte[0];
		if ((header != null) && (header.Length > 0)) { rtn = AppendByte(rtn, header); }
		if (Nothing != 0)
		{
			kl.key = 12238;
			kl.Vlen = 4;
			rtn = AppendByte(rtn , ByteOfKL(kl));
			rtn = AppendByte(rtn , ByteOfInt(Nothing));
		}

		return rtn;
	}

	public override int EncoSize()
	{
		int rtn = 0;
		if (Nothing != 0) { rtn += 8; }
		return rtn;
	}
	public override string ToString()
	{
		string rtn="{";
		rtn+="Nothing=" + Nothing.ToString()+",";
		rtn+="}";
		return rtn;
	}
}
