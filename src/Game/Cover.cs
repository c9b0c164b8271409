using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    /// <summary>
    /// Full-screen image over the card game: fading it away shows the level, fading it up hides
    /// it. Starts opaque.
    /// </summary>
    public class Cover : MonoBehaviour
    {
        private Image mImage;

        void Awake()
        {
            mImage = GetComponent<Image>();
        }

        public void FadeIn(System.Action callback)
        {
            mImage.DOFade(0.0f, 0.5f).OnComplete(() =>
            {
                // Switched off once clear, so the invisible cover no longer catches taps.
                gameObject.SetActive(false);
                callback();
            });
        }

        public void FadeOut(System.Action callback)
        {
            gameObject.SetActive(true);
            mImage.DOFade(1.0f, 0.5f).OnComplete(() => callback());
        }
    }
}
