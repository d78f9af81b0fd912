/*
 * Runs a single lit light around the lights array. AnimateColor stops any running animation and
 * starts one that turns every light off in idleColor, then moves the lit one a step every time
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UFO : MonoBehaviour
{
	public UFOLight[] lights;
	public Color idleColor = Color.yellow;
	private Coroutine routine;

	// Start is called before the first frame update
	void Start()
	{
		AnimateColor(Color.green, .2f);
	}

	public void AnimateColor(Color color, float time = 0.2f)
	{
		if (routine != null) {
			StopCoroutine(routine);
			routine = null;
		}
		routine = StartCoroutine(LightsAnimator(color, idleColor, time));
	}

	private IEnumerator LightsAnimator(Color onColor, Color offColor, float time)
	{
		foreach (UFOLight l in lights) {
			l.SetColor(offColor);
			l.Enable(false);
		}

		int index = 0;

		while (true) {
			// The modulo wraps around: with 4 lights, index 3 moves to 0, and the first step
			// lights index 1.
			int next = (index + 1) % lights.Length;
			lights[index].SetColor(offColor);
			lights[index].Enable(false);
			lights[next].Enable(true);
			lights[next].SetColor(onColor);
			index = next;



			yield return new WaitForSeconds(time);
		}

	}

	// Update is called once per frame
	void Update()
	{
		
	}
}
