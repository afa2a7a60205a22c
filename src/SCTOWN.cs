/*
 * Holds a player's town state and converts it to and from the key/length record format. Deco
 * dispatches on each key to set a scalar, read a string, append to one of five lists of nested
 * records, or decode into the VIP object. Enco writes non-zero numbers and non-empty strings in a
 * fixed order, then every list element, then VIP on every call. EncoSize has to stay in step with
 * Enco, because enclosing records such as CS_TownSave use it to write this record's length header
 * before its bytes.
 */
using System;
using System.Collections.Generic;

public class SCTOWN : MSerialize 
{
	/// <summary>
	/// Keys can arrive in any order, since each header is matched by the switch and not by its
	/// position. Scalars and strings absent from the buffer keep their current values, and the
	/// lists are appended to without being cleared.
	/// </summary>
	public override void Deco(byte[] buff) {
		int pos = 0;
		while (pos < buff.Length) {
			// Fewer than 4 bytes left means no full header can be read, so decoding ends and keeps
			// what was parsed.
			if (buff.Length - pos < 4) { break; }
			keyLen kl = ParseKL(buff, pos);
			pos += 4;
			// A length below zero or beyond the remaining bytes stops the loop rather than reading
			// past the buffer.
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - pos) { break; }
			// tmp holds only this field's value bytes, so nested decoders see a buffer that starts
			// at their first header.
			byte[] tmp = new byte[kl.Vlen]; Array.Copy(buff, pos, tmp, 0, kl.Vlen);
			switch(kl.key)
			{
				case 24368  : CastleLevel = ParseShort(tmp); break;
				case 20579  : NickName = ParseString(tmp); break;
				case 29564  : CrystalNumber = ParseInt(tmp); break;
				case 22365  : Experience = ParseInt(tmp); break;
				case 31960  : Level = ParseShort(tmp); break;
				case 26863  : Country = ParseInt(tmp); break;
				case 30098  : PveInfoes = ParseString(tmp); break;
				case 30196  : AchievementInfo = ParseString(tmp); break;
				case 26167  : HeartNumber = ParseShort(tmp); break;
				case 32168  : HeartStartTime = ParseInt(tmp); break;
				case 31355  : Medal = ParseShort(tmp); break;
				// Keys 27535, 31330 to 31333 and 10633 are the same numbers CS_ActionRecord uses
				// for its same-named fields.
				case 27535  : PlayerId = ParseInt(tmp); break;
				case 10875  : ProtectStartTime = ParseInt(tmp); break;
				case 2697   : ProtectTime = ParseInt(tmp); break;
				case 25939  : SystemTime = ParseInt(tmp); break;
				case 31330  : Blood1 = ParseInt(tmp); break;
				case 31331  : Blood2 = ParseInt(tmp); break;
				case 31332  : Blood3 = ParseInt(tmp); break;
				case 31333  : Blood4 = ParseInt(tmp); break;
				case 30374  : SpiritNum = ParseInt(tmp); break;
				case 10633  : HeroPiece = ParseInt(tmp); break;
				case 29704  : CastleStyle = ParseString(tmp); break;
				case 12387  : GuildId = ParseInt(tmp); break;
				case 30421  : GuildName = ParseString(tmp); break;
				case 14222  : DailySignLastIndex = ParseShort(tmp); break;
				case 23986  : DailySignLastTime = ParseInt(tmp); break;
				case 2288   : TaskInfo = ParseString(tmp); break;
				// The five list keys each build a new element from the slice, so one element is
				// added per occurrence, in stream order.
				case 13894  : Monsters.Add(new MonsterInformation(tmp)); break;
				case 17497  : Heroes.Add(new HeroInformation(tmp)); break;
				case 16979  : Facilities.Add(new FacilityInformation(tmp)); break;
				case 22750  : PrivateInfo.Add(new PlayerPrivateInfo(tmp)); break;
				case 14724  : PlayerBuffs.Add(new PlayerBuff(tmp)); break;
				// VIP is decoded in place; a second key-15964 record decodes into the same object
				// again.
				case 15964  : VIP.Deco(tmp); break;
			}
			// Unmatched keys still advance pos by their length, so unknown fields are skipped
			// without breaking the walk.
			pos += kl.Vlen;
		}
	}
	
	
	/// <summary>
	/// Writes the optional header, then scalars and strings in declaration order, then the five
	/// lists, then VIP.
	/// </summary>
	public override byte[] Enco(byte[] header) {
		keyLen kl;
		byte[] buff = new byte[0];
		if (header != null && header.Length > 0) { buff = AppendByte(buff, header); }
		// A zero value is left out. Deco then leaves the field at its existing value, which is 0
		// for a fresh instance.
		if (CastleLevel != 0) { 
			kl.key = 24368; kl.Vlen = 2; 
			buff = AppendByte(buff, ByteOfKL(kl));
			buff = AppendByte(buff, ByteOfShort(CastleLevel)); 
		}
		// Empty strings are left out. A null string would throw here, so string fields must stay
		// non-null; they start as string.Empty.
		if (NickName.Length > 0) { 
			// Vlen is the byte count ByteOfString returns, narrowed to short, so encoded strings
			// must fit that range.
			kl.key = 20579; byte[] bytes = ByteOfString(NickName); kl.Vlen = (short)bytes.Length; 
			buff = AppendByte(buff, ByteOfKL(kl));
			buff = AppendByte(buff, bytes); 
		}
		if (CrystalNumber != 0) { 
			kl.key = 29564; kl.Vlen = 4; 
			buff = AppendByte(buff, ByteOfKL(kl));
			buff = AppendByte(buff, ByteOfInt(CrystalNumber)); 
		}
		if (Experience != 0) { 
			kl.key = 22365; kl.Vlen = 4; 
			buff = AppendByte(buff, ByteOfKL(kl));
			buff = AppendByte(buff, ByteOfInt(Experience)); 
		}
		if (Level != 0) { 
			kl.key = 31960; kl.Vlen = 2; 
			buff = AppendByte(buff, ByteOfKL(kl));
			buff = AppendByte(buff, ByteOfShort(Level)); 
		}
		if (Country != 0) { 
			kl.key = 26863; kl.Vlen = 4; 
			buff = AppendByte(buff, ByteOfKL(kl));
			buff = AppendByte(buff, ByteOfInt(Country)); 
		}
		if (PveInfoes.Length > 0) { 
			kl.key = 30098; byte[] bytes = ByteOfString(PveInfoes); kl.Vlen = (short)bytes.Length; 
			buff = AppendByte(buff, ByteOfKL(kl));
			buff = AppendByte(buff, bytes); 
		}
		if (AchievementInfo.Length > 0) { 
			kl.key = 30196; byte[] bytes = ByteOfString(AchievementInfo); kl.Vlen = (short)bytes.Length; 
			buff = AppendByte(buff, ByteOfKL(kl));
			buff = AppendByte(buff, bytes); 
		}
		if (HeartNumber != 0) { 
			kl.key = 26167; kl.Vlen = 2; 
			buff = AppendByte(buff, ByteOfKL(kl));
			buff = AppendByte(buff, ByteOfShort(HeartNumber)); 
		}
		if (HeartStartTime != 0) { 
			kl.key = 32168; kl.Vlen = 4; 
			buff = AppendByte(buff, ByteOfKL(kl));
			buff = AppendByte(buff, ByteOfInt(HeartStartTime)); 
		}
		if (Medal != 0) { 
			kl.key = 31355; kl.Vlen = 2; 
			buff = AppendByte(buff, ByteOfKL(kl));
			buff = AppendByte(buff, ByteOfShort(Medal)); 
		}
		if (PlayerId != 0) { 
			kl.key = 27535; kl.Vlen = 4; 
			buff = AppendByte(buff, ByteOfKL(kl));
			buff = AppendByte(buff, ByteOfInt(PlayerId)); 
		}
		if (ProtectStartTime != 0) { 
			kl.key = 10875; kl.Vlen = 4; 
			buff = AppendByte(buff, ByteOfKL(kl));
			buff = AppendByte(buff, ByteOfInt(ProtectStartTime)); 
		}
		if (ProtectTime != 0) { 
			kl.key = 2697; kl.Vlen = 4; 
			buff = AppendByte(buff, ByteOfKL(kl));
			buff = AppendByte(buff, ByteOfInt(ProtectTime)); 
		}
		if (SystemTime != 0) { 
			kl.key = 25939; kl.Vlen = 4; 
			buff = AppendByte(buff, ByteOfKL(kl));
			buff = AppendByte(buff, ByteOfInt(SystemTime)); 
		}
		if (Blood1 != 0) { 
			kl.key = 31330; kl.Vlen = 4; 
			buff = AppendByte(buff, ByteOfKL(kl));
			buff = AppendByte(buff, ByteOfInt(Blood1)); 
		}
		if (Blood2 != 0) { 
			kl.key = 31331; kl.Vlen = 4; 
			buff = AppendByte(buff, ByteOfKL(kl));
			buff = AppendByte(buff, ByteOfInt(Blood2)); 
		}
		if (Blood3 != 0) { 
			kl.key = 31332; kl.Vlen = 4; 
			buff = AppendByte(buff, ByteOfKL(kl));
			buff = AppendByte(buff, ByteOfInt(Blood3)); 
		}
		if (Blood4 != 0) { 
			kl.key = 31333; kl.Vlen = 4; 
			buff = AppendByte(buff, ByteOfKL(kl));
			buff = AppendByte(buff, ByteOfInt(Blood4)); 
		}
		if (SpiritNum != 0) { 
			kl.key = 30374; kl.Vlen = 4; 
			buff = AppendByte(buff, ByteOfKL(kl));
			buff = AppendByte(buff, ByteOfInt(SpiritNum)); 
		}
		if (HeroPiece != 0) { 
			kl.key = 10633; kl.Vlen = 4; 
			buff = AppendByte(buff, ByteOfKL(kl));
			buff = AppendByte(buff, ByteOfInt(HeroPiece)); 
		}
		if (CastleStyle.Length > 0) { 
			kl.key = 29704; byte[] bytes = ByteOfString(CastleStyle); kl.Vlen = (short)bytes.Length; 
			buff = AppendByte(buff, ByteOfKL(kl));
			buff = AppendByte(buff, bytes); 
		}
		if (GuildId != 0) { 
			kl.key = 12387; kl.Vlen = 4; 
			buff = AppendByte(buff, ByteOfKL(kl));
			buff = AppendByte(buff, ByteOfInt(GuildId)); 
		}
		if (GuildName.Length > 0) { 
			kl.key = 30421; byte[] bytes = ByteOfString(GuildName); kl.Vlen = (short)bytes.Length; 
			buff = AppendByte(buff, ByteOfKL(kl));
			buff = AppendByte(buff, bytes); 
		}
		if (DailySignLastIndex != 0) { 
			kl.key = 14222; kl.Vlen = 2; 
			buff = AppendByte(buff, ByteOfKL(kl));
			buff = AppendByte(buff, ByteOfShort(DailySignLastIndex)); 
		}
		if (DailySignLastTime != 0) { 
			kl.key = 23986; kl.Vlen = 4; 
			buff = AppendByte(buff, ByteOfKL(kl));
			buff = AppendByte(buff, ByteOfInt(DailySignLastTime)); 
		}
		if (TaskInfo.Length > 0) { 
			kl.key = 2288; byte[] bytes = ByteOfString(TaskInfo); kl.Vlen = (short)bytes.Length; 
			buff = AppendByte(buff, ByteOfKL(kl));
			buff = AppendByte(buff, bytes); 
		}
		// Every list element is written, empty or not, as a header carrying its EncoSize followed
		// by its own Enco(null) output.
		foreach (MonsterInformation v in Monsters) {
			kl.key = 13894; 
			kl.Vlen = (short)(v.EncoSize());
			buff = AppendByte(buff, ByteOfKL(kl)); 
			buff = AppendByte(buff, v.Enco(null)); 
		}
		foreach (HeroInformation v in Heroes) {
			kl.key = 17497; 
			kl.Vlen = (short)(v.EncoSize());
			buff = AppendByte(buff, ByteOfKL(kl)); 
			buff = AppendByte(buff, v.Enco(null)); 
		}
		foreach (FacilityInformation v in Facilities) {
			kl.key = 16979; 
			kl.Vlen = (short)(v.EncoSize());
			buff = AppendByte(buff, ByteOfKL(kl)); 
			buff = AppendByte(buff, v.Enco(null)); 
		}
		foreach (PlayerPrivateInfo v in PrivateInfo) {
			kl.key = 22750; 
			kl.Vlen = (short)(v.EncoSize());
			buff = AppendByte(buff, ByteOfKL(kl)); 
			buff = AppendByte(buff, v.Enco(null)); 
		}
		foreach (PlayerBuff v in PlayerBuffs) {
			kl.key = 14724; 
			kl.Vlen = (short)(v.EncoSize());
			buff = AppendByte(buff, ByteOfKL(kl)); 
			buff = AppendByte(buff, v.Enco(null)); 
		}
		// VIP is written on every call, even when it has nothing to encode, in which case only its
		// 4-byte header appears.
		kl.key = 15964; 
		kl.Vlen = (short)(VIP.EncoSize());
		buff = AppendByte(buff, ByteOfKL(kl)); 
		buff = AppendByte(buff, VIP.Enco(null)); 
		return buff;
	}
	/// <summary>
	/// Mirrors Enco branch by branch. For example, with only CastleLevel = 3 and Level = 10 set and
	/// empty lists, the result is 6 + 6 + VIP.EncoSize() + 4.
	/// </summary>
	public override int EncoSize() {
		int size = 0;
		// Int16 fields cost their 2-byte value plus the 4-byte header.
		if (CastleLevel != 0) { size += 2 + 4; }
		// String fields are counted by their encoded byte count.
		if (NickName.Length > 0) { size += ByteOfString(NickName).Length + 4; }
		// Int32 fields cost 4 value bytes plus the 4-byte header.
		if (CrystalNumber != 0) { size += 4 + 4; }
		if (Experience != 0) { size += 4 + 4; }
		if (Level != 0) { size += 2 + 4; }
		if (Country != 0) { size += 4 + 4; }
		// ByteOfString is called again here rather than reusing Enco's bytes, so a size query
		// costs one extra encoding per non-empty string.
		if (PveInfoes.Length > 0) { size += ByteOfString(PveInfoes).Length + 4; }
		if (AchievementInfo.Length > 0) { size += ByteOfString(AchievementInfo).Length + 4; }
		if (HeartNumber != 0) { size += 2 + 4; }
		if (HeartStartTime != 0) { size += 4 + 4; }
		if (Medal != 0) { size += 2 + 4; }
		if (PlayerId != 0) { size += 4 + 4; }
		if (ProtectStartTime != 0) { size += 4 + 4; }
		if (ProtectTime != 0) { size += 4 + 4; }
		if (SystemTime != 0) { size += 4 + 4; }
		if (Blood1 != 0) { size += 4 + 4; }
		if (Blood2 != 0) { size += 4 + 4; }
		if (Blood3 != 0) { size += 4 + 4; }
		if (Blood4 != 0) { size += 4 + 4; }
		if (SpiritNum != 0) { size += 4 + 4; }
		if (HeroPiece != 0) { size += 4 + 4; }
		if (CastleStyle.Length > 0) { size += ByteOfString(CastleStyle).Length + 4; }
		if (GuildId != 0) { size += 4 + 4; }
		if (GuildName.Length > 0) { size += ByteOfString(GuildName).Length + 4; }
		if (DailySignLastIndex != 0) { size += 2 + 4; }
		if (DailySignLastTime != 0) { size += 4 + 4; }
		if (TaskInfo.Length > 0) { size += ByteOfString(TaskInfo).Length + 4; }
		// Each element adds its own size plus one header, the same value Enco narrows into that
		// element's Vlen.
		foreach (MonsterInformation v in Monsters) {
			size += v.EncoSize() + 4; 
		}
		foreach (HeroInformation v in Heroes) {
			size += v.EncoSize() + 4; 
		}
		foreach (FacilityInformation v in Facilities) {
			size += v.EncoSize() + 4; 
		}
		foreach (PlayerPrivateInfo v in PrivateInfo) {
			size += v.EncoSize() + 4; 
		}
		foreach (PlayerBuff v in PlayerBuffs) {
			size += v.EncoSize() + 4; 
		}
		// Added unconditionally to match VIP being written on every Enco call.
		size += VIP.EncoSize() + 4;
		return size;
	}
	/// <summary>
	/// Prints every field, zeros and empty strings included, so it shows fields that Enco omits.
	/// Each entry ends with a comma.
	/// </summary>
	public override string ToString() {
		string repr = "{";
		repr += "CastleLevel=" + CastleLevel.ToString() + ",";
		// Strings are wrapped in double quotes with no escaping, so a quote inside a value appears
		// as is.
		repr += "NickName=\"" + NickName + "\",";
		repr += "CrystalNumber=" + CrystalNumber.ToString() + ",";
		repr += "Experience=" + Experience.ToString() + ",";
		repr += "Level=" + Level.ToString() + ",";
		repr += "Country=" + Country.ToString() + ",";
		repr += "PveInfoes=\"" + PveInfoes + "\",";
		repr += "AchievementInfo=\"" + AchievementInfo + "\",";
		repr += "HeartNumber=" + HeartNumber.ToString() + ",";
		repr += "HeartStartTime=" + HeartStartTime.ToString() + ",";
		repr += "Medal=" + Medal.ToString() + ",";
		repr += "PlayerId=" + PlayerId.ToString() + ",";
		repr += "ProtectStartTime=" + ProtectStartTime.ToString() + ",";
		repr += "ProtectTime=" + ProtectTime.ToString() + ",";
		repr += "SystemTime=" + SystemTime.ToString() + ",";
		repr += "Blood1=" + Blood1.ToString() + ",";
		repr += "Blood2=" + Blood2.ToString() + ",";
		repr += "Blood3=" + Blood3.ToString() + ",";
		repr += "Blood4=" + Blood4.ToString() + ",";
		repr += "SpiritNum=" + SpiritNum.ToString() + ",";
		repr += "HeroPiece=" + HeroPiece.ToString() + ",";
		repr += "CastleStyle=\"" + CastleStyle + "\",";
		repr += "GuildId=" + GuildId.ToString() + ",";
		repr += "GuildName=\"" + GuildName + "\",";
		repr += "DailySignLastIndex=" + DailySignLastIndex.ToString() + ",";
		repr += "DailySignLastTime=" + DailySignLastTime.ToString() + ",";
		repr += "TaskInfo=\"" + TaskInfo + "\",";
		repr += "Monsters={";
		// Each list prints its elements through their own ToString, inside braces.
		foreach (MonsterInformation v in Monsters) {
			repr += v.ToString() + ",";
		}
		repr += "},";
		repr += "Heroes={";
		foreach (HeroInformation v in Heroes) {
			repr += v.ToString() + ",";
		}
		repr += "},";
		repr += "Facilities={";
		foreach (FacilityInformation v in Facilities) {
			repr += v.ToString() + ",";
		}
		repr += "},";
		repr += "PrivateInfo={";
		foreach (PlayerPrivateInfo v in PrivateInfo) {
			repr += v.ToString() + ",";
		}
		repr += "},";
		repr += "PlayerBuffs={";
		foreach (PlayerBuff v in PlayerBuffs) {
			repr += v.ToString() + ",";
		}
		repr += "},";
		repr += "VIP={" + VIP.ToString() + "},";
		repr += "}";
		return repr;
	}
	/// <summary>
	/// Decodes the given buffer into a new instance that starts from the defaults below.
	/// </summary>
	public SCTOWN(byte[] buff) { Deco(buff); } 
	public SCTOWN() { ; }

	/// <summary>
	/// Numeric fields start at 0, which Enco treats as absent.
	/// </summary>
	public Int16 CastleLevel;
	/// <summary>
	/// String fields start as string.Empty rather than null, since Enco and EncoSize read their
	/// Length without a null check.
	/// </summary>
	public String NickName = string.Empty;
	public Int32 CrystalNumber;
	public Int32 Experience;
	public Int16 Level;
	public Int32 Country;
	public String PveInfoes = string.Empty;
	public String AchievementInfo = string.Empty;
	public Int16 HeartNumber;
	public Int32 HeartStartTime;
	public Int16 Medal;
	public Int32 PlayerId;
	public Int32 ProtectStartTime;
	public Int32 ProtectTime;
	public Int32 SystemTime;
	public Int32 Blood1;
	public Int32 Blood2;
	public Int32 Blood3;
	public Int32 Blood4;
	public Int32 SpiritNum;
	public Int32 HeroPiece;
	public String CastleStyle = string.Empty;
	public Int32 GuildId;
	public String GuildName = string.Empty;
	public Int16 DailySignLastIndex;
	public Int32 DailySignLastTime;
	public String TaskInfo = string.Empty;
	/// <summary>
	/// The lists and VIP are created with the instance, so Deco can append or decode into them
	/// without any null checks.
	/// </summary>
	public List<MonsterInformation> Monsters = new List<MonsterInformation>();
	public List<HeroInformation> Heroes = new List<HeroInformation>();
	public List<FacilityInformation> Facilities = new List<FacilityInformation>();
	public List<PlayerPrivateInfo> PrivateInfo = new List<PlayerPrivateInfo>();
	public List<PlayerBuff> PlayerBuffs = new List<PlayerBuff>();
	public Vip VIP = new Vip();
}
