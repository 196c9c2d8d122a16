/*
 * Startup screen for Book 2. Awake sets the product id, adds a handler that strips locales outside
 * allowedLanguages and configures the resolution. Start then loads the main loader scene.
 */
using UnityEngine;

namespace Braveland.Book2
{
	using BattleMap;
	using GameData;
	using Braveland.GameData;
	using RalteNex;

    public class LoaderBookScreen : MonoBehaviour
    {
        public SystemLanguage[] allowedLanguages;

        void Awake()
        {
            ProductsManager.CurrentProductId = (int)ProductId.Book2;

            Localization.LoadLanguages += (sender, e) =>
            {
                // Copies the keys first, since entries are removed from e.locales inside the loop.
                var locales = new System.Collections.Generic.List<SystemLanguage>(e.locales.Keys);
                for (int i = 0; i < locales.Count; ++i)
                {
                    if (System.Array.IndexOf(allowedLanguages, locales[i]) < 0)
                        e.locales.Remove(locales[i]);
                }
            };

            ChangeResolutionScreen.ConfigureResolution();
        }

        void Start()
        {
            Loader.LoadMain("loader");
        }
    }
}
