// Stands in for the TouchInput namespace, which files only import: the one type that lets
// `using TouchInput;` compile.
namespace TouchInput
{
	internal static class TouchInputNamespace
	{
	}
}
