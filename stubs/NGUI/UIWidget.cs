// Stand-in for NGUI's widgets (NGUI library): UIRect, UIWidget, UIBasicSprite and UITexture keep their state
// (alpha, color, size, depth, texture); nothing is drawn.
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
}

public abstract class UIBasicSprite : UIWidget
{
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
}
