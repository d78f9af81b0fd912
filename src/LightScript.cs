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
        if (Impact) {
            // The drop is per second, so the fade takes the same time at any frame rate: about
            // 1.6 s from 7, as at the game's 30 frames a second.
            light.intensity -= Time.deltaTime * Sqr * (0.09f);
            if (light.intensity <= 0) {
                Destroy(gameObject);
            }
        }
    }
}
