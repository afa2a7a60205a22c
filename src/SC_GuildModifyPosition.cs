/*
 * Holds one Code value and converts it to and from the key/length record format with key 2088, the
 * same key SC_GuildApprove uses for Code.
 */
using System;
using System.Net.Sockets;

public class SC_GuildModifyPosition : MSerialize
{
	public int Code;
	public SC_GuildModifyPosition(byte[] buff)
	{
		Deco(buff);
	}
	public SC_GuildModifyPosition()
	{

	}

	public  override void Deco(byte[] buff)
	{
		int i = 0;
		while (i < buff.Length) {
			keyLen k = ParseKL (buff, i);
			i += 4;
			byte[] b = new byte[k.Vlen];
			Array.Copy (buff, i, b, 0, k.Vlen);
			switch (k.key) {
				case 2088: 
					Code = ParseInt (b);
					break;
			}
			i += k.Vlen;
		}
	}

	public override byte[] Enco(byte[] header)
	{
		keyLen k;
		byte[] buff = new byte[0];

		if (header != null && header.Length > 0) {
			buff = AppendByte (buff, header);
		}
		if (Code != 0) {
			k.key = 2088;
			k.Vlen = 4;
			buff = AppendByte (buff, ByteOfKL (k));
			buff = AppendByte (buff, ByteOfInt (Code));
		}
		return buff;
	}

	public override int EncoSize()
	{
		int l = 0;
		// A zero Code contributes nothing, so EncoSize is either 0 or 8 and never includes the
		// header that Enco may prepend.
		if (Code != 0) {
			l += 4  + 4;
		}
		return l;
	}

	public override string ToString ()
	{
		string s = "{";
		s += "Code=" + Code.ToString() + "," ;
		s += "}";
		return s;
	}
}
