/*
 * Holds one general mail item with a sender, a title, content, resource amounts and hero data. It
 * converts that item to and from the same tagged key, length and value format used for the battle
 * reports. Deco fills fields from records matched by key, and Enco writes a record only for an int
 * that is nonzero or a string that is non-empty. EncoSize counts string sizes from their encoded
 * bytes. Gold, Meat, Monsters, iRead and IdNumber use the same tags as in the battle reports.
 */
using System;

public class SC_Mail : MSerialize {
    /// <summary>
    /// Each tag has to match in Deco and Enco. A change made in only one of them makes Deco skip
    /// that record, so the field stays at its default.
    /// </summary>
    public int IdNumber; //key = 9303
    public string Sender = string.Empty; //key = 15738
    public string Title = string.Empty; //key = 13155
    /// <summary>
    /// Content is written only when non-empty, and an absent Content record leaves it as an empty
    /// string after decoding.
    /// </summary>
    public string Content = string.Empty; //key = 628
    public int Gold; //key = 17067
    public int Meat; //key = 28770
    public int Crystal; //key = 8147
    public int Heart; //key = 29183
    public int CreateTime; //key = 3900
    public string Monsters = string.Empty; //key = 15274
    public int iRead; //key = 13136
    /// <summary>
    /// Blood1 to Blood4 each have their own tag. Each one is written and read on its own, so any of
    /// them can be absent while the others are set.
    /// </summary>
    public int Blood1; //key = 31330
    public int Blood2; //key = 31331
    public int Blood3; //key = 31332
    public int Blood4; //key = 31333
    public int Spirit; //key = 20628
    public int HeroPiece; //key = 10633
    public int HeroId; //key = 7696

    /// <summary>
    /// Decodes buff at construction. A buff that is null, or whose record lengths run past its end,
    /// throws from here.
    /// </summary>
    public SC_Mail(byte[] buff) {
        Deco(buff);
    }

    /// <summary>
    /// Gives an object with all defaults, for filling in before calling Enco.
    /// </summary>
    public SC_Mail() { }

