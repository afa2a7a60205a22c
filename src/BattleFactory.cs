/*
 * Keeps pools of battle effect objects under one root object named Factory. The Init methods
 * instantiate a fixed number of copies of each prefab, parent them to the root and deactivate
 * them. The Show methods hand out a copy by activating it, so an object counts as free exactly
 * while it is inactive, and it goes back to its pool when the caller deactivates it. Each Init
 * first destroys and clears its own pools, so calling it again rebuilds them instead of adding
 * duplicate keys. The root is only created in Start, so Init calls must come after it.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleFactory : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake so other code can reach the pools through this field; if there are several
    /// components, the last one to wake wins.
    /// </summary>
    public static BattleFactory Instances = null;

    public float TimeOfFactory = 0;

    /// <summary>
    /// Parent of every pooled object. It is null until Start runs, so an Init method called earlier
    /// throws when it sets a parent; DestoryAll replaces it with a new root.
    /// </summary>
    private GameObject Factory;
    public Dictionary<int, List<GameObject>> HeroPrefabDic = new Dictionary<int, List<GameObject>>();
    public Dictionary<int, List<GameObject>> MonsterPrefabDic = new Dictionary<int, List<GameObject>>();
    /// <summary>
    /// Filled by InitAllMagicPrefab with six copies for each of four magic types.
    /// </summary>
    public Dictionary<EMagicType, List<GameObject>> MagicPrefabDic = new Dictionary<EMagicType, List<GameObject>>();
    /// <summary>
    /// Keyed by the effect's base name, and each list mixes the numbered variants of that effect;
    /// for example, Bleed holds Bleed1 to Bleed6 five times each, 30 objects in all.
    /// </summary>
    public Dictionary<string, List<GameObject>> EffectPrefabDic = new Dictionary<string, List<GameObject>>();

    /// <summary>
    /// Six Portal1 copies, shared by every magic type.
    /// </summary>
    List<GameObject> MagicStartPrefab = new List<GameObject>();
    /// <summary>
    /// Ten RemoveTrap2 copies, handed out by ShowRemoveTrapExtraPrefab.
    /// </summary>
    List<GameObject> MagicRemoveExtraPrefab = new List<GameObject>();
    /// <summary>
    /// Eight Entrance2 copies built by InitEffectPrefab; they are kept apart from EffectPrefabDic
    /// and handed out by ShowMonsterCreatPrefab.
    /// </summary>
    List<GameObject> MonsterCreatEffectPrefab = new List<GameObject>();
    void Awake()
    {
        Instances = this;
    }

    // Use this for initialization
    void Start()
    {
        // An empty object used only as a parent, so every pooled object sits under one node and is
        // destroyed together with it.
        Factory = new GameObject();
        Factory.name = "Factory";
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void InitAllMonsterHero()
    {

    }

    public void InitAllMagicPrefab()
    {
        // Clearing first lets the Dictionary.Add calls below succeed on a repeat call, because Add
        // throws for a key that is already present.
        DestoryAllMagicPrefab();
        List<GameObject> lightningstormlist = new List<GameObject>();
        List<GameObject> freezingspelllist = new List<GameObject>();
        List<GameObject> removetraplist = new List<GameObject>();
        List<GameObject> summonlist = new List<GameObject>();
        // Each pass builds one copy of each of five prefabs, so six passes give six of each.
        for (int i = 0; i < 6; i++)
        {
            GameObject pt = GameApp.InstantiatePrefab("Effect/Prefabs", "Portal1", false);
            pt.transform.parent = Factory.transform;
            // Inactive means available to the Show methods.
            pt.SetActive(false);
            MagicStartPrefab.Add(pt);

            GameObject li = GameApp.InstantiatePrefab("Effect/Prefabs", "Lightning1", false);
            li.transform.parent = Factory.transform;
            li.SetActive(false);
            lightningstormlist.Add(li);

            GameObject fo = GameApp.InstantiatePrefab("Effect/Prefabs", "Frozen1", false);
            fo.transform.parent = Factory.transform;
            fo.SetActive(false);
            freezingspelllist.Add(fo);

            GameObject rf = GameApp.InstantiatePrefab("Effect/Prefabs", "RemoveTrap1", false);
            rf.transform.parent = Factory.transform;
            rf.SetActive(false);
            removetraplist.Add(rf);

            GameObject sf = GameApp.InstantiatePrefab("Effect/Prefabs", "Summon1", false);
            sf.transform.parent = Factory.transform;
            sf.SetActive(false);
            summonlist.Add(sf);
        }
        for(int i = 0; i < 10; i++)
        {
            GameObject rfex = GameApp.InstantiatePrefab("Effect/Prefabs", "RemoveTrap2", false);
            rfex.transform.parent = Factory.transform;
            rfex.SetActive(false);
            MagicRemoveExtraPrefab.Add(rfex);
        }
        // EnergeticShield gets no entry here, and ShowMagicPrfab returns null for it without
        // touching the dictionary.
        MagicPrefabDic.Add(EMagicType.LightningStorm, lightningstormlist);
        MagicPrefabDic.Add(EMagicType.FreezingSpell, freezingspelllist);
        MagicPrefabDic.Add(EMagicType.RemoveTrap, removetraplist);
        MagicPrefabDic.Add(EMagicType.Summon, summonlist);
    }

    public void InitEffectPrefab()
    {
        // Same reset as in InitAllMagicPrefab, so the Add calls at the end do not meet existing
        // keys.
        DestoryAllEffectPrefab();
        List<GameObject> bleedlist = new List<GameObject>();
        List<GameObject> hitlist = new List<GameObject>();
        List<GameObject> magicbullethitlist = new List<GameObject>();
        List<GameObject> boombullethitlist = new List<GameObject>();
        for(int i = 0; i < 8; i++)
        {
            GameObject pt = GameApp.InstantiatePrefab("Effect/Prefabs", "Entrance2", false);
            pt.transform.parent = Factory.transform;
            pt.SetActive(false);
            MonsterCreatEffectPrefab.Add(pt);
        }
        // The outer loop sets the copy count and the inner loop the variant number: 5 × 6 = 30
        // Bleed objects, then 6 × 5 = 30 Hit, 2 × 4 = 8 Magicbullethit and 3 × 4 = 12
        // Boombullethit.
        for (int i = 0; i < 5; i++)
        {
            for (int j = 1; j <= 6; j++)
            {
                GameObject bl = GameApp.InstantiatePrefab("Effect/Prefabs", "Bleed"+j, false);
                bl.transform.parent = Factory.transform;
                bl.SetActive(false);
                bleedlist.Add(bl);
            }
        }
        for (int i = 0; i < 6; i++)
        {
            for (int j = 1; j <= 5; j++)
            {
                GameObject bl = GameApp.InstantiatePrefab("Effect/Prefabs", "Hit" + j, false);
                bl.transform.parent = Factory.transform;
                bl.SetActive(false);
                hitlist.Add(bl);
            }
        }
        for (int i = 0; i < 2; i++)
        {
            for (int j = 1; j <= 4; j++)
            {
                GameObject bl = GameApp.InstantiatePrefab("Effect/Prefabs", "Magicbullethit" + j, false);
                bl.transform.parent = Factory.transform;
                bl.SetActive(false);
                magicbullethitlist.Add(bl);
            }
        }
        for (int i = 0; i < 3; i++)
        {
            for (int j = 1; j <= 4; j++)
            {
                GameObject bl = GameApp.InstantiatePrefab("Effect/Prefabs", "Boombullethit" + j, false);
                bl.transform.parent = Factory.transform;
                bl.SetActive(false);
                boombullethitlist.Add(bl);
            }
        }
        EffectPrefabDic.Add("Bleed", bleedlist);
        EffectPrefabDic.Add("Hit", hitlist);
        EffectPrefabDic.Add("Magicbullethit", magicbullethitlist);
        EffectPrefabDic.Add("Boombullethit", boombullethitlist);
    }

    /// <summary>
    /// Scans in order for the first inactive portal, activates it and returns it, or returns null
    /// when all six are in use.
    /// </summary>
    public GameObject ShowMagicStartPrefab()
    {
        for(int i = 0; i < MagicStartPrefab.Count; i++)
        {
            if (!MagicStartPrefab[i].activeSelf)
            {
                MagicStartPrefab[i].SetActive(true);
                return MagicStartPrefab[i];
            }
        }
        return null;
    }

    public GameObject ShowRemoveTrapExtraPrefab()
    {
        for (int i = 0; i < MagicRemoveExtraPrefab.Count; i++)
        {
            if (!MagicRemoveExtraPrefab[i].activeSelf)
            {
                MagicRemoveExtraPrefab[i].SetActive(true);
                return MagicRemoveExtraPrefab[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Before any Init call, the dictionary indexer throws KeyNotFoundException. After DestoryAll
    /// the keys remain with empty lists, so the call returns null. A type that matches no case also
    /// falls through to null.
    /// </summary>
    public GameObject ShowMagicPrfab(EMagicType et)
    {
        GameObject gamo = null;
        switch(et)
        {
            case EMagicType.LightningStorm:
                for (int i = 0; i < MagicPrefabDic[EMagicType.LightningStorm].Count; i++)
                {
                    if (!MagicPrefabDic[EMagicType.LightningStorm][i].activeSelf)
                    {
                        MagicPrefabDic[EMagicType.LightningStorm][i].SetActive(true);
                        return MagicPrefabDic[EMagicType.LightningStorm][i];
                    }
                }
                return gamo;
            case EMagicType.FreezingSpell:
                for (int i = 0; i < MagicPrefabDic[EMagicType.FreezingSpell].Count; i++)
                {
                    if (!MagicPrefabDic[EMagicType.FreezingSpell][i].activeSelf)
                    {
                        MagicPrefabDic[EMagicType.FreezingSpell][i].SetActive(true);
                        return MagicPrefabDic[EMagicType.FreezingSpell][i];
                    }
                }
                return gamo;
            case EMagicType.RemoveTrap:
                for (int i = 0; i < MagicPrefabDic[EMagicType.RemoveTrap].Count; i++)
                {
                    if (!MagicPrefabDic[EMagicType.RemoveTrap][i].activeSelf)
                    {
                        MagicPrefabDic[EMagicType.RemoveTrap][i].SetActive(true);
                        return MagicPrefabDic[EMagicType.RemoveTrap][i];
                    }
                }
                return gamo;
            // No pool is built for this type, so this case always gives null.
            case EMagicType.EnergeticShield:

                return gamo;
            case EMagicType.Summon:
                for (int i = 0; i < MagicPrefabDic[EMagicType.Summon].Count; i++)
                {
                    if (!MagicPrefabDic[EMagicType.Summon][i].activeSelf)
                    {
                        MagicPrefabDic[EMagicType.Summon][i].SetActive(true);
                        return MagicPrefabDic[EMagicType.Summon][i];
                    }
                }
                return gamo;
        }
        return gamo;
    }

    /// <summary>
    /// The same first-free scan as ShowMagicStartPrefab, over the eight Entrance2 objects.
    /// </summary>
    public GameObject ShowMonsterCreatPrefab()
    {
        for (int i = 0; i < MonsterCreatEffectPrefab.Count; i++)
        {
            if (!MonsterCreatEffectPrefab[i].activeSelf)
            {
                MonsterCreatEffectPrefab[i].SetActive(true);
                return MonsterCreatEffectPrefab[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Picks one random slot instead of scanning the list. With 30 Bleed objects of which 29 are
    /// active, a call returns null unless the one free object is drawn. An unknown name or an empty
    /// list also gives null, so callers must handle null.
    /// </summary>
    public GameObject ShowEffectPrefab(string str)
    {
        if (EffectPrefabDic.ContainsKey(str)&&EffectPrefabDic[str].Count>0)
        {
            int id = UnityEngine.Random.Range(0, EffectPrefabDic[str].Count);
            // The null test also catches entries that have been destroyed, because Unity's
            // overloaded equality reports a destroyed object as null.
            if(EffectPrefabDic[str][id]!=null&&!EffectPrefabDic[str][id].activeSelf)
            {
                EffectPrefabDic[str][id].SetActive(true);
                return EffectPrefabDic[str][id];
            }
        }
        return null;
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so the objects linger briefly, but once the
    /// lists are cleared they can no longer be reached through the pools.
    /// </summary>
    public void DestoryAllMagicPrefab()
    {
        for (int i = 0; i < MagicStartPrefab.Count; i++)
        {
            Destroy(MagicStartPrefab[i]);
        }
        MagicStartPrefab.Clear();

        for (int i = 0; i < MagicRemoveExtraPrefab.Count; i++)
        {
            Destroy(MagicRemoveExtraPrefab[i]);
        }
        MagicRemoveExtraPrefab.Clear();

        // Destroying while looping over the keys is allowed because the dictionary itself is not
        // changed until Clear runs after the loop.
        foreach (var magicstr in MagicPrefabDic.Keys)
        {
            for (int i = 0; i < MagicPrefabDic[magicstr].Count; i++)
            {
                Destroy(MagicPrefabDic[magicstr][i]);
            }
        }
        MagicPrefabDic.Clear();
    }

    /// <summary>
    /// Also empties MonsterCreatEffectPrefab, since InitEffectPrefab fills it again.
    /// </summary>
    public void DestoryAllEffectPrefab()
    {
        for (int i = 0; i < MonsterCreatEffectPrefab.Count; i++)
        {
            Destroy(MonsterCreatEffectPrefab[i]);
        }
        MonsterCreatEffectPrefab.Clear();

        foreach(var str in EffectPrefabDic.Keys)
        {
            for (int i = 0; i < EffectPrefabDic[str].Count; i++)
            {
                Destroy(EffectPrefabDic[str][i]);
            }
        }
        EffectPrefabDic.Clear();
    }
    /// <summary>
    /// Destroying the root also destroys every pooled child, and every pool list is emptied while the
    /// dictionary keys stay, so requests give null until an Init call runs. Destroy lands only at
    /// frame end, so objects still present this frame
    /// go under the new root only if an Init call runs later.
    /// </summary>
    public void DestoryAll()
    {
        Destroy(Factory.gameObject);
        MagicStartPrefab.Clear();
        MagicRemoveExtraPrefab.Clear();
        MonsterCreatEffectPrefab.Clear();
        foreach (var list in MagicPrefabDic.Values)
        {
            list.Clear();
        }
        foreach (var list in EffectPrefabDic.Values)
        {
            list.Clear();
        }
        Factory = new GameObject();
        Factory.name = "Factory";
    }
}
