/*
 * Fills one unit row of the end-of-battle summary. The used count is the unit's before counts
 * minus its remaining counts, and the death count shown is capped at that number. The face and
 * level come from the template that matches the unit type. The second overload fills a magic row
 * straight from a template and a count.
 */
using UnityEngine;

public class CombatEndUnitIcon : MonoBehaviour
{
    public UISprite Face;
    public UITable TableStar;
	public GameObject StarModel;
	public UILabel LvValue;
	public UILabel NumberValue;
    public UILabel LabelDeath;

    public UISprite SpriteBG;

	CombatUnit mCombatUnit;

    public void InitUnitIcon(CombatUnit unit)
    {
        mCombatUnit = unit;
        // Example: BeforeCount 10 plus BeforeFreeCount 2, minus Count 4 and FreeCount 1, gives 7
        // used.
        NumberValue.text = (mCombatUnit.BeforeCount + mCombatUnit.BeforeFreeCount - mCombatUnit.Count - mCombatUnit.FreeCount) + "";
        LabelDeath.text = mCombatUnit.GetTotalDeathCount().ToString();
        // Deaths never show above the used count, e.g. 9 deaths with 7 used shows 7.
        if (mCombatUnit.GetTotalDeathCount() > mCombatUnit.BeforeCount + mCombatUnit.BeforeFreeCount - mCombatUnit.Count - mCombatUnit.FreeCount)
        {
            LabelDeath.text = (mCombatUnit.BeforeCount + mCombatUnit.BeforeFreeCount - mCombatUnit.Count - mCombatUnit.FreeCount).ToString();
        }
        switch (mCombatUnit.CombatUnitType)
        {
            case ECombatUnitType.Monster:
                Face.spriteName = mCombatUnit.MonsterTemplate.ExtendTemplate.Face;
                LvValue.text = mCombatUnit.MonsterTemplate.Level + "";
                break;
            case ECombatUnitType.Magic:
                Face.spriteName = mCombatUnit.MagicTemplate.Face;
                LvValue.text = mCombatUnit.MagicTemplate.Level + "";
                // Magic and Item rows clear the death label because their deaths do not apply.
                LabelDeath.text = string.Empty;
                break;
            case ECombatUnitType.Item:
                Face.spriteName = mCombatUnit.Item.mTemplate.ConsumablesTemplate.Icon;
                // Items hide the level's parent object and show a background sprite instead.
                LvValue.transform.parent.gameObject.SetActive(false);
                LabelDeath.text = string.Empty;
                SpriteBG.gameObject.SetActive(true);
                SpriteBG.spriteName = mCombatUnit.Item.mTemplate.ConsumablesTemplate.BGName;
                break;
            case ECombatUnitType.Dragon:
                // Any type not listed keeps its previous face and level.
                Face.spriteName = "SummonDragon";
                // Dragon rows need the DragonCombatUnit cast to reach ShowLevel.
                LvValue.text = ((DragonCombatUnit)mCombatUnit).Template.ShowLevel + "";
                break;
        }           
    }
    public void InitUnitIcon(MagicTemplate template, int number)
    {
        Face.spriteName = template.Face;
        LvValue.text = template.Level + "";
        NumberValue.text = number + "";
        LabelDeath.text = string.Empty;
    }

	void InitStar(int number)
	{		
		LvValue.text = number + "";
	}
}
