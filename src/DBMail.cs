/*
 * Converts a battle or reward mail record, 27 int fields and 8 string fields, to and from the same
 * key-length-value byte format as the other MSerialize types here. Deco reads entries in any order
 * and assigns each known key to its field. Enco emits the non-default fields in declaration order
 * after an optional header. EncoSize gives the byte count of that output without the header, and
 * DBMailBox relies on it as the length of each nested mail entry. Because zeros and empty strings
 * are never written, a field left absent by the sender decodes as 0 or empty on the other side.
 */
using System;

public class DBMail : MSerialize  {
    public int	MailType;
    public int	IdNumber;
    public int	DefenseGold;
    public int	DefenseMeat;
    /// <summary>
    /// Like the other strings here, this starts as an empty string so that the Length checks in
    /// Enco and EncoSize do not throw.
    /// </summary>
    public string	Monsters = string.Empty;
    public int	AttackerAccountId;
    public string	AttackerName = string.Empty;
    public int	DefenseMedal;
    public int	DefenseResult;
    public int	DefencePro;
    public string	RId = string.Empty;
    public int	CreateTime;
    public int	Recieved;
    public int	Revenge;
    public int	DefenseAwardMedal;
    public int	EnemyLevel;
    public int	Stars;
    public int	Gold;
    public int	Meat;
    public int	Crystal;
    public int	DefenseAccountId;
    public int	AttackResult;
    public int	DestroyPartion;
    public int	AttackAwardMedal;
    public int	ReplayVideoId;
    public string	Content = string.Empty;
    public string	Sender = string.Empty;
    public string	Title = string.Empty;
    /// <summary>
    /// Blood1 to Blood4 use the consecutive keys 31330 to 31333 but are otherwise handled like any
    /// other int field.
    /// </summary>
    public int	Blood1;
    public int	Blood2;
    public int	Blood3;
    public int	Blood4;
    public int	SpiritNum;
    public int	HeroPiece;
    public int	HeroTemplateId;

