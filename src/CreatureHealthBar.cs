/*
 * Shows a stack's health as a sprite cropped from the right by the missing fraction. Values set
 * before Start are only stored, and Start applies the stored value once.
 */
using UnityEngine;

public class CreatureHealthBar : MonoBehaviour
{
    public PPCroppedSprite top;
    public PPCroppedSprite bottom;
    public PPOpacityController opacity;

    private float _value;
    private bool _isStarted;

    public float value
    {
        get { return _value; }
        set
        {
            // Input is clamped to 0..1, and an unchanged value skips the crop refresh.
            value = Mathf.Clamp01(value);
            if (value == _value)
            {
                return;
            }

            _value = value;

            if (!_isStarted)
            {
                return;
            }

            // Hides the missing share from the right edge. With width 100 and value 0.3, floor(70)
            // = 70 pixels are cropped.
            top.crop.right = Mathf.FloorToInt(top.width * (1f - _value));
            top.UpdateCrop();
        }
    }

    public void Start()
    {
        if (_isStarted)
        {
            return;
        }

        _isStarted = true;

        // Starts the top sprite before reading its width; later value updates rely on this having
        // run.
        top.Start();

        top.crop.right = Mathf.FloorToInt(top.width * (1f - _value));
        top.UpdateCrop();
    }
}
