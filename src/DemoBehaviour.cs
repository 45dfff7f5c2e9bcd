/*
 * Pulses the GlitchEffect on the same object: Start caches its configured intensity and color and
 * re-arms them on a fixed period, while Update counts each pulse down and, once it expires, zeroes
 * intensity.
 */
using UnityEngine;

public class DemoBehaviour : MonoBehaviour
{
    [SerializeField]
    private float _duration;

    private float _initialIntensity;
    private float _initialDuration;
    private Color _initialColor;

    private GlitchEffect _effect;

    void Start()
    {
        _effect = GetComponent<GlitchEffect>();
        _initialIntensity = _effect.intensity;
        _initialColor = _effect.Color;
        _initialDuration = _duration;

        _effect.intensity = 0f;
        _effect.Color = Color.white;
        TriggerEffect();
        // The repeat period is the serialized duration, so pulses are spaced one pulse length
        // apart.
        InvokeRepeating("TriggerEffect", _initialDuration, _initialDuration);
    }

    void Update()
    {
        if (_duration >= 0f)
        {
            _duration -= Time.deltaTime;
            return;
        }

        _duration = 0f;
        _effect.intensity = 0f;
        // At 60 fps each call closes about 3% of the gap to white, so the color eases rather than
        // snaps.
        _effect.Color = Color.Lerp(_effect.Color, Color.white, 2f * Time.deltaTime);
    }

    public void TriggerEffect()
    {
        _effect.intensity = _initialIntensity;
        _effect.Color = _initialColor;
        _duration = _initialDuration;
    }
}
