using System;
using UnityEngine;

/// <summary>
/// Game-wide events: screens subscribe in OnEnable and unsubscribe in OnDisable; the code where
/// the change happens calls the matching Dispatch method.
/// </summary>
public class GlobalEvent
{
    public static event Action<EMonsterType> MonsterTechChanged;

    public static event Action<MonsterTemplate> MonsterUpdateEnd;

    public static event Action PalaceDestoryed;

    public static event Action<Tech, int> TechUnlock;

    public static event Action TownLayoutChanged;

    public static event Action StartResearchMonster;

    /// <summary>
    /// A friend's picture has arrived: the texture and the friend's id.
    /// </summary>
    public static event Action<Texture2D, string> IconDownloaded;

    public static void DispatchMonsterTechChanged(EMonsterType monsterType)
    {
        if (MonsterTechChanged != null)
        {
            MonsterTechChanged(monsterType);
        }
    }

    public static void DispatchMonsterUpdateEnd(MonsterTemplate template)
    {
        if (MonsterUpdateEnd != null)
        {
            MonsterUpdateEnd(template);
        }
    }

    public static void DispatchPalaceDestoryed()
    {
        if (PalaceDestoryed != null)
        {
            PalaceDestoryed();
        }
    }

    public static void DispatchTechUnlock(Tech tech, int techType)
    {
        if (TechUnlock != null)
        {
            TechUnlock(tech, techType);
        }
    }

    public static void DispatchTownLayoutChanged()
    {
        if (TownLayoutChanged != null)
        {
            TownLayoutChanged();
        }
    }
}
