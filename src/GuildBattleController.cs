/*
 * Shows the details of one guild-battle town and lets the player attack it or watch its replay.
 * BeforeShow reads the town id from the panel's "id" attribute, caches the battle and defender
 * ids, then sets the two buttons and fills the labels and banners from GuildActivityInfo.
 * ShowViewInfo fills the defending player's details and the three other guild slots, and hands
 * their banners and country flags to ShowFlagInfo. The click handlers read the same cached
 * ProcessId, so they rely on BeforeShow having run first.
 */
using UnityEngine;

public class GuildBattleController : GuiController
{
    public UILabel LabelSelfGuildName;
    public UILocalize LabelPlayerPosition;
    public UISprite PositionIcon;
    public UILabel LablePlayerGrade;
    public UILabel LablePlayerName;

    public UILabel LableGuildName1;
    public UILabel LableGuildName2;
    public UILabel LableGuildName3;


    public UILabel LableBeenAttackTimes1;
    public UILabel LableBeenAttackTimes2;
    public UILabel LableBeenAttackTimes3;

    public UIButton ButtonAttack;
    public UIButton Replay;

    public UISprite SpriteFlagEffectIcon;
    public UISprite SpriteFlagEffectBG;

    public UISprite SpriteFlagEffectIcon1;
    public UISprite SpriteFlagEffectBG1;
    public UISprite SpriteCountryFlag1;

    public UISprite SpriteFlagEffectIcon2;
    public UISprite SpriteFlagEffectBG2;
    public UISprite SpriteCountryFlag2;
    
    public UISprite SpriteFlagEffectIcon3;
    public UISprite SpriteFlagEffectBG3;
    public UISprite SpriteCountryFlag3;

    public UISprite PlayerCountryFlag;
    public UISprite GuildCountryFlag;

    /// <summary>
    /// Set in BeforeShow; WarId and PlayerId are copied into the battle request that OnclickAttack
    /// builds.
    /// </summary>
    private int WarId;
    private int PlayerId;
    /// <summary>
    /// Key of the shown town in EachTownInfoDic, read from the panel's "id" attribute. Every
    /// handler and display method looks the town up by it, and only values above 10 let
    /// ShowButtonStatus enable the buttons.
    /// </summary>
    private int ProcessId;

    void Start()
    {
        // Handlers are registered once in Start, not in BeforeShow, so showing the panel again
        // does not add duplicate click handlers.
        ButtonAttack.onClick.Add(new EventDelegate(OnclickAttack));
        Replay.onClick.Add(new EventDelegate(OnclickReplay));
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        // The id must be read before the next two lines and before ShowButtonStatus and
        // ShowViewInfo, which all index EachTownInfoDic with it.
        ProcessId = Attribute.Int("id");
        WarId = GameApp.GuildSystem.UnionActivityControl.BattleId;
        PlayerId = GameApp.GuildSystem.GuildActivityInfo.EachTownInfoDic[ProcessId].PlayerId;
        ShowButtonStatus();
        ShowViewInfo();
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
        // Hiding a town with id 10 or more turns both colliders back on, undoing any disabling
        // from ShowButtonStatus; BeforeShow sets them again on the next show.
        if (ProcessId >= 10)
        {
            ButtonAttack.GetComponent<Collider>().enabled = true;
            Replay.GetComponent<Collider>().enabled = true;

            // Turning the component off and on makes Unity call its OnDisable and OnEnable again,
            // so the button can react to the changed collider.
            ButtonAttack.enabled = false;
            ButtonAttack.enabled = true;
            Replay.enabled = false;
            Replay.enabled = true;
        }
    }

    public override bool ReturnBack()
    {
        GameApp.GameGui.CloseUI(EUiPanel.GuildBattle);
        return true;
    }

