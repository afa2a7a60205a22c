/*
 * Acts as a lazily created single instance that builds and caches the TarBuff lists for passive
 * skill templates. It keeps one dictionary for attack skills and one for defence skills.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 被动技能 作用效果buff
/// </summary>
public class PassiveSkill
{
    private static PassiveSkill instance = null; 
    public Dictionary<PassiveSkillTemplate, List<TarBuff>> AttactPassiveSkillTarBuffDic = new Dictionary<PassiveSkillTemplate, List<TarBuff>>();  
	public Dictionary<PassiveSkillTemplate, List<TarBuff>> DefencePassiveSkillTarBuffDic = new Dictionary<PassiveSkillTemplate, List<TarBuff>>();  
  
    public static PassiveSkill GetInstance()
    {
		if(PassiveSkill.instance == null)
		{
			PassiveSkill.instance = new PassiveSkill();
		}
        return PassiveSkill.instance;
    }

    /// <summary>
    /// 初始化攻击型被动技能buff
    /// </summary>
    public void InitAttackPassiveSkills(PassiveSkillTemplate pst,float BuffExtraAdd = 1f)
    {
		List<TarBuff> tempTarBuff = new List<TarBuff>();
		// Only the first two Effects entries are read. A zero entry is skipped; any other id is
		// looked up in BuffTemplate and wrapped with BuffExtraAdd as its scale.
		for(int i = 0; i < 2; i ++)
		{
	
            if (pst.Effects[i] != 0)
            {
                BuffTemplate bufftemplate = BuffTemplate.GetTemplate(pst.Effects[i]);
                TarBuff tarbuff = new TarBuff(bufftemplate, BuffExtraAdd);
                tempTarBuff.Add(tarbuff);
            }
		
		}
		// A template already present keeps its first list, and the list just built is discarded. A
		// later BuffExtraAdd for the same template therefore has no effect.
		if(!AttactPassiveSkillTarBuffDic.ContainsKey(pst))
		{
        	AttactPassiveSkillTarBuffDic.Add(pst,tempTarBuff);
		}
    }


    public void InitDefencePassiveSkills(PassiveSkillTemplate pst, float BuffExtraAdd = 1f)
    {
		List<TarBuff> tempTarBuff = new List<TarBuff>();
		for(int i = 0; i < 2; i ++)
		{
			
            if (pst.Effects[i] != 0)
            {
                BuffTemplate bufftemplate = BuffTemplate.GetTemplate(pst.Effects[i]);
                TarBuff tarbuff = new TarBuff(bufftemplate,BuffExtraAdd);
                tempTarBuff.Add(tarbuff);
            }
		
		}
		if(!DefencePassiveSkillTarBuffDic.ContainsKey(pst))
		{
        	DefencePassiveSkillTarBuffDic.Add(pst,tempTarBuff);
		}
    }

    
}
