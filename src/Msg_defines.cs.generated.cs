/*
 * Message classes derived from MSerialize each hold a few int and string fields and convert them
 * to and from a flat sequence of key-length-value entries. Deco walks a byte buffer entry by entry
 * and stores each value whose key it recognises, and Enco does the reverse: it copies an optional
 * header to the front, then appends one entry per field that is non-zero or non-empty. EncoSize
 * predicts the body length Enco would add after the header, and ToString renders every field as
 * text. Within each class, the key number for a field must be the same in Deco, Enco and EncoSize,
 * or values will not round-trip. Key numbers only need to be unique within one class.
 */
using UnityEngine;
using System;

/// <summary>
/// Int fields default to 0 and string fields default to string.Empty, so the Length checks in Enco
/// and EncoSize never see null unless a caller assigns null.
/// </summary>
public class SC_ServerVer : MSerialize {
		/// <summary>
		/// A value of 0 is never written by Enco, so after decoding, "absent" and "0" look the
		/// same.
		/// </summary>
		public int MajorVer;
		public int MinorVer;
		public string ClientVerDesc = string.Empty;
		public string Wp8App = string.Empty;
		public string AndroidApp = string.Empty;
		public string ExeApp = string.Empty;
		public string BasicAddress = string.Empty;
		public string Config = string.Empty;
		/// <summary>
		/// Decodes straight away, so any exception from a malformed buffer comes out of the
		/// constructor and no object is produced.
		/// </summary>
		public SC_ServerVer(byte[] buff) {
			Deco(buff);
		}
		/// <summary>
		/// Used to build an outgoing message: set the fields, then call Enco.
		/// </summary>
		public SC_ServerVer() { }
		/// <summary>
		/// Fields whose keys are not in the buffer keep their current values, because Deco never
		/// resets them. On a fresh object that means 0 or empty, but a second Deco on the same
		/// object merges into the earlier values.
		/// </summary>
		public override void Deco(byte[] buff) {
			int offset = 0;
			// Each pass consumes KEY_LEN_WIDTH header bytes plus Vlen value bytes, so the loop
			// stops once offset reaches or passes the end. An empty buffer decodes to an unchanged
			// object.
			while (offset < buff.Length) {
				keyLen kl = ParseKL(buff, offset);
				offset += MSerialize.KEY_LEN_WIDTH;
				// The value is copied into its own array so the Parse helpers read from index 0.
				// Array.Copy throws ArgumentException if fewer than Vlen bytes remain after the
				// header.
				byte[] vbuff = new byte[kl.Vlen];
				Array.Copy(buff, offset, vbuff, 0, kl.Vlen);
				// Unknown keys match no case and are skipped by the offset step below. If a key
				// repeats, the later entry overwrites the earlier one.
				switch (kl.key) {
				case 11073:
					this.MajorVer = ParseInt(vbuff); break;
				case 14293:
					this.MinorVer = ParseInt(vbuff); break;
				case 7596:
					this.ClientVerDesc = ParseString(vbuff); break;
				case 15731:
					this.Wp8App = ParseString(vbuff); break;
				case 26615:
					this.AndroidApp = ParseString(vbuff); break;
				case 17956:
					this.ExeApp = ParseString(vbuff); break;
				case 21119:
					this.BasicAddress = ParseString(vbuff); break;
				case 11655:
					this.Config = ParseString(vbuff); break;
				}
				// This advance must come after the switch and must cover the full declared length,
				// or the next header would be read from the middle of a value.
				offset += kl.Vlen;
			}
		}
		/// <summary>
		/// Returns a new array holding the header followed by the encoded fields, in the fixed
		/// order below. Deco does not depend on that order.
		/// </summary>
		public override byte[] Enco(byte[] header) {
			keyLen kl = new keyLen();
			byte[] buff = new byte[0];
			// A null or empty header yields just the field entries. If every field is also zero or
			// empty, the result is an empty array.
			if (header != null && header.Length > 0) buff = AppendByte(buff, header);
			if (MajorVer != 0) {
				// The declared length of 4 must match what ByteOfInt writes, because Deco copies
				// exactly Vlen bytes and skips forward by that amount.
				kl.key = 11073; kl.Vlen = 4;
				buff = AppendByte(buff, ByteOfKL(kl));
				buff = AppendByte(buff, (ByteOfInt(MajorVer)));
			}
			if (MinorVer != 0) {
				kl.key = 14293; kl.Vlen = 4;
				buff = AppendByte(buff, ByteOfKL(kl));
				buff = AppendByte(buff, (ByteOfInt(MinorVer)));
			}
			if (ClientVerDesc.Length > 0) {
				kl.key = 7596;
				// The string is encoded before the header is written because the header needs the
				// encoded byte count, not the character count.
				byte[] local_ClientVerDesc = ByteOfString(this.ClientVerDesc);
				// The length is narrowed to short, so the encoded string must fit in that range
				// (at most 32767 bytes) for the declared length to describe it correctly.
				kl.Vlen = (short)local_ClientVerDesc.Length;
				buff = AppendByte(buff, ByteOfKL(kl));
				buff = AppendByte(buff, local_ClientVerDesc);
			}
			if (Wp8App.Length > 0) {
				kl.key = 15731;
				byte[] local_Wp8App = ByteOfString(this.Wp8App);
				kl.Vlen = (short)local_Wp8App.Length;
				buff = AppendByte(buff, ByteOfKL(kl));
				buff = AppendByte(buff, local_Wp8App);
			}
			if (AndroidApp.Length > 0) {
				kl.key = 26615;
				byte[] local_AndroidApp = ByteOfString(this.AndroidApp);
				kl.Vlen = (short)local_AndroidApp.Length;
				buff = AppendByte(buff, ByteOfKL(kl));
				buff = AppendByte(buff, local_AndroidApp);
			}
			if (ExeApp.Length > 0) {
				kl.key = 17956;
				byte[] local_ExeApp = ByteOfString(this.ExeApp);
				kl.Vlen = (short)local_ExeApp.Length;
				buff = AppendByte(buff, ByteOfKL(kl));
				buff = AppendByte(buff, local_ExeApp);
			}
			if (BasicAddress.Length > 0) {
				kl.key = 21119;
				byte[] local_BasicAddress = ByteOfString(this.BasicAddress);
				kl.Vlen = (short)local_BasicAddress.Length;
				buff = AppendByte(buff, ByteOfKL(kl));
				buff = AppendByte(buff, local_BasicAddress);
			}
			if (Config.Length > 0) {
				kl.key = 11655;
				byte[] local_Config = ByteOfString(this.Config);
				kl.Vlen = (short)local_Config.Length;
				buff = AppendByte(buff, ByteOfKL(kl));
				buff = AppendByte(buff, local_Config);
			}
			return buff;
		}
		/// <summary>
		/// Counts only the entries, not the header passed to Enco. For example, MajorVer = 3 with
		/// every other field default gives 4 + KEY_LEN_WIDTH, and all defaults give 0.
		/// </summary>
		public override int EncoSize() {
			int total_len = 0;
			if (MajorVer != 0) total_len += 4+MSerialize.KEY_LEN_WIDTH;
			if (MinorVer != 0) total_len += 4+MSerialize.KEY_LEN_WIDTH;
			// String entries add the string's Length plus the header width, using the same
			// empty-string skip as Enco.
			if (ClientVerDesc.Length > 0) total_len += this.ClientVerDesc.Length + MSerialize.KEY_LEN_WIDTH;
			if (Wp8App.Length > 0) total_len += this.Wp8App.Length + MSerialize.KEY_LEN_WIDTH;
			if (AndroidApp.Length > 0) total_len += this.AndroidApp.Length + MSerialize.KEY_LEN_WIDTH;
			if (ExeApp.Length > 0) total_len += this.ExeApp.Length + MSerialize.KEY_LEN_WIDTH;
			if (BasicAddress.Length > 0) total_len += this.BasicAddress.Length + MSerialize.KEY_LEN_WIDTH;
			if (Config.Length > 0) total_len += this.Config.Length + MSerialize.KEY_LEN_WIDTH;
			return total_len;
		}
		/// <summary>
		/// Lists every field, including zero and empty ones, so the output differs from the wire
		/// form, which leaves those out. String values are quoted without escaping, and a comma
		/// also follows the last field.
		/// </summary>
		public override string ToString() {
			// For example, a default object with MajorVer = 2 renders as
			// {MajorVer=2,MinorVer=0,ClientVerDesc="",Wp8App="",AndroidApp="",ExeApp="",BasicAddress="",Config="",}.
			string ret = "{";
			ret += "MajorVer=" + this.MajorVer.ToString() + ",";
			ret += "MinorVer=" + this.MinorVer.ToString() + ",";
			ret += "ClientVerDesc=\"" + this.ClientVerDesc + "\",";
			ret += "Wp8App=\"" + this.Wp8App + "\",";
			ret += "AndroidApp=\"" + this.AndroidApp + "\",";
			ret += "ExeApp=\"" + this.ExeApp + "\",";
			ret += "BasicAddress=\"" + this.BasicAddress + "\",";
			ret += "Config=\"" + this.Config + "\",";
			ret += "}";
			return ret;
		}
	}


	// message CS_LeaveCastle; 
	public class CS_LeaveCastle : MSerialize {
		/// <summary>
		/// The only field. With LeavingCastleId at 0, Enco returns just the header (or an empty
		/// array), and Deco of that yields 0 again.
		/// </summary>
		public int LeavingCastleId;
		public CS_LeaveCastle(byte[] buff) {
			Deco(buff);
		}
		public CS_LeaveCastle() { }
		public override void Deco(byte[] buff) {
			int offset = 0;
			while (offset < buff.Length) {
				keyLen kl = ParseKL(buff, offset);
				offset += MSerialize.KEY_LEN_WIDTH;
				byte[] vbuff = new byte[kl.Vlen];
				Array.Copy(buff, offset, vbuff, 0, kl.Vlen);
				switch (kl.key) {
				case 6492:
					// MSerialize.ParseInt is the same inherited helper the unqualified ParseInt
					// calls elsewhere refer to.
					this.LeavingCastleId = MSerialize.ParseInt(vbuff); break;
				}
				offset += kl.Vlen;
			}
		}
		public override byte[] Enco(byte[] header) {
			keyLen kl = new keyLen();
			byte[] buff = new byte[0];
			if (header != null && header.Length > 0) buff = AppendByte(buff, header);
			if (LeavingCastleId != 0) {
				kl.key = 6492; kl.Vlen = 4;
				buff = AppendByte(buff, ByteOfKL(kl));
				buff = AppendByte(buff, (ByteOfInt(LeavingCastleId)));
			}
			return buff;
		}
		public override int EncoSize() {
			int total_len = 0;
			// Either 0 or exactly one int entry (4 + KEY_LEN_WIDTH).
			if (LeavingCastleId != 0) total_len += 4+MSerialize.KEY_LEN_WIDTH;
			return total_len;
		}
		public override string ToString() {
			string ret = "{";
			ret += "LeavingCastleId=" + this.LeavingCastleId.ToString() + ",";
			ret += "}";
			return ret;
		}
	}


