/*
 * Chooses a default UI language. GetDefaultLanguage uses the system-language mapping, which first
 * lets two channel settings force Chinese or Korean and then maps
 * UnityEngine.Application.systemLanguage. Two other mappings turn the device country code (through
 * the ECountryCode enum) or the device language code string (by prefix) into a LanguageType. Each
 * mapping falls back to English when nothing matches.
 */
using System;

public class LanguageManager
{
    /// <summary>
    /// The public entry point; the country-code and language-code mappings are not consulted here.
    /// </summary>
    public static LanguageType GetDefaultLanguage()
    {
        return GetDefaultByUnityLanguage();
    }
    
    private static LanguageType GetDefaultByContryCode()
    {
        string code = "en";
        // Starts from GB so that if anything in the try block throws, the switch still runs and
        // lands on English.
        ECountryCode localCode = ECountryCode.GB;
        try
        {
            code = UtilsProxy.GetCountryCode();
            // Upper-cased because Enum.IsDefined and Enum.Parse compare member names
            // case-sensitively, e.g. "de" becomes "DE".
            code = code.ToUpper();            
            UnityEngine.Debug.Log("GetDefaultByContryCode:" + code);
            // An unknown or empty code returns English directly, without reaching the switch.
            if (!Enum.IsDefined(typeof(ECountryCode), code))
            {
                return LanguageType.English;
            }
            // IsDefined has already confirmed the name, so Parse matches it exactly.
            localCode = (ECountryCode)Enum.Parse(typeof(ECountryCode), code);
          
        }
        catch(Exception e)
        {
           // Logs and falls through; localCode keeps GB, which the switch maps to English.
           UnityEngine.Debug.LogError("Language Erorr:" + e.Message+"："+e.StackTrace);
        }
        // Cases are grouped by target language. Any ECountryCode member not listed reaches the
        // default and returns English.
        switch (localCode)
        {
            //English
            case ECountryCode.ET:
            case ECountryCode.ER:
            case ECountryCode.EE:
            case ECountryCode.FO:
            case ECountryCode.FK:
            case ECountryCode.GS:
            case ECountryCode.FJ:
            case ECountryCode.FI:
            case ECountryCode.AX:
            case ECountryCode.NO:
            case ECountryCode.MP:
            case ECountryCode.FM:
            case ECountryCode.MH:
            case ECountryCode.PW:
            case ECountryCode.PA:
            case ECountryCode.KN:
            case ECountryCode.AI:
            case ECountryCode.LC:
            case ECountryCode.MF:
            case ECountryCode.PM:
            case ECountryCode.SK:
            case ECountryCode.VN:
            case ECountryCode.SI:
            case ECountryCode.BH:
            case ECountryCode.BA:
            case ECountryCode.BV:
            case ECountryCode.MN:
            case ECountryCode.ME:
            case ECountryCode.MS:
            case ECountryCode.MA:
            case ECountryCode.CW:
            case ECountryCode.AW:
            case ECountryCode.SX:
            case ECountryCode.BQ:
            case ECountryCode.TV:
            case ECountryCode.GG:
            case ECountryCode.JE:
            case ECountryCode.IM:
            case ECountryCode.KM:
            case ECountryCode.YT:
            case ECountryCode.CD:
            case ECountryCode.AL:
            case ECountryCode.AQ:
            case ECountryCode.DZ:
            case ECountryCode.HR:
            case ECountryCode.CZ:
            case ECountryCode.DK:
            case ECountryCode.TF:
            case ECountryCode.GE:
            case ECountryCode.HM:
            case ECountryCode.VA:
            case ECountryCode.KW:
            case ECountryCode.LA:
            case ECountryCode.LV:
            case ECountryCode.LT:
            case ECountryCode.RO:
            case ECountryCode.RW:
            case ECountryCode.RS:
            case ECountryCode.SS:
            case ECountryCode.SD:
            case ECountryCode.EH:
            case ECountryCode.SY:
            case ECountryCode.UY:
            case ECountryCode.VE:
            case ECountryCode.IO:
            case ECountryCode.DM:
            case ECountryCode.PS:
            case ECountryCode.JO:
            case ECountryCode.MR:
            case ECountryCode.GW:
            case ECountryCode.TL:
            case ECountryCode.BL:
            case ECountryCode.SH:
            case ECountryCode.MK:
            case ECountryCode.UN:
            case ECountryCode.AF:
            case ECountryCode.AS:
            case ECountryCode.BM:
            case ECountryCode.BT:
            case ECountryCode.BG:
            case ECountryCode.MM:
            case ECountryCode.KH:
            case ECountryCode.CV:
            case ECountryCode.KY:
            case ECountryCode.LK:
            case ECountryCode.CX:
            case ECountryCode.CC:
            case ECountryCode.CK:
            case ECountryCode.CY:
            case ECountryCode.GQ:
            case ECountryCode.GI:
            case ECountryCode.KI:
            case ECountryCode.GR:
            case ECountryCode.GL:
            case ECountryCode.GP:
            case ECountryCode.GU:
            case ECountryCode.GN:
            case ECountryCode.HU:
            case ECountryCode.IR:
            case ECountryCode.IQ:
            case ECountryCode.IL:
            case ECountryCode.CI:
            case ECountryCode.LB:
            case ECountryCode.LY:
            case ECountryCode.MY:
            case ECountryCode.MQ:
            case ECountryCode.OM:
            case ECountryCode.NP:
            case ECountryCode.NC:
            case ECountryCode.VU:
            case ECountryCode.NU:
            case ECountryCode.NF:
            case ECountryCode.PN:
            case ECountryCode.PL:
            case ECountryCode.PR:
            case ECountryCode.QA:
            case ECountryCode.RE:
            case ECountryCode.SA:
            case ECountryCode.SJ:
            case ECountryCode.SE:
            case ECountryCode.TK:
            case ECountryCode.AE:
            case ECountryCode.TN:
            case ECountryCode.EG:
            case ECountryCode.WF:
            case ECountryCode.WS:
                // Both English groups return the same value, so moving a code between them changes
                // nothing.
                return LanguageType.English;
            //English
            case ECountryCode.UM:
            case ECountryCode.PK:
            case ECountryCode.VC:
            case ECountryCode.SG:
            case ECountryCode.SO:
            case ECountryCode.ZA:
            case ECountryCode.BD:
            case ECountryCode.BB:
            case ECountryCode.BW:
            case ECountryCode.UG:
            case ECountryCode.TZ:
            case ECountryCode.US:
            case ECountryCode.AG:
            case ECountryCode.GM:
            case ECountryCode.LS:
            case ECountryCode.LR:
            case ECountryCode.SC:
            case ECountryCode.BZ:
            case ECountryCode.SB:
            case ECountryCode.VG:
            case ECountryCode.PG:
            case ECountryCode.AU:
            case ECountryCode.BS:
            case ECountryCode.BN:
            case ECountryCode.CM:
            case ECountryCode.CA:
            case ECountryCode.GF:
            case ECountryCode.GH:
            case ECountryCode.GD:
            case ECountryCode.GY:
            case ECountryCode.IS:
            case ECountryCode.IN:
            case ECountryCode.ID:
            case ECountryCode.IE:
            case ECountryCode.JM:
            case ECountryCode.KE:
            case ECountryCode.MW:
            case ECountryCode.MV:
            case ECountryCode.MT:
            case ECountryCode.NA:
            case ECountryCode.NR:
            case ECountryCode.NZ:
            case ECountryCode.NG:
            case ECountryCode.PH:
            case ECountryCode.SL:
            case ECountryCode.ZW:
            case ECountryCode.SZ:
            case ECountryCode.TO:
            case ECountryCode.TT:
            case ECountryCode.GB:
            case ECountryCode.VI:
            case ECountryCode.ZM:
                return LanguageType.English;

            //Dutch
            case ECountryCode.NL:
            case ECountryCode.SR:
                // NL and SR are the only codes mapped to Dutch.
                return LanguageType.Dutch;

            //Spanish
            case ECountryCode.BO:
            case ECountryCode.AR:
            case ECountryCode.CR:
            case ECountryCode.CU:
            case ECountryCode.PF:
            case ECountryCode.DO:
            case ECountryCode.PY:
            case ECountryCode.CL:
            case ECountryCode.CO:
            case ECountryCode.EC:
            case ECountryCode.SV:
            case ECountryCode.GT:
            case ECountryCode.HN:
            case ECountryCode.MX:
            case ECountryCode.NI:
            case ECountryCode.PE:
            case ECountryCode.ES:
                return LanguageType.Spanish;
            //Russian
            case ECountryCode.AM:
            case ECountryCode.MD:
            case ECountryCode.TM:
            case ECountryCode.AZ:
            case ECountryCode.KG:
            case ECountryCode.RU:
            case ECountryCode.TJ:
            case ECountryCode.UZ:
            case ECountryCode.KZ:
            case ECountryCode.UA:
            case ECountryCode.BY:
            case ECountryCode.ST:
                // The Russian group also includes ST.
                return LanguageType.Russian;
            // Chinese is split by code: CN gives simplified, TW gives Taiwan, and HK or MO give
            // the Hongkong variant.
            case ECountryCode.CN:
                return LanguageType.Chinese;
            case ECountryCode.TW:
                return LanguageType.Chinese_Taiwan;
            case ECountryCode.HK:
            case ECountryCode.MO:
                return LanguageType.Chinese_Hongkong;
            case ECountryCode.FR:
            case ECountryCode.BE:
            case ECountryCode.CG:
            case ECountryCode.BJ:
            case ECountryCode.DJ:
            case ECountryCode.GA:
            case ECountryCode.HT:
            case ECountryCode.SN:
            case ECountryCode.MU:
            case ECountryCode.AD:
            case ECountryCode.BI:
            case ECountryCode.CF:
            case ECountryCode.TD:
            case ECountryCode.MG:
            case ECountryCode.ML:
            case ECountryCode.MC:
            case ECountryCode.NE:
            case ECountryCode.TG:
            case ECountryCode.BF:
            case ECountryCode.YE:
                // French also covers the listed codes other than FR, e.g. SN or YE.
                return LanguageType.French;
            //German
            case ECountryCode.LI:
            case ECountryCode.LU:
            case ECountryCode.DE:
            case ECountryCode.AT:
            case ECountryCode.CH:
                // LI, LU, DE, AT and CH all give German.
                return LanguageType.German;
            case ECountryCode.IT:
            case ECountryCode.SM:
                return LanguageType.Italian;
            //Portuguese
            case ECountryCode.BR:
            case ECountryCode.AO:
            case ECountryCode.MZ:
            case ECountryCode.PT:
                // BR, AO, MZ and PT all give Portuguese.
                return LanguageType.Portuguese;
            case ECountryCode.TR:
            case ECountryCode.TC:
                // TR and TC both return the Turkey value.
                return LanguageType.Turkey;
            case ECountryCode.JP:
                return LanguageType.Japanese;
            case ECountryCode.KP:
            case ECountryCode.KR:
                // KP and KR both return Korean.
                return LanguageType.Korean;
            case ECountryCode.TH:
                return LanguageType.Thai;
            //Default English
            default:
                // Any code not listed above, including GB after a caught exception, gets English.
                return LanguageType.English;

        }
    }
	/// <summary>
	/// Channel overrides come before the device language, so on those channels the device setting
	/// is ignored. The Tencent China check runs first, so it wins if the Kakao flag is also set.
	/// </summary>
	private static LanguageType GetDefaultByUnityLanguage()
	{
		if(CommonSettings.ServerType == EChannelType.Android_Tencent_China)
		{
			// The Tencent China channel gets simplified Chinese whatever the device language is.
			return LanguageType.Chinese;
		}
        else if (CommonSettings.IsKakaoChannel)
        {
            // The Kakao channel gets Korean whatever the device language is.
            return LanguageType.Korean;
        }
		// Logs the raw systemLanguage value, which shows which case below will be taken.
		UnityEngine.Debug.Log("系统语言:"+UnityEngine.Application.systemLanguage);
		// Several languages fold into a group's target, e.g. Afrikaans gives Dutch and Vietnamese
		// gives French. Unknown is listed explicitly with English, and any language not listed
		// also reaches the default English.
		switch (UnityEngine.Application.systemLanguage) {
		//English
		case UnityEngine.SystemLanguage.Arabic:
            case UnityEngine.SystemLanguage.English:
            case UnityEngine.SystemLanguage.Finnish:
            case UnityEngine.SystemLanguage.Greek:
            case UnityEngine.SystemLanguage.Hebrew:
            case UnityEngine.SystemLanguage.Icelandic:
            case UnityEngine.SystemLanguage.Indonesian:
            case UnityEngine.SystemLanguage.Norwegian:
            case UnityEngine.SystemLanguage.Swedish:
            case UnityEngine.SystemLanguage.Unknown:
			  return LanguageType.English;
		//Dutch         
		case UnityEngine.SystemLanguage.Afrikaans:
            case UnityEngine.SystemLanguage.Dutch:
			  return LanguageType.Dutch;
            //Spanish
            case UnityEngine.SystemLanguage.Basque:
		    case UnityEngine.SystemLanguage.Catalan:
            case UnityEngine.SystemLanguage.Faroese:
            case UnityEngine.SystemLanguage.Spanish:
            return LanguageType.Spanish;
		//Russian
		case UnityEngine.SystemLanguage.Belarusian:
		case UnityEngine.SystemLanguage.Bulgarian:
            case UnityEngine.SystemLanguage.Estonian:
            case UnityEngine.SystemLanguage.Hungarian:
            case UnityEngine.SystemLanguage.Latvian:
            case UnityEngine.SystemLanguage.Lithuanian:
            case UnityEngine.SystemLanguage.Russian:
            case UnityEngine.SystemLanguage.Ukrainian:
             // Besides Russian, this group takes Belarusian, Bulgarian, Estonian, Hungarian,
             // Latvian, Lithuanian and Ukrainian.
             return LanguageType.Russian;
		case UnityEngine.SystemLanguage.ChineseSimplified:            
            return LanguageType.Chinese;
		case UnityEngine.SystemLanguage.ChineseTraditional:
            // Traditional Chinese maps to the Hongkong variant here, whereas the language-code
            // mapping sends zh-hant to Chinese_Taiwan.
            return LanguageType.Chinese_Hongkong;
            //French
            case UnityEngine.SystemLanguage.French:
            case UnityEngine.SystemLanguage.Vietnamese:
            return LanguageType.French;
            //German
		case UnityEngine.SystemLanguage.German:
			return LanguageType.German;
            //Italian
            case UnityEngine.SystemLanguage.Italian:
            case UnityEngine.SystemLanguage.SerboCroatian:
            case UnityEngine.SystemLanguage.Slovak:
            case UnityEngine.SystemLanguage.Slovenian:
            // SerboCroatian, Slovak and Slovenian are grouped with Italian.
            return LanguageType.Italian;
            //Portugal
            case UnityEngine.SystemLanguage.Portuguese:
            return LanguageType.Portuguese;
            case UnityEngine.SystemLanguage.Turkish:
			// Turkish maps to the enum member named Turkey.
			return LanguageType.Turkey;
		case UnityEngine.SystemLanguage.Japanese:
            return LanguageType.Japanese;
		case UnityEngine.SystemLanguage.Korean:
            return LanguageType.Korean;
		case UnityEngine.SystemLanguage.Thai:
            return LanguageType.Thai;
		default:
			return LanguageType.English;
		}
	}


