/*
 * Plays a health-bar hit effect in three timed phases, run by the Logic coroutine. Configure must
 * come before Play: it starts the three cropped sprites, turns the from/to health fractions into
 * pixel crops and places the effect at the stack's position. Logic first fades the whole effect
 * in. It then shrinks a middle strip showing the lost health and fires FirstPhaseDone once. Last,
 * it fades out and marks the effect finished. If no AnimationSequence was attached, the object
 * destroys itself when finished or stopped; otherwise ReleaseAnimationSequence destroys it.
 */
using System;
using System.Collections;
using UnityEngine;

public class CreatureHitAnimation : MonoBehaviour, IAnimation
{
    private const float InitialTweenSeconds = 0.2f;
    private const float FinalTweenSeconds = 0.2f;

    public PPCroppedSprite top;
    public PPCroppedSprite middle;
    public PPCroppedSprite bottom;
    public Transform scaler;
    public PPOpacityController opacity;

    /// <summary>
    /// One-shot callback run between the shrink and the fade-out; it is cleared after it runs.
    /// </summary>
    public Action FirstPhaseDone;

    private bool _isFinished;
    private AnimationSequence _animations;
    private float _startCrop;
    private float _stopCrop;
    private bool _critical;

    /// <summary>
    /// Stopping ends the coroutine wherever it is. Self-destruction happens here only when no
    /// sequence owns the effect.
    /// </summary>
    void IAnimation.Stop()
    {
        _isFinished = true;
        StopAllCoroutines();

        if (_animations == null)
        {
            Destroy(gameObject);
        }
    }

    public bool isFinished
    {
        get { return _isFinished; }
    }

    public string currentEvent
    {
        get { return null; }
    }

    public void Configure(CreatureStack stack, float from, float to, bool critical)
    {
        Configure(stack, from, to, to, to, critical);
    }

    public void Configure(CreatureStack stack, float from, float to, float from2, float to2, bool critical)
    {
        top.Start();
        middle.Start();
        bottom.Start();

        // The crops are pixels hidden from the right, based on top's width. With width 100, from
        // 1.0 and to 0.6, _startCrop is 0 and _stopCrop is 40.
        _startCrop = (1f - Mathf.Clamp01(from)) * top.width;
        _stopCrop = (1f - Mathf.Clamp01(to)) * top.width;
        _critical = critical;

        var pos = stack.transform.position;
        // Keeps the stack's x and y but moves the effect to the indicator depth layer.
        pos.z = BattleMapLayers.Indicators;

        transform.position = pos;
    }

    public void SetAnimationSequence(AnimationSequence animationSequence)
    {
        _animations = animationSequence;
    }

    public void SetOwner(CreatureStack stack)
    {
    }

    public void SetTarget(FieldTile tile)
    {
    }

    public void ReleaseAnimationSequence(AnimationSequence animationSequence)
    {
        Destroy(gameObject);
    }

    public void Play()
    {
        StartCoroutine("Logic");
    }

    private IEnumerator Logic()
    {
        // Shrink duration scales with the health lost. With crops 0 and 40 on width 100: 40 * 0.75
        // / 100 = 0.3 seconds. Equal crops give 0, and that phase ends after one frame.
        var firstPhase = Mathf.Abs(_startCrop - _stopCrop) * 0.75f / top.width;

        var start = Mathf.FloorToInt(_startCrop);
        var stop = Mathf.FloorToInt(_stopCrop);

        // Top shows the new health at once. Middle is cropped left by width - stop and right by
        // start, so it covers only the lost span (60..100 in the example).
        top.crop.right = stop;
        top.UpdateCrop();
        middle.crop.right = start;
        middle.crop.left = Mathf.FloorToInt(middle.width) - stop;
        middle.UpdateCrop();

        var time = InitialTweenSeconds;
        while (true)
        {
            yield return null;

            time -= Time.deltaTime;
            if (time <= 0f)
            {
                opacity.opacity = 1f;
                break;
            }

            opacity.opacity = (InitialTweenSeconds - time) / InitialTweenSeconds;
        }

        time = 0f;
        while (true)
        {
            yield return null;

            time += Time.deltaTime;
            if (time >= firstPhase)
            {
                break;
            }

            // Moves middle's right crop from start to stop, collapsing the lost span toward the
            // new health edge.
            var cropRight = Mathf.FloorToInt(Mathf.Lerp(_startCrop, _stopCrop, time / firstPhase));
            middle.crop.right = cropRight;
            middle.UpdateCrop();

            if (_critical)
            {
                // PingPong over 0..1 with length 0.5 rises 0 to 0.5 and back, so a critical hit
                // scales the effect 1 to 2 and back to 1.
                var scale = 1f + 2f * Mathf.PingPong(time / firstPhase, 0.5f);
                scaler.localScale = new Vector3(scale, scale, 1f);
            }
        }

        // The lost span is hidden outright, in case the last frame's crop fell short of stop.
        middle.opacity = 0f;

        if (FirstPhaseDone != null)
        {
            FirstPhaseDone();
            FirstPhaseDone = null;
        }

        if (_critical)
        {
            scaler.localScale = Vector3.one;
        }

        time = FinalTweenSeconds;
        while (true)
        {
            yield return null;

            time -= Time.deltaTime;
            if (time <= 0f)
            {
                opacity.opacity = 0f;
                break;
            }

            opacity.opacity = time / FinalTweenSeconds;
        }

        // Marking finished before the optional destroy lets an owning sequence see completion and
        // release the effect itself.
        _isFinished = true;

        if (_animations == null)
        {
            Destroy(gameObject);
        }
    }
}
