// Stand-in for the UI tween plugin's UITweener, TweenScale, TweenAlpha and TweenColor, in the variant
// that carries triggerType/triggerGroup (TweenElement picks tweens by them; TweentriggerType is the
// game's own enum). Leaves out easing curves, loop/ping-pong styles, finish callbacks and every
// member the game does not call; only the values move (nothing is drawn).
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// After <see cref="delay"/> the factor runs from 0 (from) to 1 (to), or back, over
/// <see cref="duration"/> seconds of Time.deltaTime and is applied each Update; at the end the
/// tween disables itself. An enabled tween plays forward on its own once its object is active, so
/// prefabs set enabled=false on tweens that code plays.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public float delay;
    public float duration = 1f;
    public TweentriggerType triggerType;
    public int triggerGroup;

    float factor;
    bool reversed;
    bool started;
    float waited;

    /// <summary>
    /// Back to the start of the current direction (from when playing forward, to when reversed);
    /// the delay counts again. With sample false the value is left as it is until the tween runs.
    /// </summary>
    public void ResetToBeginning(bool sample = true)
    {
        started = false;
        waited = 0f;
        factor = reversed ? 1f : 0f;
        if (sample)
        {
            Apply(factor);
        }
    }

    /// <summary>Plays on from the current value in the given direction.</summary>
    public void Play(bool forward)
    {
        reversed = !forward;
        enabled = true;
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    protected void Update()
    {
        float dt = Time.deltaTime;
        if (!started)
        {
            waited += dt;
            if (waited < delay)
            {
                return;
            }
            started = true;
            dt = waited - delay;
        }
        float step = duration > 0f ? dt / duration : 1f;
        factor = Mathf.Clamp01(factor + (reversed ? -step : step));
        Apply(factor);
        if (reversed ? factor <= 0f : factor >= 1f)
        {
            enabled = false;
        }
    }

    protected abstract void Apply(float f);

    /// <summary>The colour of the object's Image or Text (a Graphic), else of its SpriteRenderer.</summary>
    protected Color TargetColor
    {
        get
        {
            Graphic graphic = GetComponent<Graphic>();
            if (graphic != null)
            {
                return graphic.color;
            }
            SpriteRenderer sprite = GetComponent<SpriteRenderer>();
            return sprite != null ? sprite.color : Color.white;
        }
        set
        {
            Graphic graphic = GetComponent<Graphic>();
            if (graphic != null)
            {
                graphic.color = value;
                return;
            }
            SpriteRenderer sprite = GetComponent<SpriteRenderer>();
            if (sprite != null)
            {
                sprite.color = value;
            }
        }
    }
}

/// <summary>Tweens transform.localScale.</summary>
public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void Apply(float f)
    {
        transform.localScale = Vector3.Lerp(from, to, f);
    }
}

/// <summary>Tweens the alpha of the object's Image, Text or SpriteRenderer.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void Apply(float f)
    {
        Color c = TargetColor;
        c.a = Mathf.Lerp(from, to, f);
        TargetColor = c;
    }
}

/// <summary>Tweens the colour of the object's Image, Text or SpriteRenderer.</summary>
public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void Apply(float f)
    {
        TargetColor = Color.Lerp(from, to, f);
    }
}
