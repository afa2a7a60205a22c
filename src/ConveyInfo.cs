/*
 * Runs a portal scene with four colour themes, named purple, green, blue and red. Start finds the
 * child effect objects, loads six shared materials from Resources and applies the purple theme.
 * Each public method plays one named clip on the Portal animation. The Choise methods, and the
 * Back methods of the green, blue and red themes, also switch the theme. A theme switch sets one
 * background and effect pair active at once, and hands its colours to TweenColor, which Update
 * then blends over two seconds. Start must run before any public method, because every reference
 * is filled there.
 */
using UnityEngine;

public class ConveyInfo : MonoBehaviour
{
	/// <summary>
	/// Animation.Play receives each member's ToString() text, so the member names must match the
	/// clip names exactly. Renaming a member breaks playback of that clip.
	/// </summary>
	private enum ProtalAnimation
	{
		Begin,
		Door1,
		Door1close,
		Door1finish,
		Door1open,
		Door2,
		Door2close,
		Door2finish,
		Door2open,
		Door3,
		Door3close,
		Door3finish,
		Door3open,
		Door4,
		Door4close,
		Door4finish,
		Door4open,
	}
	
	private GameObject ObjBack1;
	private GameObject ObjBack2;
	private GameObject ObjBack3;
	private GameObject ObjBack4;
	private ParticleSystem ParticleMars;
	private GameObject ObjMeteor;
	private GameObject ObjThunder;
	private GameObject ObjWildfire;
	private GameObject ObjFireWorks;
	private Material MaterialCFog1;
	private Material MaterialCgow;
	private Material MaterialSky;
	private Material MaterialStone1;
	private Material MaterialStone2;
	private Material MaterialCBuilding;
	private Animation AnimationProtal;
	/// <summary>
	/// Blend duration in seconds. Update divides elapsed time by it, so after 0.5 s the blend
	/// factor is 0.25.
	/// </summary>
	private float mTweenTimeTotal=2;
	private float mTweenTimeNow;
	/// <summary>
	/// True while a blend is running. Update does nothing while it is false.
	/// </summary>
	private bool mTweenLisen;
	/// <summary>
	/// TweenColor reads each "Before" colour from the live material when a blend starts. A blend
	/// started part-way through another one therefore continues from the partly blended colours
	/// instead of jumping.
	/// </summary>
	private Color mBeforeCFog1;
	private Color mTargetCFog1;
	private Color mBeforeCgow;
	private Color mTargetCgow;
	private Color mBeforeSky;
	private Color mTargetSky;
	private Color mBeforeStone1;
	private Color mTargetStone1;
	private Color mBeforeStone2;
	private Color mTargetStone2;
	private Color mBeforeCBuilding;
	private Color mTargetCBuilding;
	private Color mBeforeMars;
	private Color mTargetMars;


	void Start ()
	{
		// Sets the ambient light to the same grey on every channel, 204/255 ≈ 0.8.
		RenderSettings.ambientLight=new Color(204.0f/255.0f,204.0f/255.0f,204.0f/255.0f);
		//粒子效果
		ObjBack1=transform.FindChild("Conveyscenes/Back1").gameObject;
		ObjBack2=transform.FindChild("Conveyscenes/Back2").gameObject;
		ObjBack3=transform.FindChild("Conveyscenes/Back3").gameObject;
		ObjBack4=transform.FindChild("Conveyscenes/Back4").gameObject;
		ParticleMars=transform.FindChild("Conveyscenes/Mars").GetComponent<ParticleSystem>();
		ObjMeteor=transform.FindChild("Conveyscenes/Meteor").gameObject;
		ObjThunder=transform.FindChild("Conveyscenes/Thunder").gameObject;
		ObjWildfire=transform.FindChild("Conveyscenes/Wildfire").gameObject;
		ObjFireWorks=transform.FindChild("Conveyscenes/Fireworks").gameObject;

		//材质效果
		string path="Effect/Models/Convematerials/";
		// Resources.Load returns the shared asset, so colour changes show on every renderer that
		// uses these materials. The "as" cast gives null if the asset is missing or is not a
		// Material.
		MaterialCFog1=Resources.Load(path+"Cfog1") as Material;
		MaterialCgow=Resources.Load(path+"Cgow") as Material;
		MaterialSky=Resources.Load(path+"Sky") as Material;
		MaterialStone1=Resources.Load(path+"Stone1") as Material;
		MaterialStone2=Resources.Load(path+"Stone2") as Material;
		MaterialCBuilding=Resources.Load(path+"CBuilding") as Material;
		//动画效果
		AnimationProtal=transform.FindChild("Portal").GetComponent<Animation>();

		//初始化紫色
		SetColorPurple();



	}
	
