// Stand-in for NGUI's layout pieces (NGUI library): UIGrid lays out its active children in cells (on start and
// when repositionNow is set), UIScrollView measures its content and scrolls it, UIProgressBar shows its value as
// the fill of its foreground sprite, UIAnchor places its object at a side of the screen.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
    public enum Arrangement
    {
        Horizontal,
        Vertical
    }

    public enum Sorting
    {
        None,
        Alphabetic
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool repositionNow;

    private void Start()
    {
        Reposition();
    }

    private void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }

    /// <summary>Active children in rows (or columns) of maxPerLine cells, ordered by name when sorted.</summary>
    private void Reposition()
    {
        List<Transform> cells = new List<Transform>();
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf) cells.Add(child);
        }
        if (sorting == Sorting.Alphabetic) cells.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        for (int i = 0; i < cells.Count; i++)
        {
            int line = maxPerLine > 0 ? i / maxPerLine : 0;
            int place = maxPerLine > 0 ? i % maxPerLine : i;
            int column = arrangement == Arrangement.Horizontal ? place : line;
            int row = arrangement == Arrangement.Horizontal ? line : place;
            float z = cells[i].localPosition.z;
            cells[i].localPosition = new Vector3(column * cellWidth, -row * cellHeight, z);
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();

    public OnDragNotification onDragFinished;

    [NonSerialized] private bool mStartKept;
    [NonSerialized] private Vector3 mStart;

    private void Awake()
    {
        KeepStart();
    }

    private void KeepStart()
    {
        if (mStartKept) return;
        mStartKept = true;
        mStart = transform.localPosition;
    }

    /// <summary>The box around the active widgets below the scroll view, in its own space.</summary>
    public Bounds bounds
    {
        get
        {
            bool any = false;
            Vector3 min = Vector3.zero;
            Vector3 max = Vector3.zero;
            foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
            {
                if (!w.enabled) continue;
                Vector3 center = Vector3.zero;
                Vector3 scale = Vector3.one;
                for (Transform t = w.transform; t != transform; t = t.parent)
                {
                    center = Vector3.Scale(center, t.localScale) + t.localPosition;
                    scale = Vector3.Scale(scale, t.localScale);
                }
                Vector3 half = new Vector3(Math.Abs(w.width * scale.x) * 0.5f, Math.Abs(w.height * scale.y) * 0.5f, 0f);
                Vector3 a = center - half;
                Vector3 b = center + half;
                min = any ? new Vector3(Math.Min(min.x, a.x), Math.Min(min.y, a.y), 0f) : a;
                max = any ? new Vector3(Math.Max(max.x, b.x), Math.Max(max.y, b.y), 0f) : b;
                any = true;
            }
            return new Bounds((min + max) * 0.5f, max - min);
        }
    }

    /// <summary>Scrolls to that part of the content (0 = start, 1 = end) beyond the panel's clip region.</summary>
    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        KeepStart();
        UIPanel panel = GetComponent<UIPanel>();
        Vector4 clip = panel != null ? panel.baseClipRegion : Vector4.zero;
        Bounds b = bounds;
        float overX = Math.Max(0f, b.size.x - clip.z);
        float overY = Math.Max(0f, b.size.y - clip.w);
        transform.localPosition = new Vector3(mStart.x - Mathf.Clamp01(x) * overX, mStart.y + Mathf.Clamp01(y) * overY, mStart.z);
    }
}

public class UIProgressBar : UIWidgetContainer
{
    public UIWidget foregroundWidget;

    [SerializeField]
    private float mValue = 1f;

    /// <summary>0 to 1; a foreground sprite shows it as its fill.</summary>
    public float value
    {
        get { return mValue; }
        set
        {
            mValue = Mathf.Clamp01(value);
            UIBasicSprite sprite = foregroundWidget as UIBasicSprite;
            if (sprite != null) sprite.fillAmount = mValue;
        }
    }
}

public class UIAnchor : MonoBehaviour
{
    public enum Side
    {
        BottomLeft,
        Left,
        TopLeft,
        Top,
        TopRight,
        Right,
        BottomRight,
        Bottom,
        Center
    }

    public Camera uiCamera;
    public Side side = Side.Center;
    public Vector2 pixelOffset = Vector2.zero;
    public bool runOnlyOnce = true;

    /// <summary>Places the object at its side of the screen (UI units are pixels, origin at the center).</summary>
    private void Update()
    {
        float x = side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft ? -0.5f
            : side == Side.BottomRight || side == Side.Right || side == Side.TopRight ? 0.5f : 0f;
        float y = side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight ? -0.5f
            : side == Side.TopLeft || side == Side.Top || side == Side.TopRight ? 0.5f : 0f;
        float z = transform.localPosition.z;
        transform.localPosition = new Vector3(x * Screen.width + pixelOffset.x, y * Screen.height + pixelOffset.y, z);
        if (runOnlyOnce) enabled = false;
    }
}
