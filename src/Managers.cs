/*
 * Keeps the first Managers object alive across scene loads and, in Awake, destroys the whole
 * GameObject of any later duplicate.
 */
using UnityEngine;

public class Managers : MonoBehaviour
{
	private static Managers s_Instance = null;
	public static Managers Instance
	{
		get { return s_Instance; }
		private set { s_Instance = value; }
	}

	private void Awake()
	{
		if (Instance != null)
		{
			if (Instance != this)
			{
				Destroy(this.gameObject);
			}
		}
		else
		{
			Instance = this;
			DontDestroyOnLoad(this.gameObject);
		}
	}
}
