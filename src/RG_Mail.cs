/*
 * Holds a three-field message and converts it to and from key-length-value records. Enco writes
 * the integer records before the Result string, after any header, and skips fields that are zero
 * or empty. Deco accepts the records in any order and stops at a truncated header or an
 * out-of-range length.
 */
using UnityEngine; 
using System;

public class RG_Mail:MSerialize
{
    public int NetIndex=0;
    public int NetOrder=0;
    public string Result=string.Empty;
	/// <summary>
	/// Decoding runs on construction, so a null buffer throws and an empty one leaves the defaults.
	/// </summary>
	public RG_Mail(byte[] buff){
		Deco(buff);
	}
	public RG_Mail (){}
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
		if(kl.Vlen < 0 || kl.Vlen > buff.Length-i)
			break;
		byte[] vv=new byte[kl.Vlen];
		Array.Copy(buff,i,vv,0,kl.Vlen);
		// Unknown keys are skipped, and a repeated key overwrites the earlier value.
		switch(kl.key)//key
		{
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
		if(header !=null && header.Length>0)
		{
			_buff=AppendByte(_buff,header);
		}		if(NetIndex!=0)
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
	/// Excludes the header. NetIndex 5 with Result "ok" counts 8 + 6 = 14.
	/// </summary>
	public override int EncoSize ()
	{
		int len=0;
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
			_sDbg += "NetIndex=" + NetIndex.ToString() + ",";
			_sDbg += "NetOrder=" + NetOrder.ToString() + ",";
			_sDbg += "Result=" + "\"" + Result  + "\"" + ",";
		_sDbg += "}";
        return _sDbg;
    }
}
