using UnityEngine;

namespace Lanretor.Util
{
	/// <summary>
	/// The first instance registers itself and runs SingleAwake; later copies remove themselves.
	/// Instance also finds the component in the scene, a subclass of T included, before its Awake.
	/// </summary>
	public class SingletonBehaviour<T> : BaseBehaviour where T : MonoBehaviour
	{
		private static T _instance;

		public static T Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = FindObjectOfType<T>();
				}
				return _instance;
			}
		}

		protected void Awake()
		{
			if (_instance != null && _instance != this)
			{
				Destroy(this);
				return;
			}
			_instance = this as T;
			SingleAwake();
		}

		protected virtual void SingleAwake()
		{
		}
	}
}
