/*
 * Tracks which castle and background ornaments the player owns, which style is applied and which
 * is being previewed, and turns these into per-ornament states. OrnamentStyle holds a style as
 * four ints built from the server's town theme. OrnamentSystem keeps the applied mStyleTheme and a
 * separate mPreviewStyleTheme, both set by InitStyle, which must run before the other methods.
 * Previewing puts the preview copy on the player's town, BackPreview puts the applied one back,
 * and ChangeStyle or a confirmed purchase promotes the preview to applied and tells the server.
 */
using System;
using System.Collections.Generic;
using SprotoType;
using UnityEngine;

/// <summary>
/// A castle style and a background style as StyleIDs, plus two on/off flags for the theme skins.
/// </summary>
public class OrnamentStyle
{
    public int CastleStyle;
    public int BackgroundStyle;
    /// <summary>
    /// 0, 未启用, 1,启用
    /// </summary>
    public int UseThemeCastle = 0;
    /// <summary>
    /// 0, 未启用, 1,启用
    /// </summary>
    public int UseThemeBackground = 0;


    public OrnamentStyle()
    {
        CastleStyle = 0;
        BackgroundStyle = 0;
        UseThemeCastle = 0;
        UseThemeBackground = 0;
    }

    public OrnamentStyle(SprotoType.town.TownTheme theme)
    {
        // A null theme leaves every field at 0.
        if (theme == null)
            return;
        // The server sends item template ids, and each is replaced by the item's ornament StyleID.
        // An id with no ornament template is kept only if it is 101 and otherwise becomes 0, e.g.
        // castle_skin 101 without a template gives CastleStyle 101.
        int castleStyle = (int) theme.castle_skin;
        if (castleStyle == 0)
        {
            CastleStyle = 0;
        }
        else
        {
            ClientItemTemplate t = ClientItemTemplate.GetTemplate(castleStyle);
            if (t != null && t.OrnamentTemplate != null)
            {
                CastleStyle = t.OrnamentTemplate.StyleID;
            }
            else if (castleStyle == 101)
            {
                CastleStyle = 101;
            }
            else
            {
                CastleStyle = 0;
            }
        }

        int backgroundStyle = (int) theme.castle_bg;
        if (backgroundStyle == 0)
        {
            BackgroundStyle = 0;
        }
        else
        {
            ClientItemTemplate t = ClientItemTemplate.GetTemplate(backgroundStyle);
            if (t != null && t.OrnamentTemplate != null)
            {
                BackgroundStyle = t.OrnamentTemplate.StyleID;
            }
            else if (backgroundStyle == 101)
            {
                BackgroundStyle = 101;
            }
            else
            {
                BackgroundStyle = 0;
            }
        }
        UseThemeCastle = (int)theme.castle_skin_on;
        UseThemeBackground = (int)theme.castle_bg_on;
    }


    public OrnamentStyle Clone()
    {
        // A field-by-field copy, so the preview can change without touching the applied style.
        return new OrnamentStyle
        {
            CastleStyle = CastleStyle,
            BackgroundStyle = BackgroundStyle,
            UseThemeCastle = UseThemeCastle,
            UseThemeBackground = UseThemeBackground,
        };
    }

    public override string ToString()
    {
        // Comma-joined in field order, e.g. "3,0,1,0".
        return CastleStyle + "," + BackgroundStyle + "," + UseThemeCastle + "," + UseThemeBackground;
    }

}

public class OrnamentSystem : KernelSystem
{
    public Dictionary<int, OrnamentTemplate> Ornaments = new Dictionary<int, OrnamentTemplate>();

    /// <summary>
    /// mStyleTheme is the applied style, and mPreviewStyleTheme is a separate copy that is edited
    /// during a preview.
    /// </summary>
    public OrnamentStyle mStyleTheme;
    public OrnamentStyle mPreviewStyleTheme;

    public OrnamentSystem()
    {
    }

    public bool Init()
    {
        return true;
    }

    public void Update(float elapsed)
    {
    }

    public void Quit()
    {
    }

    public void InitStyle(OrnamentStyle styleTheme)
    {
        mStyleTheme = styleTheme;
        // The preview starts as a copy of the applied style, and the owned set is then rebuilt.
        mPreviewStyleTheme = mStyleTheme.Clone();

        UpdateOrnament();
    }

