/*
 * On Start, plays playLoop once and starts the AudioSource's own clip.
 */
using UnityEngine;

public class MusicController : MonoBehaviour {

	public AudioClip playSound;
	public AudioClip playLoop;

	void Start(){
		audio.PlayOneShot (playLoop);
		audio.Play ();
	}

}
