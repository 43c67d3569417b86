// Stand-in for NGUI's widgets (UIWidget, UIBasicSprite, UISprite, UITexture, UILabel), UIPanel, UISlider, UIScrollView,
// UIButtonScale and UIStretch: plain holders of the values the game sets. A label prints its text on the screen log
// ("[label] UI Root/ScorePanel/speed: 120") when it is set on an active object, or appears, and differs from the last one printed;
// a texture prints its picture's name ("[picture] UI Root/ScorePanel/playerPicture: SnapShot") when an active one gets another one.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public int depth;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UIBasicSprite : UIWidget
{
	public enum Type
	{
		Filled = 1,
	}

	public enum FillDirection
	{
		Radial360 = 1,
	}

	public Type type;
	public FillDirection fillDirection;
	public bool invert;
	public float fillAmount = 1f;
}

public class UISprite : UIBasicSprite
{
	public string spriteName;
	public Object atlas;
}

public class UITexture : UIBasicSprite
{
	private Texture mTexture;

	public Texture mainTexture
	{
		get { return mTexture; }
		set
		{
			if (value != null && value != mTexture && gameObject.activeInHierarchy)
				ScreenLog.Write("[picture] " + transform.Path + ": " + value.name);
			mTexture = value;
		}
	}
}

public class UILabel : UIWidget
{
	private string mText = "";
	private string mPrinted;

	public string text
	{
		get { return mText; }
		set
		{
			mText = value ?? "";
			if (gameObject.activeInHierarchy && mText != mPrinted)
			{
				mPrinted = mText;
				ScreenLog.Write("[label] " + transform.Path + ": " + mText);
			}
		}
	}

	// A label that appears shows the text set while it was hidden.
	private void OnEnable()
	{
		if (mText.Length > 0)
			text = mText;
	}
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
}

public class UISlider : MonoBehaviour
{
	public UIWidget backgroundWidget;
	public Transform thumb;

	private float mValue;
	private int mPrinted = -1;

	// The bar is printed in tenths, when an active one reaches another tenth.
	public float value
	{
		get { return mValue; }
		set
		{
			mValue = Mathf.Clamp01(value);
			int tenths = Mathf.FloorToInt(mValue * 10f);
			if (gameObject.activeInHierarchy && tenths != mPrinted)
			{
				mPrinted = tenths;
				ScreenLog.Write("[bar] " + transform.Path + ": " + (tenths * 10) + "%");
			}
		}
	}

	// A bar that appears shows the value set while it was hidden.
	private void OnEnable()
	{
		if (mValue > 0f || mPrinted >= 0)
			value = mValue;
	}
}

public class UIScrollView : MonoBehaviour
{
	private const float scrollWheelFactor = 0.25f;

	// Moves the content as a mouse wheel step would (positive delta scrolls up).
	public void Scroll(float delta)
	{
		transform.localPosition += new Vector3(0f, -delta * scrollWheelFactor, 0f);
	}
}

public class UIButtonScale : MonoBehaviour
{
}

public class UIStretch : MonoBehaviour
{
	public Vector2 relativeSize = Vector2.one;
}
