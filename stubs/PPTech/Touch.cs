// Stand-in for the 2D framework's touch input: the host injects one touch and a hover; states advance once a frame.
using System.Collections.Generic;
using UnityEngine;

// An empty namespace does not reach other assemblies; this type makes `using PPTech.Components;` resolve.
namespace PPTech.Components
{
    internal static class NamespaceMarker
    {
    }
}

namespace PPTech
{
    public enum PPTouchState
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Cancelled
    }

    public class PPTouchInfo
    {
        readonly PPTouchLayer _layer;

        internal PPTouchInfo(PPTouchLayer layer, Vector2 screen)
        {
            _layer = layer;
            ScreenOrigin = ScreenPosition = screen;
        }

        public PPTouchState State { get; internal set; }

        public bool IsExclusive { get; private set; }

        public Vector2 ScreenPosition { get; internal set; }

        public Vector2 ScreenOrigin { get; private set; }

        public Vector2 Position
        {
            get
            {
                Camera camera = _layer.camera;
                return camera ? (Vector2)camera.ScreenToWorldPoint(ScreenPosition) : ScreenPosition;
            }
        }

        public void UpgradeToExclusive()
        {
            IsExclusive = true;
        }

        public PPTouchInfo Retain()
        {
            return this;
        }
    }

    public class PPTouchLayer
    {
        internal readonly List<PPTouchInfo> touches = new List<PPTouchInfo>();

        public IEnumerable<PPTouchInfo> Touches
        {
            get { return touches; }
        }

        public PPTouchInfo Hover { get; internal set; }

        public Camera camera
        {
            get { return Camera.main; }
        }
    }

    public class PPTouchManager : AutoSingletonBehaviour<PPTouchManager>
    {
        readonly PPTouchLayer _layer = new PPTouchLayer();
        int _frame = -1;
        bool _end;
        Vector2? _begin, _move, _hover;

        public PPTouchLayer groundLayer
        {
            get { return _layer; }
        }

        public static void InjectBegin(Vector2 screen)
        {
            current._begin = screen;
        }

        public static void InjectMove(Vector2 screen)
        {
            current._move = screen;
        }

        public static void InjectEnd()
        {
            current._end = true;
        }

        public static void InjectHover(Vector2 screen)
        {
            current._hover = screen;
        }

        // A pending move shows before a pending release; a pending begin waits until no touch is down.
        public void Update()
        {
            if (_frame == Time.frameCount)
            {
                return;
            }

            _frame = Time.frameCount;
            _layer.touches.RemoveAll(t => t.State == PPTouchState.Ended);
            foreach (PPTouchInfo touch in _layer.touches)
            {
                Step(touch, _move);
                if (_move == null && _end)
                {
                    touch.State = PPTouchState.Ended;
                    _end = false;
                }

                _move = null;
            }

            if (_begin.HasValue && _layer.touches.Count == 0)
            {
                _layer.touches.Add(new PPTouchInfo(_layer, _begin.Value));
                _begin = null;
            }
            else if (_layer.touches.Count == 0)
            {
                _move = null;
                _end = false;
            }

            if (_layer.Hover != null)
            {
                Step(_layer.Hover, _hover);
            }
            else if (_hover.HasValue)
            {
                _layer.Hover = new PPTouchInfo(_layer, _hover.Value);
            }

            _hover = null;
        }

        static void Step(PPTouchInfo touch, Vector2? to)
        {
            touch.State = to.HasValue ? PPTouchState.Moved : PPTouchState.Stationary;
            touch.ScreenPosition = to ?? touch.ScreenPosition;
        }
    }

    public class TouchLayerArea : MonoBehaviour
    {
        public Rect TouchArea;
    }
}
