/*
 * Holds the full guild view returned for a visit (result Code, guild ids and counters, text fields
 * and a Members string) and converts it to and from the key/length records used across these
 * messages. Its fields are SC_QueryGuildBase's set plus Members (key 32068) and MemberUpLimit (key
 * 14151), with the shared fields on identical keys. Enco appends records in declaration order
 * after an optional header, omitting zero ints and empty strings. Deco reads records in any order,
 * keeps the last value for a repeated key and ignores keys it does not know.
 */
using System;
using System.Net.Sockets;

public class SC_VisitGuild : MSerialize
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
	public string Members=string.Empty;
	public int MemberUpLimit;
	public int WinTimes;
	public SC_VisitGuild(byte[] buff)
	{
		Deco(buff);
	}
	public SC_VisitGuild()
	{

	}

	/// <summary>
	/// Decoding starts at offset 0, so the buffer must hold only records, with any header already
	/// removed.
	/// </summary>
	public  override void Deco(byte[] buff)
	{
		int i = 0;
		while (i < buff.Length) {
			keyLen k = ParseKL (buff, i);
			// Skipping the 4-byte prefix here puts i at the first value byte, which is where
			// Array.Copy reads from.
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
				case 32068: 
					// Members is taken as whatever ParseString returns for the record's bytes; no
					// further splitting happens here.
					Members = ParseString (b);
					break;
				case 14151: 
					MemberUpLimit = ParseInt (b);
					break;
				case 18709: 
					WinTimes = ParseInt (b);
					break;
			}
			// Moving past the value after the switch means an unrecognised key is skipped just
			// like a known one.
			i += k.Vlen;
		}
	}

	public override byte[] Enco(byte[] header)
	{
		keyLen k;
		byte[] buff = new byte[0];

		// A null or empty header is skipped, so Enco(null) returns records only.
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
		if (Name.Length > 0) {
			k.key = 1828;
			byte[] b = ByteOfString(Name);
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
		// Members sits between Exp and MemberUpLimit in the output; since Deco dispatches by key,
		// this order does not matter to the reader.
		if (Members.Length > 0) {
			k.key = 32068;
			byte[] b = ByteOfString(Members);
			k.Vlen = (short)b.Length;
			buff = AppendByte (buff, ByteOfKL (k));
			buff = AppendByte (buff, b);
		}
		if (MemberUpLimit != 0) {
			k.key = 14151;
			k.Vlen = 4;
			buff = AppendByte (buff, ByteOfKL (k));
			buff = AppendByte (buff, ByteOfInt (MemberUpLimit));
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
		// Example: Code 1, Name "Guild" and MemberUpLimit 30, with the rest zero or empty, give 8
		// + 9 + 8 = 25.
		int l = 0;
		if (Code != 0) {
			l += 4  + 4;
		}
		if (GuildId != 0) {
			l += 4  + 4;
		}
		if (Name.Length > 0) {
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
		if (Members.Length > 0) {
			// Members counts by character Length, like the other strings here.
			l += 4 + Members.Length;
		}
		if (MemberUpLimit != 0) {
			l += 4  + 4;
		}
		if (WinTimes != 0) {
			l += 4  + 4;
		}
		return l;
	}

	public override string ToString ()
	{
		// Strings are inserted as they stand, so a value holding a quote or comma appears
		// unescaped.
		string s = "{";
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
		s += "Members=\""+Members+"\"," ;
		s += "MemberUpLimit=" + MemberUpLimit.ToString() + "," ;
		s += "WinTimes=" + WinTimes.ToString() + "," ;
		s += "}";
		return s;
	}
}