/// <summary>
/// Carries one string and two ints. Enco writes the string first, but a receiver decoding with Deco
/// accepts them in any order.
/// </summary>
public class SC_DailyQuestSend : MSerialize {
		public string Quests = string.Empty;
		public int RecvQuestDate;
		public int RefreshTimeLeft;
		public SC_DailyQuestSend(byte[] buff) {
			Deco(buff);
		}
		public SC_DailyQuestSend() { }
		public override void Deco(byte[] buff) {
			int offset = 0;
			while (offset < buff.Length) {
				keyLen kl = ParseKL(buff, offset);
				offset += MSerialize.KEY_LEN_WIDTH;
				// Vlen comes from the buffer, so a string entry can be any declared length, while
				// int entries are expected to be 4 bytes.
				byte[] vbuff = new byte[kl.Vlen];
				Array.Copy(buff, offset, vbuff, 0, kl.Vlen);
				switch (kl.key) {
				case 18022:
					this.Quests = ParseString(vbuff); break;
				case 1531:
					this.RecvQuestDate = ParseInt(vbuff); break;
				case 22912:
					this.RefreshTimeLeft = ParseInt(vbuff); break;
				}
				offset += kl.Vlen;
			}
		}
		public override byte[] Enco(byte[] header) {
			keyLen kl = new keyLen();
			byte[] buff = new byte[0];
			if (header != null && header.Length > 0) buff = AppendByte(buff, header);
			// An empty Quests is left out entirely, and Deco of the result leaves Quests as
			// string.Empty.
			if (Quests.Length > 0) {
				kl.key = 18022;
				byte[] local_Quests = ByteOfString(this.Quests);
				// The same short-range limit applies to the encoded Quests as to any string field.
				kl.Vlen = (short)local_Quests.Length;
				buff = AppendByte(buff, ByteOfKL(kl));
				buff = AppendByte(buff, local_Quests);
			}
			if (RecvQuestDate != 0) {
				kl.key = 1531; kl.Vlen = 4;
				buff = AppendByte(buff, ByteOfKL(kl));
				buff = AppendByte(buff, (ByteOfInt(RecvQuestDate)));
			}
			// A RefreshTimeLeft of 0 is omitted like any other zero int, so a zero value sent on
			// purpose still arrives only as "absent".
			if (RefreshTimeLeft != 0) {
				kl.key = 22912; kl.Vlen = 4;
				buff = AppendByte(buff, ByteOfKL(kl));
				buff = AppendByte(buff, (ByteOfInt(RefreshTimeLeft)));
			}
			return buff;
		}
		public override int EncoSize() {
			int total_len = 0;
			if (Quests.Length > 0) total_len += this.Quests.Length + MSerialize.KEY_LEN_WIDTH;
			// With Quests empty and both ints non-zero, the size is 2 × (4 + KEY_LEN_WIDTH).
			if (RecvQuestDate != 0) total_len += 4+MSerialize.KEY_LEN_WIDTH;
			if (RefreshTimeLeft != 0) total_len += 4+MSerialize.KEY_LEN_WIDTH;
			return total_len;
		}
		public override string ToString() {
			string ret = "{";
			ret += "Quests=\"" + this.Quests + "\",";
			ret += "RecvQuestDate=" + this.RecvQuestDate.ToString() + ",";
			ret += "RefreshTimeLeft=" + this.RefreshTimeLeft.ToString() + ",";
			ret += "}";
			return ret;
		}
	}


	// message CS_DailyQuestReceive; 
	public class CS_DailyQuestReceive : MSerialize {
		/// <summary>
		/// The same single-int layout as CS_LeaveCastle but with its own key, so the two bodies are
		/// not interchangeable.
		/// </summary>
		public int GroupId;
		public CS_DailyQuestReceive(byte[] buff) {
			Deco(buff);
		}
		public CS_DailyQuestReceive() { }
		public override void Deco(byte[] buff) {
			int offset = 0;
			while (offset < buff.Length) {
				keyLen kl = ParseKL(buff, offset);
				offset += MSerialize.KEY_LEN_WIDTH;
				byte[] vbuff = new byte[kl.Vlen];
				Array.Copy(buff, offset, vbuff, 0, kl.Vlen);
				switch (kl.key) {
				case 29391:
					// Any key other than this one is skipped, so a buffer meant for another class
					// decodes here to GroupId = 0 without error.
					this.GroupId = MSerialize.ParseInt(vbuff); break;
				}
				offset += kl.Vlen;
			}
		}
		public override byte[] Enco(byte[] header) {
			keyLen kl = new keyLen();
			byte[] buff = new byte[0];
			if (header != null && header.Length > 0) buff = AppendByte(buff, header);
			if (GroupId != 0) {
				kl.key = 29391; kl.Vlen = 4;
				buff = AppendByte(buff, ByteOfKL(kl));
				buff = AppendByte(buff, (ByteOfInt(GroupId)));
			}
			return buff;
		}
		public override int EncoSize() {
			int total_len = 0;
			if (GroupId != 0) total_len += 4+MSerialize.KEY_LEN_WIDTH;
			return total_len;
		}
		public override string ToString() {
			string ret = "{";
			ret += "GroupId=" + this.GroupId.ToString() + ",";
			ret += "}";
			return ret;
		}
	}


	// message SC_AccountLock; 
	public class SC_AccountLock : MSerialize {
		/// <summary>
		/// Uses the same key for Res as SC_GemTipsShow, so an identical body decodes into either
		/// class. The body alone does not say which message it is.
		/// </summary>
		public int Res;
		public SC_AccountLock(byte[] buff) {
			Deco(buff);
		}
		public SC_AccountLock() { }
		public override void Deco(byte[] buff) {
			int offset = 0;
			while (offset < buff.Length) {
				keyLen kl = ParseKL(buff, offset);
				offset += MSerialize.KEY_LEN_WIDTH;
				byte[] vbuff = new byte[kl.Vlen];
				Array.Copy(buff, offset, vbuff, 0, kl.Vlen);
				switch (kl.key) {
				case 8249:
					this.Res = MSerialize.ParseInt(vbuff); break;
				}
				offset += kl.Vlen;
			}
		}
		public override byte[] Enco(byte[] header) {
			keyLen kl = new keyLen();
			byte[] buff = new byte[0];
			if (header != null && header.Length > 0) buff = AppendByte(buff, header);
			// Res = 0 produces no entry, so a zero result and a missing field look the same after
			// decoding.
			if (Res != 0) {
				kl.key = 8249; kl.Vlen = 4;
				buff = AppendByte(buff, ByteOfKL(kl));
				buff = AppendByte(buff, (ByteOfInt(Res)));
			}
			return buff;
		}
		public override int EncoSize() {
			int total_len = 0;
			if (Res != 0) total_len += 4+MSerialize.KEY_LEN_WIDTH;
			return total_len;
		}
		public override string ToString() {
			string ret = "{";
			ret += "Res=" + this.Res.ToString() + ",";
			ret += "}";
			return ret;
		}
	}


	// message CS_ReceiveSystemMail; 
	public class CS_ReceiveSystemMail : MSerialize {
		/// <summary>
		/// The only field. Enco leaves it out when it is 0.
		/// </summary>
		public int MailId;
		public CS_ReceiveSystemMail(byte[] buff) {
			Deco(buff);
		}
		public CS_ReceiveSystemMail() { }
		public override void Deco(byte[] buff) {
			int offset = 0;
			while (offset < buff.Length) {
				keyLen kl = ParseKL(buff, offset);
				offset += MSerialize.KEY_LEN_WIDTH;
				byte[] vbuff = new byte[kl.Vlen];
				Array.Copy(buff, offset, vbuff, 0, kl.Vlen);
				switch (kl.key) {
				case 14973:
					this.MailId = MSerialize.ParseInt(vbuff); break;
				}
				offset += kl.Vlen;
			}
		}
		public override byte[] Enco(byte[] header) {
			keyLen kl = new keyLen();
			byte[] buff = new byte[0];
			if (header != null && header.Length > 0) buff = AppendByte(buff, header);
			if (MailId != 0) {
				kl.key = 14973; kl.Vlen = 4;
				buff = AppendByte(buff, ByteOfKL(kl));
				buff = AppendByte(buff, (ByteOfInt(MailId)));
			}
			return buff;
		}
		public override int EncoSize() {
			int total_len = 0;
			if (MailId != 0) total_len += 4+MSerialize.KEY_LEN_WIDTH;
			return total_len;
		}
		public override string ToString() {
			string ret = "{";
			ret += "MailId=" + this.MailId.ToString() + ",";
			ret += "}";
			return ret;
		}
	}


	// message SC_GemTipsShow; 
	public class SC_GemTipsShow : MSerialize {
		/// <summary>
		/// The body layout is identical to SC_AccountLock: one int under the same key.
		/// </summary>
		public int Res;
		public SC_GemTipsShow(byte[] buff) {
			Deco(buff);
		}
		public SC_GemTipsShow() { }
		public override void Deco(byte[] buff) {
			int offset = 0;
			while (offset < buff.Length) {
				keyLen kl = ParseKL(buff, offset);
				offset += MSerialize.KEY_LEN_WIDTH;
				byte[] vbuff = new byte[kl.Vlen];
				Array.Copy(buff, offset, vbuff, 0, kl.Vlen);
				switch (kl.key) {
				case 8249:
					this.Res = MSerialize.ParseInt(vbuff); break;
				}
				offset += kl.Vlen;
			}
		}
		public override byte[] Enco(byte[] header) {
			keyLen kl = new keyLen();
			byte[] buff = new byte[0];
			if (header != null && header.Length > 0) buff = AppendByte(buff, header);
			if (Res != 0) {
				kl.key = 8249; kl.Vlen = 4;
				buff = AppendByte(buff, ByteOfKL(kl));
				buff = AppendByte(buff, (ByteOfInt(Res)));
			}
			return buff;
		}
		public override int EncoSize() {
			int total_len = 0;
			if (Res != 0) total_len += 4+MSerialize.KEY_LEN_WIDTH;
			return total_len;
		}
		public override string ToString() {
			string ret = "{";
			ret += "Res=" + this.Res.ToString() + ",";
			ret += "}";
			return ret;
		}
	}


