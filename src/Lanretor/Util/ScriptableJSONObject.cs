using UnityEngine;

namespace Lanretor.Util
{
	/// <summary>
	/// Base of the data assets that the maker's tools keep as JSON.
	/// </summary>
	public abstract class ScriptableJSONObject : ScriptableObject
	{
	}
}
