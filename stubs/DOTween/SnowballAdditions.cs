// Stand-in for DOTween: DOVirtual.DelayedCall, a tween that only waits and then calls back.
namespace DG.Tweening
{
    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback)
        {
            var s = DOTween.Sequence().AppendInterval(delay).OnComplete(callback);
            s.SetUpdate(true);
            return s;
        }
    }
}
