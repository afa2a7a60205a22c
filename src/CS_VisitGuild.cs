/*
 * Carries one GuildId under key 12387 for a visit request. When nonzero it is encoded as an 8-byte
 * record after the header, and decoding scans the records and ignores unknown keys.
 */
using System;
using System.Net.Sockets;

public class CS_VisitGuild : MSerialize
{
	public int GuildId;
	public CS_VisitGuild(byte[] buff)
	{
		Deco(buff);
	}
	public CS_VisitGuild()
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
				case 12387: 
					GuildId = ParseInt (b);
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
		// A GuildId of 0 produces a buffer holding only the header, or an empty array when the
		// header is null or empty.
		if (GuildId != 0) {
			k.key = 12387;
			k.Vlen = 4;
			buff = AppendByte (buff, ByteOfKL (k));
			buff = AppendByte (buff, ByteOfInt (GuildId));
		}
		return buff;
	}

	public override int EncoSize()
	{
		int l = 0;
		if (GuildId != 0) {
			l += 4  + 4;
		}
		return l;
	}

	public override string ToString ()
	{
		string s = "{";
		s += "GuildId=" + GuildId.ToString() + "," ;
		s += "}";
		return s;
	}
}
