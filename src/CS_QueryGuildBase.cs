/*
 * Wraps a single GuildId under key 12387 for encoding and decoding, and writes nothing after the
 * header when GuildId is zero.
 */
using System;
using System.Net.Sockets;

public class CS_QueryGuildBase : MSerialize
{
	public int GuildId;
	public CS_QueryGuildBase(byte[] buff)
	{
		Deco(buff);
	}
	public CS_QueryGuildBase()
	{

	}

	public  override void Deco(byte[] buff)
	{
		int i = 0;
		while (i < buff.Length) {
			keyLen k = ParseKL (buff, i);
			i += 4;
			byte[] b = new byte[k.Vlen];
			// If a record claims more value bytes than remain, Array.Copy throws and decoding
			// stops; fields assigned from earlier records keep their values.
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
		// The output keeps a trailing comma, so GuildId 7 prints {GuildId=7,}.
		s += "GuildId=" + GuildId.ToString() + "," ;
		s += "}";
		return s;
	}
}