    public void UpdateOrnament()
    {
        // Owned ornaments come from inventory items of type Ornament, keyed by ornament template
        // id; each StyleID 0 template not already present is then added, so default styles always
        // count as owned.
        Ornaments.Clear();

        Dictionary<int, Item> ornaments = GameApp.ItemSystem.GetList(EItemType.Ornament);
        foreach (var o in ornaments.Values)
        {
            Ornaments.Add(o.mTemplate.OrnamentTemplate.TemplateID, o.mTemplate.OrnamentTemplate);
        }
        foreach (OrnamentTemplate t in OrnamentTemplate.msTemplates.Values)
        {
            //单独处理默认装饰 实际在使用时根本就不会使用道具系统 将会出错
            if (t.StyleID == 0 && !Ornaments.ContainsKey(t.TemplateID))
            {
                Ornaments.Add(t.TemplateID, t);
            }
        }
    }

    public bool HasOrnament(int ornamentsId)
    {
        return Ornaments.ContainsKey(ornamentsId);
    }

    public bool IsEquipped(int ornamentsId)
    {
        OrnamentTemplate ot = OrnamentTemplate.GetTemplate(ornamentsId);
        // Compares with the applied style, not the preview, using castle or background according
        // to the template's target type.
        if (ot.TargetType == EOrnamentTargetType.Castle)
        {
            return ot.StyleID == mStyleTheme.CastleStyle;
        }
        else
        {
            return ot.StyleID == mStyleTheme.BackgroundStyle;
        }
    }

    public EOrnamentState GetStateByOrnamentTemplate(OrnamentTemplate template)
    {
        // Non-Normal themes are never Locked or Unlock: they are Equipped when their style is
        // applied and Festival otherwise, owned or not. Normal ones are Equipped or UnEquipped
        // when owned, Unlock when not owned but the unlock condition holds, and Locked otherwise.
        if (template.ThemeType != EThemeType.Normal)
        {
            if (IsEquipped(template.TemplateID))
            {
                return EOrnamentState.Equipped;
            }
            return EOrnamentState.Festival;
        }
        else
        {
            if (HasOrnament(template.TemplateID))
            {
                if (IsEquipped(template.TemplateID))
                {
                    return EOrnamentState.Equipped;
                }
                else
                {
                    return EOrnamentState.UnEquipped;
                }
            }
            else
            {
                if (GameWorld.IsUnlock(template.UnlockType, template.UnlockValue))
                {
                    return EOrnamentState.Unlock;
                }
            }
        }
        return EOrnamentState.Locked;
    }

    public void PreviewStyle(int ornamentId)
    {
        // Every change happens inside the fade-to-black callback, so panels close and the town is
        // rebuilt while the screen is dark, then it fades back in. SetCurrentTown is called only
        // after the town's style is set to the preview copy.
        GameApp.GameGui.PlayAlpha(Color.black, 1, PlayType.ToAlpha255, () =>
        {
            GameApp.GameGui.CloseUI(EUiPanel.Build);
            GameApp.GameGui.CloseUI(EUiPanel.MainMenu);
            GameApp.GameGui.CloseUI(EUiPanel.Chat);
            XTable mobj = new XTable();
            mobj["TemplateId"] = ornamentId;
            GameApp.GameGui.OpenUI(EUiPanel.CastleTheme, mobj);
            OrnamentTemplate ornamentsTemplate = OrnamentTemplate.GetTemplate(ornamentId);
            // Theme skins are turned off on the preview copy so the chosen ornament can be seen; the
            // applied style keeps its flags for BackPreview.
            mPreviewStyleTheme.UseThemeCastle = 0;
            mPreviewStyleTheme.UseThemeBackground = 0;
            if (ornamentsTemplate.TargetType == EOrnamentTargetType.Castle)
            {
                mPreviewStyleTheme.CastleStyle =   ornamentsTemplate.StyleID;
            }
            else
            {
                mPreviewStyleTheme.BackgroundStyle = ornamentsTemplate.StyleID;
            }

            // The town holds the preview object itself, not a copy, so later edits to
            // mPreviewStyleTheme reach the town too.
            GameApp.GameWorld.PlayerTown.mStyleTheme = mPreviewStyleTheme;
            GameApp.GameWorld.SetCurrentTown(GameApp.GameWorld.PlayerTown);
            GameApp.GameGui.PlayAlpha(Color.black, 1, PlayType.ToAlpha0, null);
            // If the PVE menu is open, it is closed and its levels are hidden as well.
            if (GameApp.GameGui.IsOpenUi(EUiPanel.PveMenu))
            {
                GameApp.GameGui.CloseUI(EUiPanel.PveMenu);
                GameApp.GuildSystem.PveLevelManager.HidePveLevel();
            }
        });
    }

