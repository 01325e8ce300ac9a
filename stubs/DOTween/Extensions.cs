// Stand-in for the DOTween tweening library (not DOTween's code): the settings and the shortcuts
// that the game calls, each with the called object as its target.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T Play<T>(this T t) where T : Tween => t;

        // With complete, the tween first jumps to its end and fires OnComplete.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.killed) return;
            if (complete) t.Complete();
            t.killed = true;
        }

        // False for null, and once the tween has completed or been killed.
        public static bool IsActive(this Tween t) => t != null && !t.killed;
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) =>
            DOTween.To(t, () => t.position, v => t.position = v, endValue, duration);

        public static Tweener DOMoveY(this Transform t, float endValue, float duration) =>
            DOTween.To(t, () => t.position.y, y => t.position = new Vector3(t.position.x, y, t.position.z), endValue, duration);

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration) =>
            DOTween.To(t, () => t.localPosition, v => t.localPosition = v, endValue, duration);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            DOTween.To(t, () => t.localScale, v => t.localScale = v, endValue, duration);

        public static Tweener DOScale(this Transform t, float endValue, float duration) =>
            t.DOScale(new Vector3(endValue, endValue, endValue), duration);

        // Adds the angles over the duration to the rotation it started from.
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode) =>
            DOTween.To(t, () => t.rotation, q => t.rotation = q, (from, p) => Quaternion.Euler(endValue * p) * from, duration);

        // Swings around the starting scale, dying away, and ends on it.
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato, float elasticity) =>
            DOTween.To(t, () => t.localScale, v => t.localScale = v, (from, p) =>
            {
                float swing = Mathf.Sin(p * Mathf.PI * vibrato) * (1 - p);
                return from + punch * (swing < 0 ? swing * elasticity : swing);
            }, duration).SetEase(Ease.Linear);

        public static int DOKill(this Transform t, bool complete = false) => DOTween.Kill(t, complete);

        /// <summary>
        /// snapping is ignored here, whereas in DOTween a true value rounds the tweened values to
        /// whole numbers.
        /// </summary>
        public static Tweener DOSizeDelta(this RectTransform t, Vector2 endValue, float duration, bool snapping) =>
            DOTween.To(t, () => (Vector3)t.sizeDelta, v => t.sizeDelta = v, endValue, duration);

        public static Tweener DOFade(this Image image, float endValue, float duration) =>
            DOTween.To(image, () => image.color.a, a => image.color = new Color(image.color.r, image.color.g, image.color.b, a), endValue, duration);

        public static Tweener DOFillAmount(this Image image, float endValue, float duration) =>
            DOTween.To(image, () => image.fillAmount, v => image.fillAmount = v, endValue, duration);

        public static Tweener DOFade(this CanvasGroup group, float endValue, float duration) =>
            DOTween.To(group, () => group.alpha, a => group.alpha = a, endValue, duration);

        public static Tweener DOColor(this Outline outline, Color endValue, float duration) =>
            DOTween.To(outline, () => outline.effectColor, c => outline.effectColor = c, (from, p) => Color.LerpUnclamped(from, endValue, p), duration);

        public static Tweener DOValue(this Slider slider, float endValue, float duration) =>
            DOTween.To(slider, () => slider.value, v => slider.value = v, endValue, duration);
    }
}
