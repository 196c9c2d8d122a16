// Stand-in for the 2D framework's opacity: controllers multiply their opacity down to child controllers and drawables.
using System.Collections.Generic;
using UnityEngine;

public interface IPPOpaque
{
    float opacity { get; set; }
}

public interface IPPOpacityControllable
{
    void ControllerOpacityChanged(float value);
}

// Shared by the drawables (sprites, texts): own opacity times the value their controller pushed.
public abstract class PPOpaqueBehaviour : MonoBehaviour, IPPOpaque, IPPOpacityControllable
{
    [SerializeField] float _opacity = 1f;
    float _controllerOpacity = 1f;
    internal PPOpacityController controller;

    public float opacity
    {
        get { return _opacity; }
        set { _opacity = Mathf.Clamp01(value); }
    }

    public float effectiveOpacity
    {
        get { return _opacity * _controllerOpacity; }
    }

    public void ControllerOpacityChanged(float value)
    {
        _controllerOpacity = value;
    }
}

public class PPOpacityController : MonoBehaviour, IPPOpaque
{
    public PPOpacityController opacityController;
    public MonoBehaviour[] controllables;
    [SerializeField] float _value = 1f;
    protected bool _started;
    readonly List<PPOpacityController> _children = new List<PPOpacityController>();
    readonly List<IPPOpacityControllable> _registered = new List<IPPOpacityControllable>();

    public virtual float opacity
    {
        get { return _value; }
        set
        {
            _value = Mathf.Clamp01(value);
            Push();
        }
    }

    public float effectiveOpacity
    {
        get { return opacityController ? _value * opacityController.effectiveOpacity : _value; }
    }

    void Awake()
    {
        Attach();
    }

    public virtual void Start()
    {
        if (_started)
        {
            return;
        }

        _started = true;
        Attach();
    }

    public void Register(IPPOpacityControllable controllable)
    {
        if (!_registered.Contains(controllable))
        {
            _registered.Add(controllable);
        }

        controllable.ControllerOpacityChanged(effectiveOpacity);
    }

    public void Unregister(IPPOpacityControllable controllable)
    {
        _registered.Remove(controllable);
    }

    void Attach()
    {
        if (opacityController && !opacityController._children.Contains(this))
        {
            opacityController._children.Add(this);
        }

        Push();
    }

    void Push()
    {
        float value = effectiveOpacity;
        foreach (PPOpacityController child in _children)
        {
            if (child && child.opacityController == this)
            {
                child.Push();
            }
        }

        if (controllables != null)
        {
            foreach (MonoBehaviour item in controllables)
            {
                PPOpaqueBehaviour drawable = item as PPOpaqueBehaviour;
                if (drawable)
                {
                    drawable.controller = this;
                }

                IPPOpacityControllable controllable = item as IPPOpacityControllable;
                if (controllable != null && item)
                {
                    controllable.ControllerOpacityChanged(value);
                }
            }
        }

        for (int i = _registered.Count - 1; i >= 0; i--)
        {
            _registered[i].ControllerOpacityChanged(value);
        }
    }
}