    public void OnclickAttack()
    {
        Debug.Log(GameApp.GuildSystem.UnionActivityControl.RemainTimes + "  " + GameApp.GuildSystem.UnionActivityControl.CanJoyingBattle);
        // Attacking needs attempts left, battle joining open, GetBattleEndCountDownTime above 0.4
        // and a positive join time; the else-if chain below shows a tip for the first of these
        // checks that fails. Example: RemainTimes 2, CanJoyingBattle true, countdown 0.3 and join
        // time 5 fail only the countdown check, skip the next three branches and show
        // "LordWarEnd".
        if (GameApp.GuildSystem.UnionActivityControl.RemainTimes > 0 && GameApp.GuildSystem.UnionActivityControl.CanJoyingBattle && GameApp.GuildSystem.UnionActivityControl.GetBattleEndCountDownTime() > 0.4f && GameApp.GuildSystem.UnionActivityControl.GetCanJoinBattleTime() > 0)
        {
            //首先检查自己的英雄士兵
            if (GameApp.GameWorld.PlayerTown.MonsterPopula == 0 && GameApp.GameWorld.PlayerTown.GetBattleHero().Count == 0)
            {
                // Reached when the player's town has no monster population and no battle heroes;
                // no battle is started.
                GameApp.GameGui.OpenUI(EUiPanel.WindowNoMonster);
            }
            else if (GameApp.GuildSystem.GuildActivityInfo.EachTownInfoDic[ProcessId].AttackStatus == (int)EGuildActivityBattleStatus.AttackEnable)
            {//开启战斗画面
                // Only a town whose AttackStatus is AttackEnable starts a battle; any other status
                // passes every check above yet does nothing and shows no tip. The table hands the
                // battle type, both ids and the score this win can give to the Curtain panel.
                XTable where = new XTable();
                where["BattleType"] = (int)EBattleType.GuildBattle;
                where["WarId"] = WarId;
                where["PlayerId"] = PlayerId;
                where["CanGetScore"] = GameApp.GuildSystem.GuildActivityInfo.EachTownInfoDic[ProcessId].DefeatCanGetScore;

                GameApp.GameGui.OpenUI(EUiPanel.Curtain, where);
                // The town panel and the battle menu are closed only after the Curtain panel has
                // been opened with the request.
                GameApp.GameGui.CloseUI(EUiPanel.GuildBattle);
                GameApp.GameGui.CloseUI(EUiPanel.GuildBattleMenu);
            }
        }
        else if (GameApp.GuildSystem.UnionActivityControl.RemainTimes <= 0)
        {
            // Checked first, so running out of attempts wins over every other failed condition.
            GameApp.GuildSystem.Tips("FailTimesOverLimit");
        }
        else if (!GameApp.GuildSystem.UnionActivityControl.CanJoyingBattle)
        {
            GameApp.GuildSystem.Tips("JoinAfterTheBattle");
        }
        else if (GameApp.GuildSystem.UnionActivityControl.GetCanJoinBattleTime() <= 0)
        {
            GameApp.GuildSystem.Tips("CWUI_CannotAttackRTCD");
        }
        else
        {
            GameApp.GuildSystem.Tips("LordWarEnd");
        }
    }

    public void OnclickReplay()
    {
        // An empty ReplayID and the string "0" both count as no replay; ShowButtonStatus uses the
        // same test to disable the button.
        if (GameApp.GuildSystem.GuildActivityInfo.EachTownInfoDic[ProcessId].ReplayID == string.Empty || GameApp.GuildSystem.GuildActivityInfo.EachTownInfoDic[ProcessId].ReplayID == "0")
        {
            GameApp.GuildSystem.Tips("NoReplayExist");
        } 
        else
        {
            // Any other id is passed as it stands to ReplaySystem.
            GameApp.ReplaySystem.RequestReplay(GameApp.GuildSystem.GuildActivityInfo.EachTownInfoDic[ProcessId].ReplayID);
        }
    }

