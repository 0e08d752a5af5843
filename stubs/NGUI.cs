// Stand-in for the NGUI library: widgets, panels, buttons, slider, centering and the alpha tween (state only, no drawing).
using UnityEngine;

public class UIRect : MonoBehaviour
{
    float rectAlpha = 1f;

    public virtual float alpha
    {
        get { return rectAlpha; }
        set { rectAlpha = Mathf.Clamp01(value); }
    }
}

public class UIWidget : UIRect
{
    public Color color = Color.white;

    public override float alpha
    {
        get { return color.a; }
        set { color.a = Mathf.Clamp01(value); }
    }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIPanel : UIRect
{
    // Would re-read the anchors against the current UI root; the stand-in has no layout to redo.
    public void ResetAndUpdateAnchors()
    {
    }
}

public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
    public Color defaultColor = Color.white;
    public Color disabledColor = Color.grey;
}

public class UISlider : MonoBehaviour
{
    float sliderValue;

    public float value
    {
        get { return sliderValue; }
        set { sliderValue = Mathf.Clamp01(value); }
    }
}

public class UICenterOnChild : MonoBehaviour
{
    public void CenterOn(Transform target)
    {
    }
}

// Plays from -> to over duration on the frame loop while enabled, then disables itself (enabling it again replays it).
public class TweenAlpha : MonoBehaviour
{
    public float from = 0f;
    public float to = 1f;
    public float duration = 1f;
    float factor;
    float current = 1f;

    public float value
    {
        get { return current; }
        set
        {
            current = value;
            foreach (Component c in gameObject.components)
            {
                if (c is UIRect rect)
                {
                    rect.alpha = value;
                }
            }
        }
    }

    public void ResetToBeginning()
    {
        factor = 0f;
        value = from;
    }

    void Update()
    {
        factor += duration > 0f ? Time.deltaTime / duration : 1f;
        if (factor >= 1f - 1e-5f)
        {
            value = to;
            factor = 0f;
            enabled = false;
        }
        else
        {
            value = Mathf.Lerp(from, to, factor);
        }
    }
}
