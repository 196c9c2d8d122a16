/*
 * Extends the base credits popup with a rotating list of names. At configure time each child of
 * the QA container gets an opacity controller, with only the first one visible. On appearance a
 * coroutine cross-fades from one name to the next forever. With fewer than two children nothing is
 * set up, _names stays null and no coroutine starts.
 */
using PPTech;
using UnityEngine;
using System.Collections;

namespace Braveland.Book2
{
    public class CreditsPopup : global::CreditsPopup
    {
        [SerializeField] private Transform _qaContainer;
        private PPOpacityController[] _names;
        [SerializeField] private float _qaWaitTime = 3.0f;

        protected override void OnConfigure()
        {
            base.OnConfigure();
            if (_qaContainer.childCount > 1)
            {
                _names = new PPOpacityController[_qaContainer.childCount];
                for (int i = 0; i < _qaContainer.childCount; ++i)
                {
                    Transform child = _qaContainer.GetChild(i);
                    var poc = child.gameObject.AddComponent<PPOpacityController>();
                    poc.opacityController = opacityController;
                    poc.opacity = i == 0 ? 1.0f : 0.0f;
                    poc.controllables = new PPTextMesh[] { child.GetComponent<PPTextMesh>() };
                    _names[i] = poc;
                }
            }
        }

        protected override void OnAppear()
        {
            base.OnAppear();
            if (_names != null)
                StartCoroutine(ChangeQACoroutine());
        }

        private IEnumerator ChangeQACoroutine()
        {
            int current = 0;

            for (; ; )
            {
                yield return new WaitForSeconds(_qaWaitTime);

                // Wraps to the first name after the last, so with 3 names the order is 0, 1, 2, 0.
                int next = (current + 1) % _names.Length;
                float t = 0.0f;
                while (t < 1.0f)
                {
                    _names[current].opacity = 1.0f - t;
                    _names[next].opacity = t;
                    yield return null;
                    // Rising 2 per second, each cross-fade lasts about half a second; at 60 fps t
                    // grows by about 0.033 per frame.
                    t += 2.0f * Time.deltaTime;
                }

                _names[current].opacity = 0.0f;
                _names[next].opacity = 1.0f;

                current = next;
            }
        }
    }
}
