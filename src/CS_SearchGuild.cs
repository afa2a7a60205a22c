/*
 * Holds a guild name and two player ints for a search request, and moves them through the same
 * key/length record format as the other messages, with the name as a variable-length string
 * record. Enco writes the header, then GuildName only when it is nonempty, then each nonzero int.
 * Deco reads records in any order and fills the matching field.
 */
using System;
using System.Net.Sockets;

public class CS_SearchGuild : MSerialize
{
	public string GuildName=string.Empty;
	public int PlayerLevel;
	public int PlayerMedal;
	public CS_SearchGuild(byte[] buff)
	{
		Deco(buff);
	}
	public CS_SearchGuild()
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
				case 30421: 
					// The string bytes are exactly the record's Vlen bytes, sliced out above.
					GuildName = ParseString (b);
					break;
				case 11620: 
					PlayerLevel = ParseInt (b);
					break;
				case 11015: 
					PlayerMedal = ParseInt (b);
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
		if (GuildName.Length > 0) {
			k.key = 30421;
			byte[] b = ByteOfString(GuildName);
			// Vlen is the encoded byte count, the same figure EncoSize adds for the name.
			k.Vlen = (short)b.Length;
			buff = AppendByte (buff, ByteOfKL (k));
			buff = AppendByte (buff, b);
		}
		if (PlayerLevel != 0) {
			k.key = 11620;
			k.Vlen = 4;
			buff = AppendByte (buff, ByteOfKL (k));
			buff = AppendByte (buff, ByteOfInt (PlayerLevel));
		}
		if (PlayerMedal != 0) {
			k.key = 11015;
			k.Vlen = 4;
			buff = AppendByte (buff, ByteOfKL (k));
			buff = AppendByte (buff, ByteOfInt (PlayerMedal));
		}
		return buff;
	}

	/// <summary>
	/// GuildName adds 4 plus its encoded byte count, and each int adds 8. For example, "abc" with
	/// PlayerLevel set gives 7 + 8 = 15. The header is excluded.
	/// </summary>
	public override int EncoSize()
	{
		int l = 0;
		if (GuildName.Length > 0) {
			l += 4 + ByteOfString(GuildName).Length;
		}
		if (PlayerLevel != 0) {
			l += 4  + 4;
		}
		if (PlayerMedal != 0) {
			l += 4  + 4;
		}
		return l;
	}

	public override string ToString ()
	{
		string s = "{";
		// Only the string field is wrapped in quotes; the ints are printed bare.
		s += "GuildName=\""+GuildName+"\"," ;
		s += "PlayerLevel=" + PlayerLevel.ToString() + "," ;
		s += "PlayerMedal=" + PlayerMedal.ToString() + "," ;
		s += "}";
		return s;
	}
}
