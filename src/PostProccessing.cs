/*
 * Drives AnalogGlitch and bloom effects for screen transitions. AnalogShaderProperties bundles
 * four glitch parameters, blends them field by field and copies them onto the effect.
 * PostProccessing applies the start settings at Start. Its coroutines then blend between the start
 * and end settings each frame along an animation curve and snap to the final settings when the
 * duration has passed.
 */
using UnityEngine;
using System.Collections ;
using RenteNor;
using Kino;
using UnityStandardAssets.ImageEffects;

[System.Serializable]
public struct AnalogShaderProperties {

    public float ScanLineJitter;
    public float VerticalJump;
    public float HorizontalShake;
    public float ColorDrift;

    public AnalogShaderProperties(float scanLineJitter, float verticalJump, float horizontalShake, float colorDrift){
        ScanLineJitter = scanLineJitter;
        VerticalJump = verticalJump;
        HorizontalShake = horizontalShake;
        ColorDrift = colorDrift;
    }

    public void Apply(ref AnalogGlitch glitch){
        glitch.scanLineJitter = ScanLineJitter;
        glitch.verticalJump = VerticalJump;
        glitch.horizontalShake = HorizontalShake;
        glitch.colorDrift = ColorDrift;
    }

    /// <summary>
    /// Each field blends on its own. Mathf.Lerp clamps t to 0..1, so curve values outside that
    /// range hold at the endpoints.
    /// </summary>
    public static AnalogShaderProperties Lerp(AnalogShaderProperties start, AnalogShaderProperties end, float t){
        return new AnalogShaderProperties{
            ScanLineJitter = Mathf.Lerp(start.ScanLineJitter, end.ScanLineJitter, t),
            VerticalJump = Mathf.Lerp(start.VerticalJump, end.VerticalJump, t),
            HorizontalShake = Mathf.Lerp(start.HorizontalShake, end.HorizontalShake, t),
            ColorDrift = Mathf.Lerp(start.ColorDrift, end.ColorDrift, t)
        };
    }
}

public class PostProccessing : Singleton<PostProccessing> {

    [SerializeField]
    private AnalogGlitch _analogGlitch;
    [SerializeField]
    private BloomOptimized _bloom;

    [SerializeField,Header("Shader Settings:")]
    private AnalogShaderProperties _startSettings;
    [SerializeField]
    private AnalogShaderProperties _endSettings;

    [SerializeField,Header("Transition Settings:")]
    private AnimationCurve _fadeInCurve = AnimationCurve.Linear(0,0,1,1);
    [SerializeField]
    private AnimationCurve _flashCurve = AnimationCurve.EaseInOut(0,0,1,1);

    void Start()
    {
        _startSettings.Apply(ref _analogGlitch);
    }

    public void FadeIn(float duration){
        // Each call starts a new coroutine, and overlapping calls all write to the same effects
        // every frame.
        StartCoroutine(CoFadeIn(duration));
    }

    public void FadeOut(float duration){
        StartCoroutine(CoFadeOut(duration));
    }

    IEnumerator CoFadeIn(float duration){
        float time = 0;
        AnalogShaderProperties val = _startSettings;

        while(time < duration){
            // With a 2 second duration, at 1 second the default linear curve gives t = 0.5,
            // halfway between the settings. A zero duration skips the loop, so only the final
            // settings are applied.
            float t = _fadeInCurve.Evaluate(time / duration);
            val = AnalogShaderProperties.Lerp(_startSettings, _endSettings, t);
            val.Apply(ref _analogGlitch);

            time += Time.deltaTime;
            yield return null;
        }
        // The last frame can stop short of t = 1, so the end settings are applied exactly here.
        _endSettings.Apply(ref _analogGlitch);
    }

    IEnumerator CoFadeOut(float duration){
        float time = 0;
        AnalogShaderProperties val = _endSettings;

        while(time < duration){
            // Blends in the reverse direction but uses the fade-in curve; _flashCurve is read only
            // by Flash.
            float t = _fadeInCurve.Evaluate(time / duration);
            val = AnalogShaderProperties.Lerp(_endSettings, _startSettings, t);
            val.Apply(ref _analogGlitch);

            time += Time.deltaTime;
            yield return null;
        }
        _startSettings.Apply(ref _analogGlitch);
    }

    public void Flash(float duration){
        StartCoroutine(CoFlash(duration));
    }

    IEnumerator CoFlash(float duration){
        float time = 0;
        AnalogShaderProperties val;

        while(time < duration){
            float t = _flashCurve.Evaluate(time / duration);
            // The bloom threshold falls from 1.5 to 0 as t rises, together with the glitch ramp,
            // and both reset when the loop ends.
            _bloom.threshold = Mathf.Lerp(1.5f, 0f, t);
            val = AnalogShaderProperties.Lerp(_startSettings, _endSettings, t);
            val.Apply(ref _analogGlitch);

            time += Time.deltaTime;
            yield return null;
        }

        _startSettings.Apply(ref _analogGlitch);
        _bloom.threshold = 1.5f;
    }


}
