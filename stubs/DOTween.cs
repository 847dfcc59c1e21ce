// Stand-in for DOTween (DG.Tweening), which no registry here serves: the game's scripts only import
// the namespace and call nothing in it.
namespace DG.Tweening
{
    public static class DOTween
    {
    }
}
