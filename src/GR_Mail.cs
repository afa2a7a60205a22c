/*
 * Holds a fifteen-field message (three strings, the rest integers) and converts it to and from
 * key-length-value records. Deco reads records until the buffer runs out or a record is malformed,
 * and assigns the fields whose keys it knows. Enco appends the header and then writes the nonzero
 * or nonempty fields in declaration order. EncoSize sums the same records without the header, and
 * ToString lists every field, defaults included. The five keys shared with the other message
 * classes in this set carry the same field in each.
 */
using UnityEngine; 
using System;

public class GR_Mail:MSerialize
{
    public int AccountId=0;
    public string Name=string.Empty;
    public string Title=string.Empty;
    public string Content=string.Empty;
    public int Crystal=0;
    public int Gold=0;
    public int Wine=0;
    public int Heart=0;
    public int Blood1=0;
    public int Blood2=0;
    public int Blood3=0;
    public int Blood4=0;
    public int Sprit=0;
    public int NetIndex=0;
    public int NetOrder=0;
	/// <summary>
	/// Decoding happens during construction, so a null array throws from buff.Length, and a
	/// zero-length array leaves all fields at their defaults.
	/// </summary>
	public GR_Mail(byte[] buff){
		Deco(buff);
	}
	public GR_Mail (){}
	public override void Deco (byte[] buff)
	{
		int i;
		i=0;
		while(i < buff.Length)
		{
		// Fewer than 4 bytes left cannot hold a key/length header, so the walk stops and the
		// fields read so far stay set.
		if(i+4 > buff.Length)
			break;
		keyLen kl=ParseKL(buff,i);
		i+=4;
		// A declared length that is negative or larger than the remaining bytes ends decoding
		// instead of reading past the array. For example, 6 remaining bytes with Vlen 8 break
		// here.
		if(kl.Vlen < 0 || kl.Vlen > buff.Length-i)
			break;
		byte[] vv=new byte[kl.Vlen];
		Array.Copy(buff,i,vv,0,kl.Vlen);
		// An unrecognised key matches no case, and its value is skipped by Vlen. A duplicated key
		// overwrites the earlier value.
		switch(kl.key)//key
		{
			case 24137:
				AccountId=ParseInt(vv);
				break;
			case 1828:
				Name=ParseString(vv);
				break;
			case 13155:
				Title=ParseString(vv);
				break;
			case 628:
				Content=ParseString(vv);
				break;
			case 8147:
				Crystal=ParseInt(vv);
				break;
			case 17067:
				Gold=ParseInt(vv);
				break;
			case 2860:
				Wine=ParseInt(vv);
				break;
			case 29183:
				Heart=ParseInt(vv);
				break;
			// The four Blood fields use consecutive keys, 31330 through 31333, in field order.
			case 31330:
				Blood1=ParseInt(vv);
				break;
			case 31331:
				Blood2=ParseInt(vv);
				break;
			case 31332:
				Blood3=ParseInt(vv);
				break;
			case 31333:
				Blood4=ParseInt(vv);
				break;
			case 3105:
				Sprit=ParseInt(vv);
				break;
			case 12608:
				NetIndex=ParseInt(vv);
				break;
			case 11660:
				NetOrder=ParseInt(vv);
				break;
		}
		// Advancing by Vlen puts i on the next record header whether or not the key was handled.
		i+=kl.Vlen;
		}
	}
	public override byte[] Enco (byte[] header)
	{
		keyLen kl;
		byte[] _buff=new byte[0];
		// The header is copied to the front only when it has bytes; a null header is allowed.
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
		// Empty strings are omitted like zero integers, so a receiver sees them as defaults. The
		// record length is taken from the encoded bytes.
		if(Name.Length>0)
		{
			kl.key=1828;
			byte[] _bBuffName=ByteOfString(Name);
			kl.Vlen=(short)_bBuffName.Length;
			_buff=AppendByte(_buff,ByteOfKL(kl));
			_buff=AppendByte(_buff,_bBuffName);
		}
		if(Title.Length>0)
		{
			kl.key=13155;
			byte[] _bBuffTitle=ByteOfString(Title);
			kl.Vlen=(short)_bBuffTitle.Length;
			_buff=AppendByte(_buff,ByteOfKL(kl));
			_buff=AppendByte(_buff,_bBuffTitle);
		}
		if(Content.Length>0)
		{
			kl.key=628;
			byte[] _bBuffContent=ByteOfString(Content);
			kl.Vlen=(short)_bBuffContent.Length;
			_buff=AppendByte(_buff,ByteOfKL(kl));
			_buff=AppendByte(_buff,_bBuffContent);
		}
		// Each integer record is a 4-byte header followed by 4 value bytes. Gold 100 alone
		// therefore encodes to 8 bytes after the header.
		if(Crystal!=0)
		{
			kl.key=8147;
			kl.Vlen=4;
			_buff=AppendByte(_buff,ByteOfKL(kl));
			_buff=AppendByte(_buff,ByteOfInt(Crystal));
		}
		if(Gold!=0)
		{
			kl.key=17067;
			kl.Vlen=4;
			_buff=AppendByte(_buff,ByteOfKL(kl));
			_buff=AppendByte(_buff,ByteOfInt(Gold));
		}
		if(Wine!=0)
		{
			kl.key=2860;
			kl.Vlen=4;
			_buff=AppendByte(_buff,ByteOfKL(kl));
			_buff=AppendByte(_buff,ByteOfInt(Wine));
		}
		if(Heart!=0)
		{
			kl.key=29183;
			kl.Vlen=4;
			_buff=AppendByte(_buff,ByteOfKL(kl));
			_buff=AppendByte(_buff,ByteOfInt(Heart));
		}
		if(Blood1!=0)
		{
			kl.key=31330;
			kl.Vlen=4;
			_buff=AppendByte(_buff,ByteOfKL(kl));
			_buff=AppendByte(_buff,ByteOfInt(Blood1));
		}
		if(Blood2!=0)
		{
			kl.key=31331;
			kl.Vlen=4;
			_buff=AppendByte(_buff,ByteOfKL(kl));
			_buff=AppendByte(_buff,ByteOfInt(Blood2));
		}
		if(Blood3!=0)
		{
			kl.key=31332;
			kl.Vlen=4;
			_buff=AppendByte(_buff,ByteOfKL(kl));
			_buff=AppendByte(_buff,ByteOfInt(Blood3));
		}
		if(Blood4!=0)
		{
			kl.key=31333;
			kl.Vlen=4;
			_buff=AppendByte(_buff,ByteOfKL(kl));
			_buff=AppendByte(_buff,ByteOfInt(Blood4));
		}
		if(Sprit!=0)
		{
			kl.key=3105;
			kl.Vlen=4;
			_buff=AppendByte(_buff,ByteOfKL(kl));
			_buff=AppendByte(_buff,ByteOfInt(Sprit));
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
	/// The header argument is not counted. Each integer adds 8, and each string adds its character
	/// count plus 4, so Gold 100 with Title "Hi" gives 8 + 6 = 14.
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
		if(Title.Length>0)
		{
			len+=Title.Length+4;
		}
		if(Content.Length>0)
		{
			len+=Content.Length+4;
		}
		if(Crystal!=0)
		{
			len+=4+4;
		}
		if(Gold!=0)
		{
			len+=4+4;
		}
		if(Wine!=0)
		{
			len+=4+4;
		}
		if(Heart!=0)
		{
			len+=4+4;
		}
		if(Blood1!=0)
		{
			len+=4+4;
		}
		if(Blood2!=0)
		{
			len+=4+4;
		}
		if(Blood3!=0)
		{
			len+=4+4;
		}
		if(Blood4!=0)
		{
			len+=4+4;
		}
		if(Sprit!=0)
		{
			len+=4+4;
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
        // The output is a brace-wrapped list in which every entry ends with a comma, including the
        // last, e.g. "{AccountId=0,...,NetOrder=0,}".
        string _sDbg = "{";
			_sDbg += "AccountId=" + AccountId.ToString() + ",";
			_sDbg += "Name=" + "\"" + Name  + "\"" + ",";
			_sDbg += "Title=" + "\"" + Title  + "\"" + ",";
			_sDbg += "Content=" + "\"" + Content  + "\"" + ",";
			_sDbg += "Crystal=" + Crystal.ToString() + ",";
			_sDbg += "Gold=" + Gold.ToString() + ",";
			_sDbg += "Wine=" + Wine.ToString() + ",";
			_sDbg += "Heart=" + Heart.ToString() + ",";
			_sDbg += "Blood1=" + Blood1.ToString() + ",";
			_sDbg += "Blood2=" + Blood2.ToString() + ",";
			_sDbg += "Blood3=" + Blood3.ToString() + ",";
			_sDbg += "Blood4=" + Blood4.ToString() + ",";
			_sDbg += "Sprit=" + Sprit.ToString() + ",";
			_sDbg += "NetIndex=" + NetIndex.ToString() + ",";
			_sDbg += "NetOrder=" + NetOrder.ToString() + ",";
		_sDbg += "}";
        return _sDbg;
    }
}
