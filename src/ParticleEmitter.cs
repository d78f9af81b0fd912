/*
 * Bursts 40 particles from the assigned particle system on each Emit call.
 */
using UnityEngine;

public class ParticleEmitter : MonoBehaviour
{
    public ParticleSystem particle;

    public void Emit()
    {
        this.particle.Emit(40);
    }
}
