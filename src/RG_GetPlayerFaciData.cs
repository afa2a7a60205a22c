/*
 * Holds a four-field message (two strings, two integers) and converts it to and from
 * key-length-value records. Deco reads records while a full header and value fit and assigns the
 * fields whose keys it knows. Enco writes the optional header and then only the nonzero or
 * nonempty fields. EncoSize sizes strings by their encoded bytes, so it matches what Enco writes
 * after the header.
 */
using UnityEngine; 
using System;

public class RG_GetPlayerFaciData:MSerialize
{
    public string Result=string.Empty;
    public string Data=string.Empty;
    public int NetIndex=0;
    public int NetOrder=0;
	/// <summary>
	/// Construction decodes the buffer: null throws at buff.Length, and an empty buffer leaves the
	/// defaults.
	/// </summary>
	public RG_GetPlayerFaciData(byte[] buff){
		Deco(buff);
	}
	public RG_GetPlayerFaciData (){}
	public override void Deco (byte[] buff)
	{
		int i;
		i=0;
		while(i < buff.Length)
		{
		// Decoding stops, without error, at a truncated header or at a length that is negative or
		// exceeds the remaining bytes.
		if(i+4 > buff.Length)
			break;
		keyLen kl=ParseKL(buff,i);
		i+=4;
		if(kl.Vlen < 0 || kl.Vlen > buff.Length-i)
			break;
		byte[] vv=new byte[kl.Vlen];
		Array.Copy(buff,i,vv,0,kl.Vlen);
		// Unknown keys are skipped by their length, and a repeated key keeps its last value.
		switch(kl.key)//key
		{
			case 27966:
				Result=ParseString(vv);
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
		}
		i+=kl.Vlen;
		}
	}
	public override byte[] Enco (byte[] header)
	{
		keyLen kl;
		byte[] _buff=new byte[0];
		if(header !=null && header.Length>0)
		{
			_buff=AppendByte(_buff,header);
		}		if(Result.Length>0)
		{
			kl.key=27966;
			byte[] _bBuffResult=ByteOfString(Result);
			kl.Vlen=(short)_bBuffResult.Length;
			_buff=AppendByte(_buff,ByteOfKL(kl));
			_buff=AppendByte(_buff,_bBuffResult);
		}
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
		return _buff;
	}
	/// <summary>
	/// Excludes the header passed to Enco; string sizes use encoded byte counts.
	/// </summary>
	public override int EncoSize ()
	{
		int len=0;
		if(Result.Length>0)
		{
			// A Result whose encoding is 2 bytes adds 6: the 4-byte key/length header plus the
			// value.
			len+=ByteOfString(Result).Length+4;
		}
		if(Data.Length>0)
		{
			len+=ByteOfString(Data).Length+4;
		}
		if(NetIndex!=0)
		{
			len+=4+4;
		}
		if(NetOrder!=0)
		{
			len+=4+4;
		}
		return len;
	}
    public override string ToString()
    {
        string _sDbg = "{";
			_sDbg += "Result=" + "\"" + Result  + "\"" + ",";
			_sDbg += "Data=" + "\"" + Data  + "\"" + ",";
			_sDbg += "NetIndex=" + NetIndex.ToString() + ",";
			_sDbg += "NetOrder=" + NetOrder.ToString() + ",";
		_sDbg += "}";
        return _sDbg;
    }
}
