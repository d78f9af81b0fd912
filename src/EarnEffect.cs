using UnityEngine;

/// <summary>
/// Plays the prize sound from its own AudioSource when the effect is spawned.
/// </summary>
public class EarnEffect : MonoBehaviour
{
	public AudioSource audioSource;
	
	// Start is called before the first frame update
	void Start()
	{
		audioSource = GetComponent<AudioSource>();
		Grid.soundManager.PlaySingle(audioSource, "uc_prize_effect", 1f, false);
	}
}
