/*
 * Maps a medal count to a medal tier template and works out that tier's loot for one currency,
 * scaled by a percentage.
 */
using System;
using UnityEngine;

public class MedalDanSystem : KernelSystem
{
    #region 系统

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


    #endregion

    #region 接口
    //通过勋章数获得勋章模板
    public int GetMedalDanInfo(int medal)
    {
        // Checks templates at keys 1 to Count in order and returns the first TemplateID whose
        // inclusive MedalMin to MedalMax range holds the value, or 0 if none does.
        for (int i = 1; i <= MedalDanTemplate.msTemplates.Count; i++)
        {
            if (MedalDanTemplate.msTemplates[i].MedalMin <= medal && medal <= MedalDanTemplate.msTemplates[i].MedalMax)
            {
                return MedalDanTemplate.msTemplates[i].TemplateID;
            }
        }
        return 0;
    }

    //通过勋章资源键值 获得相应的资源数
    public int GetResourceAdd(ECurrencyType ect, float percent)
    {
        MainMenuController menu = (MainMenuController)GameApp.GameGui.GetUI(EUiPanel.MainMenu);
        int levelBefore = menu.MedalDanBeforeLevel;
        int resoureAdd = 0;
        // The tier is the main menu's MedalDanBeforeLevel, and its Loot is a list of id,amount
        // pairs. E.g. "1,500" with percent 0.5 gives 250 when id 1 maps to ect, and any percent
        // below 0.4 gives 0. A later matching pair overwrites an earlier one.
        string[] medalLoot = MedalDanTemplate.GetTemplate(levelBefore).Loot.Split(new Char[] { ',' });
        for (int i = 0; i < medalLoot.Length / 2; i++)
        {
            if (ect == GameApp.ItemSystem.GetCurrencyType(int.Parse(medalLoot[i * 2])))
            {
                if (percent < 0.4f)
                {
                    resoureAdd = 0;
                }
                else
                {
                    resoureAdd = (int)((int.Parse(medalLoot[i * 2 + 1])) * percent);
                }

            }
        }
        return resoureAdd;
    }
    #endregion
}