    /// <summary>
    /// 根据语言代码得到默认语言
    /// </summary>
    /// <returns></returns>
    public static LanguageType GetDefaultByLanguageCode()
    {
        // The "en" initial value is overwritten at once. The device string must be non-null for
        // ToLower below.
        string code = "en";
        code = UtilsProxy.GetLanguageCode();
        UnityEngine.Debug.Log("GetDefaultByLanguageCode:" + code);
        // Lower-casing makes the prefix tests accept "EN-GB" as well as "en-gb".
        code = code.ToLower();
        // Prefix tests run in this order and the first match wins, so "en-US" and "en" both give
        // English. Only the "zh" branch looks at more than the first two letters.
        if (code.StartsWith("en"))
        {
            return LanguageType.English;
        }
        else if (code.StartsWith("es"))
        {
            return LanguageType.Spanish;
        }
        else if (code.StartsWith("fr"))
        {
            return LanguageType.French;
        }
        else if (code.StartsWith("it"))
        {
            return LanguageType.Italian;
        }
        else if (code.StartsWith("nl"))
        {
            return LanguageType.Dutch;
        }
        else if (code.StartsWith("pt"))
        {
            return LanguageType.Portuguese;
        }
        else if (code.StartsWith("ru"))
        {
            return LanguageType.Russian;
        }
        else if (code.StartsWith("de"))
        {
            return LanguageType.German;
        }
        else if (code.StartsWith("tr"))
        {
            return LanguageType.Turkey;
        }
       else if (code.StartsWith("th"))
        {
            return LanguageType.Thai;
        }
        else if (code.StartsWith("ja"))
        {
            return LanguageType.Japanese;
        }
        else if (code.StartsWith("ko"))
        {
            return LanguageType.Korean;
        }
         else if (code.StartsWith("zh"))
         {
             //zh-Hans zh-CN
             //zh-Hant zh-TW
             if (code.Equals("zh-hans") || code.Equals("zh-cn") || code.Contains("zh-hans"))
             {
                 // An exact zh-hans or zh-cn, or any string containing zh-hans such as zh-hans-cn,
                 // gives simplified Chinese.
                 return LanguageType.Chinese;
             }
             else if (code.Equals("zh-hant") || code.Equals("zh-tw") || code.Contains("zh-hant"))
             {
                 // zh-hant-hk contains zh-hant, so it gives Chinese_Taiwan here, not Hongkong.
                 return LanguageType.Chinese_Taiwan;
             }
             else if (code.Equals("zh-hk"))
             {
                 // Only the exact string zh-hk reaches Hongkong.
                 return LanguageType.Chinese_Hongkong;
             }
            // Any other zh code, e.g. zh-sg or a bare zh, falls back to Chinese_Taiwan.
            return LanguageType.Chinese_Taiwan;           
        }
       
        // Codes matching none of the prefixes, e.g. "pl", default to English.
        return LanguageType.English;
    }
}
