// Stands in for DOTween's easing enum (DG.Tweening.Ease), which the scripts only store.
namespace DG.Tweening
{
    public enum Ease { Unset, Linear }
}
