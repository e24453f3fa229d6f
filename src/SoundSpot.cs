/*
 * Destroys its game object one second after its audio source stops playing.
 */
using UnityEngine;

public class SoundSpot : MonoBehaviour {
	public AudioSource audioSource;

	void Update() {
		if (!audioSource.isPlaying) {
			Destroy (gameObject, 1);
		}
	}
}
