/*
 * Plays a timed monologue as a small state machine keyed by part: 0 waits for space, 5 resets the
 * scene, 10 plays the script, 11 enters the gift branch, and 20 to 25 show an ending. The script
 * is storyparts. Its entries are either text typed out letter by letter or bracketed commands that
 * change abilities, set the ending, clear the text or jump to another part. PlayStory starts each
 * entry and advances story past text lines. Update handles command entries once the Waiting
 * coroutine has set waited. Coroutines do all the timing, so each restart calls StopAllCoroutines
 * before story is reset.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TextChange : MonoBehaviour {
	/// <summary>
	/// Drives the part checks in Update. Part 11 is handled there but is never set in this class.
	/// </summary>
	public int part;
	/// <summary>
	/// Selects the ending in part 20: 1 leads to part 21, 2 to 22, 3 to 23. It is reset to 1 in
	/// part 5 and changed only by [var] entries.
	/// </summary>
	public int end = 1;
	/// <summary>
	/// Granted by [ability] entries in Update, and cleared on each restart in part 5.
	/// </summary>
	public bool CanLeave;
	public bool CanGiveGift;
	private GameObject AudioController;
	private GameObject AudioControllerTalk;
	//Variables
	private GameObject room; //Reference room
	private GameObject player; //Reference player
	//normal variables
	private GameObject textfield; //Reference Text Area
	private GameObject uistart; //Reference UIStart
	private GameObject uiend; //Reference UIEnd
	private GameObject uiinfo; //Reference Info
	private GameObject broken; //Reference Broken
	/// <summary>
	/// Seconds per letter, so a 31-letter line takes 2.48 s to type.
	/// </summary>
	private float wait = 0.08f; //Wait time between letters
	public string chat; //Current chat history
	/// <summary>
	/// PlayStory sets this false when it starts an entry, and Waiting sets it true after that
	/// entry's delay. Command entries only run once it is true.
	/// </summary>
	public bool waited; //Waiting variable
	/// <summary>
	/// Makes PlayStory start the current entry without waiting for the typed text to match chat. It
	/// is set after each command runs and by Jump.
	/// </summary>
	public bool cont;
	/// <summary>
	/// Values parsed from a [jump] entry; a storyInt of -1 means the story index is kept.
	/// </summary>
	private float waitFloat;
	private int partInt;
	private int storyInt;
	/// <summary>
	/// Index into storyparts of the entry to start next.
	/// </summary>
	public int story;
	
	
	/// <summary>
	/// Each entry is {text, delay in seconds, args}. A text line starts typing its delay after the
	/// previous line finished. [clear] empties the field after its delay. [ability] takes a flag
	/// name, [var] a variable name and value, and [jump] a delay, a target part and an optional
	/// story index. Index 34 opens the gift branch used by part 11.
	/// </summary>
	public object[][] storyparts = new object[][]{
		
		//Story
		new object[]{"I still like you.", 0},
		new object[]{"It's just ...", 5},
		new object[]{"And please, don't get me wrong.", 2},
		new object[]{"[clear]", 5},
		
		new object[]{"You are ugly!", 8},
		new object[]{"Often I am ashamed of you.", 4},
		new object[]{"I don't know.", 4},
		new object[]{"You looked hot in some moments.", 3},
		new object[]{"And when I first met you, I thought yeah, maybe it's not that bad.", 2},
		new object[]{"But it is.", 2},
		new object[]{"You are ugly.", 2},
		new object[]{"I talked with my friends about it.", 4},
		new object[]{"And now I think that you are just not what I am looking for.", 2},
		new object[]{"So please, can you leave now?", 4},
		new object[]{"[clear]", 15},
		
		new object[]{"[ability]", 0, "CanLeave"},
		new object[]{"Please, go now!", 20},
		new object[]{"Don't ask me any of your boring questions!", 4},
		new object[]{"We are done.", 4},
		new object[]{"[clear]", 15},
		
		new object[]{"Why are you still here?", 20},
		new object[]{"Wasn't I clear enough?", 4},
		new object[]{"Okay, you hope there's maybe a chance.", 4},
		new object[]{"But there isn't.", 4},
		new object[]{"I don't care anymore.", 4},
		new object[]{"I don't want to be with you.", 4},
		new object[]{"[clear]", 15},
		
		new object[]{"Don't be mad!", 20},
		new object[]{"It's not about the things you didn't do.", 4},
		new object[]{"[ability]", 3, "CanGiveGift"},
		new object[]{"I just want you out of my life!", 4},
		new object[]{"[clear]", 15},
		
		new object[]{"[var]", 0, "end", 2},
		new object[]{"[jump]", 20, 20},
		
		new object[]{"And now you think, you can buy my love?", 0},
		new object[]{"You are pathetic.", 4},
		new object[]{"And it's just as useless as the other stuff you got for me.", 4},
		new object[]{"So please, I beg you once more. Leave this place!", 4},
		new object[]{"[clear]", 5},
		
		new object[]{"Okay, now you give me no other choice.", 10},
		new object[]{"I've tried my best.", 4},
		new object[]{"But do you see how ridiculous this all has become?", 4},
		new object[]{"You are still here. Although you should know by now ...", 4},
		new object[]{"There's someone else.", 4},
		new object[]{"[clear]", 5},
		
		new object[]{"Yeah, so you know.", 10},
		new object[]{"I've found someone.", 4},
		new object[]{"And it's nothing like this.", 4},
		new object[]{"Not at all.", 4},
		new object[]{"[clear]", 5},
		
		new object[]{"Go!", 7},
		new object[]{"[clear]", 5},
		
		new object[]{"I don't want this!", 7},
		new object[]{"[clear]", 5},
		
		new object[]{"Why don't you just go?", 7},
		new object[]{"[clear]", 5},
		
		new object[]{"Haven't you heard enough?", 7},
		new object[]{"What should I tell you?", 4},
		new object[]{"That I still love you?", 4},
		new object[]{"It's just not the case.", 4},
		new object[]{"[clear]", 5},
		
		new object[]{"Please leave!", 7},
		new object[]{"[clear]", 5},
		
		new object[]{"Now!", 7},
		new object[]{"[clear]", 5},
		
		new object[]{"Okay, that's enough.", 7},
		new object[]{"You are creeping me out.", 4},
		new object[]{"[clear]", 5},
		
		new object[]{"Leave!", 7},
		new object[]{"[clear]", 5},
		
		new object[]{"[ability]", 3, "CantLeave"},
		new object[]{"I can't take this anymore.", 20},
		new object[]{"I want to tell you something.", 3},
		new object[]{"Can you hear me?", 2},
		new object[]{"You are disgusting.", 2},
		new object[]{"Every time I have to look at you.", 2},
		new object[]{"You don't understand me.", 2},
		new object[]{"You don't understand, when it's enough.", 2},
		new object[]{"You look at me all the time.", 2},
		new object[]{"You look at me with this mad glance.", 2},
		new object[]{"Do you understand, what I am trying to tell you?", 2},
		new object[]{"Because you are still here.", 2},
		new object[]{"You oppress me.", 2},
		new object[]{"And you are still doing it.", 2},
		new object[]{"[clear]", 5},
		new object[]{"You never let me alone.", 7},
		new object[]{"You are clinging.", 2},
		new object[]{"You hit me once, because you thought, I am not listening to you.", 2},
		new object[]{"And still, you are here and don't understand.", 2},
		new object[]{"Is that what you want to do with your life?", 2},
		new object[]{"Pushing other people, so that one day, maybe ...", 1},
		new object[]{"they will begin to love you?", 6},
		new object[]{"[clear]", 6},
		
		new object[]{"[var]", 0, "end", 3},
		new object[]{"[jump]", 7, 20},
		
		//END part
		
		new object[]{"", 20}
		
	};
	
	//Start function
	public void Start () {
		AudioController = GameObject.Find("AudioController");
		AudioControllerTalk = GameObject.Find("AudioControllerTalk");
		//Get some reference of object in the scene
		room = GameObject.Find("Room"); 
		player = GameObject.Find("Player");
		
		// GameObject.Find only returns active objects, so these must be active when Start runs;
		// they are hidden just below.
		textfield = GameObject.Find("TextField");
		uistart = GameObject.Find("UIStart");
		uiend = GameObject.Find("UIEnd");
		uiinfo = GameObject.Find("Info");
		broken = GameObject.Find("Broken");
		
		//Deactivate some object
		textfield.SetActive(false);
		room.SetActive(false);
		player.GetComponent<SpriteRenderer>().color = Color.white;
		uiend.SetActive(false);
		broken.SetActive(false);
		//Clear Text
		textfield.GetComponent<Text>().text = "";
		
		
		
	}
	//Update function
	public void Update () {
		if(Input.GetKey("escape"))
            Application.Quit();
		// PlayStory leaves story on command entries, so each one runs here once waited is true.
		// Then story advances and cont makes PlayStory start the next entry.
		if(Equals(storyparts[story][0], "[ability]") && waited == true)
		{
			if(Equals(storyparts[story][2], "CanLeave") && CanLeave != true)
			{
				CanLeave = true;
				// The marker moves and the animation and sound play only on the first grant,
				// because of the CanLeave != true test.
				uiinfo.transform.position = new Vector3(1.27f, 0.915f, 0);
				uiinfo.GetComponent<Animator>().Play("info");
				AudioController.GetComponent<AudioSource>().Play();
			}
			// CantLeave removes the flag with no marker; the script uses it before the final
			// outburst.
			if(Equals(storyparts[story][2], "CantLeave"))
				CanLeave = false;
			
			if(Equals(storyparts[story][2], "CanGiveGift") && CanGiveGift != true)
			{
				CanGiveGift = true;
				uiinfo.transform.position = new Vector3(-1.936f, 0.143f, 0);
				uiinfo.GetComponent<Animator>().Play("info");
				AudioController.GetComponent<AudioSource>().Play();
			}
			if(Equals(storyparts[story][2], "CantGiveGift"))
				CanGiveGift = false;
			story++;
			cont = true;
		}
		if(Equals(storyparts[story][0], "[var]") && waited == true)
		{
			// Only the name end with values 1 to 3 changes anything; any other [var] entry is just
			// stepped past.
			if(Equals(storyparts[story][2], "end"))
				if(Equals(storyparts[story][3], 1))
					end = 1;
				else if(Equals(storyparts[story][3], 2))
					end = 2;
				else if(Equals(storyparts[story][3], 3))
					end = 3;
			story++;
			cont = true;
		}
		//Clear text command
		if(Equals(storyparts[story][0], "[clear]") && waited == true)
		{
			// Example: the entry before is "And please, don't get me wrong." with a delay of 2, so
			// waited turns true at 2 s. This clear is then set for 5 s later, at 7 s, while the 31
			// letters finish at 2 + 31 × 0.08 = 4.48 s.
			StartCoroutine(ClearText(float.Parse(storyparts[story][1].ToString()), textfield));
			story++;
			cont = true;
		}
		if(Equals(storyparts[story][0], "[jump]") && waited == true)
		{
			// This step does not advance story; Jump moves on. For {"[jump]", 20, 20} there is no
			// fourth value, so storyInt is -1, and after 20 s part becomes 20, the ending.
			waitFloat = float.Parse(storyparts[story][1].ToString());
			partInt = int.Parse(storyparts[story][2].ToString());
			if(storyparts[story].Length > 3)
				storyInt = int.Parse(storyparts[story][3].ToString());
			else
				storyInt = -1;
			StartCoroutine(Jump(waitFloat, partInt, storyInt));
		}
		//Part 0 Start Menu
		if(part == 0 && Input.GetKeyDown("space"))
			part = 5;
		
		
		//Part 5 Start game 1	
		if(part == 5)
		{
			//Stops all coroutines to make sure A -> B -> A is possible
			StopAllCoroutines();
			// Reached by space from part 0 or by r from part 25. Flags and end go back to their
			// defaults so each run starts the same.
			CanLeave = false;
			CanGiveGift = false;
			end = 1;
			textfield.SetActive(true);
			room.SetActive(true);
			chat = "";
			StartCoroutine(ClearText(0,textfield));
			player.transform.position = new Vector3(0,0,0);
			player.GetComponent<SpriteRenderer>().color = Color.black;
			player.GetComponent<PlayerMovement>().movement_allowed = true;
			uistart.SetActive(false);
			uiend.SetActive(false);
			uiinfo.SetActive(true);
			broken.SetActive(false);
			story = 0;
			// Moving to 10 at once means this reset runs only for a single frame.
			part = 10;
		}
		//Part 10 Game
		if(part == 10)
			PlayStory();
		//Part 11 Continue the story at entry 34
		if(part == 11)
		{
			// StopAllCoroutines cancels a pending jump to the ending and any typing. Entry 34 is
			// "And now you think, you can buy my love?".
			StopAllCoroutines();
			textfield.GetComponent<Text>().text = "";
			CanGiveGift = false;
			story = 34;
			part = 10;
			// Lets PlayStory start entry 34 at once instead of waiting for the typed text to match
			// chat.
			cont = true;
		}
		
		//Part 20 End
		if(part == 20)
		{
			// Typing cut off by StopAllCoroutines could leave the talk sound unmuted, so it is
			// muted here.
			StopAllCoroutines();
			story = 0;
			//Clear Textfield, set player to white,
			textfield.SetActive(false);
			room.SetActive(false);
			player.GetComponent<SpriteRenderer>().color = Color.white;
			player.GetComponent<PlayerMovement>().movement_allowed = false;
			uiinfo.SetActive(false);
			uiend.SetActive(true);
			broken.SetActive(true);
			AudioControllerTalk.GetComponent<AudioSource>().mute = true;
			// end is still 1 here unless a [var] entry ran during the story.
			if(end == 1)
				part = 21;
			else if(end == 2)
				part = 22;
			else if(end == 3)
				part = 23;
		}
		//Part 21 You lost your love!
		if(part == 21)
		{
			uiend.GetComponentInChildren<Text>().text = "You lost your love!\n\n\n\n\n\n\n\n\nPRESS r TO TRY AGAIN\n\nPRESS esc TO QUIT";
			// Parts 21 and 22 write their text once and move to 25, where r restarts.
			part = 25; 
		}
		//Part 22 You need to care more! Give a gift!
		if(part == 22)
		{
			player.GetComponent<SpriteRenderer>().color = Color.black;
			uiend.GetComponentInChildren<Text>().text = "You need to care more! Give a gift!\n\n\n\n\n\n\n\n\nPRESS r TO TRY AGAIN\n\nPRESS esc TO QUIT";
			part = 25; 
		}
		//Part 23 Move on.
		if(part == 23)
		{
			// Part 23 never moves to 25, so this runs every frame and r does not restart; only
			// escape quits.
			broken.SetActive(false);
			uiend.GetComponentInChildren<Text>().text = "\n\nMove on.";
		}
		if(part == 25 && Input.GetKey("r"))
		{
			part = 5;
		}
		
	}
	
	public void PlayStory()
	{
		if(textfield.GetComponent<Text>().text == chat || cont == true)
		{
			waited = false;
			chat = storyparts[story][0].ToString();
			// Waiting uses the same delay as the start of typing. So a command right after a text
			// line can run while that line is still being typed.
			StartCoroutine(Waiting(float.Parse(storyparts[story][1].ToString())));
			if(chat != "[stopped]")
			{
				// Command entries are only copied into chat and story stays on them. Clearing cont
				// then keeps this method idle until Update has run the command.
				if(chat != "[ability]" && chat != "[clear]" && chat != "[jump]" && chat != "[var]")
				{
					StartCoroutine(TextAnimation(chat, float.Parse(storyparts[story][1].ToString()), wait, textfield));
					
					story++;
				}
				cont = false;
			}
			
		}
	}
	//Write text
	public IEnumerator TextAnimation(string str, float starttime, float wait, GameObject textfield)
	{
		//Make a wait
		yield return new WaitForSeconds(starttime);
		// The talk sound plays only while letters are being written.
		AudioControllerTalk.GetComponent<AudioSource>().mute = false;
		//clear textfield
		textfield.GetComponent<Text>().text = "";
		for (int i = 0; i < str.Length; i++) { //for each letter...
			// Each step appends to the current field text, so if ClearText fires mid-line, typing
			// goes on from an empty field.
			string currentText = textfield.GetComponent<Text>().text;
			textfield.GetComponent<Text>().text = currentText + str[i]; //write it
			yield return new WaitForSeconds(wait); //wait
		}
		AudioControllerTalk.GetComponent<AudioSource>().mute = true;
	}
	//Jump coroutine
	public IEnumerator Jump(float waitFloat, int partInt, int storyInt)
	{
		// Once the delay ends, part changes. cont then lets PlayStory restart at once if part is
		// still 10.
		yield return new WaitForSeconds(waitFloat);
		part = partInt;
		if(storyInt != -1)
			story = storyInt;
		cont = true;
	}
	//ClearText coroutine
	public IEnumerator ClearText(float wait, GameObject textfield)
	{
		yield return new WaitForSeconds(wait); 
		textfield.GetComponent<Text>().text = "";
	}
	//Waiting coroutine
	public IEnumerator Waiting(float wait)
	{
		// Sets waited, which lets Update run the command entry that story points to.
		yield return new WaitForSeconds(wait);
		waited = true;
	}
}
