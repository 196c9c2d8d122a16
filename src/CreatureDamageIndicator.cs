/*
 * Shows a damage-preview label with an icon and a faded backdrop, sized by how long the damage
 * text is. SetDamage picks a layout from the static configs table, and Clear resets it. Show and
 * Activate are two more switches. The label is visible only while a damage value is set, it is
 * shown and it is active, so every mutator recomputes that same three-way product into the opacity
 * controller. _state tracks progress from cleared (0) to required (1) to set (2).
 */
using UnityEngine;

[SelectionBase]
public class CreatureDamageIndicator : MonoBehaviour
{
    /// <summary>
    /// One layout row: the longest text length it fits, plus the icon x offset and horizontal fade
    /// scale for that width.
    /// </summary>
    private struct Config
    {
        public int chars;
        public float iconPos;
        public float fadeScale;
    }

    public PPTextMesh value;
    public Transform icon;
    public PPSprite fade;
    public PPOpacityController opacityController;

    private bool _visible;
    private bool _shouldShow;
    private int _state;
    private bool _active = true;

    private static readonly Config[] configs =
    {
        new Config { chars = 5, iconPos = -29, fadeScale = 0.8f },
        new Config { chars = 7, iconPos = -38, fadeScale = 1.0f },
        new Config { iconPos = -46, fadeScale = 1.25f },
    };

    public bool isSet
    {
        get { return _state == 2; }
    }

    public bool isRequired
    {
        get { return _state > 0; }
    }

    public void MarkAsRequired()
    {
        _state = 1;
    }

    public void SetDamage(int min, int max)
    {
        // The state counts as set even when max is 0 or less and nothing is shown.
        _state = 2;

        if (max <= 0)
        {
            _shouldShow = false;
            opacityController.opacity = _shouldShow && _visible && _active ? 1f : 0f;
            return;
        }

        // Equal bounds print one number; otherwise a range such as "12-345".
        var text = min == max ? min.ToString() : min + "-" + max;
        var l = text.Length;
        var config = 0;
        // Stops at the first row whose chars is at least the text length. For "12-345" (6 chars),
        // row 0 (5) fails and row 1 (7) matches. An 8-char text runs past all rows and leaves
        // config at 3.
        for (; config < configs.Length; ++config)
        {
            if (l <= configs[config].chars)
            {
                break;
            }
        }

        // Pulls an overrun index of 3 back to the widest row, 2.
        config = Mathf.Clamp(config, 0, configs.Length - 1);
        fade.scale = new Vector2(configs[config].fadeScale, 1f);
        icon.transform.localPosition = new Vector3(configs[config].iconPos, 0f);
        value.text = text;

        _shouldShow = true;
        opacityController.opacity = _shouldShow && _visible && _active ? 1f : 0f;
    }

    public void Clear()
    {
        _state = 0;
        _shouldShow = false;
        // Clearing also re-activates, so an earlier Activate(false) does not outlive a reset.
        _active = true;

        opacityController.opacity = _shouldShow && _visible && _active ? 1f : 0f;
    }

    public void Show(bool show)
    {
        _visible = show;
        opacityController.opacity = _shouldShow && _visible && _active ? 1f : 0f;
    }

    public void Activate(bool activate)
    {
        _active = activate;
        opacityController.opacity = _shouldShow && _visible && _active ? 1f : 0f;
    }
}