    public override void Deco(byte[] buff) {
        int pos = 0;
        // Stops when pos reaches buff.Length. An empty buff leaves every field at its default.
        while(pos < buff.Length) {
            // Reads the 4-byte header that gives the key and the value length, then moves pos to
            // the first value byte.
            keyLen kl = MSerialize.ParseKL(buff, pos); pos += 4;
            byte[] bVal = new byte[kl.Vlen];
            // Copies exactly Vlen bytes. Array.Copy throws if fewer than Vlen bytes remain after
            // pos.
            Array.Copy(buff, pos, bVal, 0, kl.Vlen);
            // A key that matches no case is ignored. Its bytes are still skipped, so the records
            // after it decode normally.
            switch(kl.key) {
            //IdNumber
            case 9303: IdNumber = MSerialize.ParseInt(bVal); break;
            //Sender
            case 15738: Sender = MSerialize.ParseString(bVal); break;
            //Title
            case 13155: Title = MSerialize.ParseString(bVal); break;
            //Content
            case 628: Content = MSerialize.ParseString(bVal); break;
            //Gold
            case 17067: Gold = MSerialize.ParseInt(bVal); break;
            //Meat
            case 28770: Meat = MSerialize.ParseInt(bVal); break;
            //Crystal
            case 8147: Crystal = MSerialize.ParseInt(bVal); break;
            //Heart
            case 29183: Heart = MSerialize.ParseInt(bVal); break;
            //CreateTime
            case 3900: CreateTime = MSerialize.ParseInt(bVal); break;
            //Monsters
            case 15274: Monsters = MSerialize.ParseString(bVal); break;
            //iRead
            case 13136: iRead = MSerialize.ParseInt(bVal); break;
            //Blood1
            case 31330: Blood1 = MSerialize.ParseInt(bVal); break;
            //Blood2
            case 31331: Blood2 = MSerialize.ParseInt(bVal); break;
            //Blood3
            case 31332: Blood3 = MSerialize.ParseInt(bVal); break;
            //Blood4
            case 31333: Blood4 = MSerialize.ParseInt(bVal); break;
            //Spirit
            case 20628: Spirit = MSerialize.ParseInt(bVal); break;
            //HeroPiece
            case 10633: HeroPiece = MSerialize.ParseInt(bVal); break;
            //HeroId
            case 7696: HeroId = MSerialize.ParseInt(bVal); break;
            }
            // Skipping by Vlen keeps pos on the next header. For example, a 4-byte int value read
            // at pos 4 moves pos to 12.
            pos += kl.Vlen;
        }
    }
    /// <summary>
    /// header is copied in first when it is non-null and non-empty. The records come after it, and
    /// EncoSize does not count it.
    /// </summary>
    public override byte[] Enco(byte[] header) {
        keyLen kl;
        byte[] buff = new byte[0];
        // Without this check a null header would be passed to AppendByte, so null and empty both
        // mean no header.
        if(header != null && header.Length > 0) {
            buff = MSerialize.AppendByte(buff, header);
        }
        //IdNumber
        if(IdNumber != 0) {
            // kl is set again in each branch, key and Vlen both, so no value from an earlier
            // record carries over.
            kl.key = 9303; kl.Vlen = 4;
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(IdNumber));
        }
        //Sender
        if(Sender.Length > 0) {
            kl.key = 15738;
            byte[] bSender = MSerialize.ByteOfString(Sender);
            // The header holds the byte length of the encoded string, so Deco copies exactly the
            // bytes ByteOfString produced.
            kl.Vlen = (short)bSender.Length;
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
            buff = MSerialize.AppendByte(buff, bSender);
        }
        //Title
        if(Title.Length > 0) {
            kl.key = 13155;
            byte[] bTitle = MSerialize.ByteOfString(Title);
            kl.Vlen = (short)bTitle.Length;
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
            buff = MSerialize.AppendByte(buff, bTitle);
        }
        //Content
        if(Content.Length > 0) {
            kl.key = 628;
            byte[] bContent = MSerialize.ByteOfString(Content);
            kl.Vlen = (short)bContent.Length;
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
            buff = MSerialize.AppendByte(buff, bContent);
        }
        //Gold
        if(Gold != 0) {
            kl.key = 17067; kl.Vlen = 4;
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(Gold));
        }
        //Meat
        if(Meat != 0) {
            kl.key = 28770; kl.Vlen = 4;
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(Meat));
        }
        //Crystal
        if(Crystal != 0) {
            kl.key = 8147; kl.Vlen = 4;
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(Crystal));
        }
        //Heart
        if(Heart != 0) {
            kl.key = 29183; kl.Vlen = 4;
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(Heart));
        }
        //CreateTime
        if(CreateTime != 0) {
            // CreateTime is an int like the other values, so 0 is never written and comes back as
            // 0.
            kl.key = 3900; kl.Vlen = 4;
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(CreateTime));
        }
        //Monsters
        if(Monsters.Length > 0) {
            kl.key = 15274;
            byte[] bMonsters = MSerialize.ByteOfString(Monsters);
            kl.Vlen = (short)bMonsters.Length;
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
            buff = MSerialize.AppendByte(buff, bMonsters);
        }
        //iRead
        if(iRead != 0) {
            kl.key = 13136; kl.Vlen = 4;
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(iRead));
        }
        //Blood1
        if(Blood1 != 0) {
            kl.key = 31330; kl.Vlen = 4;
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(Blood1));
        }
        //Blood2
        if(Blood2 != 0) {
            kl.key = 31331; kl.Vlen = 4;
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(Blood2));
        }
        //Blood3
        if(Blood3 != 0) {
            kl.key = 31332; kl.Vlen = 4;
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(Blood3));
        }
        //Blood4
        if(Blood4 != 0) {
            kl.key = 31333; kl.Vlen = 4;
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(Blood4));
        }
        //Spirit
        if(Spirit != 0) {
            kl.key = 20628; kl.Vlen = 4;
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(Spirit));
        }
        //HeroPiece
        if(HeroPiece != 0) {
            kl.key = 10633; kl.Vlen = 4;
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(HeroPiece));
        }
        //HeroId
        if(HeroId != 0) {
            kl.key = 7696; kl.Vlen = 4;
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfKL(kl));
            buff = MSerialize.AppendByte(buff, MSerialize.ByteOfInt(HeroId));
        }
        // Records appear in field order. Deco matches each by key, so another order would read the
        // same.
        return buff;
    }
    /// <summary>
    /// Estimates the record bytes Enco would add after the header. Each set int adds 8. Each
    /// non-empty string adds the length of its encoded bytes plus 4; for example, a Title that
    /// encodes to 5 bytes adds 9. The header is not counted.
    /// </summary>
    public override int EncoSize() {
        int protoSize = 0;
        if(IdNumber != 0) protoSize += 8;
        // Each string is encoded here a second time, apart from Enco, so this count matches Enco
        // only if ByteOfString gives the same bytes for the same string both times.
        if(Sender.Length > 0) protoSize += MSerialize.ByteOfString(Sender).Length + 4;
        if(Title.Length > 0) protoSize += MSerialize.ByteOfString(Title).Length + 4;
        if(Content.Length > 0) protoSize += MSerialize.ByteOfString(Content).Length + 4;
        if(Gold != 0) protoSize += 8;
        if(Meat != 0) protoSize += 8;
        if(Crystal != 0) protoSize += 8;
        if(Heart != 0) protoSize += 8;
        if(CreateTime != 0) protoSize += 8;
        if(Monsters.Length > 0) protoSize += MSerialize.ByteOfString(Monsters).Length + 4;
        if(iRead != 0) protoSize += 8;
        if(Blood1 != 0) protoSize += 8;
        if(Blood2 != 0) protoSize += 8;
        if(Blood3 != 0) protoSize += 8;
        if(Blood4 != 0) protoSize += 8;
        if(Spirit != 0) protoSize += 8;
        if(HeroPiece != 0) protoSize += 8;
        if(HeroId != 0) protoSize += 8;
        return protoSize;
    }
    public override string ToString() {
        // Shows all fields, defaults included, with strings in quotes, and ends with a comma
        // before the closing brace, as in "HeroId=0,}".
        string retStr = "{";
        retStr += "IdNumber=" + IdNumber.ToString() + ",";
        retStr += "Sender=\"" + Sender + "\",";
        retStr += "Title=\"" + Title + "\",";
        retStr += "Content=\"" + Content + "\",";
        retStr += "Gold=" + Gold.ToString() + ",";
        retStr += "Meat=" + Meat.ToString() + ",";
        retStr += "Crystal=" + Crystal.ToString() + ",";
        retStr += "Heart=" + Heart.ToString() + ",";
        retStr += "CreateTime=" + CreateTime.ToString() + ",";
        retStr += "Monsters=\"" + Monsters + "\",";
        retStr += "iRead=" + iRead.ToString() + ",";
        retStr += "Blood1=" + Blood1.ToString() + ",";
        retStr += "Blood2=" + Blood2.ToString() + ",";
        retStr += "Blood3=" + Blood3.ToString() + ",";
        retStr += "Blood4=" + Blood4.ToString() + ",";
        retStr += "Spirit=" + Spirit.ToString() + ",";
        retStr += "HeroPiece=" + HeroPiece.ToString() + ",";
        retStr += "HeroId=" + HeroId.ToString() + ",";
        retStr += "}";
        return retStr;
    }
}
