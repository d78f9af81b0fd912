// Stands in for the Stores.KeyValueData namespace, which a file only imports: the one type that
// lets `using Stores.KeyValueData;` compile.
namespace Stores.KeyValueData
{
	internal static class KeyValueDataNamespace
	{
	}
}