	void Update ()
	{
		if(mTweenLisen)
		{
			mTweenTimeNow+=Time.deltaTime;
			// Example: with 1.2 s elapsed out of 2, t = 0.6, so each colour sits 60% of the way
			// from its start to its target.
			float t=mTweenTimeNow/mTweenTimeTotal;
			if(t<1)
			{
				MaterialCFog1.SetColor("_TintColor",Color.Lerp(mBeforeCFog1,mTargetCFog1,t));
				MaterialCgow.color=Color.Lerp(mBeforeCgow,mTargetCgow,t);
				MaterialSky.SetColor("_Color",Color.Lerp(mBeforeSky,mTargetSky,t));
				MaterialStone1.SetColor("_Color",Color.Lerp(mBeforeStone1,mTargetStone1,t));
				MaterialStone2.SetColor("_Color",Color.Lerp(mBeforeStone2,mTargetStone2,t));
				MaterialCBuilding.SetColor("_Color",Color.Lerp(mBeforeCBuilding,mTargetCBuilding,t));
				// startColor only affects particles emitted from now on. Particles already alive
				// keep their colour.
				ParticleMars.startColor=Color.Lerp(mBeforeMars,mTargetMars,t);
			}
			else
			{
				MaterialCFog1.SetColor("_TintColor",mTargetCFog1);
				MaterialCgow.color=mTargetCgow;
				MaterialSky.SetColor("_Color",mTargetSky);
				MaterialStone1.SetColor("_Color",mTargetStone1);
				MaterialStone2.SetColor("_Color",mTargetStone2);
				MaterialCBuilding.SetColor("_Color",mTargetCBuilding);
				ParticleMars.startColor=mTargetMars;
				mTweenLisen=false;
			}
		}
	}



	/// <summary>
	/// Arguments go in material order: fog tint, glow, sky, stone 1, stone 2, building, then Mars
	/// particle start colour. Resetting mTweenTimeNow restarts the two-second blend.
	/// </summary>
	void TweenColor(Color cfog1,Color cgow,Color sky,Color stone1,Color stone2,Color cBuilding,Color mars)
	{
		mBeforeCFog1=MaterialCFog1.GetColor("_TintColor");
		mTargetCFog1=cfog1;
		mBeforeCgow=MaterialCgow.color;
		mTargetCgow=cgow;
		mBeforeSky=MaterialSky.GetColor("_Color");
		mTargetSky=sky;
		mBeforeStone1=MaterialStone1.GetColor("_Color");
		mTargetStone1=stone1;
		mBeforeStone2=MaterialStone2.GetColor("_Color");
		mTargetStone2=stone2;
		mBeforeCBuilding=MaterialCBuilding.GetColor("_Color");
		mTargetCBuilding=cBuilding;
		mBeforeMars=ParticleMars.startColor;
		mTargetMars=mars;
		mTweenTimeNow=0;
		mTweenLisen=true;
	}


	/// <summary>
	/// Green is paired with the Door2 clips, purple with Door1, blue with Door3 and red with Door4.
	/// </summary>
	public void ChoiseGreen()
	{
		SetColorGreen();
		AnimationProtal.Play(ProtalAnimation.Door2.ToString());
	}

	/// <summary>
	/// Returns to the purple theme while the Door2finish clip plays.
	/// </summary>
	public void BackGreen()
	{
		SetColorPurple();
		AnimationProtal.Play(ProtalAnimation.Door2finish.ToString());
	}

	/// <summary>
	/// The Open and Close methods only play a clip; colours and effect objects stay as they are.
	/// </summary>
	public void OpenGreen()
	{
		AnimationProtal.Play(ProtalAnimation.Door2open.ToString());
		
	}

	public void CloseGreen()
	{
		AnimationProtal.Play(ProtalAnimation.Door2close.ToString());
	}


	/// <summary>
	/// The effect objects switch at once, while the colours take mTweenTimeTotal seconds to arrive.
	/// </summary>
	private void SetColorGreen()
	{
		TweenColor(new Color32(65,100,0,255)
		           ,new Color32(60,80,20,255)
		           ,new Color32(0,40,0,255)
		           ,new Color32(27,30,0,255)
		           ,new Color32(7,62,0,255)
		           ,new Color32(154,158,124,255)
		           ,new Color32(190,255,50,255));
		
		ObjBack1.SetActive(false);
		ObjMeteor.SetActive(false);
		ObjBack2.SetActive(true);
		ObjWildfire.SetActive(true);
		ObjBack3.SetActive(false);
		ObjThunder.SetActive(false);
		ObjBack4.SetActive(false);
		ObjFireWorks.SetActive(false);
	}