/// <summary>
/// The AccountId key here is also used by GM_SETACOUNTCODE, GM_DELETEMAIL and GM_SETTOWN. The Name
/// key is specific to this class.
/// </summary>
public class CS_TownDataError : MSerialize {
		public int AccountId;
		public string Name = string.Empty;
		public CS_TownDataError(byte[] buff) {
			Deco(buff);
		}
		public CS_TownDataError() { }
		public override void Deco(byte[] buff) {
			int offset = 0;
			while (offset < buff.Length) {
				keyLen kl = ParseKL(buff, offset);
				offset += MSerialize.KEY_LEN_WIDTH;
				byte[] vbuff = new byte[kl.Vlen];
				Array.Copy(buff, offset, vbuff, 0, kl.Vlen);
				switch (kl.key) {
				case 24137:
					this.AccountId = ParseInt(vbuff); break;
				case 1828:
					this.Name = ParseString(vbuff); break;
				}
				offset += kl.Vlen;
			}
		}
		public override byte[] Enco(byte[] header) {
			keyLen kl = new keyLen();
			byte[] buff = new byte[0];
			if (header != null && header.Length > 0) buff = AppendByte(buff, header);
			if (AccountId != 0) {
				kl.key = 24137; kl.Vlen = 4;
				buff = AppendByte(buff, ByteOfKL(kl));
				buff = AppendByte(buff, (ByteOfInt(AccountId)));
			}
			// Name is encoded via ByteOfString, and its byte length, not its character count, goes
			// into the entry header.
			if (Name.Length > 0) {
				kl.key = 1828;
				byte[] local_Name = ByteOfString(this.Name);
				kl.Vlen = (short)local_Name.Length;
				buff = AppendByte(buff, ByteOfKL(kl));
				buff = AppendByte(buff, local_Name);
			}
			return buff;
		}
		public override int EncoSize() {
			int total_len = 0;
			if (AccountId != 0) total_len += 4+MSerialize.KEY_LEN_WIDTH;
			// Adds Name.Length in characters, together with the header width.
			if (Name.Length > 0) total_len += this.Name.Length + MSerialize.KEY_LEN_WIDTH;
			return total_len;
		}
		public override string ToString() {
			string ret = "{";
			ret += "AccountId=" + this.AccountId.ToString() + ",";
			ret += "Name=\"" + this.Name + "\",";
			ret += "}";
			return ret;
		}
	}


