/*
 * Carries a result Code, a GuildId and a Members string through the key/length record format. Enco
 * writes the header, then each nonzero int, then the string only if it is nonempty. Deco fills
 * fields from records in any order and skips unknown keys. Members travels as one string record
 * under key 32068, the key SC_VisitGuild also uses for Members.
 */
using System;
using System.Net.Sockets;

public class SC_QueryGuildMembers : MSerialize
{
	public int Code;
	public int GuildId;
	public string Members=string.Empty;
	public SC_QueryGuildMembers(byte[] buff)
	{
		Deco(buff);
	}
	public SC_QueryGuildMembers()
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
				case 12387: 
					GuildId = ParseInt (b);
					break;
				case 32068: 
					Members = ParseString (b);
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
		if (GuildId != 0) {
			k.key = 12387;
			k.Vlen = 4;
			buff = AppendByte (buff, ByteOfKL (k));
			buff = AppendByte (buff, ByteOfInt (GuildId));
		}
		if (Members.Length > 0) {
			k.key = 32068;
			byte[] b = ByteOfString(Members);
			k.Vlen = (short)b.Length;
			buff = AppendByte (buff, ByteOfKL (k));
			buff = AppendByte (buff, b);
		}
		return buff;
	}

	public override int EncoSize()
	{
		int l = 0;
		if (Code != 0) {
			l += 4  + 4;
		}
		if (GuildId != 0) {
			l += 4  + 4;
		}
		if (Members.Length > 0) {
			// Members adds 4 plus its Length, so Code 0, GuildId 9 and Members "xyz" total 8 + 7 =
			// 15.
			l += 4 + Members.Length;
		}
		return l;
	}

	public override string ToString ()
	{
		string s = "{";
		s += "Code=" + Code.ToString() + "," ;
		s += "GuildId=" + GuildId.ToString() + "," ;
		s += "Members=\""+Members+"\"," ;
		s += "}";
		return s;
	}
}