    /// <summary>
    /// Enables the attack collider only for an AttackEnable town whose id is above 10, and the
    /// replay collider only for a town above 10 whose ReplayID is neither empty nor "0". Example:
    /// id 12 with AttackEnable gets an active attack button, while id 10 with the same status does
    /// not.
    /// </summary>
    public void ShowButtonStatus()
    {
        //Attack Button
        if (GameApp.GuildSystem.GuildActivityInfo.EachTownInfoDic[ProcessId].AttackStatus != (int)EGuildActivityBattleStatus.AttackEnable)//不可以挑战
        {
            ButtonAttack.GetComponent<Collider>().enabled = false;
            ButtonAttack.enabled = false;
            ButtonAttack.enabled = true;
        } 
        else if (ProcessId <= 10)
        {
            ButtonAttack.GetComponent<Collider>().enabled = false;
            ButtonAttack.enabled = false;
            ButtonAttack.enabled = true;
        }
        else
        {
            ButtonAttack.GetComponent<Collider>().enabled = true;
            ButtonAttack.enabled = false;
            ButtonAttack.enabled = true;
        }
        
        //Replay Button
        if (GameApp.GuildSystem.GuildActivityInfo.EachTownInfoDic[ProcessId].ReplayID != string.Empty && GameApp.GuildSystem.GuildActivityInfo.EachTownInfoDic[ProcessId].ReplayID != "0")
        {
            if (ProcessId <= 10)
            {
                Replay.GetComponent<Collider>().enabled = false;
                Replay.enabled = false;
                Replay.enabled = true;
            }
            else
            {
                Replay.GetComponent<Collider>().enabled = true;
                Replay.enabled = false;
                Replay.enabled = true;
            }
        }
        else
        {
            Replay.GetComponent<Collider>().enabled = false;
            Replay.enabled = false;
            Replay.enabled = true;
        }
    }

