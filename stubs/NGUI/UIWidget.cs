// Stand-in for NGUI's widgets (NGUI library): UIRect, UIWidget, UIBasicSprite, UISprite, UITexture, UILabel,
// UIFont and UIPanel keep their state (alpha, color, size, depth, sprite, fill, flip, texture, text, font);
// nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public GameObject cachedGameObject { get { return gameObject; } }

    public Transform cachedTransform { get { return transform; } }

    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;
    public int depth;

    public override float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    /// <summary>There is no art to size the widget by: the widget only snaps to whole pixels.</summary>
    public virtual void MakePixelPerfect()
    {
        Vector3 p = cachedTransform.localPosition;
        cachedTransform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
    }
}

public abstract class UIBasicSprite : UIWidget
{
    public enum Flip
    {
        Nothing,
        Horizontally,
        Vertically,
        Both
    }

    public Flip flip = Flip.Nothing;

    [SerializeField]
    private float mFillAmount = 1f;

    /// <summary>How much of a filled sprite shows, 0 to 1.</summary>
    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}

public class UISprite : UIBasicSprite
{
    public string spriteName;
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
}

/// <summary>A bitmap font: a placeholder with a name, no glyphs.</summary>
public class UIFont : MonoBehaviour
{
}

public class UILabel : UIWidget
{
    [SerializeField]
    private string mText = "";

    public int fontSize = 16;
    public UIFont bitmapFont;

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }
}

public class UIPanel : UIRect
{
    [SerializeField]
    private float mAlpha = 1f;

    public int depth;

    /// <summary>The clipped area (center x, center y, width, height) that a scroll view shows.</summary>
    public Vector4 baseClipRegion = new Vector4(0f, 0f, 300f, 200f);

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }
}
