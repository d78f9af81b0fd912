/*
 * Fires wiggleAnimator's wiggleTrigger every 8 seconds, the first time 8 seconds after Start.
 */
using UnityEngine;
using Lanretor.Util;

public class Wiggler : MonoBehaviour
{
	public Animator wiggleAnimator;

	void Start()
	{
        InvokeRepeating ("WiggleButton", 8, 8);
    }

	void WiggleButton()
	{
        wiggleAnimator.SetTrigger("wiggleTrigger");
    }
}