    /// <summary>
    /// Fills the defender's name, level, position, guild and flags, then the three rival guild
    /// slots, then the top banner of the town's own guild. Every lookup indexes GuildIdToNameDic,
    /// AllGuild or OrientationIdToGuildID directly, so those tables are expected to hold the town's
    /// guild and orientation ids.
    /// </summary>
    public void ShowViewInfo()
    {
        GuildActivityInfo Info = GameApp.GuildSystem.GuildActivityInfo;
        // The localization key is the name of the EGuildPostionType member for the stored position
        // number.
        LabelPlayerPosition.SetKey(  ((EGuildPostionType)(Info.EachTownInfoDic[ProcessId].PlayerPosition)).ToString());
        // The icon name is built from the raw number; for example, position 2 gives "pos2".
        PositionIcon.spriteName = "pos" + Info.EachTownInfoDic[ProcessId].PlayerPosition;
        LabelSelfGuildName.text = Info.GuildIdToNameDic[Info.EachTownInfoDic[ProcessId].GuildId];       
        LablePlayerGrade.text = Info.EachTownInfoDic[ProcessId].PlayerLevel.ToString();
        LablePlayerName.text = Info.EachTownInfoDic[ProcessId].PlayerName;
        PlayerCountryFlag.spriteName = GameApp.GetCountryName(Info.EachTownInfoDic[ProcessId].CountryFlag);
        GuildCountryFlag.spriteName = GameApp.GetCountryName(
            GameApp.GuildSystem.GuildActivityInfo.AllGuild[Info.EachTownInfoDic[ProcessId].GuildId].GuildBase.CountryFlag);

        // Each case fills slots 1 to 3 from the three orientation indices other than the one it
        // leaves out, in ascending order, and pairs each slot's AttackBy count with that guild's
        // name, banner and country flag. Example: Union_B uses indices 0, 2 and 3, so slot 1 shows
        // AttackBy0 and the guild at OrientationIdToGuildID[0]. A value matching no case leaves
        // the slots unchanged.
        switch ((EUnionOrientation)Info.EachTownInfoDic[ProcessId].OrientationId)
        {
            case EUnionOrientation.Union_A:
                LableBeenAttackTimes1.text = Info.EachTownInfoDic[ProcessId].AttackBy1.ToString();
                LableBeenAttackTimes2.text = Info.EachTownInfoDic[ProcessId].AttackBy2.ToString();
                LableBeenAttackTimes3.text = Info.EachTownInfoDic[ProcessId].AttackBy3.ToString();
                LableGuildName1.text = Info.GuildIdToNameDic[Info.OrientationIdToGuildID[1]];
                LableGuildName2.text = Info.GuildIdToNameDic[Info.OrientationIdToGuildID[2]];
                LableGuildName3.text = Info.GuildIdToNameDic[Info.OrientationIdToGuildID[3]];
                
                // These locals are declared in the Union_A case but are in scope for the whole
                // switch, so the later cases only assign them.
                int[] temp1Array = Info.AllGuild[Info.OrientationIdToGuildID[1]].GuildBase.BannerArr;
                int[] temp2Array = Info.AllGuild[Info.OrientationIdToGuildID[2]].GuildBase.BannerArr;
                int[] temp3Array = Info.AllGuild[Info.OrientationIdToGuildID[3]].GuildBase.BannerArr;

                //国旗
                int countryFlag1 =Info.AllGuild[Info.OrientationIdToGuildID[1]].GuildBase.CountryFlag;
                int countryFlag2 =Info.AllGuild[Info.OrientationIdToGuildID[2]].GuildBase.CountryFlag;
                int countryFlag3 = Info.AllGuild[Info.OrientationIdToGuildID[3]].GuildBase.CountryFlag;

                ShowFlagInfo(temp1Array, temp2Array, temp3Array,countryFlag1,countryFlag2,countryFlag3);                 
                break;
            case EUnionOrientation.Union_B:
                 LableBeenAttackTimes1.text = Info.EachTownInfoDic[ProcessId].AttackBy0.ToString();
                LableBeenAttackTimes2.text = Info.EachTownInfoDic[ProcessId].AttackBy2.ToString();
                LableBeenAttackTimes3.text = Info.EachTownInfoDic[ProcessId].AttackBy3.ToString();
                LableGuildName1.text = Info.GuildIdToNameDic[Info.OrientationIdToGuildID[0]];
                LableGuildName2.text = Info.GuildIdToNameDic[Info.OrientationIdToGuildID[2]];
                LableGuildName3.text = Info.GuildIdToNameDic[Info.OrientationIdToGuildID[3]];
                
                 temp1Array = Info.AllGuild[Info.OrientationIdToGuildID[0]].GuildBase.BannerArr;
                 temp2Array = Info.AllGuild[Info.OrientationIdToGuildID[2]].GuildBase.BannerArr;
                 temp3Array = Info.AllGuild[Info.OrientationIdToGuildID[3]].GuildBase.BannerArr;

                //国旗
                countryFlag1 =Info.AllGuild[Info.OrientationIdToGuildID[0]].GuildBase.CountryFlag;
                countryFlag2 =Info.AllGuild[Info.OrientationIdToGuildID[2]].GuildBase.CountryFlag;
                countryFlag3 = Info.AllGuild[Info.OrientationIdToGuildID[3]].GuildBase.CountryFlag;

                ShowFlagInfo(temp1Array, temp2Array, temp3Array,countryFlag1,countryFlag2,countryFlag3);                 
               
                break;
            case EUnionOrientation.Union_C:
                LableBeenAttackTimes1.text = Info.EachTownInfoDic[ProcessId].AttackBy0.ToString();
                LableBeenAttackTimes2.text = Info.EachTownInfoDic[ProcessId].AttackBy1.ToString();
                LableBeenAttackTimes3.text = Info.EachTownInfoDic[ProcessId].AttackBy3.ToString();
                LableGuildName1.text = Info.GuildIdToNameDic[Info.OrientationIdToGuildID[0]];
                LableGuildName2.text = Info.GuildIdToNameDic[Info.OrientationIdToGuildID[1]];
                LableGuildName3.text = Info.GuildIdToNameDic[Info.OrientationIdToGuildID[3]];
               
                 temp1Array = Info.AllGuild[Info.OrientationIdToGuildID[0]].GuildBase.BannerArr;
                 temp2Array = Info.AllGuild[Info.OrientationIdToGuildID[1]].GuildBase.BannerArr;
                 temp3Array = Info.AllGuild[Info.OrientationIdToGuildID[3]].GuildBase.BannerArr;
                
                //国旗
                countryFlag1 =Info.AllGuild[Info.OrientationIdToGuildID[0]].GuildBase.CountryFlag;
                countryFlag2 =Info.AllGuild[Info.OrientationIdToGuildID[1]].GuildBase.CountryFlag;
                countryFlag3 = Info.AllGuild[Info.OrientationIdToGuildID[3]].GuildBase.CountryFlag;

                ShowFlagInfo(temp1Array, temp2Array, temp3Array,countryFlag1,countryFlag2,countryFlag3);                 
                 break;
            case EUnionOrientation.Union_D:
                LableBeenAttackTimes1.text = Info.EachTownInfoDic[ProcessId].AttackBy0.ToString();
                LableBeenAttackTimes2.text = Info.EachTownInfoDic[ProcessId].AttackBy1.ToString();
                LableBeenAttackTimes3.text = Info.EachTownInfoDic[ProcessId].AttackBy2.ToString();
                LableGuildName1.text = Info.GuildIdToNameDic[Info.OrientationIdToGuildID[0]];
                LableGuildName2.text = Info.GuildIdToNameDic[Info.OrientationIdToGuildID[1]];
                LableGuildName3.text = Info.GuildIdToNameDic[Info.OrientationIdToGuildID[2]];
                
                temp1Array = Info.AllGuild[Info.OrientationIdToGuildID[0]].GuildBase.BannerArr;
                temp2Array = Info.AllGuild[Info.OrientationIdToGuildID[1]].GuildBase.BannerArr;
                temp3Array = Info.AllGuild[Info.OrientationIdToGuildID[2]].GuildBase.BannerArr;
                
                //国旗
                countryFlag1 =Info.AllGuild[Info.OrientationIdToGuildID[0]].GuildBase.CountryFlag;
                countryFlag2 =Info.AllGuild[Info.OrientationIdToGuildID[1]].GuildBase.CountryFlag;
                countryFlag3 = Info.AllGuild[Info.OrientationIdToGuildID[2]].GuildBase.CountryFlag;

                ShowFlagInfo(temp1Array, temp2Array, temp3Array,countryFlag1,countryFlag2,countryFlag3); 
                break;

        }

        //上方的那个
        int[] tempArray = Info.AllGuild[Info.EachTownInfoDic[ProcessId].GuildId].GuildBase.BannerArr;
        // BannerArr needs at least four entries: indices 0 and 2 pick GuildBannerTemplate images
        // for the background and icon, and indices 1 and 3 pick ColorTemplate colors for them.
        // This top banner belongs to the town's own guild.
        SpriteFlagEffectBG.spriteName = GuildBannerTemplate.GetTemplate(tempArray[0]).Img;
        SpriteFlagEffectBG.color = ColorTemplate.GetTemplate(tempArray[1]).Color;
        SpriteFlagEffectIcon.spriteName = GuildBannerTemplate.GetTemplate(tempArray[2]).Img;
        SpriteFlagEffectIcon.color = ColorTemplate.GetTemplate(tempArray[3]).Color;

    }

