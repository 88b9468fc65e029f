// Stand-in for DOTween's shortcut extensions (DG.Tweening.ShortcutExtensions and its UI/audio modules): the DO* calls src/ makes.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () => target.position, v => target.position = Snap(v, snapping), endValue, Lerp);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return To(target, duration, () => target.localPosition.y, y =>
            {
                Vector3 v = target.localPosition;
                target.localPosition = new Vector3(v.x, y, v.z);
            }, endValue, Lerp);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => target.localScale, v => target.localScale = v, endValue, Lerp);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return To(target, duration, () => target.localScale.x, x =>
            {
                Vector3 v = target.localScale;
                target.localScale = new Vector3(x, v.y, v.z);
            }, endValue, Lerp);
        }

        // Euler angles go straight from the current ones to the end ones.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => target.eulerAngles, v => target.eulerAngles = v, endValue, Lerp);
        }

        /// <summary>
        /// The mode argument is ignored here: the Euler angles are interpolated directly, so a turn
        /// can go the long way round, unlike DOTween's RotateMode.Fast, which takes the shortest
        /// rotation.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return To(target, duration, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, Lerp);
        }

        // The scale swings around its start value, fading out, and ends where it began.
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10)
        {
            return To(target, duration, () =>
            {
                Vector3 s = target.localScale;
                return t => target.localScale = t >= 1f ? s : Lerp(s, s + punch, (float)Math.Sin(t * Math.PI * Math.Max(vibrato, 1)) * (1f - t));
            });
        }

        // The position jitters around its start, fading out if asked, and ends where it began.
        public static Tweener DOShakePosition(this Transform target, float duration, float strength, int vibrato, float randomness, bool snapping, bool fadeOut)
        {
            return To(target, duration, () =>
            {
                Vector3 s = target.position;
                return t =>
                {
                    // The randomness argument is ignored: the offset goes round a fixed circle in
                    // the x-y plane, where DOTween picks a random direction for each shake.
                    float a = t * (float)Math.PI * 2f * Math.Max(vibrato, 1), k = strength * (fadeOut ? 1f - t : 1f);
                    target.position = t >= 1f ? s : Snap(s + new Vector3((float)Math.Sin(a) * k, (float)Math.Cos(a) * k, 0f), snapping);
                };
            });
        }

        // Moves at constant speed along straight lines from the current position through the
        // waypoints; with SetLookAt and a mode other than Ignore it faces the way it goes.
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution)
        {
            Tweener tween = null;
            // pathType and resolution are ignored, so a CatmullRom path runs along straight
            // segments instead of the curve that DOTween draws through the waypoints.
            tween = To(target, duration, () =>
            {
                Vector3[] points = new Vector3[path.Length + 1];
                points[0] = target.position;
                path.CopyTo(points, 1);
                float[] lengths = new float[points.Length];
                for (int i = 1; i < points.Length; i++)
                    lengths[i] = lengths[i - 1] + Distance(points[i - 1], points[i]);
                return t =>
                {
                    float d = Math.Min(Math.Max(t, 0f), 1f) * lengths[lengths.Length - 1];
                    int i = 1;
                    while (i < points.Length - 1 && lengths[i] < d)
                        i++;
                    float seg = lengths[i] - lengths[i - 1];
                    target.position = t >= 1f ? points[points.Length - 1] : Lerp(points[i - 1], points[i], seg > 0f ? (d - lengths[i - 1]) / seg : 1f);
                    if (tween.lookAt && pathMode != PathMode.Ignore)
                        Face(target, points, i);
                };
            });
            return tween;
        }

        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            return target.DOColor(endValue, "_Color", duration);
        }

        public static Tweener DOColor(this Material target, Color endValue, string property, float duration)
        {
            return To(target, duration, () => target.GetColor(property), c => target.SetColor(property, c), endValue, Lerp);
        }

        public static Tweener DOFloat(this Material target, float endValue, string property, float duration)
        {
            return To(target, duration, () => target.GetFloat(property), f => target.SetFloat(property, f), endValue, Lerp);
        }

        public static Tweener DOOffset(this Material target, Vector2 endValue, float duration)
        {
            return To(target, duration, () => target.mainTextureOffset, v => target.mainTextureOffset = v, endValue,
                (a, b, t) => new Vector2(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t)));
        }

        // Kills the running tweens of that component, without completing them.
        public static int DOKill(this Component target)
        {
            return DOTween.Kill(target);
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return To(target, duration, () => target.color, c => target.color = c, endValue, Lerp);
        }

        // The start colours are set at once, then both ends go to the end colours.
        public static Tweener DOColor(this LineRenderer target, Color2 startValue, Color2 endValue, float duration)
        {
            return To(target, duration, () => t =>
            {
                target.startColor = Lerp(startValue.ca, endValue.ca, t);
                target.endColor = Lerp(startValue.cb, endValue.cb, t);
            });
        }

        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            return To(target, duration, () => target.volume, v => target.volume = v, endValue, Lerp);
        }

        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration)
        {
            return To(target, duration, () => target.orthographicSize, v => target.orthographicSize = v, endValue, Lerp);
        }

        static Tweener To(object target, float duration, Func<Action<float>> startup)
        {
            return DOTween.Add(new Tweener(target, duration, startup));
        }

        // Reads the start value the first time the tween runs, then sets lerp(start, end, t).
        static Tweener To<T>(object target, float duration, Func<T> get, Action<T> set, T endValue, Func<T, T, float, T> lerp)
        {
            return To(target, duration, () =>
            {
                T s = get();
                return t => set(lerp(s, endValue, t));
            });
        }

        // Exact at both ends; past 1 (incremental loops) it goes on past the end value.
        static float Lerp(float a, float b, float t)
        {
            return t == 1f ? b : t == 0f ? a : a + (b - a) * t;
        }

        static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t));
        }

        static Color Lerp(Color a, Color b, float t)
        {
            return new Color(Lerp(a.r, b.r, t), Lerp(a.g, b.g, t), Lerp(a.b, b.b, t), Lerp(a.a, b.a, t));
        }

        static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
        }

        static float Distance(Vector3 a, Vector3 b)
        {
            float x = b.x - a.x, y = b.y - a.y, z = b.z - a.z;
            return (float)Math.Sqrt(x * x + y * y + z * z);
        }

        // Faces the direction of the segment ending at points[i], or of the last one that has a length.
        static void Face(Transform target, Vector3[] points, int i)
        {
            for (; i > 0; i--)
            {
                float x = points[i].x - points[i - 1].x, y = points[i].y - points[i - 1].y, z = points[i].z - points[i - 1].z;
                if (x * x + y * y + z * z > 1e-8f)
                {
                    const double deg = 180.0 / Math.PI;
                    target.eulerAngles = new Vector3((float)(-Math.Atan2(y, Math.Sqrt(x * x + z * z)) * deg), (float)(Math.Atan2(x, z) * deg), 0f);
                    return;
                }
            }
        }
    }
}
