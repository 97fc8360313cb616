// Stand-in for NGUI (not NGUI itself): the widgets and tweens that the scripts call.
using UnityEngine;

public class UISlider : MonoBehaviour
{
    public float value;
}

public class UISprite : MonoBehaviour
{
    public Color color = new Color(1, 1, 1, 1);
}

/// <summary>
/// Moves its factor toward 1 (forward) or 0 (reverse) over duration, from delay seconds after its
/// first frame, and applies it every frame; at the end it disables itself, or turns back with
/// PingPong. An enabled tween plays forward from its start on its own.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, PingPong }

    public Style style;
    public float duration = 1f;
    public float delay;
    float factor;
    float direction = 1;
    float startTime = float.NaN;

    public void PlayForward() { direction = 1; enabled = true; }

    public void PlayReverse() { direction = -1; enabled = true; }

    public void Update()
    {
        if (float.IsNaN(startTime))
            startTime = Time.time + delay;
        if (Time.time < startTime)
            return;
        factor = Mathf.Clamp(factor + direction * Time.deltaTime / duration, 0, 1);
        Apply(factor);
        if (factor == (direction > 0 ? 1 : 0))
        {
            if (style == Style.PingPong)
                direction = -direction;
            else
                enabled = false;
        }
    }

    protected abstract void Apply(float factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void Apply(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void Apply(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }
}

/// <summary>Fades the alpha of the UISprite on its object.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;

    protected override void Apply(float factor)
    {
        UISprite sprite = GetComponent<UISprite>();
        if (sprite)
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, from + (to - from) * factor);
    }
}
