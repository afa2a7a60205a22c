/*
 * Converts the single integer languageType to and from records made of a 4-byte key/length header
 * and a value. Deco fills the field from a buffer, Enco writes it back after an optional prefix,
 * and EncoSize gives Enco's size without that prefix.
 */
using System;

public class CS_ChangeLanguage : MSerialize
{
	public int languageType;
public CS_ChangeLanguage(byte[] buff){
		Deco(buff);
}
public CS_ChangeLanguage(){}

	public override void Deco(byte[] buff)
	{
		int ofs = 0;
		while (ofs < buff.Length)
		{
			if (buff.Length - ofs < 4) { break; }
			keyLen kl = ParseKL(buff, ofs);
			ofs += 4;
			// A negative length, or one that runs past the end of the buffer, stops decoding and
			// keeps any fields already set.
			if ((kl.Vlen < 0) || (kl.Vlen > buff.Length - ofs)) { break; }
			byte[] raw = new byte[kl.Vlen];
			Array.Copy(buff, ofs, raw, 0, kl.Vlen);
			switch(kl.key)
			{
				case 32521:
					languageType = ParseInt(raw);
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
		if (languageType != 0)
		{
			kl.key = 32521;
			kl.Vlen = 4;
			rtn = AppendByte(rtn , ByteOfKL(kl));
			rtn = AppendByte(rtn , ByteOfInt(languageType));
		}

		return rtn;
	}

	public override int EncoSize()
	{
		int rtn = 0;
		if (languageType != 0) { rtn += 8; }
		return rtn;
	}
	public override string ToString()
	{
		string rtn="{";
		rtn+="languageType=" + languageType.ToString()+",";
		rtn+="}";
		return rtn;
	}
}
