/*
 * Builds the world of named objects that the game's scripts expect, drives it frame by frame with
 * held keys, and prints a one-line report of what a player would see and hear. Build must run
 * first, because it resets the engine's static world. Run and Describe can then be called in turn
 * any number of times. Describe and the game scripts reach objects only through GameObject.Find,
 * so the names given in Build must stay exactly as they are. Describe also clears Engine.sounds,
 * so each report lists only the sounds started since the previous one.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Unity would load these objects from the scene; here they are built with the game's own scripts.
public static class Scene {
	public static void Build() {
		// Clears the previous objects, coroutines, held keys, frame count and quit flag. Without
		// this a second Build would add duplicates, and Find, which returns the first name match,
		// would keep returning the old objects.
		Engine.Reset();
		new GameObject("Change").AddComponent<TextChange>();
		new GameObject("Functions").AddComponent<Functions>();
		GameObject player = new GameObject("Player");
		player.AddComponent<SpriteRenderer>();
		player.AddComponent<Rigidbody2D>();
		// Two boxes overlap when their centres are closer than half the sum of their sizes on both
		// axes. With the player's 0.3 box and a 0.6 trigger, the limit is 0.45. The Door at (1.27,
		// 0.915) is therefore reached once the player is past x 0.82 and y 0.465.
		player.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
		player.AddComponent<PlayerMovement>();
		new GameObject("Room");
		new GameObject("TextField").AddComponent<Text>();
		new GameObject("UIStart");
		GameObject end = new GameObject("UIEnd");
		GameObject endText = new GameObject("EndText");
		endText.AddComponent<Text>();
		// Listing EndText among UIEnd's children is what lets GetComponentInChildren on UIEnd find
		// the end text.
		endText.transform.SetParent(end.transform);
		new GameObject("Info").AddComponent<Animator>();
		new GameObject("Broken");
		new GameObject("UILeave").AddComponent<Text>();
		new GameObject("UIGiveGift").AddComponent<Text>();
		new GameObject("AudioController").AddComponent<AudioSource>();
		new GameObject("AudioControllerTalk").AddComponent<AudioSource>().mute = true;
		Trigger("Door", 1.27f, 0.915f).AddComponent<Door>();
		Trigger("Partner", -1.936f, 0.143f).AddComponent<Partner>();
		// A clip's length is samples divided by frequency: 20 * 44100 / 44100 = 20 s and 30 s.
		GameObject music = new GameObject("Music");
		music.AddComponent<AudioSource>();
		// Blank placeholders for the music: a name and a length, no audio data.
		music.AddComponent<AudioChange>().AudioClips = new[] {
			AudioClip.Create("music1", 20 * 44100, 1, 44100, false),
			AudioClip.Create("music2", 30 * 44100, 1, 44100, false)
		};
	}

	/// <summary>
	/// The engine sends trigger messages only for pairs where at least one box is a trigger, so the
	/// player's solid box interacts only with these.
	/// </summary>
	static GameObject Trigger(string name, float x, float y) {
		GameObject trigger = new GameObject(name);
		trigger.transform.position = new Vector3(x, y, 0);
		BoxCollider2D box = trigger.AddComponent<BoxCollider2D>();
		box.size = new Vector2(0.6f, 0.6f);
		box.isTrigger = true;
		return trigger;
	}

	// Holds the keys for that much game time, at least one frame, then lets them go.
	public static void Run(float seconds, params string[] keys) {
		// Hold marks a key as down only if it was not already held. Release at the end clears all
		// keys, so every Run presses its keys anew for exactly its first frame.
		Input.Hold(keys);
		// The frame count is seconds / 0.02, rounded and at least one. For example, 0.1 s gives 5
		// frames, 0.8 s gives 40, and 0 gives 1. The loop stops early once Application.Quit has
		// been called.
		for (int frame = 0; frame < Math.Max(1, Math.Round(seconds / Time.fixedDeltaTime)) && !Application.quitCalled; frame++)
			Engine.Frame();
		Input.Release();
	}

	/// <summary>
	/// Find gives null for an unknown name, so a misspelt name throws here.
	/// </summary>
	static string Shown(string name) => GameObject.Find(name).activeSelf ? "shown" : "hidden";

	/// <summary>
	/// The alpha is shown with two decimals, for example 0.5 becomes "0.50".
	/// </summary>
	static string Alpha(string name) => GameObject.Find(name).GetComponent<Text>().color.a.ToString("0.00");

	// What a player sees and hears now, and the sounds started since the last call.
	public static string Describe() {
		GameObject text = GameObject.Find("TextField"), info = GameObject.Find("Info"), player = GameObject.Find("Player");
		string said = text.activeSelf ? "\"" + text.GetComponent<Text>().text + "\"" : "hidden";
		// Splitting on newlines and dropping empty parts turns "\n\nMove on." into "Move on.", so
		// the whole report stays on one line.
		string ending = string.Join(" ", GameObject.Find("UIEnd").GetComponentInChildren<Text>().text.Split('\n', StringSplitOptions.RemoveEmptyEntries));
		Vector3 spot = info.transform.position, at = player.transform.position;
		// Time.time is frameCount * 0.02. Any player colour other than exactly Color.white is
		// reported as "black".
		string line = $"{Time.time:0.00}s text {said} | start menu {Shown("UIStart")}, room {Shown("Room")}, "
			+ $"info {Shown("Info")} at ({spot.x}, {spot.y}) playing {info.GetComponent<Animator>().lastPlayed ?? "nothing"}, "
			+ $"end screen {Shown("UIEnd")} \"{ending}\", broken heart {Shown("Broken")} | leave hint {Alpha("UILeave")}, gift hint {Alpha("UIGiveGift")} | "
			+ $"player at ({at.x:0.00}, {at.y:0.00}) {(player.GetComponent<SpriteRenderer>().color == Color.white ? "white" : "black")} | "
			+ $"music {GameObject.Find("Music").GetComponent<AudioSource>().clip.name}, talk {(GameObject.Find("AudioControllerTalk").GetComponent<AudioSource>().mute ? "muted" : "unmuted")} | "
			+ $"sounds started: {(Engine.sounds.Any() ? string.Join(", ", Engine.sounds) : "none")}";
		// Cleared only after the line is built, so the next call lists only newer sounds.
		Engine.sounds.Clear();
		return line;
	}
}
