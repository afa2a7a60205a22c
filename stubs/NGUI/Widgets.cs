// Stand-in for the NGUI widget library: the drawn widgets (label, sprite, texture), atlases and text colour codes.
// Nothing is drawn; each widget keeps the state the game gives it, so the host can show it.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Base of widgets and panels: its object, its transform, its alpha and the nearest widget above it.</summary>
public class UIRect : MonoBehaviour
{
	[SerializeField] float mAlpha = 1f;

	public GameObject cachedGameObject { get { return gameObject; } }
	public Transform cachedTransform { get { return transform; } }

	public virtual float alpha { get { return mAlpha; } set { mAlpha = value; } }

	/// <summary>The first widget or panel on the objects above this one (a blank object answers with a new one); null when there is none.</summary>
	public UIRect parent
	{
		get
		{
			for (Transform p = transform.parent; p != null; p = p.parent)
			{
				UIRect rect = p.GetComponent<UIRect>();
				if (rect != null) return rect;
			}
			return null;
		}
	}
}

/// <summary>A widget: something with a colour (its alpha is the colour's alpha).</summary>
public class UIWidget : UIRect
{
	[SerializeField] Color mColor = Color.white;

	public Color color { get { return mColor; } set { mColor = value; } }

	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";

	public Color effectColor = Color.black;

	/// <summary>The shown text; null is kept as an empty string.</summary>
	public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	[SerializeField] string mSpriteName;
	[SerializeField] float mFillAmount = 1f;

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }

	/// <summary>Sizes the sprite to its picture; nothing is drawn here, so there is no size to take.</summary>
	public void MakePixelPerfect() { }
}

public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;
	[SerializeField] Shader mShader;

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
	public Shader shader { get { return mShader; } set { mShader = value; } }
}

/// <summary>The frames of one atlas, by sprite name.</summary>
public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();
}

/// <summary>One frame of an atlas: its name and where it sits in the atlas picture.</summary>
public class UISpriteData
{
	public string name = "Sprite";
	public int x;
	public int y;
	public int width;
	public int height;

	public void CopyFrom(UISpriteData sd)
	{
		name = sd.name;
		x = sd.x;
		y = sd.y;
		width = sd.width;
		height = sd.height;
	}
}

/// <summary>Text helpers: colour codes written into label text as [RRGGBB].</summary>
public static class NGUIText
{
	public static string EncodeColor(Color c)
	{
		int r = Mathf.RoundToInt(Mathf.Clamp01(c.r) * 255f);
		int g = Mathf.RoundToInt(Mathf.Clamp01(c.g) * 255f);
		int b = Mathf.RoundToInt(Mathf.Clamp01(c.b) * 255f);
		return (r << 16 | g << 8 | b).ToString("X6");
	}
}
