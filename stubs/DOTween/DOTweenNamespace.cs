// Stands in for DOTween's DG.Tweening namespace, which files only import: the one type that lets
// `using DG.Tweening;` compile.
namespace DG.Tweening
{
	internal static class DOTweenNamespace
	{
	}
}
