// Stand-in for the 2D framework's buttons: a tap (DoTap from the host) fires Tap, fireAction and a message.
using System;
using UnityEngine;

public class PPButtonBase : MonoBehaviour
{
    public Action<PPButtonBase> Tap;
    public int index;
    public UnityEngine.Object objectReference;
    public GameObject target;
    public string message;
    int _tapFrame = -10;

    public bool ShouldReceiveInput { get; set; } = true;

    public bool IsEnabled { get; set; } = true;

    public int Index
    {
        get { return index; }
    }

    public UnityEngine.Object ObjectReference
    {
        get { return objectReference; }
    }

    public bool fireAction
    {
        get { return Time.frameCount == _tapFrame + 1; }
    }

    public bool DoTap()
    {
        if (!isActiveAndEnabled || !ShouldReceiveInput || !IsEnabled)
        {
            return false;
        }

        _tapFrame = Time.frameCount;
        if (Tap != null)
        {
            Tap(this);
        }

        if (target && !string.IsNullOrEmpty(message))
        {
            target.SendMessage(message, this);
        }

        return true;
    }
}

public class PPSpriteButton : PPButtonBase
{
    public PPOpacityController OpacityController
    {
        get { return GetComponent<PPOpacityController>(); }
    }
}
