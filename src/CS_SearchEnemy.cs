/*
 * Serialises one integer, Arg, under key 13115 in the shared key/length/value record format, and
 * treats zero as absent when encoding.
 */
using System;

public class CS_SearchEnemy : MSerialize
{
	public int Arg;
public CS_SearchEnemy(byte[] buff){
		Deco(buff);
}
public CS_SearchEnemy(){}

	public override void Deco(byte[] buff)
	{
		int ofs = 0;
		while (ofs < buff.Length)
		{
			// A buffer shorter than 4 bytes, including an empty one, leaves Arg unchanged.
			if (buff.Length - ofs < 4) { break; }
			keyLen kl = ParseKL(buff, ofs);
			ofs += 4;
			if ((kl.Vlen < 0) || (kl.Vlen > buff.Length - ofs)) { break; }
			byte[] raw = new byte[kl.Vlen];
			Array.Copy(buff, ofs, raw, 0, kl.Vlen);
			switch(kl.key)
			{
				case 13115:
					Arg = ParseInt(raw);
					break;
			}
			ofs += kl.Vlen;
		}
	}

	public override byte[] Enco(byte[] header)
	{
		keyLen kl;
		byte[] rtn = new byte[0];
		// The header is copied ahead of the records, but EncoSize does not count it, so a caller
		// must add its length separately.
		if ((header != null) && (header.Length > 0)) { rtn = AppendByte(rtn, header); }
		if (Arg != 0)
		{
			kl.key = 13115;
			kl.Vlen = 4;
			rtn = AppendByte(rtn , ByteOfKL(kl));
			rtn = AppendByte(rtn , ByteOfInt(Arg));
		}

		return rtn;
	}

	public override int EncoSize()
	{
		int rtn = 0;
		if (Arg != 0) { rtn += 8; }
		return rtn;
	}
	public override string ToString()
	{
		string rtn="{";
		rtn+="Arg=" + Arg.ToString()+",";
		rtn+="}";
		return rtn;
	}
}
