// Stand-in for DOTween (DG.Tweening): DOMove moves a transform to a point over a number of seconds of scaled time.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static void DOMove(this Transform target, Vector3 endValue, float duration)
        {
            var tween = target.gameObject.AddComponent<MoveTween>();
            tween.from = target.position;
            tween.to = endValue;
            tween.duration = duration;
        }
    }

    public class MoveTween : MonoBehaviour
    {
        public Vector3 from, to;
        public float duration, elapsed;

        void Update()
        {
            elapsed += Time.deltaTime;
            transform.position = Vector3.Lerp(from, to, elapsed / duration);
            enabled = elapsed < duration;
        }
    }
}