/// <summary>
/// Pairs the shared AccountId key with a string Code. Either field can be absent, in which case
/// Deco leaves it at its default.
/// </summary>
public class GM_SETACOUNTCODE : MSerialize {
		public int AccountId;
		public string Code = string.Empty;
		public GM_SETACOUNTCODE(byte[] buff) {
			Deco(buff);
		}
		public GM_SETACOUNTCODE() { }
		public override void Deco(byte[] buff) {
			int offset = 0;
			while (offset < buff.Length) {
				keyLen kl = ParseKL(buff, offset);
				offset += MSerialize.KEY_LEN_WIDTH;
				byte[] vbuff = new byte[kl.Vlen];
				Array.Copy(buff, offset, vbuff, 0, kl.Vlen);
				switch (kl.key) {
				case 24137:
					this.AccountId = ParseInt(vbuff); break;
				case 22366:
					this.Code = ParseString(vbuff); break;
				}
				offset += kl.Vlen;
			}
		}
		public override byte[] Enco(byte[] header) {
			keyLen kl = new keyLen();
			byte[] buff = new byte[0];
			if (header != null && header.Length > 0) buff = AppendByte(buff, header);
			if (AccountId != 0) {
				kl.key = 24137; kl.Vlen = 4;
				buff = AppendByte(buff, ByteOfKL(kl));
				buff = AppendByte(buff, (ByteOfInt(AccountId)));
			}
			if (Code.Length > 0) {
				kl.key = 22366;
				byte[] local_Code = ByteOfString(this.Code);
				// The encoded Code must fit in the short length range, as with every string field.
				kl.Vlen = (short)local_Code.Length;
				buff = AppendByte(buff, ByteOfKL(kl));
				buff = AppendByte(buff, local_Code);
			}
			return buff;
		}
		public override int EncoSize() {
			int total_len = 0;
			if (AccountId != 0) total_len += 4+MSerialize.KEY_LEN_WIDTH;
			if (Code.Length > 0) total_len += this.Code.Length + MSerialize.KEY_LEN_WIDTH;
			return total_len;
		}
		public override string ToString() {
			string ret = "{";
			ret += "AccountId=" + this.AccountId.ToString() + ",";
			ret += "Code=\"" + this.Code + "\",";
			ret += "}";
			return ret;
		}
	}


