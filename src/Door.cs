using UnityEngine;
using System;


[Serializable]
public class Door : MonoBehaviour {
	private GameObject change;
	private GameObject room;
	private GameObject player;
	private GameObject uileave;
	public Functions functions;
	public bool PlayerInTrigger;
	public int FadeDirection;

	public Door() {}

	public virtual void Start () {
		this.change = GameObject.Find("Change");
		this.room = GameObject.Find("Room");
		this.player = GameObject.Find("Player");
		this.uileave = GameObject.Find("UILeave");
		this.functions = ((Functions)(GameObject.Find("Functions").GetComponent(typeof(Functions))));
		Color tmp = ((UnityEngine.UI.Text)(this.uileave.GetComponent(typeof(UnityEngine.UI.Text)))).color;
		tmp.a = 0;
		((UnityEngine.UI.Text)(this.uileave.GetComponent(typeof(UnityEngine.UI.Text)))).color = tmp;
	}

	public virtual void Update() {
		// Functions is shared with Partner, so each Update overwrites its FadeDirection before
		// starting this object's fade.
		this.functions.FadeDirection = FadeDirection;
		// At part 5 the hint is forced fully transparent.
		if (((TextChange)(this.change.GetComponent(typeof(TextChange)))).part == 5) {
			Color tmp_0 = ((UnityEngine.UI.Text)(this.uileave.GetComponent(typeof(UnityEngine.UI.Text)))).color;
			tmp_0.a = 0;
			((UnityEngine.UI.Text)(this.uileave.GetComponent(typeof(UnityEngine.UI.Text)))).color = tmp_0;
		}
		// The hint fades in and space is accepted only at part 10 while CanLeave is set.
		if (((TextChange)(this.change.GetComponent(typeof(TextChange)))).part == 10 && ((TextChange)(this.change.GetComponent(typeof(TextChange)))).CanLeave) {
			if (PlayerInTrigger && UnityEngine.Input.GetKeyDown("space")) {
				((TextChange)(this.change.GetComponent(typeof(TextChange)))).part = 20;
			}
			StartCoroutine(this.functions.Fade(this.uileave, ((float)(2))));
		}
		else {
			// Outside the leave state the shared direction is forced to 0, which fades the hint
			// out.
			this.functions.FadeDirection = 0;
			StartCoroutine(this.functions.Fade(this.uileave, ((float)(2))));
		}
	}

	public virtual void OnTriggerEnter2D(Collider2D other) {
		// Stay repeats Enter's assignments every physics step, so the flags remain set while the
		// collider overlaps.
		PlayerInTrigger = true;
		FadeDirection = 1;
	}

	public virtual void OnTriggerStay2D(Collider2D other) {
		PlayerInTrigger = true;
		FadeDirection = 1;
	}

	public virtual void OnTriggerExit2D(Collider2D other) {
		PlayerInTrigger = false;
		FadeDirection = 0;
	}
}
