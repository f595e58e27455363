// Stand-in for NGUI 3.x (global namespace): widgets, panels, grids and effects keep their values; nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    float mAlpha = 1f;
    public virtual float alpha { get => mAlpha; set => mAlpha = value; }
    public void UpdateAnchors() { }
}

public class UIWidget : UIRect
{
    public enum Pivot { Center, BottomLeft, Bottom, BottomRight }
    public Pivot pivot { get; set; } = Pivot.Center;
    public Color color { get; set; } = Color.white;
    public int depth { get; set; }
    // Every widget has NGUI's default size of 100 x 100.
    public Vector2 localSize => new Vector2(100, 100);
    public override float alpha { get => color.a; set { var c = color; c.a = value; color = c; } }
    public virtual void MakePixelPerfect() { }
}

public class UIBasicSprite : UIWidget
{
    public float fillAmount { get; set; } = 1f;
    public bool invert { get; set; }
}

public class UISprite : UIBasicSprite
{
    public string spriteName { get; set; }
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture { get; set; }
}

public class UILabel : UIWidget
{
    string mText = "";
    public string text { get => mText; set => mText = value ?? ""; }
    public int fontSize { get; set; } = 16;
    public Color gradientTop { get; set; } = Color.white;
    public Color gradientBottom { get; set; } = Color.white;
}

public class UIPanel : UIRect
{
    public enum RenderQueue { Automatic, StartAt }
    public RenderQueue renderQueue = RenderQueue.Automatic;
    public int startingRenderQueue = 3000;
    public int depth { get; set; }
    public Vector2 GetViewSize() => new Vector2(Screen.width, Screen.height);
}

public class UIProgressBar : MonoBehaviour
{
    float mValue = 1f;
    public float value { get => mValue; set => mValue = Mathf.Clamp01(value); }
}

public class UIScrollBar : UIProgressBar { }
public class UISlider : UIProgressBar { }
public class UIScrollView : MonoBehaviour { }
public class UIRoot : MonoBehaviour { }
public class UIEventTrigger : MonoBehaviour { }

public class UIGrid : MonoBehaviour
{
    public float cellHeight = 200f;

    // Lays the active children out in one column, cellHeight apart, top down.
    public void Reposition()
    {
        int row = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (child.gameObject.activeSelf) child.localPosition = new Vector3(0, -cellHeight * row++, child.localPosition.z);
        }
    }
}

public class UIInput : MonoBehaviour
{
    public string value { get; set; } = "";
    public string defaultText { get; set; } = "";
}

public class UIButtonScale : MonoBehaviour
{
    public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
    public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
    public float duration = 0.2f;
}

public class AnimatedAlpha : MonoBehaviour
{
    public float alpha = 1f;

    void LateUpdate()
    {
        var rect = GetComponent<UIRect>();
        if (rect != null) rect.alpha = alpha;
    }
}

public class SpringPanel : MonoBehaviour
{
    public Vector3 target;

    // Arrives at once: moves the panel to its target and turns itself off.
    void Update()
    {
        transform.localPosition = target;
        enabled = false;
    }

    /// <summary>
    /// The strength is ignored and the position is set before Begin returns, where NGUI's
    /// SpringPanel eases toward it over several frames.
    /// </summary>
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.enabled = true;
        go.transform.localPosition = pos;
        return sp;
    }
}

// The project's copy of NGUI's typewriter: SetText shows the whole text on the label and stays "typing"
// for as long as 20 characters a second would take.
public class TypewriterEffect : MonoBehaviour
{
    const float CharsPerSecond = 20f;
    float mRemaining;

    public bool isActive { get; private set; }

    public void SetText(string text)
    {
        var label = GetComponent<UILabel>();
        if (label != null) label.text = text;
        mRemaining = (text ?? "").Length / CharsPerSecond;
        isActive = true;
    }

    public void Finish() { isActive = false; }

    void Update()
    {
        if (!isActive) return;
        mRemaining -= Time.deltaTime;
        if (mRemaining <= 0) Finish();
    }
}

public class EventDelegate { }

public static class NGUITools
{
    /// <summary>
    /// Returns the existing or a new BoxCollider without fitting it to the widget's bounds, which
    /// NGUI's version does.
    /// </summary>
    public static BoxCollider AddWidgetCollider(GameObject go)
    {
        var box = go.GetComponent<BoxCollider>();
        return box != null ? box : go.AddComponent<BoxCollider>();
    }

    /// <summary>
    /// Does nothing here; NGUI's version tells the widgets under the object that their parent has
    /// changed.
    /// </summary>
    public static void MarkParentAsChanged(GameObject go) { }
}
