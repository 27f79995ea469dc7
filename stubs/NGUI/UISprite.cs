// Stand-in for NGUI's sprite widgets (UIBasicSprite, UISprite, UI2DSprite, UITexture) and UIAtlas: keep the picture and fill set on them; draw nothing.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	[SerializeField]
	float mFillAmount = 1f;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}

public class UISprite : UIBasicSprite
{
	[SerializeField]
	UIAtlas mAtlas;
	[SerializeField]
	string mSpriteName;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}

	// Takes the size the atlas gives the sprite, when the atlas knows it.
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		UISpriteData sp = mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
		if (sp != null && sp.width > 0 && sp.height > 0)
		{
			width = sp.width;
			height = sp.height;
		}
	}
}

public class UI2DSprite : UIBasicSprite
{
	[SerializeField]
	Sprite mSprite;

	public Sprite sprite2D
	{
		get { return mSprite; }
		set { mSprite = value; }
	}

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mSprite != null)
		{
			width = Mathf.RoundToInt(mSprite.rect.width);
			height = Mathf.RoundToInt(mSprite.rect.height);
		}
	}
}

public class UITexture : UIBasicSprite
{
	[SerializeField]
	Texture mTexture;
	[SerializeField]
	Rect mRect = new Rect(0f, 0f, 1f, 1f);

	public Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}

	public Rect uvRect
	{
		get { return mRect; }
		set { mRect = value; }
	}

	// Takes the size of the shown part of the texture.
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mTexture != null)
		{
			width = Mathf.RoundToInt(mTexture.width * mRect.width);
			height = Mathf.RoundToInt(mTexture.height * mRect.height);
		}
	}
}

// One sprite of an atlas: its name and size.
public class UISpriteData
{
	public string name;
	public int width;
	public int height;
}

public class UIAtlas : MonoBehaviour
{
	// Filled from the atlas asset by whoever loads it.
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return null;
		}
		return spriteList.Find(s => s.name == name);
	}
}
