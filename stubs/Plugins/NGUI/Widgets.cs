// Stand-in for NGUI's UIRect, UIWidget, UILabel, UISprite, UITexture, UIPanel and UIAnchor:
// they keep the values the game sets (nothing is drawn).
using UnityEngine;

/// <summary>
/// Each property just reads or writes its serialized field, with none of NGUI's redraw marking; a
/// widget's alpha is its colour's alpha channel, while a panel clamps alpha into its own field.
/// </summary>
public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mDepth;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public int width { get { return mWidth; } set { mWidth = value; } }
	public int height { get { return mHeight; } set { mHeight = value; } }
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 16;

	public string text { get { return mText; } set { mText = value ?? ""; } }
	public int fontSize { get { return mFontSize; } set { mFontSize = value; } }
}

public class UISprite : UIWidget
{
	[SerializeField] string mSpriteName;
	[SerializeField] float mFillAmount = 1f;

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;
	[SerializeField] Shader mShader;

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
	public Shader shader { get { return mShader; } set { mShader = value; } }
}

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
}

public class UIAnchor : MonoBehaviour
{
}
