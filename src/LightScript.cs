using DG.Tweening;
using UnityEngine;

/// <summary>
/// A light that fades from 7 and destroys its object once the intensity reaches zero.
/// </summary>
public class LightScript : MonoBehaviour {
    private bool Impact;
    public float Sqr;
    public Light light;

    private void Start() {
        Impact = true;
        light.intensity = 7f;
        Sqr = light.intensity * light.intensity * (light.intensity < 0 ? -1 : 1);
    }

    private void Update() {
        if (Impact == true) {
            // The drop per frame is divided by deltaTime, so the fade runs faster in frames at a
            // higher frame rate.
            light.intensity -= (1 / Time.deltaTime * Sqr) * (0.0001f);
            if (light.intensity <= 0) {
                Destroy(gameObject);
            }
        }
    }
}
