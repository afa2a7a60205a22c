/*
 * Swaps sprite definitions inside NGUI atlases at runtime for the current server type and
 * language. Replace rebuilds the rule list, restores every sprite overwritten by the previous
 * call, then applies each rule whose channel and language match. A value of -1 matches any channel
 * or language. The saved originals are static and shared across calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReplaceUI
{
    private static List<ReplaceUISprite> lists = new List<ReplaceUISprite>();

    /// <summary>
    /// Maps each overwritten sprite to a copy of its original data, so the next Replace can restore
    /// it.
    /// </summary>
    private static Dictionary<UISpriteData, UISpriteData> before_datas = new Dictionary<UISpriteData, UISpriteData>();

    private static bool mIsReplace = false;

    public static void Replace()
    {
        Init();
        mIsReplace = true;
        // Restoring first means repeated calls do not stack one replacement on top of another.
        foreach(UISpriteData data in before_datas.Keys)
        {
            data.CopyFrom(before_datas[data]);
        }
        before_datas.Clear();
        UIAtlas atlas = null;
        string loadAtlasName = string.Empty;
        foreach (var item in lists)
        {
            if (item.channel != -1)
            {
                if ((int)CommonSettings.ServerType != item.channel)
                    continue;
            }
            if (item.language != -1)
            {
                if ((int)GameApp.msLanguage != item.language)
                    continue;
            }
            string newName = "Gui/Atlases/" + item.atlas_name;
            // The atlas is reloaded only when the name changes, so consecutive rules for one atlas
            // share a single load.
            if (!loadAtlasName.Equals(newName))
            {
                loadAtlasName = newName;
                atlas = Resources.Load<UIAtlas>(loadAtlasName);
            }
            UISpriteData from = null;
            UISpriteData to = null;
            // Because of the else-if, a sprite whose name matches both fields is taken as the
            // source.
            foreach (var data in atlas.spriteList)
            {
                if (data.name.Equals(item.replace_from_name))
                    from = data;
                else if (data.name.Equals(item.replace_to_name))
                    to = data;
            }
            if (to != null && from != null)
            {
                // Only the first original is kept, so a second rule on the same sprite cannot save
                // already-replaced data as the original.
                if (!before_datas.ContainsKey(to))
                {
                    UISpriteData uuu = new UISpriteData();
                    uuu.CopyFrom(to);
                    before_datas.Add(to, uuu);
                }
                to.CopyFrom(from);
                // The target name is set again so the sprite is still found under replace_to_name
                // after the copy.
                to.name = item.replace_to_name;
            }
        }
    }

    private static void Init()
    {
        lists.Clear();
        // Each pair of rules is listed for the same channel under three language values.
        lists.Add(new ReplaceUISprite("NGUI", 5, 2, "HeroExp2", "HeroExp"));
		lists.Add(new ReplaceUISprite("NGUI", 5, 2, "HeroExpIcon2", "HeroExpIcon"));
        lists.Add(new ReplaceUISprite("NGUI", 5, 14, "HeroExp2", "HeroExp"));
		lists.Add(new ReplaceUISprite("NGUI", 5, 14, "HeroExpIcon2", "HeroExpIcon"));
        lists.Add(new ReplaceUISprite("NGUI", 5, 15, "HeroExp2", "HeroExp"));
		lists.Add(new ReplaceUISprite("NGUI", 5, 15, "HeroExpIcon2", "HeroExpIcon"));
    }
}

public class ReplaceUISprite
{
    public string atlas_name;
    public int channel;
    public int language;
    public string replace_from_name;
    public string replace_to_name;

    public ReplaceUISprite(string _atlas_name, int _channel, int _language, string _replace_from_name, string _replace_to_name)
    {
        atlas_name = _atlas_name;
        channel = _channel;
        language = _language;
        replace_from_name = _replace_from_name;
        replace_to_name = _replace_to_name;
    }
}
