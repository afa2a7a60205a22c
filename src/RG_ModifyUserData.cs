/*
 * Holds a six-field message (three strings, three integers) and converts it to and from a flat
 * byte array of key-length-value records. Deco walks the records, stops at a truncated header or
 * an impossible length, and assigns the fields whose keys it knows. Enco writes any header, then
 * each nonzero or nonempty field in declaration order. EncoSize gives the size of those records
 * without the header, and ToString renders the fields.
 */
using UnityEngine; 
using System;

public class RG_ModifyUserData:MSerialize
{
    public int AccountId=0;
    public string Name=string.Empty;
    public string Data=string.Empty;
    public int NetIndex=0;
    public int NetOrder=0;
    public string Result=string.Empty;
	/// <summary>
	/// Decoding runs as part of construction, so a null buffer throws at buff.Length, and an empty
	/// buffer leaves every field at its default.
	/// </summary>
	public RG_ModifyUserData(byte[] buff){
		Deco(buff);
	}
	public RG_ModifyUserData (){}
	public override void Deco (byte[] buff)
	{
		int i;
		i=0;
		while(i < buff.Length)
		{
		if(i+4 > buff.Length)
			break;
		keyLen kl=ParseKL(buff,i);
		i+=4;
		// With 4 bytes left after the header and Vlen 6, the value would overrun, so the loop ends
		// and the fields read so far are kept.
		if(kl.Vlen < 0 || kl.Vlen > buff.Length-i)
			break;
		byte[] vv=new byte[kl.Vlen];
		Array.Copy(buff,i,vv,0,kl.Vlen);
		// Keys that match no case are skipped by Vlen; a key seen twice keeps the later value.
		switch(kl.key)//key
		{
			case 24137:
				AccountId=ParseInt(vv);
				break;
			case 1828:
				Name=ParseString(vv);
				break;
			case 679:
				Data=ParseString(vv);
				break;
			case 12608:
				NetIndex=ParseInt(vv);
				break;
			case 11660:
				NetOrder=ParseInt(vv);
				break;
			case 27966:
				Result=ParseString(vv);
				break;
		}
		i+=kl.Vlen;
		}
	}
	public override byte[] Enco (byte[] header)
	{
		keyLen kl;
		byte[] _buff=new byte[0];
		// The header is optional; null or empty adds no bytes.
		if(header !=null && header.Length>0)
		{
			_buff=AppendByte(_buff,header);
		}		if(AccountId!=0)
		{
			kl.key=24137;
			kl.Vlen=4;
			_buff=AppendByte(_buff,ByteOfKL(kl));
			_buff=AppendByte(_buff,ByteOfInt(AccountId));
		}
		if(Name.Length>0)
		{
			kl.key=1828;
			byte[] _bBuffName=ByteOfString(Name);
			kl.Vlen=(short)_bBuffName.Length;
			_buff=AppendByte(_buff,ByteOfKL(kl));
			_buff=AppendByte(_buff,_bBuffName);
		}
		// Data is written only when nonempty, and its record length is the byte count of its
		// encoded form.
		if(Data.Length>0)
		{
			kl.key=679;
			byte[] _bBuffData=ByteOfString(Data);
			kl.Vlen=(short)_bBuffData.Length;
			_buff=AppendByte(_buff,ByteOfKL(kl));
			_buff=AppendByte(_buff,_bBuffData);
		}
		if(NetIndex!=0)
		{
			kl.key=12608;
			kl.Vlen=4;
			_buff=AppendByte(_buff,ByteOfKL(kl));
			_buff=AppendByte(_buff,ByteOfInt(NetIndex));
		}
		if(NetOrder!=0)
		{
			kl.key=11660;
			kl.Vlen=4;
			_buff=AppendByte(_buff,ByteOfKL(kl));
			_buff=AppendByte(_buff,ByteOfInt(NetOrder));
		}
		if(Result.Length>0)
		{
			kl.key=27966;
			byte[] _bBuffResult=ByteOfString(Result);
			kl.Vlen=(short)_bBuffResult.Length;
			_buff=AppendByte(_buff,ByteOfKL(kl));
			_buff=AppendByte(_buff,_bBuffResult);
		}
		return _buff;
	}
	/// <summary>
	/// Header bytes are not counted. Integers add 8 each, and strings add their character count
	/// plus 4, so AccountId 2 with Data "xyz" gives 8 + 7 = 15.
	/// </summary>
	public override int EncoSize ()
	{
		int len=0;
		if(AccountId!=0)
		{
			len+=4+4;
		}
		if(Name.Length>0)
		{
			len+=Name.Length+4;
		}
		if(Data.Length>0)
		{
			len+=Data.Length+4;
		}
		if(NetIndex!=0)
		{
			len+=4+4;
		}
		if(NetOrder!=0)
		{
			len+=4+4;
		}
		if(Result.Length>0)
		{
			len+=Result.Length+4;
		}
		return len;
	}
    public override string ToString()
    {
        string _sDbg = "{";
			_sDbg += "AccountId=" + AccountId.ToString() + ",";
			_sDbg += "Name=" + "\"" + Name  + "\"" + ",";
			_sDbg += "Data=" + "\"" + Data  + "\"" + ",";
			_sDbg += "NetIndex=" + NetIndex.ToString() + ",";
			_sDbg += "NetOrder=" + NetOrder.ToString() + ",";
			_sDbg += "Result=" + "\"" + Result  + "\"" + ",";
		_sDbg += "}";
        return _sDbg;
    }
}
