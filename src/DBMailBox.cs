/*
 * Holds a list of mails and serialises it as one key-6361 entry per mail, each body being that
 * mail's own encoding. EncoSize of each mail supplies the nested length header, so it must equal
 * the bytes Enco produces.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DBMailBox : MSerialize  {
    public List<DBMail>	Mail = new List<DBMail>();


	public DBMailBox(byte[] buff) {
		Deco(buff);
	}
	public DBMailBox() {
	}
	public override void Deco(byte[] buff) {
		int buffIndex = 0;
		while (buffIndex + 4 <= buff.Length) {
			keyLen kl = ParseKL (buff, buffIndex);
			buffIndex += 4;
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - buffIndex) {
				break;
			}
			byte[] pbody = new byte[kl.Vlen];
			Array.Copy (buff, buffIndex, pbody, 0, kl.Vlen);
			switch (kl.key) {
		case 6361:
			// Each body is decoded by a new DBMail. Deco appends without clearing Mail, so
			// decoding twice into one box repeats entries.
			Mail.Add (new DBMail(pbody));
			break;
			}
			buffIndex += kl.Vlen;
		}
	}
	public override byte[] Enco(byte[] header) {
		keyLen kl;
		byte[] buff = new byte[0];
		if (header != null && header.Length > 0) {
			buff = AppendByte(buff, header);
		}
		foreach (var item in Mail) {
			kl.key = 6361;
			// Enco(null) adds no header to the body, matching EncoSize, which excludes it.
			kl.Vlen = (short)item.EncoSize();
			buff = AppendByte (buff, ByteOfKL (kl));
			buff = AppendByte (buff, item.Enco(null));
		}
		return buff;
	}
	public override int EncoSize() {
		int size = 0;
		foreach (var item in Mail) {
			// Each mail adds its body size plus the 4-byte entry header. An empty list gives 0.
			size += item.EncoSize();
			size += 4;
		}
		return size;
	}

	public override string ToString() {
		string result = "{";
		result += "Mail={";
		foreach (var item in Mail) {
			result += item.ToString () + ",";
		}
		result += "},";
		result += "}";
		return result;
	}
}
