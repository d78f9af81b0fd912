/*
 * Shakes gameCamera with random offsets that shrink linearly over shakeTime, then snaps it back to
 * the position recorded in Start.
 */
using UnityEngine;
using System.Collections;
 
public class GameCamera : MonoBehaviour {
    public Camera gameCamera;
    private Vector3 originalPosition;
    public float shakeX = 0.3f;
    public float shakeY = 0.3f;
    public float shakeTime = 0.7f;

	private void Start() {
		originalPosition = gameCamera.transform.position;
	}

    public void ShakeCamera() {
        StartCoroutine(ShakeCamera(Camera.main));
    }
 
    private IEnumerator ShakeCamera(Camera camera) {
        float counter = 0f;
        // Offsets are applied around the position at the moment the shake begins, while the end of
        // the shake restores originalPosition.
        var cameraPosition = gameCamera.transform.position;

        while (true) {
            counter += Time.deltaTime;
     
            if (counter >= shakeTime) {
                gameCamera.transform.position = originalPosition;
                yield break;
            }
     
            // Amplitude scales with the time left: with shakeTime 0.7, at 0.5 s each axis moves at
            // most 0.2 × 0.3 = 0.06. Z is never offset.
            gameCamera.transform.position = cameraPosition + new Vector3((shakeTime - counter) * UnityEngine.Random.Range(-shakeX, shakeX), (shakeTime - counter) * UnityEngine.Random.Range(-shakeY, shakeY));

            yield return null;
        }
    }
}
