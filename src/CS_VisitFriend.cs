/*
 * Wraps one integer, AccountId, for transfer as a key 24137 record. The byte[] constructor decodes
 * at once, while the parameterless one leaves AccountId at 0 for the caller to set before Enco.
 */
using System;

public class CS_VisitFriend : MSerialize
{
	public int AccountId;
public CS_VisitFriend(byte[] buff){
		Deco(buff);
}
public CS_VisitFriend(){}

	public override void Deco(byte[] buff)
	{
		int ofs = 0;
		while (ofs < buff.Length)
		{
			if (buff.Length - ofs < 4) { break; }
			keyLen kl = ParseKL(buff, ofs);
			ofs += 4;
			if ((kl.Vlen < 0) || (kl.Vlen > buff.Length - ofs)) { break; }
			// Each value is copied into its own array of exactly Vlen bytes, so the field's parser
			// receives only that record's bytes.
			byte[] raw = new byte[kl.Vlen];
			Array.Copy(buff, ofs, raw, 0, kl.Vlen);
			switch(kl.key)
			{
				case 24137:
					AccountId = ParseInt(raw);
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
		if (AccountId != 0)
		{
			kl.key = 24137;
			kl.Vlen = 4;
			rtn = AppendByte(rtn , ByteOfKL(kl));
			rtn = AppendByte(rtn , ByteOfInt(AccountId));
		}

		return rtn;
	}

	public override int EncoSize()
	{
		int rtn = 0;
		if (AccountId != 0) { rtn += 8; }
		return rtn;
	}
	public override string ToString()
	{
		string rtn="{";
		rtn+="AccountId=" + AccountId.ToString()+",";
		rtn+="}";
		return rtn;
	}
}