    /// <summary>
    /// Applies three guild banners and country flags to slots 1 to 3, with each slot reading its
    /// array in the same 0 to 3 layout as the top banner.
    /// </summary>
    public void ShowFlagInfo(int[] bannerArr1, int[] bannerArr2, int[] bannerArr3, int countryFlag1,int countryFlag2, int countryFlag3)
    {
        SpriteFlagEffectBG1.spriteName = GuildBannerTemplate.GetTemplate(bannerArr1[0]).Img;
        SpriteFlagEffectBG1.color = ColorTemplate.GetTemplate(bannerArr1[1]).Color;
        SpriteCountryFlag1.spriteName = GameApp.GetCountryName(countryFlag1);

        SpriteFlagEffectIcon1.spriteName = GuildBannerTemplate.GetTemplate(bannerArr1[2]).Img;
        SpriteFlagEffectIcon1.color = ColorTemplate.GetTemplate(bannerArr1[3]).Color;

        SpriteFlagEffectBG2.spriteName = GuildBannerTemplate.GetTemplate(bannerArr2[0]).Img;
        SpriteFlagEffectBG2.color = ColorTemplate.GetTemplate(bannerArr2[1]).Color;
        SpriteFlagEffectIcon2.spriteName = GuildBannerTemplate.GetTemplate(bannerArr2[2]).Img;
        SpriteFlagEffectIcon2.color = ColorTemplate.GetTemplate(bannerArr2[3]).Color;

        SpriteFlagEffectBG3.spriteName = GuildBannerTemplate.GetTemplate(bannerArr3[0]).Img;
        SpriteFlagEffectBG3.color = ColorTemplate.GetTemplate(bannerArr3[1]).Color;
        SpriteFlagEffectIcon3.spriteName = GuildBannerTemplate.GetTemplate(bannerArr3[2]).Img;
        SpriteFlagEffectIcon3.color = ColorTemplate.GetTemplate(bannerArr3[3]).Color;

        SpriteCountryFlag1.spriteName = GameApp.GetCountryName(countryFlag1);
        SpriteCountryFlag2.spriteName = GameApp.GetCountryName(countryFlag2);
        SpriteCountryFlag3.spriteName = GameApp.GetCountryName(countryFlag3);
    }

    


}
