/*
 * Shows a monster's face in the tech list. When the type has no entry in
 * TechTemplate.MonsterTypesDic, the icon is grayed out, its badges are hidden and its collider is
 * disabled. Otherwise the New badge stays visible until the player town reports the tech as
 * viewed. The selected tech's icon is shown unless the default tech is in use.
 */
using UnityEngine;

public class TechMonsterIcon : MonoBehaviour
{
    public EMonsterType monsterType;
    public GameObject New;
    public UISprite Face;
    public UISprite Tech;

    public void Init(EMonsterType monsterType)
    {
        this.monsterType = monsterType;
        var monsterTemplate = GameWorld.GetMonsterTemplateByType(monsterType, GameApp.GameWorld.PlayerTown);
        Face.spriteName = monsterTemplate.ExtendTemplate.Face;

        bool isContains = TechTemplate.MonsterTypesDic.ContainsKey(monsterType);
        if (!isContains)
        {
            Tech.gameObject.SetActive(false);
            New.SetActive(false);
            gameObject.GetComponent<BoxCollider>().enabled = false;
            Face.atlas = GameGui.AtlasToGray(Face.atlas); 
        }
        else
        {
            // The New badge shows only while the town has not marked this monster's tech as
            // viewed.
            New.SetActive(!GameApp.GameWorld.PlayerTown.IsViewMonsterTech(monsterType));
            gameObject.GetComponent<BoxCollider>().enabled = true;
            // Reads the town's tech entry for any type listed in MonsterTypesDic.
            var tech = GameApp.GameWorld.PlayerTown.mMonsterTechs[monsterType];
            if (tech.isUseDefaultTech())
            {
                Tech.gameObject.SetActive(false);
            }
            else
            {
                var techTemplate = tech.GetTechTemplateUse();
                Tech.spriteName = techTemplate.Icon;
                Tech.atlas = techTemplate.AtlasIcon;
            }
        }
    }
}
