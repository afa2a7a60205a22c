/*
 * Fills a hero slot with the hero's type, spirit timer, rest marker, level, stars, HP and face,
 * then keeps the rest marker and HP current each frame. Init is the entry point; a null hero sets
 * only the lock and hides the hero node.
 */
using UnityEngine;
using System.Collections;

public class SamHeroIconSlot : MonoBehaviour {

	public  GameObject Lock;
	public  UISprite HeroType;
	public  UILabel BloodEffectLabel;
	public  GameObject BloodNode;
	public  GameObject Rest;
	public  UILabel Level;
	public  UITable TableStar;
	public  GameObject Star;
	public  UISlider HP;
	public  UISprite Face;
	public  GameObject HeroNode;
	
	
	public Hero Hero;
	
	public  void Init(Hero hero, bool bLock)
	{
		this.Hero = hero;
		
		Lock.gameObject.SetActive(bLock);
		// Overridden by the assignment at the end of Init, which shows the node only when a hero
		// is present.
		HeroNode.gameObject.SetActive(hero == null);
		
		if (hero != null)
		{
			HeroType.spriteName = hero.mMonsterTemplate.ExtendTemplate.AttibuteTypeSprite;
			// A positive SpiritStartTime shows the blood node with the spirit time left.
			if(hero.SpiritStartTime > 0)
			{
				BloodNode.SetActive(true);
				BloodEffectLabel.text = GameWorld.GetTimeString(hero.GetSpiritTimeLeft(), false)+string.Empty;
			}
			else
			{
				BloodNode.SetActive(false);
			}
			Rest.SetActive(hero.mState == 0 ? false : true);
			Level.text = hero.mMonsterTemplate.Level + string.Empty;
			// Star children are reused: all are hidden, then the first mStar are shown, adding
			// copies of Star when there are too few; 3 children with mStar 5 adds two.
			for (int i = 0; i < TableStar.transform.childCount; i++)
			{
				TableStar.transform.GetChild(i).gameObject.SetActive(false);
			}
			for (int i = 0; i < hero.mStar; i++)
			{
				GameObject star = null;
				if (i < TableStar.transform.childCount)
				{
					star = TableStar.transform.GetChild(i).gameObject;
				}
				else
				{
					star = NGUITools.AddChild(TableStar.gameObject, this.Star);
				}

				star.SetActive(true);
			}
			
			
			// Layout is redone at the end of the frame, so stars shown or added above are
			// positioned once active.
			StartCoroutine(
				ReposStars(TableStar)
				);
			
			HP.value = hero.mHpLife;
			Face.spriteName = hero.mMonsterTemplate.ExtendTemplate.Face;
		}

		HeroNode.SetActive(!(hero == null));
	}
	
	IEnumerator ReposStars(UITable starTable)
	{ 
		yield return new WaitForEndOfFrame();
		starTable.Reposition(); 
	}
	
	public bool HasHero
	{
		get { return Hero != null; }
	}
	
	/// <summary>
	/// Reads Hero with no null check, so HasHero must be true first.
	/// </summary>
	public bool Resting 
	{
		get {
			return Hero.mState == 0 ? false : true;
		}
	}
	
	void Update()
	{
		if (HasHero)
		{
			Rest.SetActive(Hero.mState == 0 ? false : true);
			HP.value = Hero.mHpLife;
		}
	}
}
