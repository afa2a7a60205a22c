/*
 * Holds three int fields and converts them to and from a tagged byte stream. Deco walks records
 * made of a 4-byte key/length prefix followed by a value, and assigns the int whose key matches.
 * Enco writes a record for each nonzero field after an optional header. EncoSize counts 8 bytes
 * per nonzero field and leaves out the header, and ToString prints all three fields whether they
 * are zero or not.
 */
using System;
using System.Net.Sockets;

public class CS_GuildApprove : MSerialize
{
	public int PlayerId;
	public int GuildId;
	public int IsAgree;
	public CS_GuildApprove(byte[] buff)
	{
		Deco(buff);
	}
	public CS_GuildApprove()
	{

	}

	public  override void Deco(byte[] buff)
	{
		int i = 0;
		// Empty input leaves every field at its current value; a key seen twice keeps the later
		// value.
		while (i < buff.Length) {
			keyLen k = ParseKL (buff, i);
			i += 4;
			byte[] b = new byte[k.Vlen];
			Array.Copy (buff, i, b, 0, k.Vlen);
			switch (k.key) {
				case 27535: 
					PlayerId = ParseInt (b);
					break;
				case 12387: 
					GuildId = ParseInt (b);
					break;
				case 2387: 
					IsAgree = ParseInt (b);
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
		if (PlayerId != 0) {
			k.key = 27535;
			k.Vlen = 4;
			buff = AppendByte (buff, ByteOfKL (k));
			buff = AppendByte (buff, ByteOfInt (PlayerId));
		}
		if (GuildId != 0) {
			k.key = 12387;
			k.Vlen = 4;
			buff = AppendByte (buff, ByteOfKL (k));
			buff = AppendByte (buff, ByteOfInt (GuildId));
		}
		if (IsAgree != 0) {
			k.key = 2387;
			k.Vlen = 4;
			buff = AppendByte (buff, ByteOfKL (k));
			buff = AppendByte (buff, ByteOfInt (IsAgree));
		}
		return buff;
	}

	public override int EncoSize()
	{
		int l = 0;
		if (PlayerId != 0) {
			l += 4  + 4;
		}
		if (GuildId != 0) {
			l += 4  + 4;
		}
		if (IsAgree != 0) {
			l += 4  + 4;
		}
		return l;
	}

	public override string ToString ()
	{
		string s = "{";
		s += "PlayerId=" + PlayerId.ToString() + "," ;
		s += "GuildId=" + GuildId.ToString() + "," ;
		s += "IsAgree=" + IsAgree.ToString() + "," ;
		s += "}";
		return s;
	}
}
