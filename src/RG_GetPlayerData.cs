/*
 * Holds a thirteen-field message (four strings, nine integers) and maps it to and from a byte
 * array of key-length-value records. Deco scans records from the start, stops at a truncated
 * header or an impossible length, and sets the fields whose keys it knows. Enco optionally
 * prefixes a header, then writes each nonzero or nonempty field in declaration order, and EncoSize
 * counts those records without the header. ToString prints all thirteen fields. Fields also used
 * in the other message classes in this set keep the same keys.
 */
using UnityEngine; 
using System;

public class RG_GetPlayerData:MSerialize
{
    public int AccountId=0;
    public string Name=string.Empty;
    public int CastleLevel=0;
    public string BindAccount=string.Empty;
    public int CreateTime=0;
    public int LastLeaveTime=0;
    public int Level=0;
    public int Crystal=0;
    public int HeartNumber=0;
    public string KeyCode=string.Empty;
    public string Result=string.Empty;
    public int NetIndex=0;
    public int NetOrder=0;
	/// <summary>
	/// The byte-array constructor decodes at once: a null buffer throws at buff.Length, and an
	/// empty one leaves all fields at their defaults.
	/// </summary>
	public RG_GetPlayerData(byte[] buff){
		Deco(buff);
	}
	public RG_GetPlayerData (){}
	public override void Deco (byte[] buff)
	{
		int i;
		i=0;
		while(i < buff.Length)
		{
		// A record needs its 4-byte header to fit, so 3 trailing bytes end the loop without error.
		if(i+4 > buff.Length)
			break;
		keyLen kl=ParseKL(buff,i);
		i+=4;
		// With 5 bytes left after the header and Vlen 9, the value would overrun the buffer, so
		// decoding stops and earlier fields stay set.
		if(kl.Vlen < 0 || kl.Vlen > buff.Length-i)
			break;
		byte[] vv=new byte[kl.Vlen];
		Array.Copy(buff,i,vv,0,kl.Vlen);
		// Keys not listed are ignored and skipped by their length. If a key repeats, the last
		// occurrence wins.
		switch(kl.key)//key
		{
			case 24137:
				AccountId=ParseInt(vv);
				break;
			case 1828:
				Name=ParseString(vv);
				break;
			case 14273:
				CastleLevel=ParseInt(vv);
				break;
			case 7747:
				BindAccount=ParseString(vv);
				break;
			case 3900:
				CreateTime=ParseInt(vv);
				break;
			case 10743:
				LastLeaveTime=ParseInt(vv);
				break;
			case 17489:
				Level=ParseInt(vv);
				break;
			// Crystal uses key 8147, the same key GR_Mail uses for its Crystal field.
			case 8147:
				Crystal=ParseInt(vv);
				break;
			case 16072:
				HeartNumber=ParseInt(vv);
				break;
			case 699:
				KeyCode=ParseString(vv);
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
		// Moving i past the value keeps the walk aligned on record boundaries, including for
		// skipped keys.
		i+=kl.Vlen;
		}
	}
	public override byte[] Enco (byte[] header)
	{
		keyLen kl;
		byte[] _buff=new byte[0];
		// A null or empty header is allowed and contributes no bytes.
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
		// A zero integer is never written, so after decoding, a missing field and a zero value
		// look the same.
		if(CastleLevel!=0)
		{
			kl.key=14273;
			kl.Vlen=4;
			_buff=AppendByte(_buff,ByteOfKL(kl));
			_buff=AppendByte(_buff,ByteOfInt(CastleLevel));
		}
		// The string record's length is the size of its encoded byte array.
		if(BindAccount.Length>0)
		{
			kl.key=7747;
			byte[] _bBuffBindAccount=ByteOfString(BindAccount);
			kl.Vlen=(short)_bBuffBindAccount.Length;
			_buff=AppendByte(_buff,ByteOfKL(kl));
			_buff=AppendByte(_buff,_bBuffBindAccount);
		}
		if(CreateTime!=0)
		{
			kl.key=3900;
			kl.Vlen=4;
			_buff=AppendByte(_buff,ByteOfKL(kl));
			_buff=AppendByte(_buff,ByteOfInt(CreateTime));
		}
		if(LastLeaveTime!=0)
		{
			kl.key=10743;
			kl.Vlen=4;
			_buff=AppendByte(_buff,ByteOfKL(kl));
			_buff=AppendByte(_buff,ByteOfInt(LastLeaveTime));
		}
		if(Level!=0)
		{
			kl.key=17489;
			kl.Vlen=4;
			_buff=AppendByte(_buff,ByteOfKL(kl));
			_buff=AppendByte(_buff,ByteOfInt(Level));
		}
		if(Crystal!=0)
		{
			kl.key=8147;
			kl.Vlen=4;
			_buff=AppendByte(_buff,ByteOfKL(kl));
			_buff=AppendByte(_buff,ByteOfInt(Crystal));
		}
		if(HeartNumber!=0)
		{
			kl.key=16072;
			kl.Vlen=4;
			_buff=AppendByte(_buff,ByteOfKL(kl));
			_buff=AppendByte(_buff,ByteOfInt(HeartNumber));
		}
		if(KeyCode.Length>0)
		{
			kl.key=699;
			byte[] _bBuffKeyCode=ByteOfString(KeyCode);
			kl.Vlen=(short)_bBuffKeyCode.Length;
			_buff=AppendByte(_buff,ByteOfKL(kl));
			_buff=AppendByte(_buff,_bBuffKeyCode);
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
	/// Excludes the header argument. Each integer counts 8 bytes and each string counts its
	/// character count plus 4, so Level 3 with KeyCode "abcd" gives 8 + 8 = 16.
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
		if(CastleLevel!=0)
		{
			len+=4+4;
		}
		if(BindAccount.Length>0)
		{
			len+=BindAccount.Length+4;
		}
		if(CreateTime!=0)
		{
			len+=4+4;
		}
		if(LastLeaveTime!=0)
		{
			len+=4+4;
		}
		if(Level!=0)
		{
			len+=4+4;
		}
		if(Crystal!=0)
		{
			len+=4+4;
		}
		if(HeartNumber!=0)
		{
			len+=4+4;
		}
		if(KeyCode.Length>0)
		{
			len+=KeyCode.Length+4;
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
        // Every field appears, including defaults, and each entry is followed by a comma before
        // the closing brace.
        string _sDbg = "{";
			_sDbg += "AccountId=" + AccountId.ToString() + ",";
			_sDbg += "Name=" + "\"" + Name  + "\"" + ",";
			_sDbg += "CastleLevel=" + CastleLevel.ToString() + ",";
			_sDbg += "BindAccount=" + "\"" + BindAccount  + "\"" + ",";
			_sDbg += "CreateTime=" + CreateTime.ToString() + ",";
			_sDbg += "LastLeaveTime=" + LastLeaveTime.ToString() + ",";
			_sDbg += "Level=" + Level.ToString() + ",";
			_sDbg += "Crystal=" + Crystal.ToString() + ",";
			_sDbg += "HeartNumber=" + HeartNumber.ToString() + ",";
			_sDbg += "KeyCode=" + "\"" + KeyCode  + "\"" + ",";
			_sDbg += "Result=" + "\"" + Result  + "\"" + ",";
			_sDbg += "NetIndex=" + NetIndex.ToString() + ",";
			_sDbg += "NetOrder=" + NetOrder.ToString() + ",";
		_sDbg += "}";
        return _sDbg;
    }
}
