/*
 * Kernel system that holds the building and troop tech objects in dictionaries keyed by int; its
 * lifecycle methods do no work. HasTech tells whether a facility template's building type has a
 * tech list.
 */
using System.Collections.Generic;

public class TechSystem : KernelSystem
{
    public Dictionary<int, BuildingTech> mBuildingTechs = new Dictionary<int, BuildingTech>();

    public Dictionary<int, MonsterTech> mMonsterTechs = new Dictionary<int, MonsterTech>();

    public TechSystem()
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

    /// <summary>
    /// 是否包含科技的模板
    /// </summary>
    /// <param name="template">设施的模板</param>
    /// <returns></returns>
    public bool HasTech(FacilityTemplate template)
    {
        // Having the key is enough, even if the list stored for it is empty.
        return TechTemplate.BuildingTypesDic.ContainsKey(template.BuildType);
    }
}
