/*
 * Boot screen that initializes products, keeps only the Russian locale when languages load, and
 * sets the resolution. In Start it finishes main loading and, one frame later, loads the main menu
 * level.
 */
using System.Collections;
using System.Collections.Generic;
using PPTech;
using UnityEngine;

namespace Braveland.Book2
{
    public class LoaderPreviewScreen : MonoBehaviour
    {
        void Awake()
        {
            Braveland.GameData.ProductsManager.Initialize();

            Localization.LoadLanguages += delegate(object sender, LoadLocalesEventArgs e)
            {
                // Keys are copied into a list so that entries can be removed from the dictionary
                // while looping.
                List<SystemLanguage> keys = new List<SystemLanguage>(e.locales.Keys);
                for (int i = 0; i < keys.Count; ++i)
                {
                    if (keys[i] != SystemLanguage.Russian)
                        e.locales.Remove(keys[i]);
                }
            };

            Localization.currentLocale = SystemLanguage.Russian;

            ChangeResolutionScreen.ConfigureResolution();
        }

        IEnumerator Start()
        {
            Loader.FinishLoadingMain();
            yield return null;
            Braveland.GameData.ProductsManager.LoadLevel("mainmenu");
        }
    }
}
