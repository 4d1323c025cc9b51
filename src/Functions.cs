/*
 * Moves a Text object's alpha one step per call, driven by FadeDirection: 1 brightens, 0 dims, -1
 * leaves it alone. Callers start it every frame to get a gradual fade.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;


[Serializable]
public class Functions : MonoBehaviour {
	public int FadeDirection;

	public Functions() {}

	public virtual IEnumerator Fade(GameObject o, float sec) {
		// With sec 2 and a fixed step of 0.02 s this gives 100 frames and a step of 0.01 alpha.
		int blendframes = (int)Mathf.Round(sec / Time.fixedDeltaTime);
		float blendparts = 1f / blendframes;
		if (FadeDirection == 0) {
			blendparts = -blendparts;
		}
		if (FadeDirection != -1) {
			Color color = o.GetComponent<Text>().color;
			color.a += blendparts;
			o.GetComponent<Text>().color = color;
			yield return typeof(WaitForEndOfFrame);
		}
		// After the yield, alpha is clamped at 1 or 0 and FadeDirection set to -1, halting steps
		// until a caller writes a direction again.
		if (!(o.GetComponent<Text>().color.a < 1)) {
			Color color = o.GetComponent<Text>().color;
			color.a = 1;
			o.GetComponent<Text>().color = color;
			FadeDirection = -1;
		}
		if (!(o.GetComponent<Text>().color.a > 0)) {
			Color color = o.GetComponent<Text>().color;
			color.a = 0;
			o.GetComponent<Text>().color = color;
			FadeDirection = -1;
		}
	}
}
