/*
 * Plays AudioClips on this object's AudioSource in order forever, starting at CurrentClip and
 * waiting each clip's length plus 0.05 s before moving on.
 */
using UnityEngine;
using System.Collections;
using System;


[Serializable]
public class AudioChange : MonoBehaviour {
	public AudioClip[] AudioClips;
	public int CurrentClip;

	public AudioChange() {}

	public virtual void Start () {
		StartCoroutine(LoopClips());
	}

	public virtual void Update() {}

	public virtual IEnumerator LoopClips() {
		while (true) {
			GetComponent<AudioSource>().clip = AudioClips[CurrentClip];
			GetComponent<AudioSource>().Play();
			yield return new WaitForSeconds(GetComponent<AudioSource>().clip.length);
			yield return new WaitForSeconds(0.05f);
			CurrentClip = CurrentClip + 1;
			// Wraps to the first clip, so with three clips the index runs 0, 1, 2, 0.
			if (CurrentClip >= AudioClips.Length) {
				CurrentClip = 0;
			}
		}
	}
}
