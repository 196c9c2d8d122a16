/*
 * Drives one action's animations and coroutines to their end from a single Run coroutine. Play and
 * Monitor register animations, Play with a routine queues a coroutine, and Finished attaches
 * callbacks that run once their animation reports isFinished. Because callbacks and routines may
 * add more work, Run keeps looping until one whole pass finds nothing to do.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The animations and routines of one action. Run waits for all of them, also those added while
/// it runs, calls the Finished callbacks as their animations end, then releases the animations.
/// </summary>
public class AnimationSequence
{
    private readonly List<IAnimation> _animations = new List<IAnimation>();
    private readonly Queue<IEnumerator> _routines = new Queue<IEnumerator>();
    private readonly Dictionary<IAnimation, Action<AnimationSequence, IAnimation>> _callbacks = new Dictionary<IAnimation, Action<AnimationSequence, IAnimation>>();

    public void Play(IAnimation animation)
    {
        // Monitor comes before Play, so the animation already knows its sequence when it starts.
        Monitor(animation);
        animation.Play();
    }

    /// <summary>
    /// Routines run one after another.
    /// </summary>
    public void Play(IEnumerator routine)
    {
        _routines.Enqueue(routine);
    }

    public void Monitor(IAnimation animation)
    {
        if (!_animations.Contains(animation))
        {
            _animations.Add(animation);
            animation.SetAnimationSequence(this);
        }
    }

    public void Finished(IAnimation animation, Action<AnimationSequence, IAnimation> callback)
    {
        Action<AnimationSequence, IAnimation> callbacks;
        _callbacks.TryGetValue(animation, out callbacks);
        // Delegates combine here, so repeated calls for one animation chain their callbacks; with
        // no entry yet, callbacks is null and null + callback is just callback.
        _callbacks[animation] = callbacks + callback;
    }

    public IEnumerator Run()
    {
        var busy = true;
        while (busy)
        {
            // Waiting a frame first lets work that is registered just after Run starts be seen by
            // the first pass.
            yield return null;

            // Any queued routine makes the pass busy, since a routine can add new animations or
            // routines.
            busy = _routines.Count > 0;
            while (_routines.Count > 0)
            {
                yield return _routines.Dequeue();
            }

            // ToArray walks a copy, because a callback may Monitor new animations while the loop
            // runs.
            foreach (var animation in _animations.ToArray())
            {
                Action<AnimationSequence, IAnimation> callbacks;
                if (!animation.isFinished)
                {
                    busy = true;
                }
                else if (_callbacks.TryGetValue(animation, out callbacks))
                {
                    // The entry is removed before the call, so each callback runs once; one
                    // registered from inside it runs on a later pass.
                    _callbacks.Remove(animation);
                    callbacks(this, animation);
                    busy = true;
                }
            }
        }

        // This is reached only after a pass with no routines, no unfinished animations and no
        // pending callbacks.
        foreach (var animation in _animations)
        {
            animation.ReleaseAnimationSequence(this);
        }
    }
}