    public void BackPreview()
    {
        // Reopens the panels that PreviewStyle closed, resets the preview to a fresh copy of the
        // applied style and gives the applied style back to the town before rebuilding it.
        GameApp.GameGui.PlayAlpha(Color.black, 1, PlayType.ToAlpha255, () =>
        {
            GameApp.GameGui.CloseUI(EUiPanel.CastleTheme);

            XTable sendData = new XTable();
            sendData["BuildType"] = 2;
            GameApp.GameGui.OpenUI(EUiPanel.Build, sendData);
            GameApp.GameGui.OpenUI(EUiPanel.MainMenu);
            GameApp.GameGui.OpenUI(EUiPanel.Chat);

            mPreviewStyleTheme = mStyleTheme.Clone();
            GameApp.GameWorld.PlayerTown.mStyleTheme = mStyleTheme;

            GameApp.GameWorld.SetCurrentTown(GameApp.GameWorld.PlayerTown);
            GameApp.GameGui.PlayAlpha(Color.black, 1, PlayType.ToAlpha0, null);

            GameApp.GameGui.OpenDynamicPanel();
            GameApp.GameWorld.PlayerTown.ResetMonstersObject();
        });
    }

    public void ChangeStyle(OrnamentTemplate template)
    {
        // The applied style must take the preview's values before BackPreview runs, because
        // BackPreview clones mStyleTheme into the preview and puts it on the town; the server
        // request follows right after.
        mStyleTheme = mPreviewStyleTheme.Clone();
        BackPreview();

        SendChangeStyle(template);
    }

    public void BuyStyle(OrnamentTemplate template)
    {
        // Kept in a field because the confirm dialog calls SureBuyStyle with no arguments.
        mButTemplate = template;
        XTable t = new XTable();
        t["Key"] = "Theme_BuyItem";
        GameApp.GameGui.OpenUI(EUiPanel.WindowTwoButton, t, SureBuyStyle);
    }

    private OrnamentTemplate mButTemplate;

    private void SureBuyStyle()
    {
        // After a successful deduction, the purchase is sent, the item is added locally and the
        // previewed style is applied.
        if (GameApp.GameWorld.PlayerTown.ReductResources(mButTemplate.CurrencyType, mButTemplate.CostValue, "unknow", 1))
        {
            SendBuyStyle();
            GameApp.ItemSystem.AddItem(ClientItemTemplate.ItemsDic[EItemType.Ornament][mButTemplate.TemplateID].TemplateID, 1, false);
            ChangeStyle(mButTemplate);
        }
        else
        {
            // When short of gold, meat or Blood1, a crystal window opens with the shortfall from
            // ResourcesDvalue and SureBuyStyle as its callback, so the purchase is retried with
            // the same template. Too little crystal opens the get-crystal window, and any other
            // currency does nothing.
            if (mButTemplate.CurrencyType == ECurrencyType.Gold ||
                mButTemplate.CurrencyType == ECurrencyType.Meat ||
                mButTemplate.CurrencyType == ECurrencyType.Blood1)
            {
                XTable t = new XTable();
                t["Type"] = 1;
                t[mButTemplate.CurrencyType.ToString()] =
                    GameApp.GameWorld.PlayerTown.ResourcesDvalue(mButTemplate.CurrencyType, mButTemplate.CostValue);
                t["Action"] = 1;
                t["TemplateId"] = 0;
                GameApp.GameGui.OpenUI(EUiPanel.WindowUseCrystal, t, SureBuyStyle);
            }
            else if (mButTemplate.CurrencyType == ECurrencyType.Crystal)
            {
                GameApp.GameGui.OpenUI(EUiPanel.WindowGetCrystal);
            }
        }
    }

    public void SendBuyStyle()
    {
        SprotoType.BuyCastleTheme.request msg = new SprotoType.BuyCastleTheme.request();
        // Relies on mButTemplate set by BuyStyle; the ornament template id is turned into its item
        // template id.
        msg.item_id = ClientItemTemplate.ItemsDic[EItemType.Ornament][mButTemplate.TemplateID].TemplateID;
        GameApp.SendToServer(msg, Protocol.BuyCastleTheme.Tag);
    }

    public void SendChangeStyle(OrnamentTemplate template)
    {
        SprotoType.UpdateCastleTheme.request msg = new SprotoType.UpdateCastleTheme.request();
        // theme_src is 0 for Normal ornaments and 1 for every other theme type.
        msg.theme_src = template.ThemeType == EThemeType.Normal ? 0 : 1;
        msg.item_id = ClientItemTemplate.ItemsDic[EItemType.Ornament][template.TemplateID].TemplateID;
        GameApp.SendToServer(msg, Protocol.UpdateCastleTheme.Tag);
    }
}
