/*
 * Holds a guild's base data (a result Code, ids, counters and several text fields) and moves it
 * through the key/length record format shared with the other messages. Enco emits fields in
 * declaration order after an optional header, each int only when nonzero and each string only when
 * nonempty. Deco accepts records in any order and dispatches on the key. The keys match those
 * SC_VisitGuild uses for the same field names. EncoSize sums 8 per nonzero int and 4 plus the
 * string's Length per nonempty string, and ToString prints every field, quoting the strings.
 */
using System;
using System.Net.Sockets;

public class SC_QueryGuildBase : MSerialize
{
	public int Code;
	public int GuildId;
	public string Name=string.Empty;
	public int IviteType;
	public string Description=string.Empty;
	public int MedalMin;
	public string Banner=string.Empty;
	public string Notice=string.Empty;
	public string ContactWay=string.Empty;
	public int Level;
	public int Exp;
	public int WinTimes;
	public SC_QueryGuildBase(byte[] buff)
	{
		Deco(buff);
	}
	public SC_QueryGuildBase()
	{

	}

	public  override void Deco(byte[] buff)
	{
		int i = 0;
		// The loop ends only when i reaches or passes buff.Length; a prefix with Vlen 0 still
		// moves i forward by 4, so the walk always makes progress.
		while (i < buff.Length) {
			keyLen k = ParseKL (buff, i);
			i += 4;
			// Each value is copied into its own array, so ParseInt and ParseString see only that
			// record's bytes.
			byte[] b = new byte[k.Vlen];
			Array.Copy (buff, i, b, 0, k.Vlen);
			switch (k.key) {
				case 2088: 
					Code = ParseInt (b);
					break;
				case 12387: 
					GuildId = ParseInt (b);
					break;
				case 1828: 
					Name = ParseString (b);
					break;
				case 2252: 
					IviteType = ParseInt (b);
					break;
				case 7059: 
					Description = ParseString (b);
					break;
				case 12954: 
					MedalMin = ParseInt (b);
					break;
				case 32749: 
					Banner = ParseString (b);
					break;
				case 801: 
					Notice = ParseString (b);
					break;
				case 22304: 
					ContactWay = ParseString (b);
					break;
				case 17489: 
					Level = ParseInt (b);
					break;
				case 17018: 
					Exp = ParseInt (b);
					break;
				case 18709: 
					WinTimes = ParseInt (b);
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
		// A string is emitted only when it has characters; an empty string sends no record, so a
		// freshly constructed receiver keeps its string.Empty default.
		if (Name.Length > 0) {
			k.key = 1828;
			byte[] b = ByteOfString(Name);
			// Vlen is set from the encoded bytes rather than a fixed 4, so the decoder slices
			// exactly this many bytes back out.
			k.Vlen = (short)b.Length;
			buff = AppendByte (buff, ByteOfKL (k));
			buff = AppendByte (buff, b);
		}
		if (IviteType != 0) {
			k.key = 2252;
			k.Vlen = 4;
			buff = AppendByte (buff, ByteOfKL (k));
			buff = AppendByte (buff, ByteOfInt (IviteType));
		}
		if (Description.Length > 0) {
			k.key = 7059;
			byte[] b = ByteOfString(Description);
			k.Vlen = (short)b.Length;
			buff = AppendByte (buff, ByteOfKL (k));
			buff = AppendByte (buff, b);
		}
		if (MedalMin != 0) {
			k.key = 12954;
			k.Vlen = 4;
			buff = AppendByte (buff, ByteOfKL (k));
			buff = AppendByte (buff, ByteOfInt (MedalMin));
		}
		if (Banner.Length > 0) {
			k.key = 32749;
			byte[] b = ByteOfString(Banner);
			k.Vlen = (short)b.Length;
			buff = AppendByte (buff, ByteOfKL (k));
			buff = AppendByte (buff, b);
		}
		if (Notice.Length > 0) {
			k.key = 801;
			byte[] b = ByteOfString(Notice);
			k.Vlen = (short)b.Length;
			buff = AppendByte (buff, ByteOfKL (k));
			buff = AppendByte (buff, b);
		}
		if (ContactWay.Length > 0) {
			k.key = 22304;
			byte[] b = ByteOfString(ContactWay);
			k.Vlen = (short)b.Length;
			buff = AppendByte (buff, ByteOfKL (k));
			buff = AppendByte (buff, b);
		}
		if (Level != 0) {
			k.key = 17489;
			k.Vlen = 4;
			buff = AppendByte (buff, ByteOfKL (k));
			buff = AppendByte (buff, ByteOfInt (Level));
		}
		if (Exp != 0) {
			k.key = 17018;
			k.Vlen = 4;
			buff = AppendByte (buff, ByteOfKL (k));
			buff = AppendByte (buff, ByteOfInt (Exp));
		}
		if (WinTimes != 0) {
			k.key = 18709;
			k.Vlen = 4;
			buff = AppendByte (buff, ByteOfKL (k));
			buff = AppendByte (buff, ByteOfInt (WinTimes));
		}
		return buff;
	}

	public override int EncoSize()
	{
		// Example: Code 1, GuildId 42 and Name "ab", with everything else zero or empty, gives 8 +
		// 8 + 6 = 22.
		int l = 0;
		if (Code != 0) {
			l += 4  + 4;
		}
		if (GuildId != 0) {
			l += 4  + 4;
		}
		if (Name.Length > 0) {
			// This adds the character count of Name, so "Foo" adds 4 + 3 = 7.
			l += 4 + Name.Length;
		}
		if (IviteType != 0) {
			l += 4  + 4;
		}
		if (Description.Length > 0) {
			l += 4 + Description.Length;
		}
		if (MedalMin != 0) {
			l += 4  + 4;
		}
		if (Banner.Length > 0) {
			l += 4 + Banner.Length;
		}
		if (Notice.Length > 0) {
			l += 4 + Notice.Length;
		}
		if (ContactWay.Length > 0) {
			l += 4 + ContactWay.Length;
		}
		if (Level != 0) {
			l += 4  + 4;
		}
		if (Exp != 0) {
			l += 4  + 4;
		}
		if (WinTimes != 0) {
			l += 4  + 4;
		}
		return l;
	}

	public override string ToString ()
	{
		string s = "{";
		// Every field is printed, including zero or empty ones, and each is followed by a comma.
		s += "Code=" + Code.ToString() + "," ;
		s += "GuildId=" + GuildId.ToString() + "," ;
		s += "Name=\""+Name+"\"," ;
		s += "IviteType=" + IviteType.ToString() + "," ;
		s += "Description=\""+Description+"\"," ;
		s += "MedalMin=" + MedalMin.ToString() + "," ;
		s += "Banner=\""+Banner+"\"," ;
		s += "Notice=\""+Notice+"\"," ;
		s += "ContactWay=\""+ContactWay+"\"," ;
		s += "Level=" + Level.ToString() + "," ;
		s += "Exp=" + Exp.ToString() + "," ;
		s += "WinTimes=" + WinTimes.ToString() + "," ;
		s += "}";
		return s;
	}
}