	public void ChoisePurple()
	{
		SetColorPurple();
		AnimationProtal.Play(ProtalAnimation.Door1.ToString());
	}
	
	/// <summary>
	/// Unlike the other Back methods, this one plays its clip without resetting the colours or
	/// effects.
	/// </summary>
	public void BackPurple()
	{
		AnimationProtal.Play(ProtalAnimation.Door1finish.ToString());
	}
	
	public void OpenPurple()
	{
		AnimationProtal.Play(ProtalAnimation.Door1open.ToString());
		
	}
	
	public void ClosePurple()
	{
		AnimationProtal.Play(ProtalAnimation.Door1close.ToString());
	}
	
	
	/// <summary>
	/// Default theme, applied by Start and by the Back methods of the green, blue and red themes.
	/// </summary>
	private void SetColorPurple()
	{
		TweenColor(new Color32(118,70,0,255)
		           ,new Color32(70,40,110,255)
		           ,new Color32(37,0,45,255)
		           ,new Color32(25,5,50,255)
		           ,new Color32(70,10,10,255)
		           ,new Color32(165,140,180,255)
		           ,new Color32(255,255,0,255));
		
		// Every theme sets all eight objects explicitly, so the pair left on depends only on the
		// theme called last.
		ObjBack1.SetActive(true);
		ObjMeteor.SetActive(true);
		ObjBack2.SetActive(false);
		ObjWildfire.SetActive(false);
		ObjBack3.SetActive(false);
		ObjThunder.SetActive(false);
		ObjBack4.SetActive(false);
		ObjFireWorks.SetActive(false);
	}



	public void ChoiseBlue()
	{
		SetColorBlue();
		AnimationProtal.Play(ProtalAnimation.Door3.ToString());
	}
	
	public void BackBlue()
	{
		SetColorPurple();
		AnimationProtal.Play(ProtalAnimation.Door3finish.ToString());
	}
	
	public void OpenBlue()
	{
		AnimationProtal.Play(ProtalAnimation.Door3open.ToString());
		
	}
	
	public void CloseBlue()
	{
		AnimationProtal.Play(ProtalAnimation.Door3close.ToString());
	}	
	
	
	/// <summary>
	/// Turns on Back3 and Thunder and turns off the other six objects.
	/// </summary>
	private void SetColorBlue()
	{
		TweenColor(new Color32(0,100,100,255)
		           ,new Color32(0,90,140,255)
		           ,new Color32(0,18,10,255)
		           ,new Color32(0,30,30,255)
		           ,new Color32(0,60,75,255)
		           ,new Color32(125,155,155,255)
		           ,new Color32(110,230,255,255));
		
		ObjBack1.SetActive(false);
		ObjMeteor.SetActive(false);
		ObjBack2.SetActive(false);
		ObjWildfire.SetActive(false);
		ObjBack3.SetActive(true);
		ObjThunder.SetActive(true);
		ObjBack4.SetActive(false);
		ObjFireWorks.SetActive(false);
	}



	public void ChoiseRed()
	{
		SetColorRed();
		AnimationProtal.Play(ProtalAnimation.Door4.ToString());
	}
	
	public void BackRed()
	{
		SetColorPurple();
		AnimationProtal.Play(ProtalAnimation.Door4finish.ToString());
	}
	
	public void OpenRed()
	{
		AnimationProtal.Play(ProtalAnimation.Door4open.ToString());
		
	}
	
	public void CloseRed()
	{
		AnimationProtal.Play(ProtalAnimation.Door4close.ToString());
	}	
	
	
	/// <summary>
	/// Turns on Back4 and FireWorks and turns off the other six objects.
	/// </summary>
	private void SetColorRed()
	{
		TweenColor(new Color32(214,84,0,255)
		           ,new Color32(124,36,15,255)
		           ,new Color32(68,0,0,255)
		           ,new Color32(43,21,0,255)
		           ,new Color32(103,0,0,255)
		           ,new Color32(160,104,128,255)
		           ,new Color32(225,165,0,255));
		
		ObjBack1.SetActive(false);
		ObjMeteor.SetActive(false);
		ObjBack2.SetActive(false);
		ObjWildfire.SetActive(false);
		ObjBack3.SetActive(false);
		ObjThunder.SetActive(false);
		ObjBack4.SetActive(true);
		ObjFireWorks.SetActive(true);
	}




	private void OnGUI()
	{
	}
}
