/*
 * Holds the on-screen pieces attached to a stack and updates them. These are count text, health
 * bar, background side, effect arrow, order label, damage preview and help button. CreatureStack
 * drives it.
 */
using UnityEngine;

public class CreatureStackIndication : MonoBehaviour
{
    public PPTextMesh creatureCountText;
    public PPOpacityController creatureCountOpacity;
    public PPOpacityController bossOpacity;
    public PPSprite background;
    public PPSprite effect;
    public CreatureHealthBar healthBar;
    public CreatureDamageIndicator damageIndicator;
    public PPTextLabel order;
    public PPOpacityController helpVisual;
    public PPButtonBase helpButton;

    private CreatureStackEffectIndication _effectIndication;

    public void SetCreatureInfo(CreatureStack stack)
    {
        creatureCountText.textMesh.text = stack.count.ToString();
        // The bar shows only the top creature's share: 4 of 10 hit points gives 0.4.
        healthBar.value = (float)stack.hitPoints / stack.GetEffectiveAttributes().maxHitPoints;
    }

    public void SetRightSide(bool rightSide)
    {
        var bgTransform = background.transform;
        var bgPos = bgTransform.position;
        var myPos = transform.position;
        // Mirrors the background around this object's x by keeping its distance. With the
        // background 12 units away, right side puts it at x - 12 and left side at x + 12. The
        // sprite then switches to the side's color animation.
        var offset = Mathf.Abs(bgPos.x - myPos.x);
        bgPos.x = rightSide ? myPos.x - offset : myPos.x + offset;
        bgTransform.position = bgPos;
        background.Play(rightSide ? "fight_units_red" : "fight_units_blue");
    }

    public void SetEffect(CreatureStackEffectIndication indication)
    {
        // An unchanged indication skips replaying the animation.
        if (_effectIndication == indication)
        {
            return;
        }

        _effectIndication = indication;
        switch (indication)
        {
            case CreatureStackEffectIndication.Positive:
                effect.Play("arrow_green");
                break;
            case CreatureStackEffectIndication.Negative:
                effect.Play("arrow_red");
                break;
            case CreatureStackEffectIndication.Both:
                effect.Play("arrow_double");
                break;
            default:
                // None and any unlisted value play an empty animation name.
                effect.Play(string.Empty);
                break;
        }
    }
}
