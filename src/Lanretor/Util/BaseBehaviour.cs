using UnityEngine;

namespace Lanretor.Util
{
	/// <summary>
	/// Base of the maker's behaviours: logging tagged with the type name.
	/// </summary>
	public class BaseBehaviour : MonoBehaviour
	{
		protected void Print(string message)
		{
			Debug.Log("[" + GetType().Name + "] " + message);
		}
	}
}
