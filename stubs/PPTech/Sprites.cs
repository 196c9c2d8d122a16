// Stand-in for the 2D framework's sprites: named animations from a bundle table, events, crops, particles; no pixels.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PPSpriteBundle : UnityEngine.Object
{
    internal class Clip
    {
        public int frames;
        public float fps;
        public Vector2 size;
    }

    internal static readonly Clip blank = new Clip { frames = 1, fps = 30f };
    readonly Dictionary<string, Clip> _clips = new Dictionary<string, Clip>();

    public PPSpriteBundle Add(string name, int frames, float fps, int width, int height)
    {
        _clips[name] = new Clip { frames = Math.Max(1, frames), fps = fps, size = new Vector2(width, height) };
        return this;
    }

    internal Clip Find(string name)
    {
        Clip clip;
        _clips.TryGetValue(name ?? string.Empty, out clip);
        return clip;
    }
}

public class PPSpritePropertyAttribute : Attribute
{
    public PPSpritePropertyAttribute()
    {
    }

    public PPSpritePropertyAttribute(string spriteField)
    {
    }
}

public class PPSprite : PPOpaqueBehaviour
{
    public PPSpriteBundle bundle;
    [PPSpriteProperty] public string startSprite;
    public Vector2 scale = new Vector2(1f, 1f);
    public Vector2 offset;

    string _name;
    PPSpriteBundle.Clip _clip;
    int _frame;
    float _time;
    float _speed = 1f;
    readonly Dictionary<string, Action<string, PPSprite>> _events = new Dictionary<string, Action<string, PPSprite>>();

    public string currentSprite
    {
        get { return _name; }
    }

    public PPOpacityController opacityController
    {
        get { return controller; }
    }

    private protected Vector2 frameSize
    {
        get
        {
            PPSpriteBundle.Clip clip = ClipOf(_name ?? startSprite);
            return clip != null ? clip.size : default(Vector2);
        }
    }

    public bool HasSprite(string name)
    {
        return bundle && bundle.Find(name) != null;
    }

    public void Play(string name)
    {
        _name = name ?? string.Empty;
        _clip = ClipOf(_name);
        _frame = 0;
        _time = 0f;
        _speed = 1f;
        _events.Clear();
    }

    public void Speed(float speed)
    {
        _speed = speed;
    }

    public void Event(string name, Action<string, PPSprite> handler)
    {
        Action<string, PPSprite> handlers;
        _events.TryGetValue(name, out handlers);
        _events[name] = handlers + handler;
    }

    public Rect GetSpriteArea()
    {
        Vector2 size = frameSize;
        float sx = Mathf.Abs(scale.x);
        float sy = Mathf.Abs(scale.y);
        return new Rect(offset.x - size.x / 2f * sx, offset.y - size.y / 2f * sy, size.x * sx, size.y * sy);
    }

    public virtual void Start()
    {
        if (_name == null && !string.IsNullOrEmpty(startSprite))
        {
            Play(startSprite);
        }
    }

    void Update()
    {
        if (_clip == null || _clip.fps <= 0f)
        {
            return;
        }

        _time += Time.deltaTime * _speed;
        // A handler that plays another animation resets _time and so ends the loop.
        while (_clip != null && _time >= 1f / _clip.fps)
        {
            _time -= 1f / _clip.fps;
            if (++_frame < _clip.frames)
            {
                continue;
            }

            _frame = 0;
            Action<string, PPSprite> handlers;
            if (_events.TryGetValue("@finished", out handlers))
            {
                handlers("@finished", this);
            }
        }
    }

    PPSpriteBundle.Clip ClipOf(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }

        return (bundle ? bundle.Find(name) : null) ?? PPSpriteBundle.blank;
    }
}

[Serializable]
public class PPSpriteCrop
{
    public int left;
    public int right;
    public int top;
    public int bottom;
}

public class PPCroppedSprite : PPSprite
{
    public PPSpriteCrop crop = new PPSpriteCrop();

    public float width
    {
        get { return frameSize.x; }
    }

    // The crop would cut the drawn image; there are no pixels, and the sprite's area stays its whole frame.
    public void UpdateCrop()
    {
    }
}

public class ParticleReference : MonoBehaviour
{
    public float duration;
    float _end;

    public void Play()
    {
        _end = Time.time + duration;
    }

    public bool IsAlive()
    {
        return Time.time < _end;
    }
}
