// Stand-in for NGUI 2: widgets (UIWidget, UILabel, UISprite, UITexture), UIFont and UIPanel. They keep their state; nothing is drawn.
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public int depth;
	public Pivot pivot = Pivot.Center;

	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}
}

public class UIFont : MonoBehaviour { }

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline }

	string mText = "";
	public UIFont font;
	public int lineWidth;
	public Effect effectStyle = Effect.None;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	// Printed size in line heights (NGUI: printed size / font size): a CJK character counts 1, others 0.5;
	// lines wrap at lineWidth (pixels, divided by the label's scale as in NGUI); color codes are not printed.
	public Vector2 relativeSize
	{
		get
		{
			float max = (lineWidth > 0 && transform.localScale.x > 0f) ? lineWidth / transform.localScale.x : float.MaxValue;
			float w = 0f; int lines = 0;
			foreach (string line in Regex.Replace(mText, @"\[([0-9a-fA-F]{6}|-)\]", "").Split('\n'))
			{
				float lw = 0f;
				foreach (char ch in line) lw += ch >= '\u2E80' ? 1f : 0.5f;
				lines += lw > max ? (int)Math.Ceiling(lw / max) : 1;
				w = Math.Max(w, Math.Min(lw, max));
			}
			return new Vector2(w, lines);
		}
	}
}

public class UISprite : UIWidget
{
	public string spriteName;
	float mFill = 1f;

	public float fillAmount
	{
		get { return mFill; }
		set { mFill = Math.Clamp(value, 0f, 1f); }
	}
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIPanel : MonoBehaviour
{
	float mAlpha = 1f;
	public Vector4 clipRange;	// x, y: center in the panel's space; z, w: size

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Math.Clamp(value, 0f, 1f); }
	}
}
