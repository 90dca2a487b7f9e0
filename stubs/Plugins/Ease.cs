// Stands in for DOTween's easing enum (DG.Tweening.Ease), which the scripts only store.
namespace DG.Tweening
{
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, OutBack }
}
