// Stand-in for NGUI: the widgets and tweens the scripts call. Nothing is drawn; the host reads the values.
using AnimationOrTween;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
}

public class UI2DSprite : MonoBehaviour
{
    public Sprite sprite2D;
}

/// <summary>Moves a factor from 0 to 1 over duration in its direction and applies it; disables itself at the end.</summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    float factor;
    Direction direction = Direction.Forward;

    public void Play(bool forward)
    {
        direction = forward ? Direction.Forward : Direction.Reverse;
        enabled = true;
    }

    void Update()
    {
        factor = Mathf.Clamp01(factor + (int)direction * Time.deltaTime / duration);
        Apply(factor);
        if (factor == (direction == Direction.Forward ? 1f : 0f)) enabled = false;
    }

    protected abstract void Apply(float value);
}

public class TweenAlpha : UITweener
{
    public float from, to = 1f;
    protected override void Apply(float value) => GetComponent<UILabel>().color.a = Mathf.Lerp(from, to, value);
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void Apply(float value) => transform.position = from + (to - from) * value;
}
