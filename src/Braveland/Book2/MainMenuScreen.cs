/*
 * Main menu for this product. It marks the product as current and fits the background image to the
 * screen by cropping its UV area on the overflowing axis. The background items are scaled to
 * match, and the settings button is wired to spawn the settings popup.
 */
using Braveland.Book2;
using PPTech;
using UnityEngine;

namespace Braveland.Book2
{
    public class MainMenuScreen : global::MainMenuScreen
    {
        public Transform backgroundItems;
        public MainMenuSettingsPopup settingsPopup;

        protected override void ConfigureSpecial()
        {
            Braveland.GameData.ProductsManager.CurrentProductId = (int)Braveland.GameData.ProductId.Book2;

            Camera camera = PPGraphicsCore.current.camera;
            float screenAspect = camera.aspect;
            Vector2 bgsize = background.size;
            float bgaspect = bgsize.x/bgsize.y;
            float height = 2.0f*camera.orthographicSize;
            float width = screenAspect*height;

            // Screen wider than the image, so top and bottom are cropped: a 4:3 image (1.333) on a
            // 16:9 screen (1.778) keeps uvHeight 0.75, starting at 0.125.
            if (screenAspect > bgaspect)
            {
                float uvHeight = bgaspect/screenAspect;
                background.uvArea = new Rect(0.0f, 0.5f*(1.0f-uvHeight), 1.0f, uvHeight);
                float scale = width/bgsize.x;
                backgroundItems.localScale = new Vector3(scale, scale, 1.0f);
            }
            else
            {
                // Screen narrower than the image, so left and right are cropped evenly and the
                // items are scaled by screen height.
                float uvWidth = screenAspect/bgaspect;
                background.uvArea = new Rect(0.5f*(1.0f-uvWidth), 0.0f, uvWidth, 1.0f);
                float scale = height/bgsize.y;
                backgroundItems.localScale = new Vector3(scale, scale, 1.0f);
            }

            background.backgroundSize = new Vector2(width, height);
            background.enabled = true;

            settingsButton.Tap = OnSettingsTap;
        }

        private void OnSettingsTap(PPButtonBase button)
        {
            Instantiate(settingsPopup, new Vector3(0.0f, 0.0f, 10.0f), Quaternion.identity);
        }
    }
}
