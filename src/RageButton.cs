using UnityEngine;

/// <summary>
/// Shows the user's mana number.
/// </summary>
public class RageButton : MonoBehaviour
{
    public PPTextMesh text;

    private int _value;

    public int value
    {
        get { return _value; }
        set
        {
            _value = value;
            text.text = value.ToString();
        }
    }
}
