/*
 * Shows and hides the UIGiveGift prompt and lets the player press space inside this trigger to
 * move the TextChange part from 10 to 11. Update copies the trigger-driven FadeDirection to the
 * Functions object each frame and starts one Fade step, so the prompt brightens while a collider
 * is inside and dims once it leaves or the part no longer allows gifting.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


[Serializable]
public class Partner : MonoBehaviour {
	private GameObject change;
	private GameObject room;
	private GameObject player;
	private GameObject uigivegift;
	public Functions functions;
	public bool PlayerInTrigger;
	public int FadeDirection;

	public Partner() {}

	public virtual void Start () {
		this.change = GameObject.Find("Change");
		this.room = GameObject.Find("Room");
		this.player = GameObject.Find("Player");
		this.uigivegift = GameObject.Find("UIGiveGift");
		this.functions = GameObject.Find("Functions").GetComponent<Functions>();
		Color color = this.uigivegift.GetComponent<Text>().color;
		color.a = 0;
		this.uigivegift.GetComponent<Text>().color = color;
	}

	public virtual void Update() {
		// Door finds its Functions object by the same name and writes this field too.
		this.functions.FadeDirection = FadeDirection;
		// At part 5 the alpha is reset to 0 before the fade step below runs.
		if (this.change.GetComponent<TextChange>().part == 5) {
			Color color = this.uigivegift.GetComponent<Text>().color;
			color.a = 0;
			this.uigivegift.GetComponent<Text>().color = color;
		}
		if (this.change.GetComponent<TextChange>().part == 10 && this.change.GetComponent<TextChange>().CanGiveGift) {
			// Space only counts while part is 10, CanGiveGift is set and a collider is inside; a
			// fade step still starts in the same frame.
			if (PlayerInTrigger && Input.GetKeyDown("space")) {
				this.change.GetComponent<TextChange>().part = 11;
			}
			StartCoroutine(this.functions.Fade(this.uigivegift, 2));
		}
		else {
			this.functions.FadeDirection = 0;
			StartCoroutine(this.functions.Fade(this.uigivegift, 2));
		}
	}

	public virtual void OnTriggerEnter2D(Collider2D other) {
		PlayerInTrigger = true;
		FadeDirection = 1;
	}

	public virtual void OnTriggerStay2D(Collider2D other) {
		PlayerInTrigger = true;
		FadeDirection = 1;
	}

	/// <summary>
	/// Leaving sets the direction to 0 so later steps dim the prompt.
	/// </summary>
	public virtual void OnTriggerExit2D(Collider2D other) {
		PlayerInTrigger = false;
		FadeDirection = 0;
	}
}