/// <summary>
/// Two int fields. If both are 0, Enco outputs only the header.
/// </summary>
public class GM_DELETEMAIL : MSerialize {
		public int AccountId;
		public int MailType;
		public GM_DELETEMAIL(byte[] buff) {
			Deco(buff);
		}
		public GM_DELETEMAIL() { }
		public override void Deco(byte[] buff) {
			int offset = 0;
			while (offset < buff.Length) {
				keyLen kl = ParseKL(buff, offset);
				offset += MSerialize.KEY_LEN_WIDTH;
				byte[] vbuff = new byte[kl.Vlen];
				Array.Copy(buff, offset, vbuff, 0, kl.Vlen);
				switch (kl.key) {
				case 24137:
					this.AccountId = ParseInt(vbuff); break;
				case 21632:
					this.MailType = ParseInt(vbuff); break;
				}
				offset += kl.Vlen;
			}
		}
		public override byte[] Enco(byte[] header) {
			keyLen kl = new keyLen();
			byte[] buff = new byte[0];
			if (header != null && header.Length > 0) buff = AppendByte(buff, header);
			if (AccountId != 0) {
				kl.key = 24137; kl.Vlen = 4;
				buff = AppendByte(buff, ByteOfKL(kl));
				buff = AppendByte(buff, (ByteOfInt(AccountId)));
			}
			if (MailType != 0) {
				kl.key = 21632; kl.Vlen = 4;
				buff = AppendByte(buff, ByteOfKL(kl));
				buff = AppendByte(buff, (ByteOfInt(MailType)));
			}
			return buff;
		}
		public override int EncoSize() {
			int total_len = 0;
			// The result is 0, 4 + KEY_LEN_WIDTH or 2 × (4 + KEY_LEN_WIDTH), depending on how many
			// of the two ints are non-zero.
			if (AccountId != 0) total_len += 4+MSerialize.KEY_LEN_WIDTH;
			if (MailType != 0) total_len += 4+MSerialize.KEY_LEN_WIDTH;
			return total_len;
		}
		public override string ToString() {
			string ret = "{";
			ret += "AccountId=" + this.AccountId.ToString() + ",";
			ret += "MailType=" + this.MailType.ToString() + ",";
			ret += "}";
			return ret;
		}
	}


