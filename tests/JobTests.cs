/*
 * Plays the game's jobs through Scene and asserts on the state of objects found by name. It covers
 * the typed lines, the announced abilities, movement, both endings, restarting, quitting and the
 * music. The helpers build on Scene.Run, where Run(0) is a single 0.02 s frame. StartGame opens
 * the story, Until steps one frame at a time until a condition holds, and WalkToDoor and GiveGift
 * move the player to a trigger. Tests that wait on the story use Until rather than fixed times, so
 * they do not depend on the exact pacing of every line.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in's world is static, as Unity's is.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each job of the game played through the scene as example/ builds it, with keys as a player presses them.
public class JobTests {
	/// <summary>
	/// xUnit makes a new instance for each fact, so Build, which resets the engine, runs before
	/// every test.
	/// </summary>
	public JobTests() => Scene.Build();

	static TextChange Change => GameObject.Find("Change").GetComponent<TextChange>();
	static GameObject Player => GameObject.Find("Player");
	static string Said => GameObject.Find("TextField").GetComponent<Text>().text;
	static string Ending => GameObject.Find("UIEnd").GetComponentInChildren<Text>().text;
	static bool Shown(string name) => GameObject.Find(name).activeSelf;
	static float Alpha(string name) => GameObject.Find(name).GetComponent<Text>().color.a;

	static void StartGame() {
		// Five frames pass with no keys, then space is held for one frame, the only frame in which
		// GetKeyDown("space") is true.
		Scene.Run(0.1f);
		Scene.Run(0, "space");
	}

	// Runs frame by frame until done, failing if the story could not take that long.
	static void Until(Func<bool> done) {
		for (int frame = 0; !done(); frame++) {
			// 60000 frames at 0.02 s each is 1200 s of game time.
			Assert.True(frame < 60000);
			// Run takes at least one frame, so each step advances time by 0.02 s.
			Scene.Run(0);
		}
	}

	/// <summary>
	/// 40 frames of right and up, enough to bring the player's centre within 0.45 of the Door
	/// trigger at (1.27, 0.915) on both axes.
	/// </summary>
	static void WalkToDoor() => Scene.Run(0.8f, "right", "up");

	static void GiveGift() {
		Until(() => Change.CanGiveGift);
		// 70 frames of left head toward the Partner trigger at (-1.936, 0.143). The 2 s with no
		// keys that follow let the hint appear before space is pressed.
		Scene.Run(1.4f, "left");
		Scene.Run(2);
		Scene.Run(0, "space");
	}

	[Fact]
	public void SpaceStartsTheGameFromTheFirstLine() {
		StartGame();
		Assert.False(Shown("UIStart"));
		Assert.True(Shown("Room") && Shown("TextField"));
		Assert.Equal(new Vector3(0, 0, 0), Player.transform.position);
		Assert.Equal(Color.black, Player.GetComponent<SpriteRenderer>().color);
		Assert.True(Player.GetComponent<PlayerMovement>().movement_allowed);
		Scene.Run(0.3f);
		Assert.StartsWith("I s", Said);
	}

	[Fact]
	public void ThePartnerTypesEachLineAndClearsTheField() {
		StartGame();
		Scene.Run(0.4f);
		Assert.Equal("I sti", Said);
		Assert.False(GameObject.Find("AudioControllerTalk").GetComponent<AudioSource>().mute);
		Until(() => Said == "I still like you.");
		Scene.Run(0.1f);
		Assert.True(GameObject.Find("AudioControllerTalk").GetComponent<AudioSource>().mute);
		Scene.Run(4.8f);
		Assert.Equal("I still like you.", Said);
		Scene.Run(0.2f);
		Assert.StartsWith("It", Said);
		// The "[clear]" entry is reached as the line before it starts, and clears 5 s later.
		Until(() => Said == "A");
		float started = Time.time;
		Until(() => Said == "");
		// 5 s is 250 frames; the range allows about two frames either way.
		Assert.InRange(Time.time - started, 4.95f, 5.05f);
	}

	[Fact]
	public void AbilitiesAreAnnouncedAtTheirSpots() {
		StartGame();
		Until(() => Change.CanLeave);
		Assert.Equal(new Vector3(1.27f, 0.915f, 0), GameObject.Find("Info").transform.position);
		Assert.Equal("info", GameObject.Find("Info").GetComponent<Animator>().lastPlayed);
		Assert.Contains("AudioController", Engine.sounds);
		Engine.sounds.Clear();
		Until(() => Change.CanGiveGift);
		Assert.Equal(new Vector3(-1.936f, 0.143f, 0), GameObject.Find("Info").transform.position);
		Assert.Contains("AudioController", Engine.sounds);
	}

	[Fact]
	public void ArrowKeysSpeedThePlayerUpAndItStopsDeadWhenLetGo() {
		StartGame();
		Scene.Run(1, "right");
		Assert.InRange(Player.GetComponent<Rigidbody2D>().velocity.x, 1.1f, 1.7f);
		Scene.Run(0.5f);
		Assert.Equal(new Vector2(0, 0), Player.GetComponent<Rigidbody2D>().velocity);
		float stopped = Player.transform.position.x;
		Scene.Run(1);
		// With velocity zero, each physics step adds nothing to x, so the exact comparison holds.
		Assert.Equal(stopped, Player.transform.position.x);
	}

	[Fact]
	public void SpaceInTheDoorLeavesOnceLeavingIsAllowed() {
		StartGame();
		Until(() => Change.CanLeave);
		WalkToDoor();
		Scene.Run(1);
		Assert.InRange(Alpha("UILeave"), 0.4f, 0.6f);
		Scene.Run(1.2f);
		// The int 1 converts to float, so the alpha must have reached exactly 1.
		Assert.Equal(1, Alpha("UILeave"));
		Scene.Run(0.1f, "space");
		Assert.True(Shown("UIEnd"));
		Assert.StartsWith("You lost your love!", Ending);
		Assert.Equal(Color.white, Player.GetComponent<SpriteRenderer>().color);
		Assert.False(Shown("Room") || Shown("TextField") || Shown("Info"));
		Assert.True(GameObject.Find("AudioControllerTalk").GetComponent<AudioSource>().mute);
	}

	[Fact]
	public void SpaceAtThePartnerGivesTheGift() {
		StartGame();
		GiveGift();
		Assert.Equal(1, Alpha("UIGiveGift"));
		Until(() => Said == "And now you think, you can buy my love?");
	}

	[Fact]
	public void WaitingTheStoryOutWithoutAGiftAsksForOne() {
		StartGame();
		Until(() => Shown("UIEnd"));
		Assert.StartsWith("You need to care more! Give a gift!", Ending);
		Assert.Equal(Color.black, Player.GetComponent<SpriteRenderer>().color);
		Assert.True(Shown("Broken"));
		Assert.False(Shown("Room") || Shown("TextField") || Shown("Info"));
		Scene.Run(1, "left");
		Assert.Equal(new Vector3(0, 0, 0), Player.transform.position);
	}

	[Fact]
	public void WaitingTheStoryOutAfterTheGiftEndsInMovingOn() {
		StartGame();
		GiveGift();
		// Late in this branch "CantLeave" takes leaving away again.
		Until(() => !Change.CanLeave);
		Until(() => Shown("UIEnd"));
		// The exact string, leading newlines included, unlike Describe, which strips them.
		Assert.Equal("\n\nMove on.", Ending);
		Assert.False(Shown("Broken"));
		Assert.Equal(Color.white, Player.GetComponent<SpriteRenderer>().color);
	}

	[Fact]
	public void RStartsOverAsAFirstRunDoes() {
		StartGame();
		Until(() => Shown("UIEnd"));
		// R is pressed after the end screen; the asserts below check that the second run follows
		// the first one's steps.
		Scene.Run(0.1f, "r");
		Assert.True(Shown("Room") && !Shown("UIEnd"));
		Scene.Run(0.3f);
		Assert.StartsWith("I s", Said);
		Until(() => Change.CanLeave);
		Assert.True(Shown("Info"));
		WalkToDoor();
		Scene.Run(0.1f, "space");
		Assert.StartsWith("You lost your love!", Ending);
	}

	[Fact]
	public void EscapeQuits() {
		// No StartGame here: escape is handled in the very first frame, before the story opens.
		Scene.Run(0, "escape");
		Assert.True(Application.quitCalled);
	}

	[Fact]
	public void TheMusicPlaysEachClipForItsLengthAndWraps() {
		// One frame is enough for the music to start its first clip.
		Scene.Run(0);
		Assert.Equal(new[] { "Music music1" }, Engine.sounds);
		float started = Time.time;
		Until(() => Engine.sounds.Contains("Music music2"));
		// The window admits only 1003 frames (20.06 s), three frames past the clip's 20 s.
		Assert.InRange(Time.time - started, 20.05f, 20.07f);
		started = Time.time;
		// Until never calls Describe, so sounds are not cleared, and the third entry is the wrap
		// back to the first clip.
		Until(() => Engine.sounds.Count == 3);
		Assert.Equal("Music music1", Engine.sounds[2]);
		// Likewise, only 1503 frames (30.06 s) fit here, three frames past the 30 s clip.
		Assert.InRange(Time.time - started, 30.05f, 30.07f);
	}

	// The rules that the jobs rest on.

	[Fact]
	public void NoMovementBeforeTheGameStarts() {
		Scene.Run(1, "right");
		// Right is held for 50 frames before space, yet the player stays at the origin.
		Assert.Equal(new Vector3(0, 0, 0), Player.transform.position);
	}

	[Fact]
	public void SpaceInTheDoorBeforeLeavingIsAllowedDoesNothing() {
		StartGame();
		WalkToDoor();
		Scene.Run(2);
		Scene.Run(0.1f, "space");
		Assert.Equal(10, Change.part);
		// Outside the door no hint shows, so alpha 0 confirms the space press changed nothing.
		Assert.Equal(0, Alpha("UILeave"));
	}

	[Fact]
	public void TheHintFadesOutWhenThePlayerStepsAway() {
		StartGame();
		Until(() => Change.CanLeave);
		WalkToDoor();
		Scene.Run(2.2f);
		// Walking left and down for 40 frames takes the player out of the Door trigger; the hint
		// is then part way through fading.
		Scene.Run(0.8f, "left", "down");
		Assert.InRange(Alpha("UILeave"), 0.3f, 0.8f);
		Scene.Run(2);
		Assert.Equal(0, Alpha("UILeave"));
	}
}