	/// <summary>
	/// Decodes at once. A null buffer throws when Deco reads its Length.
	/// </summary>
	public DBMail(byte[] buff) {
		Deco(buff);
	}
	/// <summary>
	/// Leaves every int at 0 and every string empty, so Enco on a fresh instance produces only the
	/// header.
	/// </summary>
	public DBMail() {
	}
	public override void Deco(byte[] buff) {
		// Deco does not reset fields first, so decoding into a used instance keeps the values of
		// any keys the new buffer lacks.
		int buffIndex = 0;
		while (buffIndex + 4 <= buff.Length) {
			keyLen kl = ParseKL (buff, buffIndex);
			buffIndex += 4;
			// The length is checked against the bytes left after the header. A 12-byte buffer
			// whose first header says 8 fits exactly, with the body at bytes 4 to 11, while a
			// header saying 9 stops decoding.
			if (kl.Vlen < 0 || kl.Vlen > buff.Length - buffIndex) {
				break;
			}
			// The body is copied into its own array so that ParseInt and ParseString see only this
			// entry's bytes.
			byte[] pbody = new byte[kl.Vlen];
			Array.Copy (buff, buffIndex, pbody, 0, kl.Vlen);
			// Keys not listed fall through with no effect, so data with extra keys still decodes
			// the known ones. When a key repeats, the last one wins.
			switch (kl.key) {
		case 21632:
			MailType = ParseInt(pbody);
			break;
		case 9303:
			IdNumber = ParseInt(pbody);
			break;
		case 17709:
			DefenseGold = ParseInt(pbody);
			break;
		case 29412:
			DefenseMeat = ParseInt(pbody);
			break;
		case 15274:
			Monsters = ParseString(pbody);
			break;
		case 16908:
			AttackerAccountId = ParseInt(pbody);
			break;
		case 10581:
			AttackerName = ParseString(pbody);
			break;
		case 2682:
			DefenseMedal = ParseInt(pbody);
			break;
		case 7914:
			DefenseResult = ParseInt(pbody);
			break;
		case 17296:
			DefencePro = ParseInt(pbody);
			break;
		case 21480:
			RId = ParseString(pbody);
			break;
		// Key 3900 is also CreateTime in DBCRechargeLorbeTix. The two classes decode separately, so
		// the shared number does not clash.
		case 3900:
			CreateTime = ParseInt(pbody);
			break;
		case 29956:
			Recieved = ParseInt(pbody);
			break;
		case 31771:
			Revenge = ParseInt(pbody);
			break;
		case 23363:
			DefenseAwardMedal = ParseInt(pbody);
			break;
		case 16303:
			EnemyLevel = ParseInt(pbody);
			break;
		case 21390:
			Stars = ParseInt(pbody);
			break;
		case 17067:
			Gold = ParseInt(pbody);
			break;
		case 28770:
			Meat = ParseInt(pbody);
			break;
		case 8147:
			Crystal = ParseInt(pbody);
			break;
		case 5295:
			DefenseAccountId = ParseInt(pbody);
			break;
		case 25184:
			AttackResult = ParseInt(pbody);
			break;
		case 26914:
			DestroyPartion = ParseInt(pbody);
			break;
		case 6041:
			AttackAwardMedal = ParseInt(pbody);
			break;
		case 18464:
			ReplayVideoId = ParseInt(pbody);
			break;
		case 628:
			Content = ParseString(pbody);
			break;
		case 15738:
			Sender = ParseString(pbody);
			break;
		case 13155:
			Title = ParseString(pbody);
			break;
		case 31330:
			Blood1 = ParseInt(pbody);
			break;
		case 31331:
			Blood2 = ParseInt(pbody);
			break;
		case 31332:
			Blood3 = ParseInt(pbody);
			break;
		case 31333:
			Blood4 = ParseInt(pbody);
			break;
		case 30374:
			SpiritNum = ParseInt(pbody);
			break;
		case 10633:
			HeroPiece = ParseInt(pbody);
			break;
		case 3150:
			HeroTemplateId = ParseInt(pbody);
			break;
			}
			// Advancing by the declared length, not by what the parser consumed, keeps the next
			// read aligned on a header even for skipped keys.
			buffIndex += kl.Vlen;
		}
	}
	/// <summary>
	/// Builds the output by appending header and body pairs in declaration order. Deco does not
	/// depend on this order, but EncoSize must count the same set of fields.
	/// </summary>
	public override byte[] Enco(byte[] header) {
		keyLen kl;
		byte[] buff = new byte[0];
		// A null or empty header is treated as no header. Otherwise its bytes come first and are
		// not counted by EncoSize.
		if (header != null && header.Length > 0) {
			buff = AppendByte(buff, header);
		}
		// A zero int is omitted rather than written, which costs nothing on decode because an
		// absent key leaves the field at 0.
		if (MailType != 0) {
		kl.key = 21632;
		kl.Vlen = 4;
		buff = AppendByte (buff, ByteOfKL (kl));
		buff = AppendByte (buff, ByteOfInt (MailType));
		}
		if (IdNumber != 0) {
		kl.key = 9303;
		kl.Vlen = 4;
		buff = AppendByte (buff, ByteOfKL (kl));
		buff = AppendByte (buff, ByteOfInt (IdNumber));
		}
		if (DefenseGold != 0) {
		kl.key = 17709;
		kl.Vlen = 4;
		buff = AppendByte (buff, ByteOfKL (kl));
		buff = AppendByte (buff, ByteOfInt (DefenseGold));
		}
		if (DefenseMeat != 0) {
		kl.key = 29412;
		kl.Vlen = 4;
		buff = AppendByte (buff, ByteOfKL (kl));
		buff = AppendByte (buff, ByteOfInt (DefenseMeat));
		}
		// A string's header length is the byte count from ByteOfString, so the reader's body copy
		// takes exactly those bytes.
		if (Monsters.Length > 0) {
		kl.key = 15274;
		byte[] bs15274 = ByteOfString (Monsters);
		// The length is stored as a short in the header.
		kl.Vlen = (short)bs15274.Length;
		buff = AppendByte (buff, ByteOfKL (kl));
		buff = AppendByte (buff, bs15274);
		}
		if (AttackerAccountId != 0) {
		kl.key = 16908;
		kl.Vlen = 4;
		buff = AppendByte (buff, ByteOfKL (kl));
		buff = AppendByte (buff, ByteOfInt (AttackerAccountId));
		}
		if (AttackerName.Length > 0) {
		kl.key = 10581;
		byte[] bs10581 = ByteOfString (AttackerName);
		kl.Vlen = (short)bs10581.Length;
		buff = AppendByte (buff, ByteOfKL (kl));
		buff = AppendByte (buff, bs10581);
		}
		if (DefenseMedal != 0) {
		kl.key = 2682;
		kl.Vlen = 4;
		buff = AppendByte (buff, ByteOfKL (kl));
		buff = AppendByte (buff, ByteOfInt (DefenseMedal));
		}
		if (DefenseResult != 0) {
		kl.key = 7914;
		kl.Vlen = 4;
		buff = AppendByte (buff, ByteOfKL (kl));
		buff = AppendByte (buff, ByteOfInt (DefenseResult));
		}
		if (DefencePro != 0) {
		kl.key = 17296;
		kl.Vlen = 4;
		buff = AppendByte (buff, ByteOfKL (kl));
		buff = AppendByte (buff, ByteOfInt (DefencePro));
		}
		if (RId.Length > 0) {
		kl.key = 21480;
		byte[] bs21480 = ByteOfString (RId);
		kl.Vlen = (short)bs21480.Length;
		buff = AppendByte (buff, ByteOfKL (kl));
		buff = AppendByte (buff, bs21480);
		}
		// CreateTime is written under key 3900, matching its case in Deco.
		if (CreateTime != 0) {
		kl.key = 3900;
		kl.Vlen = 4;
		buff = AppendByte (buff, ByteOfKL (kl));
		buff = AppendByte (buff, ByteOfInt (CreateTime));
		}
		if (Recieved != 0) {
		kl.key = 29956;
		kl.Vlen = 4;
		buff = AppendByte (buff, ByteOfKL (kl));
		buff = AppendByte (buff, ByteOfInt (Recieved));
		}
		if (Revenge != 0) {
		kl.key = 31771;
		kl.Vlen = 4;
		buff = AppendByte (buff, ByteOfKL (kl));
		buff = AppendByte (buff, ByteOfInt (Revenge));
		}
		if (DefenseAwardMedal != 0) {
		kl.key = 23363;
		kl.Vlen = 4;
		buff = AppendByte (buff, ByteOfKL (kl));
		buff = AppendByte (buff, ByteOfInt (DefenseAwardMedal));
		}
		if (EnemyLevel != 0) {
		kl.key = 16303;
		kl.Vlen = 4;
		buff = AppendByte (buff, ByteOfKL (kl));
		buff = AppendByte (buff, ByteOfInt (EnemyLevel));
		}
		if (Stars != 0) {
		kl.key = 21390;
		kl.Vlen = 4;
		buff = AppendByte (buff, ByteOfKL (kl));
		buff = AppendByte (buff, ByteOfInt (Stars));
		}
		if (Gold != 0) {
		kl.key = 17067;
		kl.Vlen = 4;
		buff = AppendByte (buff, ByteOfKL (kl));
		buff = AppendByte (buff, ByteOfInt (Gold));
		}
		if (Meat != 0) {
		kl.key = 28770;
		kl.Vlen = 4;
		buff = AppendByte (buff, ByteOfKL (kl));
		buff = AppendByte (buff, ByteOfInt (Meat));
		}
		if (Crystal != 0) {
		kl.key = 8147;
		kl.Vlen = 4;
		buff = AppendByte (buff, ByteOfKL (kl));
		buff = AppendByte (buff, ByteOfInt (Crystal));
		}
		if (DefenseAccountId != 0) {
		kl.key = 5295;
		kl.Vlen = 4;
		buff = AppendByte (buff, ByteOfKL (kl));
		buff = AppendByte (buff, ByteOfInt (DefenseAccountId));
		}
		if (AttackResult != 0) {
		kl.key = 25184;
		kl.Vlen = 4;
		buff = AppendByte (buff, ByteOfKL (kl));
		buff = AppendByte (buff, ByteOfInt (AttackResult));
		}
		if (DestroyPartion != 0) {
		kl.key = 26914;
		kl.Vlen = 4;
		buff = AppendByte (buff, ByteOfKL (kl));
		buff = AppendByte (buff, ByteOfInt (DestroyPartion));
		}
		if (AttackAwardMedal != 0) {
		kl.key = 6041;
		kl.Vlen = 4;
		buff = AppendByte (buff, ByteOfKL (kl));
		buff = AppendByte (buff, ByteOfInt (AttackAwardMedal));
		}
		if (ReplayVideoId != 0) {
		kl.key = 18464;
		kl.Vlen = 4;
		buff = AppendByte (buff, ByteOfKL (kl));
		buff = AppendByte (buff, ByteOfInt (ReplayVideoId));
		}
		// Content, Sender and Title follow the same skip-if-empty rule as the other strings.
		if (Content.Length > 0) {
		kl.key = 628;
		byte[] bs628 = ByteOfString (Content);
		kl.Vlen = (short)bs628.Length;
		buff = AppendByte (buff, ByteOfKL (kl));
		buff = AppendByte (buff, bs628);
		}
		if (Sender.Length > 0) {
		kl.key = 15738;
		byte[] bs15738 = ByteOfString (Sender);
		kl.Vlen = (short)bs15738.Length;
		buff = AppendByte (buff, ByteOfKL (kl));
		buff = AppendByte (buff, bs15738);
		}
		if (Title.Length > 0) {
		kl.key = 13155;
		byte[] bs13155 = ByteOfString (Title);
		kl.Vlen = (short)bs13155.Length;
		buff = AppendByte (buff, ByteOfKL (kl));
		buff = AppendByte (buff, bs13155);
		}
		if (Blood1 != 0) {
		kl.key = 31330;
		kl.Vlen = 4;
		buff = AppendByte (buff, ByteOfKL (kl));
		buff = AppendByte (buff, ByteOfInt (Blood1));
		}
		if (Blood2 != 0) {
		kl.key = 31331;
		kl.Vlen = 4;
		buff = AppendByte (buff, ByteOfKL (kl));
		buff = AppendByte (buff, ByteOfInt (Blood2));
		}
		if (Blood3 != 0) {
		kl.key = 31332;
		kl.Vlen = 4;
		buff = AppendByte (buff, ByteOfKL (kl));
		buff = AppendByte (buff, ByteOfInt (Blood3));
		}
		if (Blood4 != 0) {
		kl.key = 31333;
		kl.Vlen = 4;
		buff = AppendByte (buff, ByteOfKL (kl));
		buff = AppendByte (buff, ByteOfInt (Blood4));
		}
		if (SpiritNum != 0) {
		kl.key = 30374;
		kl.Vlen = 4;
		buff = AppendByte (buff, ByteOfKL (kl));
		buff = AppendByte (buff, ByteOfInt (SpiritNum));
		}
		if (HeroPiece != 0) {
		kl.key = 10633;
		kl.Vlen = 4;
		buff = AppendByte (buff, ByteOfKL (kl));
		buff = AppendByte (buff, ByteOfInt (HeroPiece));
		}
		if (HeroTemplateId != 0) {
		kl.key = 3150;
		kl.Vlen = 4;
		buff = AppendByte (buff, ByteOfKL (kl));
		buff = AppendByte (buff, ByteOfInt (HeroTemplateId));
		}
		return buff;
	}
	/// <summary>
	/// Must agree entry for entry with Enco, because DBMailBox writes this value as the nested
	/// length header. It excludes any Enco header. An int field adds 8 (4 for the header, 4 for the
	/// value). A string adds the length of its encoded bytes plus 4. For example, a mail with only
	/// MailType, Gold and a 5-character ASCII Title gives 8 + 8 + 9 = 25.
	/// </summary>
	public override int EncoSize() {
		// Each check here mirrors one in Enco, field for field and in the same order, which makes
		// them easier to compare when adding a field.
		int size = 0;
		if (MailType != 0) {
			size += 8;
		}
		if (IdNumber != 0) {
			size += 8;
		}
		if (DefenseGold != 0) {
			size += 8;
		}
		if (DefenseMeat != 0) {
			size += 8;
		}
		if (Monsters.Length > 0) {
			// Counting ByteOfString's output, not the character count, matches what Enco writes as
			// the string body.
			size += ByteOfString (Monsters).Length + 4;
		}
		if (AttackerAccountId != 0) {
			size += 8;
		}
		if (AttackerName.Length > 0) {
			size += ByteOfString (AttackerName).Length + 4;
		}
		if (DefenseMedal != 0) {
			size += 8;
		}
		if (DefenseResult != 0) {
			size += 8;
		}
		if (DefencePro != 0) {
			size += 8;
		}
		if (RId.Length > 0) {
			size += ByteOfString (RId).Length + 4;
		}
		if (CreateTime != 0) {
			size += 8;
		}
		if (Recieved != 0) {
			size += 8;
		}
		if (Revenge != 0) {
			size += 8;
		}
		if (DefenseAwardMedal != 0) {
			size += 8;
		}
		if (EnemyLevel != 0) {
			size += 8;
		}
		if (Stars != 0) {
			size += 8;
		}
		if (Gold != 0) {
			size += 8;
		}
		if (Meat != 0) {
			size += 8;
		}
		if (Crystal != 0) {
			size += 8;
		}
		if (DefenseAccountId != 0) {
			size += 8;
		}
		if (AttackResult != 0) {
			size += 8;
		}
		if (DestroyPartion != 0) {
			size += 8;
		}
		if (AttackAwardMedal != 0) {
			size += 8;
		}
		if (ReplayVideoId != 0) {
			size += 8;
		}
		if (Content.Length > 0) {
			size += ByteOfString (Content).Length + 4;
		}
		if (Sender.Length > 0) {
			size += ByteOfString (Sender).Length + 4;
		}
		if (Title.Length > 0) {
			size += ByteOfString (Title).Length + 4;
		}
		if (Blood1 != 0) {
			size += 8;
		}
		if (Blood2 != 0) {
			size += 8;
		}
		if (Blood3 != 0) {
			size += 8;
		}
		if (Blood4 != 0) {
			size += 8;
		}
		if (SpiritNum != 0) {
			size += 8;
		}
		if (HeroPiece != 0) {
			size += 8;
		}
		if (HeroTemplateId != 0) {
			size += 8;
		}
		// For a mail with every field at its default, this is 0, and DBMailBox then writes a bare
		// 4-byte header with an empty body.
		return size;
	}

