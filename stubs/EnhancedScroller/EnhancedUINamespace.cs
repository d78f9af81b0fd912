// Stands in for the EnhancedUI namespace, which files only import: the one type that lets
// `using EnhancedUI;` compile.
namespace EnhancedUI
{
	internal static class EnhancedUINamespace
	{
	}
}
