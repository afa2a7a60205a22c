/*
 * Switches a model between up to four visual variants. Each variant is a scale multiplier on the
 * remembered base scale plus a string of '1'/'0' flags that turns the object's Transforms on or
 * off by position. Start applies the variant picked by TechNum when TestSymbol is set.
 * InitMonsterTechModel and InitBuildingTechModel pick it from the last decimal digit of a
 * MonsterSkillBuff or BuildingSkillBuff value.
 */
using System.Collections.Generic;
using UnityEngine; 
public class TechModelBuffShow : MonoBehaviour {

    /// <summary>
    /// Only read in Start; when false, Start leaves scale and children as they are.
    /// </summary>
    public bool TestSymbol;

    //0表示没有技能效果，1表示buff1技能效果，2表示buff2技能效果 
    public int TechNum;
    //当激活技能时，将其他的特效设置显示函数关闭 
    public string Tech0Info; 
    /// <summary>
    /// Character i controls the i-th Transform from GetComponentsInChildren with inactive ones
    /// included, and index 0 is this object's own Transform. The string must not be longer than
    /// that list, or indexing throws.
    /// </summary>
    public string Tech1Info;
    /// <summary>
    /// Multiplies NormalScale, not the current scale; the default 1 keeps the base size.
    /// </summary>
    public float Tech1BiggerNum = 1;
    public string Tech2Info;
    public float Tech2BiggerNum = 1; 
    public string Tech3Info;
    public float Tech3BiggerNum = 1; 

    /// <summary>
    /// Captured from localScale the first time it is still zero, so repeated calls start from the
    /// same base. With base 1 and multiplier 1.2, two calls give 1.2, not 1.44.
    /// </summary>
    Vector3 NormalScale;
	// Use this for initialization
	void Start () {
        if (NormalScale==Vector3.zero)
        {
            NormalScale = this.transform.localScale;  
        }

        if (TestSymbol)
        {
            List<Transform> EffectList = new List<Component>(this.transform.GetComponentsInChildren(typeof(Transform), true)).ConvertAll<Transform>(convert => (Transform)convert);
            if (TechNum == 1 )
            { 
                this.transform.localScale = NormalScale * Tech1BiggerNum;
                for (int i = 0; i < Tech1Info.Length; i++)
                {
                    EffectList[i].gameObject.SetActive(Tech1Info.Substring(i, 1) == "1");
                } 
            }
            else if (TechNum == 2 )
            {
                this.transform.localScale = NormalScale * Tech2BiggerNum;
                for (int i = 0; i < Tech2Info.Length; i++)
                {
                    EffectList[i].gameObject.SetActive(Tech2Info.Substring(i, 1) == "1"); 
                }  
            }
            else if (TechNum == 3)
            {
                this.transform.localScale = NormalScale * Tech3BiggerNum;
                for (int i = 0; i < Tech3Info.Length; i++)
                {
                    EffectList[i].gameObject.SetActive(Tech3Info.Substring(i, 1) == "1");
                }  
            }
            else
            {
                // Any TechNum other than 1, 2 or 3 falls back to the Tech0 variant here, unlike
                // the Init methods.
                this.transform.localScale = NormalScale;
                for (int i = 0; i < Tech0Info.Length; i++)
                {
                    EffectList[i].gameObject.SetActive(Tech0Info.Substring(i, 1) == "1");
                }  
            }
            
        }  
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// 初始化 士兵技能buff
    /// </summary>
    public void InitMonsterTechModel(MonsterSkillBuff  Type)
    {
        if (NormalScale == Vector3.zero)
        {
            NormalScale = this.transform.localScale;
        }
        BattleUnit battleUnit = this.GetComponent<BattleUnit>(); 
        // Rebuilt on every call, so children added since the last call are counted.
        List<Transform> EffectList = new List<Component>(this.transform.GetComponentsInChildren(typeof(Transform), true)).ConvertAll<Transform>(convert => (Transform)convert);
        int tempType = (int)Type;
        // Only the last decimal digit selects the variant: a value of 21 uses Tech1, and 32 uses
        // Tech3.
        if (tempType % 10 == 1)
        {
            this.transform.localScale = NormalScale * Tech1BiggerNum;
            for (int i = 0; i < Tech1Info.Length; i++)
            {
                EffectList[i].gameObject.SetActive(Tech1Info.Substring(i, 1) == "1");
            }
        }
        else if (tempType % 10 == 2)
        {
            this.transform.localScale = NormalScale * Tech2BiggerNum;
            for (int i = 0; i < Tech2Info.Length; i++)
            {
                EffectList[i].gameObject.SetActive(Tech2Info.Substring(i, 1) == "1");
            }
        }
        else if (tempType % 10 == 3)
        {
            this.transform.localScale = NormalScale * Tech3BiggerNum;
            for (int i = 0; i < Tech3Info.Length; i++)
            {
                EffectList[i].gameObject.SetActive(Tech3Info.Substring(i, 1) == "1");
            }
        }
        // Tech0 applies only to exactly 0. A value such as 10 or 25 matches no branch and changes
        // nothing.
        if (tempType == 0)
        {
            this.transform.localScale = NormalScale;
            for (int i = 0; i < Tech0Info.Length; i++)
            {
                EffectList[i].gameObject.SetActive(Tech0Info.Substring(i, 1) == "1");
            }
        } 
    }

    /// <summary>
    /// 初始化 建筑技能buff
    /// </summary>
    public void InitBuildingTechModel(BuildingSkillBuff Type)
    {
        if (NormalScale == Vector3.zero)
        {
            NormalScale = this.transform.localScale;
        } 
        // Uses the same digit-based selection as InitMonsterTechModel, applied to the building
        // enum.
        List<Transform> EffectList = new List<Component>(this.transform.GetComponentsInChildren(typeof(Transform), true)).ConvertAll<Transform>(convert => (Transform)convert);
        int tempType = (int)Type;
        if (tempType % 10 == 1)
        {
            this.transform.localScale = NormalScale * Tech1BiggerNum;
            for (int i = 0; i < Tech1Info.Length; i++)
            {
                EffectList[i].gameObject.SetActive(Tech1Info.Substring(i, 1) == "1");
            }
        }
        else if (tempType % 10 == 2)
        {
            this.transform.localScale = NormalScale * Tech2BiggerNum;
            for (int i = 0; i < Tech2Info.Length; i++)
            {
                EffectList[i].gameObject.SetActive(Tech2Info.Substring(i, 1) == "1");
            }
        }
        else if (tempType % 10 == 3)
        {
            this.transform.localScale = NormalScale * Tech3BiggerNum;
            for (int i = 0; i < Tech3Info.Length; i++)
            {
                EffectList[i].gameObject.SetActive(Tech3Info.Substring(i, 1) == "1");
            }
        }
        if (tempType == 0)
        {
            this.transform.localScale = NormalScale;
            for (int i = 0; i < Tech0Info.Length; i++)
            {
                EffectList[i].gameObject.SetActive(Tech0Info.Substring(i, 1) == "1");
            }
        } 
    }
}
