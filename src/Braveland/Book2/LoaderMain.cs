/*
 * Fits the loading background to the camera by cropping its texture area to the frame aspect and
 * sizing it in world units.
 */
using UnityEngine;

namespace Braveland.Book2
{
	using GameData;

    public class LoaderMain : global::LoaderMain
    {
		protected override void ConfigureBackground(float newSize)
		{
			float frameAspect = camera.aspect;
			Vector2 backSize = background.size;
			float backAspect = backSize.x / backSize.y;
			const float tileHeight = 2.0f;

			// Both sides get one extra tile. Example: newSize 5 with aspect 1.6 gives 12 by 18.
			float objectSizeY = 2f*newSize + tileHeight;
            float objectSizeX = 2f * frameAspect * newSize + tileHeight;
            // Crops the surplus evenly from both sides. Example: a 16:9 frame with a 4:3 image
            // gives visible 0.75, so the area starts at v = 0.125 and the top and bottom are
            // trimmed. A narrower frame trims left and right instead.
            if (frameAspect > backAspect)
			{
				float visible = backAspect / frameAspect;
				background.uvArea = new Rect(0.0f, 0.5f*(1.0f - visible), 1.0f, visible);
			}
			else
			{
				float visible = frameAspect / backAspect;
				background.uvArea = new Rect(0.5f*(1.0f - visible), 0.0f, visible, 1.0f);
			}

			// The Vector2 needs to contain the size of the tile in world space to prevent overlap.
			background.backgroundSize = new Vector2(objectSizeX, objectSizeY);
		}
    }
}
