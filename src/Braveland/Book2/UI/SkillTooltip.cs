/*
 * Tooltip for a skill that fills the title, cost and message texts and hides the button when it
 * has no tap handler. A vertical flip is done by switching to another sprite with fixed offsets
 * instead of mirroring. InvertContent mirrors the content position and touch area around the
 * origin.
 */
using PPTech;
using UnityEngine;

namespace Braveland.Book2.UI
{
    public class SkillTooltip : Tooltip
    {
        [System.NonSerialized]
        public string title;

        [System.NonSerialized]
        public string message;

        [System.NonSerialized]
        public int cost;

        public PPSpriteButton button;
        [SerializeField] protected TouchLayerArea layer;
        [SerializeField] protected Transform content;
        [SerializeField] protected PPTextMesh titleText;
        [SerializeField] protected PPTextMesh costText;
        [SerializeField] protected PPTextMesh messageText;

        protected override void Configure()
        {
            textMesh.text = PPText.Wrap(text, 33);
            if (button.Tap == null) button.OpacityController.opacity = 0.0f;
            titleText.text = title;
            if (costText) costText.text = cost.ToString();
            // A null message shows as empty text.
            if (messageText) messageText.text = message ?? string.Empty;
        }

        protected override void Cleanup()
        {
            if (button) button.Tap = null;
        }

        protected override void Invert(bool invertX, bool invertY)
        {
            if (invertY)
            {
                PPSprite sprite = GetComponent<PPSprite>();
                sprite.Play("tultip_1");
                sprite.offset = new Vector2(246.0f, -48.0f);
                content.localPosition = new Vector3(252.0f, -28.0f, -0.5f);
                layer.TouchArea = sprite.GetSpriteArea();
                // Clearing invertY keeps the base from flipping vertically again.
                invertY = false;
            }

            // The base is called only when some flip remains.
            if (invertX || invertY) base.Invert(invertX, invertY);
        }

        protected override void InvertContent(bool invertX, bool invertY)
        {
            if (invertX)
            {
                var cpos = content.localPosition;
                cpos.x = -cpos.x;
                content.localPosition = cpos;
                Rect area = layer.TouchArea;
                // Mirrors the rect about x = 0: x 10 with width 40 becomes x -50, covering -50 to
                // -10.
                area.x = -area.width-area.x;
                layer.TouchArea = area;
            }

            if (invertY)
            {
                var cpos = content.localPosition;
                cpos.y = -cpos.y;
                content.localPosition = cpos;
                Rect area = layer.TouchArea;
                area.y = -area.height-area.y;
                layer.TouchArea = area;
            }
        }
    }
}
