/*
 * Shows and hides the UILeave prompt and lets the player press space inside this trigger to move
 * the TextChange part from 10 to 20. Each frame Update hands its trigger-driven FadeDirection to
 * the Functions object and starts a new Fade step, so the prompt brightens while a collider is
 * inside and dims otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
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
		this.functions = GameObject.Find("Functions").GetComponent<Functions>();
		// Starts the prompt fully transparent so it only appears through Fade.
		Color color = this.uileave.GetComponent<Text>().color;
		color.a = 0;
		this.uileave.GetComponent<Text>().color = color;
	}

	public virtual void Update() {
		this.functions.FadeDirection = FadeDirection;
		if (this.change.GetComponent<TextChange>().part == 5) {
			Color color = this.uileave.GetComponent<Text>().color;
			color.a = 0;
			this.uileave.GetComponent<Text>().color = color;
		}
		if (this.change.GetComponent<TextChange>().part == 10 && this.change.GetComponent<TextChange>().CanLeave) {
			if (PlayerInTrigger && Input.GetKeyDown("space")) {
				this.change.GetComponent<TextChange>().part = 20;
			}
			StartCoroutine(this.functions.Fade(this.uileave, 2));
		}
		else {
			// Outside part 10, or without CanLeave, the prompt always fades out whatever the
			// trigger state.
			this.functions.FadeDirection = 0;
			StartCoroutine(this.functions.Fade(this.uileave, 2));
		}
	}

	/// <summary>
	/// The other collider is not checked, so any object entering sets these flags.
	/// </summary>
	public virtual void OnTriggerEnter2D(Collider2D other) {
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
