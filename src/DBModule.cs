using System;
using System.Collections.Generic;
/// DBLordwarBattleGuilds
public class DBLordwarBattleGuilds : MSerialize  {
	/// <summary>
	/// Filled by Deco, one element per record with key 0x2d2d. Deco appends without clearing, so
	/// decoding into a used instance adds to what is already there.
	/// </summary>
	public List<DBLordwarBattleGuild> guilds = new List<DBLordwarBattleGuild>();
	public DBLordwarBattleGuilds() { }
	public DBLordwarBattleGuilds(byte[] buff) { Deco(buff); }
	/// <summary>
	/// Walks the buffer as a run of records. Each record is a 4-byte header read by ParseKL, giving
	/// a key and a payload length, followed by that many payload bytes, which are copied into their
	/// own array.
	/// </summary>
	public override void Deco(byte[] buff) {
		for (int pos = 0; pos < buff.Length;) {
			// A trailing fragment shorter than a header is rejected instead of being read past the
			// end of the buffer.
			if (buff.Length - pos < 4) { throw new ArgumentException("record header out of range"); }
			keyLen kl = MSerialize.ParseKL(buff, pos);
			pos += 4;  
			// A negative length, or one larger than the bytes left, throws here before Array.Copy
			// is reached.
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - pos) { throw new ArgumentException("record length out of range"); }
			byte[] buf = new byte[kl.Vlen];
			Array.Copy(buff, pos, buf, 0, kl.Vlen);
			// Keys with no case are skipped, because the position still moves past their payload
			// below.
			switch(kl.key) {
				case (short)0x2d2d:
					guilds.Add(new DBLordwarBattleGuild(buf));
					break;
			} // switch
			pos += kl.Vlen;
		} // for
	}
	/// <summary>
	/// Output is the optional header bytes followed by one record per guild in list order; with no
	/// guilds and no header it is an empty array.
	/// </summary>
	public override byte[] Enco(byte[] header) {
		keyLen kl = new keyLen();
		byte[] new_buf = new byte[0];
		if ((header != null) && (header.Length > 0)) { new_buf = MSerialize.AppendByte(new_buf, header); }
		foreach (DBLordwarBattleGuild elm in guilds) {
			kl.key = 0x2d2d;
			// The payload length comes from the element's own EncoSize, so it must agree with what
			// elm.Enco(null) writes or Deco will split the records at the wrong places.
			kl.Vlen = (short)elm.EncoSize();
			new_buf = MSerialize.AppendByte(new_buf, MSerialize.ByteOfKL(kl));
			new_buf = MSerialize.AppendByte(new_buf, elm.Enco(null));
		} // foreach
		return new_buf;
	}
	/// <summary>
	/// Counts each guild's payload plus its 4-byte record header; the header argument that Enco
	/// takes is not included.
	/// </summary>
	public override int EncoSize() {
		int len = 0;
		foreach (DBLordwarBattleGuild elm in guilds) {
			len += (elm.EncoSize() + 4);
		} // foreach
		return len;
	}
	/// <summary>
	/// Produces nested braces with a comma after every element, e.g. {guilds={...,...,},}.
	/// </summary>
	public override String ToString() {
		String s="{";
		s+="guilds={";
		foreach(DBLordwarBattleGuild elm in guilds) { s += (elm.ToString() + ",");} // foreach
		s+="},";
		s+="}";
	return s;
	}
}
/// DBLordwarBattleContext
public class DBLordwarBattleContext : MSerialize  {
	/// <summary>
	/// Every int field here is written only when non-zero, so zero and absent look the same in the
	/// encoded bytes and both decode to 0.
	/// </summary>
	public int BattleId;
	public int StartTime;
	public int StopTime;
	public int DeclareCoolDown;
	public int BattleEndDelay;
	public int DefaultRemainTimes;
	public String Reward = string.Empty;
	public int battleStatus;
	public DBLordwarBattleContext() { }
	public DBLordwarBattleContext(byte[] buff) { Deco(buff); }
	/// <summary>
	/// Same record walk as the guild list: int payloads go through ParseInt and Reward through
	/// ParseString. Fields whose keys are absent keep whatever value they already hold.
	/// </summary>
	public override void Deco(byte[] buff) {
		for (int pos = 0; pos < buff.Length;) {
			if (buff.Length - pos < 4) { throw new ArgumentException("record header out of range"); }
			keyLen kl = MSerialize.ParseKL(buff, pos);
			pos += 4;  
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - pos) { throw new ArgumentException("record length out of range"); }
			byte[] buf = new byte[kl.Vlen];
			Array.Copy(buff, pos, buf, 0, kl.Vlen);
			switch(kl.key) {
				case (short)0x7a5e:
					BattleId = MSerialize.ParseInt(buf);
					break;
				case (short)0x47f8:
					StartTime = MSerialize.ParseInt(buf);
					break;
				case (short)0x51ba:
					StopTime = MSerialize.ParseInt(buf);
					break;
				case (short)0x42ea:
					DeclareCoolDown = MSerialize.ParseInt(buf);
					break;
				case (short)0x387b:
					BattleEndDelay = MSerialize.ParseInt(buf);
					break;
				case (short)0x0b5c:
					DefaultRemainTimes = MSerialize.ParseInt(buf);
					break;
				case (short)0x69f8:
					Reward = MSerialize.ParseString(buf);
					break;
				case (short)0x16cd:
					battleStatus = MSerialize.ParseInt(buf);
					break;
			} // switch
			pos += kl.Vlen;
		} // for
	}
	/// <summary>
	/// Fields are written in a fixed order, each as a header plus payload; zero ints and an empty
	/// Reward are left out.
	/// </summary>
	public override byte[] Enco(byte[] header) {
		keyLen kl = new keyLen();
		byte[] new_buf = new byte[0];
		if ((header != null) && (header.Length > 0)) { new_buf = MSerialize.AppendByte(new_buf, header); }
		if (BattleId != 0) {
			kl.key = 0x7a5e;
			// Every int payload is 4 bytes, so each int record adds 8 bytes once its header is
			// counted.
			kl.Vlen = 4;
			new_buf = MSerialize.AppendByte(new_buf, MSerialize.ByteOfKL(kl));
			new_buf = MSerialize.AppendByte(new_buf, MSerialize.ByteOfInt(BattleId));
		}
		if (StartTime != 0) {
			kl.key = 0x47f8;
			kl.Vlen = 4;
			new_buf = MSerialize.AppendByte(new_buf, MSerialize.ByteOfKL(kl));
			new_buf = MSerialize.AppendByte(new_buf, MSerialize.ByteOfInt(StartTime));
		}
		if (StopTime != 0) {
			kl.key = 0x51ba;
			kl.Vlen = 4;
			new_buf = MSerialize.AppendByte(new_buf, MSerialize.ByteOfKL(kl));
			new_buf = MSerialize.AppendByte(new_buf, MSerialize.ByteOfInt(StopTime));
		}
		if (DeclareCoolDown != 0) {
			kl.key = 0x42ea;
			kl.Vlen = 4;
			new_buf = MSerialize.AppendByte(new_buf, MSerialize.ByteOfKL(kl));
			new_buf = MSerialize.AppendByte(new_buf, MSerialize.ByteOfInt(DeclareCoolDown));
		}
		if (BattleEndDelay != 0) {
			kl.key = 0x387b;
			kl.Vlen = 4;
			new_buf = MSerialize.AppendByte(new_buf, MSerialize.ByteOfKL(kl));
			new_buf = MSerialize.AppendByte(new_buf, MSerialize.ByteOfInt(BattleEndDelay));
		}
		if (DefaultRemainTimes != 0) {
			kl.key = 0x0b5c;
			kl.Vlen = 4;
			new_buf = MSerialize.AppendByte(new_buf, MSerialize.ByteOfKL(kl));
			new_buf = MSerialize.AppendByte(new_buf, MSerialize.ByteOfInt(DefaultRemainTimes));
		}
		// The length written is the byte length from ByteOfString, not the character count.
		if (Reward.Length > 0) {
			kl.key = 0x69f8;
			byte[] b_str = MSerialize.ByteOfString(Reward);
			kl.Vlen = (short)b_str.Length;
			new_buf = MSerialize.AppendByte(new_buf, MSerialize.ByteOfKL(kl));
			new_buf = MSerialize.AppendByte(new_buf, b_str);
		}
		if (battleStatus != 0) {
			kl.key = 0x16cd;
			kl.Vlen = 4;
			new_buf = MSerialize.AppendByte(new_buf, MSerialize.ByteOfKL(kl));
			new_buf = MSerialize.AppendByte(new_buf, MSerialize.ByteOfInt(battleStatus));
		}
		return new_buf;
	}
	/// <summary>
	/// Must mirror Enco's conditions. For example, BattleId=5, StartTime=10, an empty Reward and
	/// every other field zero give 8+8=16.
	/// </summary>
	public override int EncoSize() {
		int len = 0;
		if (BattleId != 0) {
			len += 8;
		}
		if (StartTime != 0) {
			len += 8;
		}
		if (StopTime != 0) {
			len += 8;
		}
		if (DeclareCoolDown != 0) {
			len += 8;
		}
		if (BattleEndDelay != 0) {
			len += 8;
		}
		if (DefaultRemainTimes != 0) {
			len += 8;
		}
		if (Reward.Length > 0) {
			// Encodes the string again just to measure it, so the size matches what Enco writes.
			len += MSerialize.ByteOfString(Reward).Length + 4;
		}
		if (battleStatus != 0) {
			len += 8;
		}
		return len;
	}
	public override String ToString() {
		String s="{";
		s+="BattleId="+BattleId+",";
		s+="StartTime="+StartTime+",";
		s+="StopTime="+StopTime+",";
		s+="DeclareCoolDown="+DeclareCoolDown+",";
		s+="BattleEndDelay="+BattleEndDelay+",";
		s+="DefaultRemainTimes="+DefaultRemainTimes+",";
		s+="Reward=\""+Reward+"\",";
		s+="battleStatus="+battleStatus+",";
		s+="}";
	return s;
	}
}
