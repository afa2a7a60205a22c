/*
 * Carries PlayerId and PositionType between a byte buffer and fields, using key 27535 for PlayerId
 * as CS_GuildApprove does and key 27186 for PositionType. Deco skips records with other keys by
 * their length, and Enco omits zero fields and puts the header first. EncoSize returns 8 per
 * nonzero field, so PlayerId 3 with PositionType 0 gives 8.
 */
using System;
using System.Net.Sockets;

public class CS_GuildModifyPosition : MSerialize
{
	public int PlayerId;
	public int PositionType;
	public CS_GuildModifyPosition(byte[] buff)
	{
		Deco(buff);
	}
	public CS_GuildModifyPosition()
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
				case 27535: 
					PlayerId = ParseInt (b);
					break;
				case 27186: 
					PositionType = ParseInt (b);
					break;
			}
			// Advancing by the record's own length keeps the walk aligned, even after an unknown
			// key.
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
		if (PositionType != 0) {
			k.key = 27186;
			k.Vlen = 4;
			buff = AppendByte (buff, ByteOfKL (k));
			buff = AppendByte (buff, ByteOfInt (PositionType));
		}
		return buff;
	}

	public override int EncoSize()
	{
		int l = 0;
		if (PlayerId != 0) {
			l += 4  + 4;
		}
		if (PositionType != 0) {
			l += 4  + 4;
		}
		return l;
	}

	public override string ToString ()
	{
		string s = "{";
		s += "PlayerId=" + PlayerId.ToString() + "," ;
		s += "PositionType=" + PositionType.ToString() + "," ;
		s += "}";
		return s;
	}
}
