// Stand-in for DOTween's namespace (DOTween library): LoopBackground.cs imports it and uses nothing from it.
namespace DG.Tweening
{
}