	/// <summary>
	/// Lists every field, including zeros and empty strings, each followed by a comma, with strings
	/// in quotes.
	/// </summary>
	public override string ToString() {
		string result = "{";
		result += "MailType=" + MailType.ToString () + ",";
		result += "IdNumber=" + IdNumber.ToString () + ",";
		result += "DefenseGold=" + DefenseGold.ToString () + ",";
		result += "DefenseMeat=" + DefenseMeat.ToString () + ",";
		result += "Monsters=\"" + Monsters + "\",";
		result += "AttackerAccountId=" + AttackerAccountId.ToString () + ",";
		result += "AttackerName=\"" + AttackerName + "\",";
		result += "DefenseMedal=" + DefenseMedal.ToString () + ",";
		result += "DefenseResult=" + DefenseResult.ToString () + ",";
		result += "DefencePro=" + DefencePro.ToString () + ",";
		result += "RId=\"" + RId + "\",";
		result += "CreateTime=" + CreateTime.ToString () + ",";
		result += "Recieved=" + Recieved.ToString () + ",";
		result += "Revenge=" + Revenge.ToString () + ",";
		result += "DefenseAwardMedal=" + DefenseAwardMedal.ToString () + ",";
		result += "EnemyLevel=" + EnemyLevel.ToString () + ",";
		result += "Stars=" + Stars.ToString () + ",";
		result += "Gold=" + Gold.ToString () + ",";
		result += "Meat=" + Meat.ToString () + ",";
		result += "Crystal=" + Crystal.ToString () + ",";
		result += "DefenseAccountId=" + DefenseAccountId.ToString () + ",";
		result += "AttackResult=" + AttackResult.ToString () + ",";
		result += "DestroyPartion=" + DestroyPartion.ToString () + ",";
		result += "AttackAwardMedal=" + AttackAwardMedal.ToString () + ",";
		result += "ReplayVideoId=" + ReplayVideoId.ToString () + ",";
		result += "Content=\"" + Content + "\",";
		result += "Sender=\"" + Sender + "\",";
		result += "Title=\"" + Title + "\",";
		result += "Blood1=" + Blood1.ToString () + ",";
		result += "Blood2=" + Blood2.ToString () + ",";
		result += "Blood3=" + Blood3.ToString () + ",";
		result += "Blood4=" + Blood4.ToString () + ",";
		result += "SpiritNum=" + SpiritNum.ToString () + ",";
		result += "HeroPiece=" + HeroPiece.ToString () + ",";
		result += "HeroTemplateId=" + HeroTemplateId.ToString () + ",";
		result += "}";
		return result;
	}
}
