/*
 * Holds a five-field message and converts it to and from a flat byte array of key-length-value
 * records. Deco walks the array one record at a time and fills each field whose key it recognises.
 * Enco writes the optional header, then one record for each field that is nonzero or nonempty.
 * EncoSize predicts the size of those records without the header, and ToString renders the fields
 * as text.
 */
using UnityEngine; 
using System;

public class GR_GetPlayerData:MSerialize
{
    public int AccountId=0;
    public string Name=string.Empty;
    public string Result=string.Empty;
    public int NetIndex=0;
    public int NetOrder=0;
	/// <summary>
	/// Decoding runs inside the constructor, so a null buffer throws at buff.Length, and an empty
	/// buffer leaves every field at its default.
	/// </summary>
	public GR_GetPlayerData(byte[] buff){
		Deco(buff);
	}
	public GR_GetPlayerData (){}
	public override void Deco (byte[] buff)
	{
		int i;
		i=0;
		while(i < buff.Length)
		{
		// Each record begins with a 4-byte key/length header; a header cut short by the end of the
		// buffer stops decoding and keeps the fields already read.
		if(i+4 > buff.Length)
			break;
		keyLen kl=ParseKL(buff,i);
		i+=4;
		// A negative length, or one running past the end, also ends the loop: 10 bytes with Vlen 8
		// at offset 0 leave 6 bytes after the header, and 8 > 6 breaks.
		if(kl.Vlen < 0 || kl.Vlen > buff.Length-i)
			break;
		byte[] vv=new byte[kl.Vlen];
		Array.Copy(buff,i,vv,0,kl.Vlen);
		// Unknown keys match no case and are skipped by their length; a key that appears twice
		// keeps the later value.
		switch(kl.key)//key
		{
			case 24137:
				AccountId=ParseInt(vv);
				break;
			case 1828:
				Name=ParseString(vv);
				break;
			case 27966:
				Result=ParseString(vv);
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
		// The header bytes go in front as given; a null or empty header adds nothing.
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
		// Zero and empty fields are not written, so decoding the result leaves them at their
		// defaults. A string record's length comes from its encoded bytes.
		if(Name.Length>0)
		{
			kl.key=1828;
			byte[] _bBuffName=ByteOfString(Name);
			kl.Vlen=(short)_bBuffName.Length;
			_buff=AppendByte(_buff,ByteOfKL(kl));
			_buff=AppendByte(_buff,_bBuffName);
		}
		if(Result.Length>0)
		{
			kl.key=27966;
			byte[] _bBuffResult=ByteOfString(Result);
			kl.Vlen=(short)_bBuffResult.Length;
			_buff=AppendByte(_buff,ByteOfKL(kl));
			_buff=AppendByte(_buff,_bBuffResult);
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
	/// Adds 4 header bytes plus the value size for each field Enco would write, and leaves out the
	/// header argument. Strings add their character count, so AccountId 7 with Name "Bob" gives 8 +
	/// 7 = 15.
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
		if(Result.Length>0)
		{
			len+=Result.Length+4;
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
			_sDbg += "AccountId=" + AccountId.ToString() + ",";
			_sDbg += "Name=" + "\"" + Name  + "\"" + ",";
			_sDbg += "Result=" + "\"" + Result  + "\"" + ",";
			_sDbg += "NetIndex=" + NetIndex.ToString() + ",";
			_sDbg += "NetOrder=" + NetOrder.ToString() + ",";
		_sDbg += "}";
        return _sDbg;
    }
}
