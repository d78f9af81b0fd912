/*
 * Stops its own particle system a set number of seconds of scaled game time after it starts.
 */
using UnityEngine;
using System.Collections;


[RequireComponent(typeof(ParticleSystem))]
public class ParticleStoppper : MonoBehaviour
{
    public float duration = 1;

    IEnumerator Start()
    {
        yield return new WaitForSeconds(duration);

        GetComponent<ParticleSystem>().Stop();
    }
}
