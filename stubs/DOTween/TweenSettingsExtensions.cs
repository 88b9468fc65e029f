// Stand-in for DOTween's chained settings and controls (DG.Tweening.TweenSettingsExtensions and TweenExtensions).
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, System.Action action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        // -1 loops until killed; 0 counts as 1.
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loopType = loopType;
            return t.SetLoops(loops);
        }

        // Every update type runs on the same scaled frame clock here.
        public static T SetUpdate<T>(this T t, UpdateType updateType) where T : Tween
        {
            return t;
        }

        public static Tweener SetLookAt(this Tweener t, float lookAhead)
        {
            t.lookAt = true;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.AppendTween(t);
            return s;
        }

        // Has no effect on a tween that loops forever.
        public static void Complete(this Tween t)
        {
            if (t.killed || t.loops < 0)
                return;
            t.Goto(t.FullDuration);
            t.Finish();
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (complete)
                t.Complete();
            DOTween.Remove(t);
        }
    }
}