/// <summary>
/// CastleLua is a single string entry, so its encoded form is limited by the short length field in
/// its entry header.
/// </summary>
public class GM_SETTOWN : MSerialize {
		public int AccountId;
		public string CastleLua = string.Empty;
		public GM_SETTOWN(byte[] buff) {
			Deco(buff);
		}
		public GM_SETTOWN() { }
		public override void Deco(byte[] buff) {
			int offset = 0;
			while (offset < buff.Length) {
				keyLen kl = ParseKL(buff, offset);
				offset += MSerialize.KEY_LEN_WIDTH;
				byte[] vbuff = new byte[kl.Vlen];
				Array.Copy(buff, offset, vbuff, 0, kl.Vlen);
				switch (kl.key) {
				case 24137:
					this.AccountId = ParseInt(vbuff); break;
				case 339:
					this.CastleLua = ParseString(vbuff); break;
				}
				offset += kl.Vlen;
			}
		}
		public override byte[] Enco(byte[] header) {
			keyLen kl = new keyLen();
			byte[] buff = new byte[0];
			if (header != null && header.Length > 0) buff = AppendByte(buff, header);
			if (AccountId != 0) {
				kl.key = 24137; kl.Vlen = 4;
				buff = AppendByte(buff, ByteOfKL(kl));
				buff = AppendByte(buff, (ByteOfInt(AccountId)));
			}
			// Both the encoded bytes and the length cast depend on ByteOfString. Enco writes
			// nothing for this field when the string is empty.
			if (CastleLua.Length > 0) {
				kl.key = 339;
				byte[] local_CastleLua = ByteOfString(this.CastleLua);
				kl.Vlen = (short)local_CastleLua.Length;
				buff = AppendByte(buff, ByteOfKL(kl));
				buff = AppendByte(buff, local_CastleLua);
			}
			return buff;
		}
		public override int EncoSize() {
			int total_len = 0;
			if (AccountId != 0) total_len += 4+MSerialize.KEY_LEN_WIDTH;
			if (CastleLua.Length > 0) total_len += this.CastleLua.Length + MSerialize.KEY_LEN_WIDTH;
			return total_len;
		}
		public override string ToString() {
			string ret = "{";
			ret += "AccountId=" + this.AccountId.ToString() + ",";
			ret += "CastleLua=\"" + this.CastleLua + "\",";
			ret += "}";
			return ret;
		}
	}


	// message GM_ADDACCOUNT; 
	public class GM_ADDACCOUNT : MSerialize {
		/// <summary>
		/// Holds only a string. An empty AccountName makes Enco return just the header, and
		/// EncoSize return 0.
		/// </summary>
		public string AccountName = string.Empty;
		public GM_ADDACCOUNT(byte[] buff) {
			Deco(buff);
		}
		public GM_ADDACCOUNT() { }
		public override void Deco(byte[] buff) {
			int offset = 0;
			while (offset < buff.Length) {
				keyLen kl = ParseKL(buff, offset);
				offset += MSerialize.KEY_LEN_WIDTH;
				byte[] vbuff = new byte[kl.Vlen];
				Array.Copy(buff, offset, vbuff, 0, kl.Vlen);
				switch (kl.key) {
				case 17915:
					// MSerialize.ParseString is the same inherited helper that unqualified
					// ParseString calls refer to.
					this.AccountName = MSerialize.ParseString(vbuff); break;
				}
				offset += kl.Vlen;
			}
		}
		public override byte[] Enco(byte[] header) {
			keyLen kl = new keyLen();
			byte[] buff = new byte[0];
			if (header != null && header.Length > 0) buff = AppendByte(buff, header);
			if (AccountName.Length > 0) {
				kl.key = 17915;
				byte[] local_AccountName = ByteOfString(this.AccountName);
				kl.Vlen = (short)local_AccountName.Length;
				buff = AppendByte(buff, ByteOfKL(kl));
				buff = AppendByte(buff, local_AccountName);
			}
			return buff;
		}
		public override int EncoSize() {
			int total_len = 0;
			if (AccountName.Length > 0) total_len += this.AccountName.Length + MSerialize.KEY_LEN_WIDTH;
			return total_len;
		}
		public override string ToString() {
			string ret = "{";
			ret += "AccountName=\"" + this.AccountName + "\",";
			ret += "}";
			return ret;
		}
	}


	// message GM_ONLINENUM; 
	public class GM_ONLINENUM : MSerialize {
		/// <summary>
		/// Shares its one key with GM_GAMESERVERRESPONSETIME and GM_MSGQUEUESIZE, so all three
		/// produce byte-identical bodies for the same Code.
		/// </summary>
		public int Code;
		public GM_ONLINENUM(byte[] buff) {
			Deco(buff);
		}
		public GM_ONLINENUM() { }
		public override void Deco(byte[] buff) {
			int offset = 0;
			while (offset < buff.Length) {
				keyLen kl = ParseKL(buff, offset);
				offset += MSerialize.KEY_LEN_WIDTH;
				byte[] vbuff = new byte[kl.Vlen];
				Array.Copy(buff, offset, vbuff, 0, kl.Vlen);
				switch (kl.key) {
				case 2088:
					this.Code = MSerialize.ParseInt(vbuff); break;
				}
				offset += kl.Vlen;
			}
		}
		public override byte[] Enco(byte[] header) {
			keyLen kl = new keyLen();
			byte[] buff = new byte[0];
			if (header != null && header.Length > 0) buff = AppendByte(buff, header);
			// Code = 0 is dropped, so a count or measurement of zero arrives as an absent field
			// that decodes to 0.
			if (Code != 0) {
				kl.key = 2088; kl.Vlen = 4;
				buff = AppendByte(buff, ByteOfKL(kl));
				buff = AppendByte(buff, (ByteOfInt(Code)));
			}
			return buff;
		}
		public override int EncoSize() {
			int total_len = 0;
			if (Code != 0) total_len += 4+MSerialize.KEY_LEN_WIDTH;
			return total_len;
		}
		public override string ToString() {
			string ret = "{";
			ret += "Code=" + this.Code.ToString() + ",";
			ret += "}";
			return ret;
		}
	}


	// message GM_GAMESERVERRESPONSETIME; 
	public class GM_GAMESERVERRESPONSETIME : MSerialize {
		/// <summary>
		/// The layout is identical to GM_ONLINENUM: one int under the same key.
		/// </summary>
		public int Code;
		public GM_GAMESERVERRESPONSETIME(byte[] buff) {
			Deco(buff);
		}
		public GM_GAMESERVERRESPONSETIME() { }
		public override void Deco(byte[] buff) {
			int offset = 0;
			while (offset < buff.Length) {
				keyLen kl = ParseKL(buff, offset);
				offset += MSerialize.KEY_LEN_WIDTH;
				byte[] vbuff = new byte[kl.Vlen];
				Array.Copy(buff, offset, vbuff, 0, kl.Vlen);
				switch (kl.key) {
				case 2088:
					this.Code = MSerialize.ParseInt(vbuff); break;
				}
				offset += kl.Vlen;
			}
		}
		public override byte[] Enco(byte[] header) {
			keyLen kl = new keyLen();
			byte[] buff = new byte[0];
			if (header != null && header.Length > 0) buff = AppendByte(buff, header);
			if (Code != 0) {
				kl.key = 2088; kl.Vlen = 4;
				buff = AppendByte(buff, ByteOfKL(kl));
				buff = AppendByte(buff, (ByteOfInt(Code)));
			}
			return buff;
		}
		public override int EncoSize() {
			int total_len = 0;
			if (Code != 0) total_len += 4+MSerialize.KEY_LEN_WIDTH;
			return total_len;
		}
		public override string ToString() {
			string ret = "{";
			ret += "Code=" + this.Code.ToString() + ",";
			ret += "}";
			return ret;
		}
	}


	// message GM_MSGQUEUESIZE; 
	public class GM_MSGQUEUESIZE : MSerialize {
		/// <summary>
		/// The layout is identical to GM_ONLINENUM and GM_GAMESERVERRESPONSETIME.
		/// </summary>
		public int Code;
		public GM_MSGQUEUESIZE(byte[] buff) {
			Deco(buff);
		}
		public GM_MSGQUEUESIZE() { }
		public override void Deco(byte[] buff) {
			int offset = 0;
			while (offset < buff.Length) {
				keyLen kl = ParseKL(buff, offset);
				offset += MSerialize.KEY_LEN_WIDTH;
				byte[] vbuff = new byte[kl.Vlen];
				Array.Copy(buff, offset, vbuff, 0, kl.Vlen);
				switch (kl.key) {
				case 2088:
					this.Code = MSerialize.ParseInt(vbuff); break;
				}
				offset += kl.Vlen;
			}
		}
		public override byte[] Enco(byte[] header) {
			keyLen kl = new keyLen();
			byte[] buff = new byte[0];
			if (header != null && header.Length > 0) buff = AppendByte(buff, header);
			if (Code != 0) {
				kl.key = 2088; kl.Vlen = 4;
				buff = AppendByte(buff, ByteOfKL(kl));
				buff = AppendByte(buff, (ByteOfInt(Code)));
			}
			return buff;
		}
		public override int EncoSize() {
			int total_len = 0;
			if (Code != 0) total_len += 4+MSerialize.KEY_LEN_WIDTH;
			return total_len;
		}
		public override string ToString() {
			string ret = "{";
			ret += "Code=" + this.Code.ToString() + ",";
			ret += "}";
			return ret;
		}
	}


	// message SC_ClearLocalFile; 
	public class SC_ClearLocalFile : MSerialize {
		/// <summary>
		/// One int field. Type = 0 is never sent, so it cannot be told apart from a missing Type.
		/// </summary>
		public int Type;
		public SC_ClearLocalFile(byte[] buff) {
			Deco(buff);
		}
		public SC_ClearLocalFile() { }
		public override void Deco(byte[] buff) {
			int offset = 0;
			while (offset < buff.Length) {
				keyLen kl = ParseKL(buff, offset);
				offset += MSerialize.KEY_LEN_WIDTH;
				byte[] vbuff = new byte[kl.Vlen];
				Array.Copy(buff, offset, vbuff, 0, kl.Vlen);
				switch (kl.key) {
				case 21489:
					// Entries under any other key are skipped, leaving Type unchanged.
					this.Type = MSerialize.ParseInt(vbuff); break;
				}
				offset += kl.Vlen;
			}
		}
		public override byte[] Enco(byte[] header) {
			keyLen kl = new keyLen();
			byte[] buff = new byte[0];
			if (header != null && header.Length > 0) buff = AppendByte(buff, header);
			if (Type != 0) {
				kl.key = 21489; kl.Vlen = 4;
				buff = AppendByte(buff, ByteOfKL(kl));
				buff = AppendByte(buff, (ByteOfInt(Type)));
			}
			return buff;
		}
		public override int EncoSize() {
			int total_len = 0;
			if (Type != 0) total_len += 4+MSerialize.KEY_LEN_WIDTH;
			return total_len;
		}
		/// <summary>
		/// Always renders as {Type=n,}, including n = 0.
		/// </summary>
		public override string ToString() {
			string ret = "{";
			ret += "Type=" + this.Type.ToString() + ",";
			ret += "}";
			return ret;
		}
	}
