/*
 * One player row in guild battle results. InitInfo adds a score-based suffix to the object name
 * and fills the name, level, position, score and country flag. It then rebuilds the kill icons by
 * cloning SpriteKillIconModel once per king kill and once per sentry kill, using each position's
 * icon, and repositions the table.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildBattleInfoBody : MonoBehaviour 
{
    public UILabel LabelPlayerName;
    public UILocalize LocalizePostion;
    public UILabel LabelScore;
    public UITable TableKill;
    public UISprite SpriteKillIconModel;
    public UISprite CountryFlag;
    public UILabel LabelLevel;

    private List<UISprite> SpriteList = new List<UISprite>();

	public void InitInfo(EachPlayInfo epi)
    {
        // The suffix is 9999 minus the score, zero-padded to four digits, so higher scores give
        // smaller names: a score of 120 appends 9879 and a score of 5 appends 9994. Scores above
        // 9999 fall outside this four-digit scheme, and each call appends another suffix.
        gameObject.name += (9999 - epi.Score).ToString().PadLeft(4,'0');
		LabelPlayerName.text = epi.PlayerName;
        LabelLevel.text = epi.PlayerLevel.ToString();
        // The position number is cast to EGuildPostionType, and the enum member's name is used as
        // the localization key.
        LocalizePostion.SetKey(((EGuildPostionType)epi.Position).ToString());
        LabelScore.text = epi.Score.ToString();
        CountryFlag.spriteName = GameApp.GetCountryName(epi.PlayerCountryFlag);

        SpriteKillIconModel.gameObject.SetActive(false);

        for (int i = 0; i < SpriteList.Count; i++ )
        {
            // Detaching first takes old icons out of the table before Destroy finishes at the end
            // of the frame.
            SpriteList[i].transform.parent = null;
            Destroy(SpriteList[i].gameObject);
        }

        SpriteList.Clear();

        for (int i = 0; i < epi.KillKingNum; i++)
        {
            UISprite sprite = Instantiate<UISprite>(SpriteKillIconModel, SpriteKillIconModel.transform.position, Quaternion.identity);
            sprite.transform.parent = SpriteKillIconModel.transform.parent;
            sprite.transform.localScale = SpriteKillIconModel.transform.localScale;
            sprite.spriteName = GuildPositionTemplate.GetTemplate((int)EGuildPostionType.King).Icon;
            sprite.gameObject.SetActive(true);

            SpriteList.Add(sprite);
        }

        for (int j = 0; j < epi.KillSentryNum; j++)
        {
            UISprite sprite = Instantiate<UISprite>(SpriteKillIconModel, SpriteKillIconModel.transform.position, Quaternion.identity);
            sprite.transform.parent = SpriteKillIconModel.transform.parent;
            sprite.transform.localScale = SpriteKillIconModel.transform.localScale;
            sprite.spriteName = GuildPositionTemplate.GetTemplate((int)EGuildPostionType.Sentry).Icon;
            sprite.gameObject.SetActive(true);

            SpriteList.Add(sprite);
        }

        TableKill.Reposition();
    }
}
