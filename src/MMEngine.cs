/*
 * Runs a branching dialogue screen on top of a Drawstring that turns Story passages into lines of
 * text, and also drives the menus, options, music and save slots around it. Text flows in one
 * loop: Begin, Continue and MakeChoice get a string from drawstring and pass it to SetText, which
 * appends it and calls Continue again until drawstring returns "[ENDOFPASSAGE]". DoneReading then
 * shows either choice buttons built by initChoiceBtn or the continue button. Commands written
 * inside passages arrive in RunCommand through the RunCommandEvent subscribed in OnEnable. Two
 * DefaultParser objects are shared state: parserData holds live values, and parserBackup keeps
 * progress that BackupLocks and LoadLocks merge one way only, while VisitedPassages records the
 * path used for stepping back, checkpoints and bookmarks. Every save path is built from
 * parserData.MySaveSlot and, for .nav files, currentDial, so both must be set before saving or
 * loading.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

using Fleece;

using UnityEngine.EventSystems;

/// <summary>
/// Expected once per scene: Awake keeps the first instance in Instance and destroys the GameObject
/// of any later copy.
/// </summary>
public class MMEngine : MonoBehaviour
{
	/// <summary>
	/// Set by Awake to the first MMEngine that wakes; later copies do not replace it.
	/// </summary>
	public static MMEngine Instance;
	/// <summary>
	/// Filled in Awake with every Character asset under Resources/Characters; SetPortrait searches
	/// it by character name.
	/// </summary>
	[HideInInspector] Character[] CharacterPortraitList;

	[Header("Important Scripts/Files")]
	public Story MyStory;
	/// <summary>
	/// Current menu; OpenMenu compares the requested menu against it and returns early when they
	/// match.
	/// </summary>
	public gameState MyGameState;

	// Scripts/Files used to store boolean data - one shows options and usage statsbackup interacted with dialogues and one shows current usage stats
	public DefaultParser parserData;
	/// <summary>
	/// Only ever gains progress: BackupLocks copies set flags, higher stat values and unlocked
	/// nodes into it, and LoadLocks copies them back, so that progress survives parserData being
	/// replaced by a load.
	/// </summary>
	public DefaultParser parserBackup;

	[Header("Dialogue UI")]
	public GameObject choiceBox;
    public Button ContinueBtn;
    public SuperTextMesh continueTxt;
    public Image LeftCharacter;
	public SuperTextMesh LeftSTAT;
	public Image RightCharacter;
	public SuperTextMesh RightSTAT;
	public Image DialTextBG;
	public ScrollRect DialTextScroller;
	public Image OptionsTextBg;
	public Image RightThoughtBubble;
	public Image LeftThoughtBubble;
	public SuperTextMesh RightThoughtText;
	public SuperTextMesh LeftThoughtText;

	[Header("Overmap Buttons")]
	public Button BackToOvermap;
	public GameObject OvermapGrid;
	public OvermapBtn OvermapPrefab;
	public Button EnterTimelineBtn;
	public Button ContinueLastBtn;
	public Button BookMarkBtn;
	public Button Outcome1Btn;
	public SuperTextMesh Outcome1Txt;
	public Button Outcome2Btn;
	public SuperTextMesh Outcome2Txt;

	[Header("Bookmark Buttons")]
	public GameObject BookmarkGrid;
	public GameObject BookmarkSaver;
	public InputField BookmarkNameText;
	public Button SaveBMBtn;
	public Button DeleteBMBtn;
	public Button LoadBMBtn;



	[Header("UI Tabs")]
	public GameObject DialogueTab;
	public GameObject MenuTab;
	public GameObject OptionsTab;
	public GameObject CreditsTab;
	public GameObject OverMapTab;
	public GameObject BottomTab;
	public GameObject SlotTab;
	public GameObject BookmarkTab;

	// Master holder for drawstall content - turns nodes into dialogue
	Drawstring drawstring = new Drawstring();

	[Header("Text Renderers")]
	public Font defaultFont;
	public Color32 DarkSchemeBg;
	public Color32 DarkSchemeText;
	public Color32 LightSchemeBg;
	public Color32 LightSchemeText;
	public SuperTextMesh dialogueText;
	public SuperTextMesh OptionsText;
	public SuperTextMesh MouseoverContent;

	[Header("Save Slots")]
	public SuperTextMesh Slot1txt;
	public Button Slot1Btn;
	public Button Slot1DelBtn;
	bool HasSlot1;

	public SuperTextMesh Slot2txt;
	public Button Slot2Btn;
	public Button Slot2DelBtn;
	bool HasSlot2;


	public SuperTextMesh Slot3txt;
	public Button Slot3Btn;
	public Button Slot3DelBtn;
	bool HasSlot3;

	// list for listing all of the current choices
	string[] choicesText;

	
	[Header("Choice Box")]
	public Transform choiceParent;
	/// <summary>
	/// Index passed to MakeChoice when ProgressAttempt(true) runs; ShowChoices resets it to 0
	/// whenever it rebuilds the buttons.
	/// </summary>
	public int selectedChoice = 0;
	public Button ChoiceListPrefab;
	public SuperTextMesh TextPrefab;
	public Image LockPrefab;
	/// <summary>
	/// Guard in ShowChoices so a rebuild is skipped while another one is still running.
	/// </summary>
	[HideInInspector] public bool isAddingLinks = false;
	

	[Header("Audio")]
	[Range(0.0001f,1)] public float bgmVolume = 0.2f;
	[Range(0.0001f, 1)] public float sfxVolume = 0.2f;
	/// <summary>
	/// Number of seconds a crossfade takes to move both sources across their full range.
	/// </summary>
	[Range(0.0001f, 5)] public float crossFadeTime = 1.0f;
	public AudioClip BtnPressSound;
	public AudioSource bgm;
	public AudioSource bgm2;
	public AudioSource SFX;
	/// <summary>
	/// The audible music source; CrossFadeAudio swaps activeBgm and oldBgm between bgm and bgm2
	/// after each fade, so oldBgm names the source the next clip is loaded into.
	/// </summary>
	[HideInInspector] public AudioSource activeBgm;
	AudioSource oldBgm;
	/// <summary>
	/// Last clip requested, so asking for the same clip again does nothing.
	/// </summary>
	AudioClip songPlaying;
	/// <summary>
	/// True while a fade runs; a CrossFadeAudio call made during a fade does nothing, so the newer
	/// clip is dropped rather than queued.
	/// </summary>
	bool audioBlendInprogress = false;



	// bool determining if drawstring should clear the dialogueText upon continuing
	bool ClearUponContinue = true;
	// points to true when things are "showing"
	bool _showingGraphics = false;
	/// <summary>
	/// Mirrors the active state of ContinueBtn; ProgressAttempt advances without a choice only when
	/// this is true, and FastForward checks it too.
	/// </summary>
	bool _showingContinue = false;
	bool _showingChoices = false;

	
	/// <summary>
	/// Buttons made by initChoiceBtn, in the order of choicesText, so button i carries choice
	/// number i.
	/// </summary>
	public List<Button> choices = new List<Button>();
	/// <summary>
	/// Passages taken in the current dialogue: index 0 is the start written by initDialLogging, and
	/// the replay loops in SkipToLine, SkipToCustom and LoadBookMark begin at index 1.
	/// </summary>
	public List<Passage> VisitedPassages;

	/// <summary>
	/// Scratch references that initChoiceBtn reassigns for the button it is building.
	/// </summary>
	Image newLockIcon;
	SuperTextMesh newChoiceText;
	Button newChoiceBtn;

	/// <summary>
	/// Cleared by each initChoiceBtn call and then given one entry per locked(...) command, true
	/// when the named flag is set; the button is shown only if every entry is true.
	/// </summary>
	[HideInInspector] public List<bool> LockedConfirmations;
	/// <summary>
	/// Filled the same way from disabled(...) commands; any false entry makes the button
	/// non-interactable and shows its lock icon.
	/// </summary>
	[HideInInspector] public List<bool> DisabledConfirmations;

	// properties that the parser can modify
	public string queuedDial;
	/// <summary>
	/// Name of the dialogue being played; it forms the folder of every .nav checkpoint and is set
	/// from queuedDial by LaunchDialogue, LaunchDialLastEntry and SkipToCustom.
	/// </summary>
	public string currentDial;
	/// <summary>
	/// Record stored in .nav files by SaveBookmark and SaveCustom, and read back by CheckBookmarks,
	/// SkipToCustom and LoadBookMark.
	/// </summary>
	[Serializable]
	public class BookmarkData
	{
		public string CustomName;
		/// <summary>
		/// Bookmark number from 1 to 12, which is also its file name, or the parsed first argument
		/// of an outcome command.
		/// </summary>
		public int myNumber;
		/// <summary>
		/// Set to the VisitedPassages list as it was at save time; loading assigns it back to
		/// VisitedPassages.
		/// </summary>
		public List<Passage> SavedBookmark;
	}

	/// <summary>
	/// Rebuilt by CheckBookmarks from whichever bookmark files exist; OpenMenu(Overmap) uses its
	/// count to enable BookMarkBtn.
	/// </summary>
	List<BookmarkData> BookmarkList;
	/// <summary>
	/// Filled by SkipToCustom from an outcome file.
	/// </summary>
	BookmarkData tmpBookmark;
	

	/// <summary>
	/// Buttons that initDialNodes creates with isBookmark set; LoadBookmarkPage replaces it with an
	/// empty list before each rebuild.
	/// </summary>
	List<OvermapBtn> ListedBookmarks;

	/// <summary>
	/// Last non-empty text typed into the bookmark name field; SaveBookmark uses it as the name.
	/// </summary>
	string newBMName;



	// Display Options - contains variables related to the current settings that we're displaying to the player. 
	string TextSizeText = "Text Size: 40 - [45] - 50";
	/// <summary>
	/// After setOptionsText this is 40, 45 or 50; any other value, such as the OptionsText size
	/// read in Start, is replaced with 40.
	/// </summary>
	int textSize = 45;

	string SoundLevelText = "Sound Level: 3 - [2] - 1 - 0";
	/// <summary>
	/// Ranges 0 to 3; OptionsAdjustSound increments it and setOptionsText wraps anything else to 0,
	/// so 3 becomes 4 and then 0.
	/// </summary>
	int soundLevel = 2;

	string UIColorSchemeText = "UI Color Scheme: [LIGHT] - DARK";
	/// <summary>
	/// True selects the dark colours in setOptionsText and initChoiceBtn; the label string is
	/// rewritten on the first setOptionsText call.
	/// </summary>
	bool ColorScheme = true;
	/// <summary>
	/// Lets the first setOptionsText call, made from Start, skip the button sound.
	/// </summary>
	bool Launching = true;

	/// <summary>
	/// Subscribes RunCommand so passage commands from drawstring reach this component; OnDisable
	/// removes the handler again.
	/// </summary>
	void OnEnable()
	{
		drawstring.RunCommandEvent += RunCommand;
	}
	void OnDisable()
	{
		drawstring.RunCommandEvent -= RunCommand;
	}
	// ran upon load - sets up a singleton to use - any further MMEngine scripts are destroyed
	void Awake ()
	{
		// Set as singleton
		if (Instance == null) {
			Instance = this;
		} else {
			Destroy (this.gameObject);
		}
		// Resets the story-wide visited record before any dialogue begins.
		Story.settings.visited.Reset ();
		// load up our character files automatically upon launching  - ie the portraits etc
		CharacterPortraitList = Resources.LoadAll<Character>("Characters/");
	}

	/// <summary>
	/// Read-only views of the state flags; only the Show and Hide methods change them.
	/// </summary>
	public bool showingGraphics {
		get {
			return _showingGraphics;
		}
	}

	public bool showingContinue {
		get {
			return _showingContinue;
		}
	}

	public bool showingChoices {
		get {
			return _showingChoices;
		}
	}

	/// <summary>
	/// Each Show and Hide pair keeps its underscore flag in step with the GameObject it toggles, so
	/// state should change through these methods.
	/// </summary>
	void ShowGraphics () {
		choiceBox.SetActive (true);
		_showingGraphics = true;
	}

	void HideGraphics () {
		choiceBox.SetActive (false);
		_showingGraphics = false;
	}

	void ShowContinue () {
		ContinueBtn.gameObject.SetActive (true);
		_showingContinue = true;
	}

	void HideContinue () {
		ContinueBtn.gameObject.SetActive (false);
		_showingContinue = false;
	}


	/// <summary>
	/// Opens the main menu, copies parserData into parserBackup, then reads the inspector text size
	/// into textSize before the first setOptionsText call.
	/// </summary>
	void Start () {
		//set up main menu
		OpenMenu(gameState.MainMenu);

		// set up the dialogue backup
		initBackup ();




		// setup UI
		textSize = Mathf.RoundToInt(OptionsText.size);
		// On this first call Launching is still true, so no sound plays, and a size other than 40,
		// 45 or 50 snaps to 40.
		setOptionsText();
	}	
	

	// Begins the dialogue
	public void StartDialogue (Passage dialogueToUse) {
		// Begin also calls OpenMenu(Scene); that second call returns early because MyGameState
		// already matches.
		OpenMenu(gameState.Scene);
		Begin(dialogueToUse, true);
		// Undoes the green highlight DoneReading puts on the button when a passage has no links.
		BackToOvermap.image.color = Color.white;
	}

	public void EndDialogue () {
	}


    

	//begin a story from a point
	public void Begin (Passage atThisPassage, bool ShouldLog) {
		// Resets the screen before asking drawstring for text: continue and choices hidden, choice
		// box shown, portraits and thought bubbles cleared, and the text box emptied so SetText
		// starts on a blank box.
		HideContinue();
		HideChoices();
		ShowGraphics();
		clearPortraits();
		HideThoughts ();

		OpenMenu (gameState.Scene);

		// clear all current text before hitting the start button.
		dialogueText.text = null;
		dialogueText.Rebuild();
		
		// pass through the drawstring begin function and sent the outcome through the SetText
		SetText(drawstring.Begin (atThisPassage));

		// reset our passage log
		if (ShouldLog) {
			// Only when ShouldLog is set; the replay loops pass false so the VisitedPassages they
			// loaded are kept.
			initDialLogging();
		}
	}

	/// <summary>
	/// Hides the button, then feeds the next drawstring line to SetText, which calls Continue again
	/// for every ordinary line, so one call runs on until the end marker or empty text.
	/// </summary>
	void Continue () {
		HideContinue ();
		SetText (drawstring.Continue ());
	}

	
	/// <summary>
	/// Restarts the log holding just the passage drawstring reports after Begin has run, which
	/// becomes index 0.
	/// </summary>
	void initDialLogging() {
		if (VisitedPassages.Count > 0) {
			VisitedPassages.Clear();
		};

		VisitedPassages.Add(drawstring.passage);
	}

	// Goes back to the nearest dialogue with multiple choices.
	public void GoBackToBranch () {
		// Pops passages off the end of the log and stops at the first remaining one that has more
		// than one link or sits at index 1. Example: for [A,B,C,D,E] where C has two links, E is
		// removed, D has one link and is removed, then C is restored and replayed.
		Debug.Log("GoBackToBranch called");
		while (VisitedPassages.Count > 1) {
			HideThoughts();
			Debug.Log("Trimming VisitedPassages from Count of " + VisitedPassages.Count);
			VisitedPassages.RemoveAt(VisitedPassages.Count - 1);

			int position = VisitedPassages.Count - 1;
			// Null entries are popped over without stopping.
			if (VisitedPassages[position] != null)
			{
				if (VisitedPassages[position].links.Count > 1 || position == 1)
				{
					Debug.Log("Going to: " + VisitedPassages[position].name + " [" + VisitedPassages[position].links.Count + " Choices]" + " [Position " + position + "]");
					//load up the model widget thingy
					LoadName(VisitedPassages[position].name);
					SetText(drawstring.Begin(VisitedPassages[position]));
					return;
				} else
				{
					Debug.Log("Going back one step...");
				}
			}
		}

		Debug.Log("Hit start, loading first visited passage");
		// Reached only when a single entry is left; the start passage is replayed.
		LoadName(VisitedPassages[VisitedPassages.Count - 1].name); 
		SetText(drawstring.Begin(VisitedPassages[VisitedPassages.Count - 1]));
	}

    //Goes forward when there's only one correct answer, or when the dialogue has no options
    public void FastForward()
    {
		

    	// Auto-advances only through passages with exactly one link; passages with none or several
    	// stop it.
    	if (drawstring.passage.links.Count > 1 || drawstring.passage.links.Count == 0) {
            return;
        }
        
		if (drawstring.passage.links.Count == 1 && showingContinue)
		{
			// If the text was not typing, ProgressAttempt advanced, so it recurses; if it was
			// typing, the first call only finished the line, and it recurses once typing has
			// stopped, so that line is then advanced too.
			bool wasReading = dialogueText.reading;
			ProgressAttempt(false);
			if (!wasReading || !dialogueText.reading) FastForward();

		}
    }

    // Goes back one step (not based on branches)
	public void GoBackOneStep () {
        // Drops the last passage and replays the one before it after loading its checkpoint;
        // nothing happens once only the start passage is left.
        if (VisitedPassages.Count > 1 && VisitedPassages != null)
        {
			HideThoughts();
			VisitedPassages.RemoveAt(VisitedPassages.Count - 1);
            LoadName(VisitedPassages[VisitedPassages.Count - 1].name);
			SetText(drawstring.Begin(VisitedPassages[VisitedPassages.Count - 1]));
            
		}
	}

	// used to reset to a clean / new game
	void initBackup()
	{
		// Passes parserData to SaveJSON under BackupData.save and loads the same file into
		// parserBackup, so the backup takes parserData's current values; HardReset depends on this
		// after clearing everything.
		SSL.SaveJSON(parserData, "BackupData.save", true);
		SSL.LoadJSON(ref parserBackup, "BackupData.save", true);
	}

	// transfer global file data to backup for boolean values only
	// these are values that, once enabled, cannot be toggled back off without being defined elsewhere - ie once you know x, you always know x.
	public void BackupLocks()
	{

		// Merge rules per index: a true LockedDialogues flag stays true, a LockedStats value keeps
		// the larger of the two, and an unlocked node stays unlocked. Example: data 3 and backup 5
		// leaves 5, data 7 raises it to 7. Indexes are paired, so parserBackup's arrays must be at
		// least as long as parserData's.
		for (int i = 0; i < parserData.LockedDialogues.Length; i++) {
			if (parserData.LockedDialogues[i].data) {
				parserBackup.LockedDialogues[i].data = true;
			}
		}

		for (int i = 0; i < parserData.LockedStats.Length; i++) {
			if (parserData.LockedStats[i].data > parserBackup.LockedStats[i].data) {
				parserBackup.LockedStats[i].data = parserData.LockedStats[i].data;
			}
		}

		for (int i = 0; i < parserData.DialogueNodes.Length; i++) {
			if (parserData.DialogueNodes[i].IsUnlocked) {
				parserBackup.DialogueNodes[i].IsUnlocked = true;
			}
		}


	}

	/// <summary>
	/// The same merge in the other direction, run after parserData has been replaced by a load so
	/// earlier progress comes back.
	/// </summary>
	public void LoadLocks()
	{
		for (int i = 0; i < parserData.LockedDialogues.Length; i++) {
			if (parserBackup.LockedDialogues[i].data) {
				parserData.LockedDialogues[i].data = true;
			}
		}


		for (int i = 0; i < parserData.LockedStats.Length; i++) {
			if (parserData.LockedStats[i].data < parserBackup.LockedStats[i].data) {
				parserData.LockedStats[i].data = parserBackup.LockedStats[i].data;
			}
		}

		for (int i = 0; i < parserData.DialogueNodes.Length; i++) {
			if (parserBackup.DialogueNodes[i].IsUnlocked) {
				parserData.DialogueNodes[i].IsUnlocked = true;
			}
		}


	}


	// these functions are called before opening the overmap to save or load data
	public void SaveOverallData()
	{
		// Folds progress into the backup first, then writes parserData to slotN/slotN.data, for
		// example slot2/slot2.data when MySaveSlot is 2.
		BackupLocks();
		SSL.SaveJSON(parserData, "slot" + parserData.MySaveSlot + "/slot" + parserData.MySaveSlot + ".data", true);
	}

	public void LoadOverallData()
	{
		// MySaveSlot must already hold the wanted slot, because the path is built before the load
		// replaces parserData.
		SSL.LoadJSON(ref parserData, "slot" + parserData.MySaveSlot + "/slot" + parserData.MySaveSlot + ".data", true);
		LoadLocks();
	}

	// these functions are called during a dialogue
	public void SaveName(string SavNam)
	{
		// Checkpoint for one passage: parserData goes to slotN/<currentDial>/<name>.nav and
		// VisitedPassages to VisitedPassages.nav in the same folder. ProgressAttempt calls this
		// with the passage being left, and the back-navigation methods load it by name.
		BackupLocks();
		// set this as follows, to make sure that it's correct for that section / branch.
		SSL.SaveJSON(parserData, "slot" + parserData.MySaveSlot + "/" + currentDial + "/" + SavNam + ".nav", true);
		SSL.SaveJSON(VisitedPassages, "slot" + parserData.MySaveSlot + "/" + currentDial + "/VisitedPassages.nav", true);
	}
	public void LoadName(string LName)
	{
		// set this as follows, to make sure that it's correct for that section / branch.
		SSL.LoadJSON(ref parserData, "slot" + parserData.MySaveSlot + "/" + currentDial + "/" + LName + ".nav", true);
		SSL.SaveJSON(VisitedPassages, "slot" + parserData.MySaveSlot + "/" + currentDial + "/VisitedPassages.nav", true);
		// Reapplies backed-up progress on top of the checkpoint that was just loaded.
		LoadLocks();
	}


	// runs when a given choice is made - ie returns the nth option in drawstring
	void MakeChoice (int choice) {
		// Hides the buttons before the chosen branch's text runs through SetText.
		HideChoices ();
        SetText(drawstring.MakeChoice (choice));
	}

	/// <summary>
	/// Unity defers Destroy to the end of the frame, so the children still exist until then;
	/// callers clear the choices list separately.
	/// </summary>
	public void DestroyAllChildren(Transform t){
		foreach(Transform child in t){
			Destroy(child.gameObject);
		}
	}

	// Choice button
	void ShowChoices () {
		// Removes the old buttons and builds one per entry in choicesText under choiceParent, then
		// forces a canvas update so the layout applies at once.
		choiceBox.SetActive(true);
		_showingChoices = true;
		if (isAddingLinks == false) {
			isAddingLinks = true;
			selectedChoice = 0;
			choices.Clear();
			DestroyAllChildren(choiceParent);
			for (int i = 0; i < choicesText.Length; i++) {

				initChoiceBtn(i, choicesText[i]);
			}
			Canvas.ForceUpdateCanvases();
			isAddingLinks = false;
		}
	}

	//turns of the choice button
	void HideChoices () {
		choiceBox.SetActive(false);
		_showingChoices = false;
	}

	void HideThoughts () {
		RightThoughtBubble.gameObject.SetActive(false);
		LeftThoughtBubble.gameObject.SetActive(false);
	}

	// Sets up the choice box - Text is the entire parsed line, with commands 
	void initChoiceBtn (int choice, string text)
	{
		// The text has the form "[commands]hover": "[Go home;disabled(HasKey)]You need the key"
		// gives hover "You need the key", label "Go home" and the command disabled with value
		// HasKey.
		newChoiceBtn = Instantiate(ChoiceListPrefab);
		newChoiceText = Instantiate(TextPrefab);
		newLockIcon = Instantiate(LockPrefab);

		// sent the chosen index and MMEngine to the ChoiceBtn
		ChoiceBtn newBtnParser = newChoiceBtn.GetComponent<ChoiceBtn>();
		// The button carries its choice index and a reference back to this engine.
		newBtnParser.choiceNmbr = choice;
		newBtnParser.MMgr = this;


		// add to our global list of choice boxes
		choices.Add(newChoiceBtn);

		// place it under the tansform, position it after in the line
		newChoiceBtn.transform.SetParent(choiceParent);
		newChoiceText.transform.SetParent(newChoiceBtn.transform);

		// adjust thinks so that it shows up correctly
		newChoiceText.transform.localScale = new Vector3(1, 1, 1);
		newChoiceBtn.transform.localScale = new Vector3(1, 1, 1);

		newLockIcon.transform.SetParent(newChoiceText.transform);

		// This sets a world-space position, not one local to the text.
		newLockIcon.transform.position = new Vector2(-35, 5);

		newLockIcon.gameObject.SetActive(false);


		// split the text against ']' - anything after it is the hover text
		string[] textAndHoverText = text.Split(']');
		string hoverText = "";
		// Only the piece after the first ']' becomes hover text; without a ']' the hover text
		// stays empty.
		if (textAndHoverText.Length > 1)
		{
			hoverText = textAndHoverText[1];
		}

		newBtnParser.HoverData = hoverText;

		//remove brackets
		string CommandsAndText = textAndHoverText[0].Remove(0, 1);
		//turn each split command(s) into something useful
		string ActualText = "NO CHOICE TEXT LISTED";

        // Parts without '(' are label text and the rest are commands; if several label parts
        // appear, the last one wins.
        string[] commandList = CommandsAndText.Split(';');

        // Cleared for each button so results from the previous button do not count against this
        // one.
        if (LockedConfirmations != null) {  LockedConfirmations.Clear(); };
		if (DisabledConfirmations != null) { DisabledConfirmations.Clear();  };
		foreach (string thisCommand in commandList) {
			// split at "("
			string[] thisCL = thisCommand.Split('(');
			// check if its length is greater than 1, if not, it's the regular state,
			if (thisCL.Length > 1)
			{
				// remove excess brackets from the command list values
				string givenSValue = thisCL[1];
				// Drops the closing ')' and, when the value is quoted, both quotes: locked("Has
				// Key") yields Has Key.
				givenSValue = givenSValue.Remove(givenSValue.Length - 1);
				if (givenSValue[0] == '"')
				{
					givenSValue = givenSValue.Remove(givenSValue.Length - 1);
					givenSValue = givenSValue.Substring(1);
				}
				// remove excess spaces from the command type
				string givenIValue = thisCL[0];
				// Only one leading space is removed, so "; locked(x)" still matches the case
				// below.
				if (givenIValue[0] == ' ')
				{
					thisCL[0] = givenIValue.Substring(1);
				}

				bool hasChanged = false;
				int choiceVal = 0;

				// Matching is case-sensitive, so only the spellings listed are recognised.
				switch (thisCL[0]) {
					case "locked":
					case "Locked":
						// The value is used as a case-insensitive regex pattern against
						// LockedDialogues names, then against the general bools, so "Key" also
						// matches "HasKey". The first match's value is recorded, and a value
						// matching nothing records false, which hides the button.
						foreach (DefaultParser.BoolData b in parserData.LockedDialogues)
						{
							if (Regex.IsMatch(b.name, givenSValue, RegexOptions.IgnoreCase))
							{
								LockedConfirmations.Add(b.data);
								hasChanged = true;
								break;
							}
						}
						if (!hasChanged) {
							foreach (DefaultParser.BoolData b in parserData.bools) {
								if (Regex.IsMatch(b.name, givenSValue, RegexOptions.IgnoreCase)) {
									LockedConfirmations.Add(b.data);
									hasChanged = true;
									break;
								}
							}
						}
						if (!hasChanged) {
							LockedConfirmations.Add(false);
						}
						break;
					// Same lookup order as locked, but the result goes to DisabledConfirmations,
					// which greys the button out instead of hiding it.
					case "Disabled":
					case "disabled":
						foreach (DefaultParser.BoolData b in parserData.LockedDialogues)
						{
							if (Regex.IsMatch(b.name, givenSValue, RegexOptions.IgnoreCase))
							{
								DisabledConfirmations.Add(b.data);
								hasChanged = true;
								break;
							}
						}
						if (!hasChanged)
						foreach(DefaultParser.BoolData b in parserData.bools) {
							if (Regex.IsMatch(b.name, givenSValue, RegexOptions.IgnoreCase))
							{
								DisabledConfirmations.Add(b.data);
								hasChanged = true;
								break;
							}
						}
						if (!hasChanged) {
							DisabledConfirmations.Add(false);
						}
						break;
					case "yourGender":
					case "YourGender":
					case "yourgender":
					case "Yourgender":
					case "yourPN":
						// Stores a tag such as "yourGender:She" on the button, the key:value form
						// adjustPronouns reads; a later tag command on the same line overwrites an
						// earlier one.
						newBtnParser.onCompleteFunction = "yourGender:" + givenSValue;
						break;
					case "theirGender":
					case "TheirGender":
					case "theirgender":
					case "Theirgender":
					case "theirPN":
						newBtnParser.onCompleteFunction = "theirGender:" + givenSValue;
						break;
                    case "left":
						newBtnParser.onCompleteFunction = "left:" + givenSValue;
						break;
					case "Photo":
					case "photo":
					case "portrait":
					case "Portrait":
						// Portrait commands are accepted here but change nothing on the button.
						break;

					default:
						// A numeric command name is an energy cost: 3(doThing) with Energy at 5
						// sets energyCost 3 and onCompleteFunction doThing, while Energy at 2
						// makes the button non-interactable. With no int named Energy, nothing
						// changes.
						if (int.TryParse(thisCL[0], out choiceVal))
						{
							foreach (DefaultParser.IntData i in parserData.ints)
							{
								if (i.name == "Energy")
								{
									if (choiceVal <= i.data)
									{
										newBtnParser.energyCost = choiceVal;
										newBtnParser.onCompleteFunction = givenSValue;
										newChoiceBtn.interactable = true;
									}
									else
									{
										newChoiceBtn.interactable = false;
									}
									break;
								}
							}
						}
						else
						{
							Debug.Log(thisCL[0] + " is an invalid command type, please make sure it is spelt correctly");
						}
						break;

				}
			} else
			{
				ActualText = thisCL[0];
			}
		}
		

		// activate / deactivate the button
		bool shouldEnable = true;
		// Any false disabled entry turns the button off and shows the lock icon; combining with
		// the current interactable value keeps a too-costly choice off too.
		if (DisabledConfirmations != null)
		{
			for (int i = 0; i < DisabledConfirmations.Count; i++)
			{
				if (DisabledConfirmations[i] == false)
				{
					shouldEnable = false;
					break;
				}
			}
		}
		newChoiceBtn.interactable = newChoiceBtn.interactable && shouldEnable;
		newLockIcon.gameObject.SetActive(!shouldEnable);


		// less code, feels more readable though imo
		bool shouldActivate = true;
		// Any false locked entry hides the whole button, but its choice number is unchanged, so
		// later buttons keep their indexes.
		if (LockedConfirmations != null)
		{
			for (int i = 0; i < LockedConfirmations.Count; i++)
			{
				if (LockedConfirmations[i] == false)
				{
					shouldActivate = false;
					break;
				}
			}
		}

		newBtnParser.gameObject.SetActive(shouldActivate);
        

		//adjust font color for UI
        newChoiceText.text = ActualText;

		// ColorScheme true means the dark colours.
		if (ColorScheme)
		{
			newChoiceText.color = DarkSchemeText;
			newChoiceBtn.image.color = DarkSchemeBg;
		} else
		{
			newChoiceText.color = LightSchemeText;
			newChoiceBtn.image.color = LightSchemeBg;
		}

		
		// change the size and rebuild the text
		newChoiceText.size = textSize;
		newChoiceText.Rebuild();

    }

	string changeFirstCase(string s, bool uppercase) {
		if (string.IsNullOrEmpty(s)) {
			return string.Empty;
		}

		if (uppercase) {
			var a = s.ToCharArray();
			a[0] = char.ToUpper(a[0]);
			return new string(a);
		}
		else {
			var a = s.ToCharArray();
			a[0] = char.ToLower(a[0]);
			return new string(a);

		}
	}

	// Called via the continue button - either running the next bit of story, loading the next scene, or triggering the end of the game;
	public void SetText(string text)
	{

		// Both stat labels are cleared on every call, before the text is checked.
		LeftSTAT.text = "";
		RightSTAT.text = "";
		LeftSTAT.Rebuild();
		RightSTAT.Rebuild();

		// Null, empty or a single space ends the dialogue; longer blank strings are shown as text.
		if (text == null || text == "" || text==" ") {
			EndDialogue ();
			return;
		}
		if (text.Length > 0) {
			// End-of-passage marker: the next real line will replace the box instead of appending,
			// and DoneReading decides between choices and the continue button.
			if (text == "[ENDOFPASSAGE]") {
				// mark the model widget so that it functions differently - ie the next time we press the di  
				ClearUponContinue = true;



				// changed from a while loop to a single set
				choicesText = drawstring.GetChoices ();


				DoneReading();
			}
			else {
                // After an end marker the first new line clears the box; later lines append with a
                // newline, so "A" then "B" shows "A\nB".
                if (ClearUponContinue) {
					dialogueText.text = string.Empty;
					ClearUponContinue = false;
				}
				if (dialogueText.text == null || dialogueText.text == "") {
					dialogueText.text = text;
				}
				else {
					dialogueText.text += "\n" + text;
				}
				dialogueText.Rebuild ();

				// Continue calls back into SetText, so the call stack grows by one level per line
				// in the passage.
				Continue ();
			}
		}
	}


	// Progresses the dialogue based off the selected choice, or whether or not the continue button was selected.
	public void ProgressAttempt(bool makingChoice)
	{
		// draw the current choices as per the current state
		drawstring.GetChoices();

		// While text is still typing, the press only finishes it; a second press advances.
		if (dialogueText.reading) {
			Debug.Log("skipping");
			dialogueText.SkipToEnd();
		} else {
			HideThoughts();
			if (makingChoice) {
				// Saves a checkpoint under the passage being left before advancing;
				// back-navigation later restores it.
				SaveName(drawstring.passage.name);
				MakeChoice(selectedChoice);
				choices.Clear();
				PlayContinueSound();
				// Logs whatever passage drawstring reports after the step.
				VisitedPassages.Add(drawstring.passage);
			}
			else {
				if (showingContinue) {
                    SaveName(drawstring.passage.name);
					Continue();
					PlayContinueSound();
					VisitedPassages.Add(drawstring.passage);
				}
			}
		}
	}

	

	/// <summary>
	/// A non-empty first choice shows the buttons. Otherwise, with choice strings or links present,
	/// the continue button shows "OK" and old buttons are cleared; with neither, both are hidden
	/// and BackToOvermap turns green as the way out.
	/// </summary>
	public void DoneReading () {
		choicesText = drawstring.GetChoices();

		if (choicesText.Length > 0 && choicesText[0] != null && choicesText[0] != "") {
			ShowChoices ();

		}
		else {
			if (choicesText.Length > 0) {
				continueTxt.text = "OK";
				continueTxt.Rebuild ();
			}
			else if (drawstring.passage.links.Count == 0) {
				HideContinue ();
				HideChoices ();
				BackToOvermap.image.color = Color.green;
				return;
			}
			else {
				continueTxt.text = "OK";
				continueTxt.Rebuild ();
			}
			choices.Clear ();
			DestroyAllChildren (choiceParent);
			ShowContinue ();
		}
	}

	/// <summary>
	/// Handler for drawstring's RunCommandEvent; returns true for the commands below and false for
	/// any other name.
	/// </summary>
	bool RunCommand(string command, string[] args, Parser parser, Passage passage) {
		switch (command) {
			// DEBUG COMMAND
			case "debug":
				Debug.Log (args [0]);
				return true;
            // SET PORTRAIT COMMANDS
            case "left": case "Left":
                SetPortrait(args, true);
                return true;
            case "right": case "Right":
                SetPortrait(args, false);
                return true;
            case "clear": case "Clear": case "clearPortraits": case "ClearPortraits":
                clearPortraits();
                return true;
			// UNLOCKING COMMANDS
			case "Unlock": case "unlock":
				unlockDial(args);
				return true;
			case "resetStats": case "ResetStats": case "resetstats": case "Resetstats":
                resetStats();
                return true;
			// PARSER COMMANDS
            case "s":
                switcheroo(args, parser);
                return true;
            case "unlocknode": case "unlockNode":
                UnlockDialNode(args);
                return true;
			// SETTING THOUGHTS
			case "rightThoughts": case "RightThoughts": case "rightthoughts": case "Rightthoughts":
				// Only the last argument is shown, so any earlier words are dropped.
				rightThoughts(args[args.Length-1]);
				return true;
			case "leftThoughts": case "LeftThoughts": case "leftthoughts": case "Leftthoughts":
				leftThoughts(args[args.Length-1]);
				return true;
			// SAVING CUSTOM BOOKMARK
			case "outcome":
				// Drops the final argument, then SaveCustom reads the first of the rest as the
				// outcome number: ["2","Good","End","x"] becomes ["2","Good","End"].
				Array.Resize(ref args, args.Length -1);
				SaveCustom(args);
				return true;
			default:
				return false;
        }
    }

	public void UnlockDialNode(string[] args)
	{
		// Arguments are rejoined with spaces so a multi-word node name matches exactly and
		// case-sensitively; only the first matching node is unlocked, then the backup is updated.
		string myString = string.Join(" ", args);
		foreach (DefaultParser.NodeData n in parserData.DialogueNodes) {
			if (myString == n.Name) {
				n.IsUnlocked = true;
				break;
			}
		}
		BackupLocks();		
	}

	public void unlockDial(string[] arg)
	{
		// Each argument is a case-insensitive regex against LockedDialogues names; the first match
		// for each argument is set true, then the backup is updated.
		foreach (string myString in arg)
		{
			foreach (DefaultParser.BoolData b in parserData.LockedDialogues)
			{
				if (Regex.IsMatch(b.name, myString, RegexOptions.IgnoreCase))
				{
					b.data = true;
					break;
				}
			}
		}
		BackupLocks();
	}

	public void resetStats()
	{
		// Clears every bool and int, but gives Energy 10000; locked dialogue data and locked stats
		// are untouched.
		foreach (DefaultParser.BoolData b in parserData.bools){ b.data = false; }
		foreach (DefaultParser.IntData i in parserData.ints) {
			i.data = 0;
			if (i.name == "Energy") { i.data = 10000;};
		}
	}

    //DEBUG / QOL
    public void HardReset ()
    {
		// Clears all progress, then initBackup copies the cleared data into parserBackup, since
		// otherwise a later LoadLocks would restore the old progress.
		parserData.CurrentDialogueTree = null;
        resetStats();
        foreach (DefaultParser.BoolData b in parserData.LockedDialogues) { b.data = false; }
        foreach (DefaultParser.IntData i in parserData.LockedStats) { i.data = 0; }
        foreach (DefaultParser.NodeData n in parserData.DialogueNodes) { n.IsUnlocked = false; }
		initBackup();
	}

    public void switcheroo (string[] arg, Parser parser)
    {
        // Sets the parser's insert string from the first argument; values other than "0" or "1"
        // leave it unchanged.
        switch (arg[0]) {
            case "0":
                parser.commandInsertString = "result";
                break;
            case "1":
                parser.commandInsertString = "other result";
                break;
        }
    }

    /// <summary>
    /// Shows the bubble with the text; HideThoughts hides both bubbles again on the next step.
    /// </summary>
    public void rightThoughts (string arg)
    {
        RightThoughtBubble.gameObject.SetActive(true);
        RightThoughtText.text = arg;
    }

    public void leftThoughts(string arg)
    {
        LeftThoughtBubble.gameObject.SetActive(true);
        LeftThoughtText.text = arg;
    }

    public void updatePronouns(string[] arg, string target) {
        switch (target) {
            case "you":
				break;
            case "You":
                break;
        }
    }

    /// <summary>
    /// Finds the first bool whose name matches arg[0] as a case-insensitive regex and inserts the
    /// part of arg[1] before '~' when it is true and the part after it when false: "sir~madam" with
    /// a true flag inserts "sir".
    /// </summary>
    public void parseVariable(string[] arg, Parser parser)
    {
        foreach (DefaultParser.BoolData boo in parserData.bools)
        {
            if (Regex.IsMatch(boo.name, arg[0], RegexOptions.IgnoreCase))
            {                
                string[] rOrP = arg[1].Split('~');
				Debug.Log(rOrP.Length);
                if (rOrP.Length == 2) {
					if (boo.data) { parser.commandInsertString = rOrP[0]; } else { parser.commandInsertString = rOrP[1]; };
				}
				else { Debug.Log("the length of this argument is invalid, and needs to be exactly 2, with one value for true and one for false"); }

                break;
            }
        }
        return;
    }

    //AUDIO COMMANDS
    void PlayContinueSound()
    {
     SFX.PlayOneShot(BtnPressSound);
    }

    public void SwitchBGM(string[] args)
    {
        // Needs exactly one argument naming a clip under Resources/Music_SFX; a name that loads
        // nothing is ignored without a message.
        if(args.Length != 1)
        {
            Debug.Log("too many arguments, check the dialogue line");
            return;
        }
        AudioClip newClip = Resources.Load<AudioClip>("Music_SFX/" + args[0]);
		if (newClip != null) {
            StartCoroutine(CrossFadeAudio(newClip));
        }
    }

    public void PlayBGM(string arg)
    {
        AudioClip newClip = Resources.Load<AudioClip>("Music_SFX/" + arg);
        if (newClip != null)
        {
            StartCoroutine(CrossFadeAudio(newClip));
        }
    }

    /// <summary>
    /// Loads the new clip into the idle source at volume 0; each frame lowers the active source by
    /// its starting volume and raises the idle one by bgmVolume, both times
    /// deltaTime/crossFadeTime. Example: start 0.6, bgmVolume 0.6, one second, 0.02 s frames moves
    /// each by 0.012 per frame.
    /// </summary>
    public IEnumerator CrossFadeAudio(AudioClip theSong)
    {
        // The first call picks bgm as the active source and bgm2 as the idle one.
        if (activeBgm == null)
        {
            activeBgm = bgm;
            oldBgm = bgm2;
        }
        if ((!audioBlendInprogress))
        {
            float startAudioSource1Volume = activeBgm.volume;
            if (theSong != songPlaying)
            {
                songPlaying = theSong;
                audioBlendInprogress = true;
                oldBgm.volume = 0;
                oldBgm.clip = theSong;
                oldBgm.Play();

                // Stops when either side reaches its target, then the old source is stopped and
                // the two roles swap.
                while (activeBgm.volume > 0 && oldBgm.volume < bgmVolume)
                {
                    activeBgm.volume -= startAudioSource1Volume * Time.deltaTime / crossFadeTime;
                    oldBgm.volume += bgmVolume * Time.deltaTime / crossFadeTime;
                    yield return null;
                }
                activeBgm.Stop();
                if (activeBgm == bgm)
                {
                    activeBgm = bgm2;
                    oldBgm = bgm;
                } else
                {
                    activeBgm = bgm;
                    oldBgm = bgm2;
                }
                audioBlendInprogress = false;
            }
        }
    }

	
	// Open whichever menu is needed

	public void OpenMenu (gameState myMenu)
	{
		// Requests for the current menu do nothing, including the button sound.
		if (MyGameState == myMenu) {
			Debug.Log("already in the right menu, ignoring");
			return;
		}
		CloseTabs();
        switch (myMenu) {
            // Main menu returns before the sound at the end, so opening it is silent.
            case gameState.MainMenu:
                MenuTab.SetActive (true);
                MenuTab.transform.SetAsLastSibling ();
                MyGameState = myMenu;
                return;
            case gameState.Options:
                OptionsTab.SetActive (true);
                OptionsTab.transform.SetAsLastSibling ();
                break;
            case gameState.Overmap:
                OverMapTab.SetActive (true);
                OverMapTab.transform.SetAsLastSibling ();
				// Both buttons start disabled each time the overmap opens.
				EnterTimelineBtn.interactable = false;
				ContinueLastBtn.interactable = false;
				// Refreshes BookmarkList so the bookmark button is enabled only when at least one
				// bookmark file exists.
				CheckBookmarks ();
				if (BookmarkList.Count > 0) {
					BookMarkBtn.interactable = true;
				} else {
					BookMarkBtn.interactable = false;
				}
                break;
            case gameState.Scene:
                DialogueTab.SetActive (true);
                DialogueTab.transform.SetAsLastSibling ();
                BottomTab.SetActive (true);
                BottomTab.transform.SetAsLastSibling ();
                break;
			case gameState.LoadSlots:
				SlotTab.SetActive(true);
				SlotTab.transform.SetAsLastSibling();
				// A delete button shows only for a slot whose save file exists.
				if (SSL.Exists("slot1/slot1.data"))
				{
					Slot1DelBtn.gameObject.SetActive(true);
				}
				else
				{
					Slot1DelBtn.gameObject.SetActive(false);
				}
				if (SSL.Exists("slot2/slot2.data"))
				{
					Slot2DelBtn.gameObject.SetActive(true);
				}
				else
				{
					Slot2DelBtn.gameObject.SetActive(false);
				}
				if (SSL.Exists("slot3/slot3.data"))
				{
					Slot3DelBtn.gameObject.SetActive(true);
				}
				else
				{
					Slot3DelBtn.gameObject.SetActive(false);
				}

				break;
			case gameState.NewGame:
				SlotTab.SetActive(true);
				SlotTab.transform.SetAsLastSibling();
				break;
			case gameState.BookMark:
				BookmarkTab.SetActive(true);
				LoadBookmarkPage();
				break;
			case gameState.Credits:
				CreditsTab.SetActive(true);
				CreditsTab.transform.SetAsLastSibling();
				break;
		}
		// Every menu except the main menu records its state and plays the sound here.
		MyGameState = myMenu;
		PlayContinueSound();

	}

	// Closes all open tabs, and checks on other stuff too
	public void CloseTabs () {
		// Hides every tab and the bookmark saver and disables both outcome buttons, so OpenMenu
		// can then show just one.
		DialogueTab.SetActive (false);
		MenuTab.SetActive (false);
		OptionsTab.SetActive (false);
		CreditsTab.SetActive (false);
		OverMapTab.SetActive (false);
		BottomTab.SetActive (false);
		choiceBox.SetActive (false);
		ContinueBtn.gameObject.SetActive (false);
		SlotTab.SetActive (false);
		BookmarkTab.SetActive(false);
		BookmarkSaver.SetActive(false);
		Outcome1Btn.interactable = false;
		Outcome2Btn.interactable = false;
	}
	

	// for setting up overall stuff
	// Options
	public void setOptionsText()
	{
		//choose the Text Size
		switch (textSize)
		{
			case 40:
				TextSizeText = "Text Size: [40] - 45 - 50";
				break;
			case 45:
				TextSizeText = "Text Size: 40 - [45] - 50";
				break;
			case 50:
				TextSizeText = "Text Size: 40 - 45 - [50]";
				break;
			// Any size outside the three options falls back to 40.
			default:
				textSize = 40;
				TextSizeText = "Text Size: [40] - 45 - 50";
				break ;

		}

		//choose the Sound Level
		switch (soundLevel)
		{
			case 0:
				SoundLevelText = "Sound Level: 3 - 2 - 1 - [0]";
				break;
			case 1:
				SoundLevelText = "Sound Level: 3 - 2 - [1] - 0";
				break;
			case 2:
				SoundLevelText = "Sound Level: 3 - [2] - 1 - 0";
				break;
			case 3:
				SoundLevelText = "Sound Level: [3] - 2 - 1 - 0";
				break;
			// This is where 4 from OptionsAdjustSound wraps back to 0.
			default:
				soundLevel = 0;
				SoundLevelText = "Sound Level: 3 - 2 - 1 - [0]";
				break;
		}
 

		// UI colour scheme
		if (ColorScheme) {
			UIColorSchemeText = "UI Color Scheme: LIGHT - [DARK]";
			OptionsText.color = DarkSchemeText;
			dialogueText.color = DarkSchemeText;
			DialTextBG.color = DarkSchemeBg;
			OptionsTextBg.color = DarkSchemeBg;
			continueTxt.color = DarkSchemeText;
			ContinueBtn.image.color = DarkSchemeBg;
		}else {
			UIColorSchemeText = "UI Color Scheme: [LIGHT] - DARK";
			OptionsText.color = LightSchemeText;
			dialogueText.color = LightSchemeText;
			DialTextBG.color = LightSchemeBg;
			OptionsTextBg.color = LightSchemeBg;
			continueTxt.color = LightSchemeText;
			ContinueBtn.image.color = LightSchemeBg;
		}

		//choose the Sound settings
		bgmVolume = adjustVolume(soundLevel);
		sfxVolume = adjustVolume(soundLevel);
		// activeBgm stays null until the first crossfade, so no music volume is set before then.
		if (activeBgm != null){activeBgm.volume = bgmVolume;}
		SFX.volume = sfxVolume;

		//set options text based on all new variables
		OptionsText.text = 
			"-OPTIONS-" 
			+ "\n\n" + TextSizeText 
			+ "\n\n" + SoundLevelText 
			+ "\n\n" + UIColorSchemeText;
		OptionsText.size = textSize;
		dialogueText.size = textSize;
		continueTxt.size = textSize;


		// update the things
		OptionsText.Rebuild();


		if (Launching) {Launching = false;}
		else
		{
			PlayContinueSound();
		}
	}

	/// <summary>
	/// Levels outside 0 to 3 give volume 0.
	/// </summary>
	public float adjustVolume (int VolLevel) {
		float retVolume = 0;
		switch (VolLevel)
		{
			case 0:
				retVolume = 0f;
				break;
			case 1:
				retVolume = 0.3f;
				break;
			case 2:
				retVolume = 0.6f;
				break;
			case 3:
				retVolume = 1.0f;
				break;
				
		}
		return retVolume;
	}


	// Sets the portrait used in this scene for this section - should be done a few lines after we receive the "you" / "left" command, or before the dia starts
	public void SetPortrait (string[] args, bool leftPortrait) {
		// args[0] is "clear", "Name" or "Name.Pose": "Guard.Angry" uses Guard's Angry portrait,
		// falling back to Guard's Default; a bare "Guard" uses Default. The search stops at the
		// first same-named character that yields a sprite; otherwise only a message is logged.
		Debug.Log("SetPortrait called with " + args[0]);
		if (args[0] == "clear" || args[0] == "Clear") { 
			if (leftPortrait) {
				LeftCharacter.sprite = null;
				LeftCharacter.gameObject.SetActive(false);
            }
			else {


                RightCharacter.sprite = null;
                RightCharacter.gameObject.SetActive(false);
            }
			return;
		}

		string[] input = args[0].Split ('.');
		Sprite finalSprite = null;
		Sprite defSprite = null;
		for (int i = 0; i < CharacterPortraitList.Length; i++) {
			if (CharacterPortraitList[i].name == input[0]) {
				for (int j = 0; j < CharacterPortraitList[i].myPortraits.Length; j++) {

                    //if the given name (in characters) is "default"
                    if (CharacterPortraitList[i].myPortraits[j].pName == "Default")
                    {
						//pass the default to defsprite
						defSprite = CharacterPortraitList[i].myPortraits[j].Portrait;
                    }
                    //if the given name is the input
					if (input.Length > 1 && CharacterPortraitList[i].myPortraits[j].pName == input[1]) {
						finalSprite = CharacterPortraitList[i].myPortraits[j].Portrait;
						break;
					}
					
				}

				// if there is a defined portrait, break
				if (finalSprite != null) { break; }

				// else if a default one has been set, use that instead
				else if (defSprite != null)
				{
					finalSprite = defSprite;
					break;
				}
			}
		}
		if (finalSprite != null) {
			if (leftPortrait) {
				LeftCharacter.sprite = finalSprite;
                LeftCharacter.gameObject.SetActive(true);
			}
			else {
                RightCharacter.sprite = finalSprite;
                RightCharacter.gameObject.SetActive(true);
            }
		}
		else {
			Debug.Log("You've entered an invalid Character or portrait name " + input[0] + " and " + input[1] + " are not a valid pairing.");
		}
	}

	// clears portraits from the screen
	public void clearPortraits () {
		// Passes "clear" to SetPortrait for each side, so both portraits are emptied and hidden.
		string[] arg = { "clear" };
		SetPortrait(arg, true);
		SetPortrait(arg, false);
	}

	IEnumerator Delay (float wait) {
		yield return new WaitForSeconds(wait);
	}

	void Update () {
	}
	
	/// <summary>
	/// Creates one button under the given parent; an inactive entry is non-interactable and
	/// labelled "???" but still stores its destination, and bookmark buttons are also tracked in
	/// ListedBookmarks.
	/// </summary>
	public void initDialNodes(string nodeName, string destination, bool isActive, bool isBookmark, Transform AttachedParent)
	{
		OvermapBtn newBtn = Instantiate(OvermapPrefab);
		newBtn.myBtn.interactable = isActive;
		newBtn.isBookmark = isBookmark;
		newBtn.MM = this;

		newBtn.gameObject.transform.SetParent(AttachedParent);

		newBtn.DialToLaunch = destination;
		if (isActive)
		{
			newBtn.myTxt.text = nodeName;
		}
		else
		{
			newBtn.myTxt.text = "???";
		}

		if (isBookmark)
		{
			ListedBookmarks.Add(newBtn);
		}

		newBtn.myTxt.Rebuild();
	}
	
	// Quits the game - only used when on the main menu
	public void quit()
	{
		Debug.Log("Quit was called");
		Application.Quit();
	}

	/// <summary>
	/// Saves the slot first, then rebuilds the grid with one button per dialogue node; screens
	/// under 1080 pixels high get 200 by 200 cells.
	/// </summary>
	public void tmpLaunchOverMap()
	{
		OpenMenu(gameState.Overmap);
		BackToOvermap.image.color = Color.white;


		// save the game state upon launching the overmap
		SaveOverallData();


		// clear any existing buttons
		DestroyAllChildren(OvermapGrid.transform);

		//detect the screen size. If the screen is smaller than our requested resolution, shrink the buttons
		Debug.Log("Found current screen height: " + Screen.height);
		if (Screen.height < 1080)
		{
			Vector2 newSize = new Vector2(200, 200);
            OvermapGrid.GetComponent<GridLayoutGroup>().cellSize = newSize;
        }


		//create new ones if any are needed
		for (int i = 0; i < parserData.DialogueNodes.Length; i++)
		{

			if (i == 0)
			{
				// The first node is forced unlocked on every visit, so a fresh save has a playable
				// entry.
				parserData.DialogueNodes[i].IsUnlocked = true;
			}

			initDialNodes(parserData.DialogueNodes[i].Name,
				parserData.DialogueNodes[i].FirstNodeName,
				parserData.DialogueNodes[i].IsUnlocked, 
				false,
				OvermapGrid.transform);
		}

	}

    public void tmpLaunchOptions()
    {
        OpenMenu(gameState.Options);
    }
	public void tmpLaunchCredits()
	{
		OpenMenu(gameState.Credits);
	}
	public void tmpLaunchMainMenu()
	{
		OpenMenu(gameState.MainMenu);
	}
	public void tmpLaunchSlotSelect()
	{
		OpenMenu(gameState.LoadSlots);
	}
	public void tmpLaunchBookmark()
	{
		OpenMenu(gameState.BookMark);
	}

	/// <summary>
	/// The equality test means only an exact, case-sensitive name starts a passage; currentDial is
	/// set only when one is found.
	/// </summary>
	public void LaunchDialogue()
	{
		// search for the dialogue name
		foreach (Passage p in MyStory.passages)
		{
			if (Regex.IsMatch(p.name, queuedDial, RegexOptions.IgnoreCase) && p.name == queuedDial)
			{
				//found it
				Begin(p,true);
				currentDial = queuedDial;
				break;
			}
		}
		
	}

	public void LaunchDialLastEntry()
	{
		// Sets currentDial from queuedDial before replaying, so checkpoints land in that
		// dialogue's folder.
		currentDial = queuedDial;
		SkipToLine(queuedDial);
	}

	// Uses the values located from saving visited passages. If nothing has been done, doesn't launch.
	public void SkipToLine(string myDest)
	{
		// does this exist?
		if (SSL.Exists("slot" + parserData.MySaveSlot + "/" + myDest + "/VisitedPassages.nav"))
		{
			// call a skip to function from Engine
			SSL.LoadJSON(ref VisitedPassages, "slot" + parserData.MySaveSlot + "/" + myDest + "/VisitedPassages.nav", true);
			// Replays the saved path: index 1 goes through Begin without logging and later entries
			// go straight to drawstring.Begin, while index 0 is skipped. If the file does not
			// exist, nothing happens.
			for (int i = 1; i < VisitedPassages.Count; i++)
			{
				if (i == 1)
				{

					Begin(VisitedPassages[1],false);
					
				}
				else
				{
					SetText(drawstring.Begin(VisitedPassages[i]));
				}
			}
		}
	}
	
	// skip to a custom save line - otherwise an identical function to the other one above
	public void SkipToCustom(string myDest)
	{
		// Loads the outcome file that SaveCustom wrote in the dialogue's folder and replays its
		// path the same way SkipToLine does.
		currentDial = queuedDial;
		// does this exist?
		if (SSL.Exists("slot" + parserData.MySaveSlot + "/" + currentDial + "/" + myDest + ".nav"))
		{
			// call a skip to function from Engine
			SSL.LoadJSON(ref tmpBookmark, "slot" + parserData.MySaveSlot + "/" + currentDial + "/" + myDest + ".nav", true);
			VisitedPassages = tmpBookmark.SavedBookmark;
			for (int i = 1; i < VisitedPassages.Count; i++)
			{
				if (i == 1)
				{
					Begin(VisitedPassages[1],false);
				}
				else
				{
					SetText(drawstring.Begin(VisitedPassages[i]));
				}
			}
		}
	}

	// saves an outcome for that path - so that the player can go back to it at a later date
	public void SaveCustom(string[] args)
	{
		// Example: ["2","Good","End"] writes slotN/<currentDial>/2.nav with myNumber 2 and name
		// "Good End"; a non-numeric first argument makes int.Parse throw before anything is saved.
		List<string> listArgs = new List<string>(args);
		listArgs.RemoveAt(0);
		string[] chooseableOutcome = listArgs.ToArray();
		// load the number of the outcome
		string finalString = String.Join(" ", chooseableOutcome);



		SSL.SaveJSON(new BookmarkData { myNumber = int.Parse(args[0]), CustomName = finalString, SavedBookmark = VisitedPassages }, "slot" + parserData.MySaveSlot + "/" + currentDial + "/" + args[0] + ".nav", true);


	}

	public void CheckBookmarks() {

		// Reads bookmark files 1 to 12 from slotN/bookmarks; missing numbers are skipped, so the
		// list can have gaps.
		BookmarkList = new List<BookmarkData>();
		BookmarkList.Clear();

		for (int i = 1; i < 13; i++) //bookmark limit is 12
		{
			if (SSL.Exists("slot" + parserData.MySaveSlot + "/bookmarks/" + i.ToString() + ".nav"))
			{
				BookmarkData tmpBookmark = new BookmarkData();
				SSL.LoadJSON(ref tmpBookmark, "slot" + parserData.MySaveSlot + "/bookmarks/" + i.ToString() + ".nav", true);
				BookmarkList.Add(tmpBookmark);
			}
		}

		
	}

	public void LoadBookmarkPage ()
	{
		// With no bookmarks it opens the main menu, and the loop below then creates nothing.
		ListedBookmarks = new List<OvermapBtn>();
		ListedBookmarks.Clear();

		DestroyAllChildren(BookmarkGrid.transform);

		CheckBookmarks();

		if (BookmarkList.Count < 1)
		{
			tmpLaunchMainMenu();
		}
		//create new ones if any are needed
		for (int i = 0; i < BookmarkList.Count; i++)
		{
			initDialNodes(BookmarkList[i].CustomName, BookmarkList[i].myNumber.ToString(), true, true, BookmarkGrid.transform);
		}
	}

	public void LaunchBookmarkSaver(bool open)
	{
		// Removing the listener before adding it keeps repeated opens from stacking handlers; Save
		// stays disabled until a name is typed.
		BookmarkSaver.gameObject.SetActive(open);
		if (open)
		{
			BookmarkNameText.text = string.Empty;
			BookmarkNameText.onValueChanged.RemoveListener(updateBMCustomName);
			BookmarkNameText.onValueChanged.AddListener(updateBMCustomName);
			SaveBMBtn.interactable = false;
		}
	}

	public void updateBMCustomName(string m)
	{
		// Clearing the field disables Save but keeps the previous name in newBMName.
		if (!string.IsNullOrEmpty(m))
		{
			newBMName = m;
			SaveBMBtn.interactable = true;
		}
		else
		{
			SaveBMBtn.interactable = false;
		}
	}

	public void SaveBookmark()
	{
		// Writes to the first free number from 1 to 12; when all 12 exist it logs a message and
		// leaves the saver open.
		BookmarkData tmpBookmark = new BookmarkData();
		tmpBookmark.CustomName = newBMName;
		tmpBookmark.SavedBookmark = VisitedPassages;

		

		for (int i = 1; i < 13; i++)
		{
			if (!SSL.Exists("slot" + parserData.MySaveSlot + "/bookmarks/" + i.ToString() + ".nav"))
			{
                tmpBookmark.myNumber = i;
				SSL.SaveJSON(tmpBookmark, "slot" + parserData.MySaveSlot + "/bookmarks/" + i.ToString() + ".nav", true);
				LaunchBookmarkSaver(false);
				return;
			}
		}

		Debug.Log("There are no free bookmark spaces");
    }

	public void LoadBookMark()
	{
		BookmarkData currentBookmark = new BookmarkData();
		// queuedDial is used as the bookmark number here: "3" reads bookmarks/3.nav, then its path
		// is replayed like SkipToLine.
		if (SSL.Exists("slot" + parserData.MySaveSlot + "/bookmarks/" + queuedDial + ".nav"))
		{
			SSL.LoadJSON(ref currentBookmark, "slot" + parserData.MySaveSlot + "/bookmarks/" + queuedDial + ".nav", true);
			//set VisitedPassages to the bookmark
			VisitedPassages = currentBookmark.SavedBookmark;

			//load back to that section...
			for (int i = 1; i < VisitedPassages.Count; i++)
			{
				if (i == 1)
				{

					Begin(VisitedPassages[1], false);

				}
				else
				{
					SetText(drawstring.Begin(VisitedPassages[i]));
				}
			}
		}
	}

	public void DeleteBookMark()
	{
		// After deleting, the page is rebuilt, which falls back to the main menu when none are
		// left.
		if (SSL.Exists("slot" + parserData.MySaveSlot + "/bookmarks/" + queuedDial + ".nav"))
		{
			SSL.Delete("slot" + parserData.MySaveSlot + "/bookmarks/" + queuedDial + ".nav");
            LoadBookmarkPage();
        }
	}

	/// <summary>
	/// Both branches HardReset first so nothing carries over from another slot; an existing file is
	/// loaded, otherwise the cleared state is saved as the new slot, and then the overmap opens.
	/// </summary>
	public void SelectSlot(int SlotNo)
	{
		// if data exists...
		if (SSL.Exists("slot" + SlotNo + "/slot" + SlotNo + ".data"))
		{
			// clean the state if needed
			HardReset();
			// load it
			parserData.MySaveSlot = SlotNo;
			LoadOverallData();
			// launch
			tmpLaunchOverMap();
			Debug.Log("Save data exists in slot " + SlotNo);
		}
		//else create new
		else
		{
			HardReset();
			parserData.MySaveSlot = SlotNo;
			SaveOverallData();
			tmpLaunchOverMap();
			Debug.Log("NO data exists in slot " + SlotNo);
		}
	}
	public void DeleteSlotData(int SlotNo)
	{
		// Removes the slot's folder path and hides that slot's delete button.
		SSL.Delete("slot" + SlotNo + "/");
		switch (SlotNo)
		{
			case 1:
				Slot1DelBtn.gameObject.SetActive(false);
				break;
			case 2:
				Slot2DelBtn.gameObject.SetActive(false);
				break;
			case 3:
				Slot3DelBtn.gameObject.SetActive(false);
				break;
		}

	}

	/// <summary>
	/// Cycles 40, 45, 50 and back to 40, then reapplies all options.
	/// </summary>
	public void OptionsAdjustTextSize() {
		switch (textSize) {
			case 40:
				textSize = 45;
				break ;
			case 45:
				textSize = 50;
				break;
			case 50:
				textSize = 40;
				break;
		}

		setOptionsText();
		return;
	}

	public void OptionsAdjustColorScheme() {
		ColorScheme = !ColorScheme;
		setOptionsText();
		return;
	}

	public void OptionsAdjustSound(){

		// Only increments; setOptionsText wraps 4 back to 0.
		soundLevel++;
		Debug.Log(soundLevel);

		setOptionsText();
	}

	

	// change the parser for yourPns, wherein the 12 possible pronouns are set, ie {0:Boy} {1:He}...
	// accepts only "He", "She" or "They" - is not case sensitive
	public bool adjustPronouns(string commandList) {
		

		// split each value
		string[] tmpCL = commandList.Split(',');

		//split each data based on ":"
		foreach (string t in tmpCL) {

			// check that they both equal these values, if so, override with the values accordingly.
			string[] myVals = t.Split(':');

			// Input such as "yourGender:She,theirGender:he" is read pair by pair, but the method
			// returns at the first recognised pair, so later pairs are not applied; unknown values
			// fall through to the next pair.
			if (myVals[0] == "yourGender") {
				switch (myVals[1]) {
					case "He":
					case "he":
						// Each entry is "Key:Value" for adjustMyPn, the key being the pronoun
						// entry's name.
						string[] NewTPns0 = {"Boy:Boy", "He:He", "His:His", "Him:Him", "Hisn:His", "Man:Man", "Skin:Skin", "Hand:Hand", "Son:Son", "Husband:Husband", "Prince:Prince", "Mr:Mr"};
						adjustMyPn(NewTPns0);
						return true;
					case "She":
					case "she":
						string[] NewTPns1 = { "Boy:Girl", "He:She", "His:Her", "Him:Her", "Hisn:Hers", "Man:Woman", "Skin:Skin", "Hand:Hand", "Son:Daughter", "Husband:Wife", "Prince:Princess", "Mr:Mrs" };
						adjustMyPn(NewTPns1);
						return true;
					case "They":
					case "they":
						string[] NewTPns2 = { "Boy:Small Person", "He:They", "His:Their", "Him:Them", "Hisn:Theirs", "Man:Person", "Skin:Skin", "Hand:Hand", "Son:Child", "Husband:Spouse", "Prince:Heir", "Mr:Msr" };
						adjustMyPn(NewTPns2);
						return true;
				}
			}

			if (myVals[0] == "theirGender") {
				switch (myVals[1]) {
					case "He":
					case "he":
						string[] NewTPns0 = { "Boy:Boy", "He:He", "His:His", "Him:Him", "Hisn:His", "Man:Man", "Skin:Skin", "Hand:Hand", "Son:Son", "Husband:Husband", "Prince:Prince", "Mr:Mr" };
						adjustTheirPn(NewTPns0);
						return true;
					case "She":
					case "she":
						string[] NewTPns1 = { "Boy:Girl", "He:She", "His:Her", "Him:Her", "Hisn:Hers", "Man:Woman", "Skin:Skin", "Hand:Hand", "Son:Daughter", "Husband:Wife", "Prince:Princess", "Mr:Mrs" };
						adjustTheirPn(NewTPns1);
						return true;
					case "They":
					case "they":
						string[] NewTPns2 = { "Boy:Small Person", "He:They", "His:Their", "Him:Them", "Hisn:Theirs", "Man:Person", "Skin:Skin", "Hand:Hand", "Son:Child", "Husband:Spouse", "Prince:Heir", "Mr:Msr" };
						adjustTheirPn(NewTPns2);
						return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// For each yourPns entry, the first pair whose key equals its name sets the value in both
	/// parserData and parserBackup at the same index: "He:She" turns the entry named He into She,
	/// and entries with no matching key keep their value.
	/// </summary>
	public void adjustMyPn(string[] newPNList) {
		for (int i = 0; i < parserData.yourPns.Length; i++) {
			for (int j = 0; j < newPNList.Length; j++) {
				string[] brk = newPNList[j].Split(':');
				if (parserData.yourPns[i].name == brk[0]) {
					parserData.yourPns[i].data = brk[1];

					parserBackup.yourPns[i].data = brk[1];
					break;
				}
			}
		}
	}

	/// <summary>
	/// Same as adjustMyPn, applied to otherPns in both parsers.
	/// </summary>
	public void adjustTheirPn(string[] newPNList) {
		for (int i = 0; i < parserData.otherPns.Length; i++) {
			for (int j = 0; j < newPNList.Length; j++) {
				string[] brk = newPNList[j].Split(':');
				if (parserData.otherPns[i].name == brk[0]) {
					parserData.otherPns[i].data = brk[1];

					parserBackup.otherPns[i].data = brk[1];
					break;
				}
			}
		}
	}
}
