/*
 * Loads story dialogue from a text file as ten-line records keyed by upper-case name, queues
 * requested entries, and types the queue head letter by letter into a top and a bottom speech slot
 * beside good or bad wizard portraits. DisplayText filters and enqueues, ShowNewText resets the
 * display for the head, and Update types, wraps at 25 columns, then counts down before saving the
 * entry as seen, maybe unfreezing or shocking the player, and showing the next entry or follow-up.
 * LoadStoryData must precede DisplayText, and Update idles until TurnOn.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TextFactory : MonoBehaviour
{
	/// <summary>
	/// Wrap width; each wrap pads with spaces so its newline closes a 25-character block, and
	/// Length / 25 serves as the line index.
	/// </summary>
	private const int maximumLineLength = 25;
	public string FileName = "Story.txt";
	public float minLetterWaitTime = 0.2f;
	private string topText = "";
	private string bottomText = "";
	/// <summary>
	/// Source characters consumed by the top slot, @ included; its length indexes the next word,
	/// and equality with the source ends the slot.
	/// </summary>
	private string topTextTemp = "";
	private string bottomTextTemp = "";
	private string word = "";
	/// <summary>
	/// Follow-up entry name from the after-action line; queued once the queue empties, or handed to
	/// Electrocute by Shock.
	/// </summary>
	private string currentNextText = "";

	public TextMesh flashText;

	/// <summary>
	/// Countdown to the next typing step; negative means a step may run.
	/// </summary>
	private float myLetterTime = -1;
	private float myFinishTime = -1;

	private bool current_goodWizardFirst = false;
	private bool current_goodWizardSecond = false;

	private bool currentShock;
    private int waitTime_WordsPerMin = 50;

    /// <summary>
    /// Makes the first bottom-slot step switch the bottom portrait instead of typing.
    /// </summary>
    private bool firstChange = false;

    public System.Collections.Generic.Dictionary<string, TextClass> textList;
	public System.Collections.Generic.List<TextClass> textToDo;

	public Camera InterfaceCamera;

	private bool finishCurrentText;

	public ProfilePic goodWizardFace;
	public ProfilePic badWizardFace;

	[System.Serializable]
	public class ProfilePic
	{
		public GameObject topPic;
		public GameObject bottomPic;

		public TextMesh topTextPlacement;
		public TextMesh bottomTextPlacement;
	}

	public struct TextClass
	{
		public string name;
		public bool goodWizardFirst;
		public bool goodWizardSecond;
		public string topText;
		public string bottomText;
		public string afterActionText;
		public bool freezeCharacter;
		public bool shockCharacter;
		public bool repeatable;
		public bool cancelIfInQueue;
	};

	private Game_Data gameData;
	private bool isOn = false;

	private int wordThisRound = 0;

	void Awake () 
	{		
		gameData = GameObject.Find ("GAME_DATA").GetComponent<Game_Data>();

		loadedText = false;

		flashText.text = "↑\nTap and Hold game window\nto Speed up the Story";
	}

	/// <summary>
	/// Keeps only the head entry and drops its follow-up name, so nothing plays after it.
	/// </summary>
	public void ClearAfterCurrent()
	{
		while (textToDo.Count > 1)
			textToDo.RemoveAt (1);

		currentNextText = "";
	}

	public void TurnOff()
	{
		isOn = false;
	}

	/// <summary>
	/// Start hides the flash hint, so it is shown again after.
	/// </summary>
	public void TurnOn()
	{
		this.isOn = true;
		this.Start ();
		flashText.gameObject.SetActive (true);
	}

	/// <summary>
	/// Beyond Start, clears the follow-up and sets myFinishTime to -1 so no old countdown fires;
	/// while on, Update re-activates one top and one bottom placement each pass.
	/// </summary>
	public void ClearText()
	{
		Start ();

		this.goodWizardFace.topTextPlacement.gameObject.SetActive (false);
		this.goodWizardFace.bottomTextPlacement.gameObject.SetActive (false);
		this.badWizardFace.topTextPlacement.gameObject.SetActive (false);
		this.badWizardFace.bottomTextPlacement.gameObject.SetActive (false);

		myFinishTime = -1;
		myLetterTime = 0f;

		currentNextText = "";

		this.currentShock = false;
	}

	public void OnEnable ()
	{
	}

	private bool loadedText = false;

	public bool FinishedLoading()
	{
		return loadedText;
	}

	public void LoadStoryData ()
	{
		string data = gameData.fileIO.GetData (FileName);

		string[] textLines = data.Split ("\n" [0]);

		textList = new Dictionary<string, TextClass> ();

		// Expects ten lines per record: name, good first, good second, top, bottom, after-action,
		// freeze, shock, repeatable, cancel-if-queued. A partial last record reads past the array
		// and throws, as does a repeated name in Add.
		for (int i = 0; i < textLines.Length; i += 10) {
			TextClass myClass = new TextClass ();

			// True only when the whole line, lower-cased but untrimmed, equals true.
			myClass.goodWizardFirst = textLines [i + 1].ToLower () == "true";
			myClass.goodWizardSecond = textLines [i + 2].ToLower () == "true";

			myClass.topText = textLines [i + 3].Trim ();
			// A literal null, case-sensitive here, marks an empty slot; the after-action line is
			// upper-cased first.
			if ( myClass.topText == "null" ) 
				myClass.topText = string.Empty;

			myClass.bottomText = textLines [i + 4].Trim ();

			if ( myClass.bottomText == "null" )
				myClass.bottomText = string.Empty;

			myClass.afterActionText = textLines [i + 5].ToUpper().Trim ();

			if ( myClass.afterActionText == "NULL" )
				myClass.afterActionText = string.Empty;

			myClass.freezeCharacter = textLines [i + 6].ToLower () == "true";
            myClass.shockCharacter = textLines[i + 7].ToLower() == "true";
            myClass.repeatable = textLines [i + 8].ToLower () == "true";
            myClass.cancelIfInQueue = textLines[i + 9].ToLower() == "true";
			myClass.name = textLines [i].ToUpper().Trim ();

			textList.Add (textLines [i].ToUpper().Trim (), myClass);
		}

		loadedText = true;

	}

	/// <summary>
	/// Also called by TurnOn and ClearText; replaces the queue but leaves the timers and the
	/// follow-up name untouched.
	/// </summary>
	void Start ()
	{
		finishCurrentText = false;

		this.textToDo = new List<TextClass> ();
		textToDo.Clear ();

		goodWizardFace.topTextPlacement.text = " ";
		goodWizardFace.bottomTextPlacement.text = " ";
		badWizardFace.topTextPlacement.text = " ";
		badWizardFace.bottomTextPlacement.text = " ";

		goodWizardFace.topTextPlacement.gameObject.SetActive (true);
		goodWizardFace.bottomTextPlacement.gameObject.SetActive (true);
		badWizardFace.topTextPlacement.gameObject.SetActive (true);
		badWizardFace.bottomTextPlacement.gameObject.SetActive (true);

		goodWizardFace.bottomPic.gameObject.SetActive (false);
		goodWizardFace.topPic.gameObject.SetActive (false);
		badWizardFace.bottomPic.gameObject.SetActive (false);
		badWizardFace.topPic.gameObject.SetActive (false);

		topText = "";
		bottomText = "";

		flashText.gameObject.SetActive (false);
	}

	/// <summary>
	/// Skips the current head, NULL or empty names, seen non-repeatable entries, cancel-if-queued
	/// entries while anything is queued, and duplicates. Any other name missing from textList
	/// throws.
	/// </summary>
	public void DisplayText (string textName)
	{
		if (this.flashText.gameObject.activeSelf)
			this.flashText.gameObject.SetActive (false);

		textName = textName.ToUpper().Trim();

		if (textToDo.Count > 0)
			if (this.textToDo[0].name == textName)
				return;

		if (textName == "NULL" || textName == string.Empty)
			return;

		if (gameData.SaveFile().hasSeenStory (textName)) {
			if (!textList [textName].repeatable)
				return;
		}

		if ( textToDo.Count > 0 )
			if (this.textList [textName].cancelIfInQueue)
				return;

		foreach (TextClass aTextClass in textToDo) {
			if (aTextClass.name == textName)
				return;
		}

		textToDo.Add (textList [textName]);

		// Freezing starts on enqueue, even while the entry waits.
		if (textList [textName].freezeCharacter) {
			gameData.FreezePlayer (true);
		}		

		// Otherwise Update's finish path calls ShowNewText when the head is done.
		if ( textToDo.Count == 1 && myFinishTime <= 0 ) {
			ShowNewText ();
		}
	}

	public bool IsPlaying ()
	{
		return textToDo.Count > 0;
	}

	/// <summary>
	/// Upper-cases but does not trim; true only for the head entry.
	/// </summary>
	public bool IsPlaying (string name)
	{
		name = name.ToUpper ();

		if (textToDo.Count == 0)
			return false;

		if (this.textToDo[0].name == name && this.finishCurrentText )
			return true;			
	
		return this.textToDo[0].name == name;

	}

	/// <summary>
	/// Appends _@Unfreeze when there is no follow-up or it does not freeze: empty gives _@Unfreeze,
	/// a non-freezing INTRO gives INTRO_@Unfreeze. Clearing the name keeps ShowNewText from
	/// queueing it.
	/// </summary>
	void Shock ()
	{
		if (currentNextText == "")
			currentNextText += "_@Unfreeze";
		else if (!textList[currentNextText].freezeCharacter)
			currentNextText += "_@Unfreeze";

		gameData.thePlayer.Electrocute (currentNextText);
		currentNextText = "";
	}

	private bool headShotsDone = false;

	/// <summary>
	/// On an empty queue, queues the follow-up instead. A seen non-repeatable head is removed and
	/// the method returns without preparing the next one.
	/// </summary>
	private void ShowNewText ()
	{
		if (textToDo.Count <= 0) {
			if (currentNextText != "")
				DisplayText (currentNextText);
			return;
		}

		if (gameData.SaveFile().hasSeenStory (textToDo [0].name)) {
			if (!textList [textToDo [0].name].repeatable) {
				textToDo.RemoveAt (0);
				return;
			}
		}


		current_goodWizardFirst = textToDo [0].goodWizardFirst;
		current_goodWizardSecond = textToDo [0].goodWizardSecond;
		currentNextText = textToDo [0].afterActionText;
		currentShock = textToDo [0].shockCharacter;

		badWizardFace.topPic.SetActive (false);
		badWizardFace.bottomPic.SetActive (false);
		goodWizardFace.topPic.SetActive (false);
		goodWizardFace.bottomPic.SetActive (false);

		finishCurrentText = false;

		topText = "";
		bottomText = "";
		topTextTemp = "";
		bottomTextTemp = "";
		word = "";

		this.firstChange = true;
		wordThisRound = 0;

		badWizardFace.topTextPlacement.text = "";
		badWizardFace.bottomTextPlacement.text = "";
		goodWizardFace.topTextPlacement.text = "";
		goodWizardFace.bottomTextPlacement.text = "";		

		if ( textToDo [0].freezeCharacter && !gameData.thePlayer.overrideAnimations)
			gameData.thePlayer.playerSprite.PlayAnim ("Left_Idle");

		this.headShotsDone = false;
	}

	/// <summary>
	/// Each pass types at most one step, runs both countdowns and pushes the texts to the meshes.
	/// Passes run once per started unit of text speed: 1 gives one, 2.5 gives three (2.5, 1.5,
	/// 0.5).
	/// </summary>
	void Update ()
	{
		if (gameData.PlayerIsDying() || !this.isOn )
			return;

		float myTextSpeed = gameData.GetTextSpeed ();

		do {
			if (textToDo.Count > 0) {
				if (myFinishTime < 0 && myLetterTime < 0) {

					if (!this.headShotsDone )
					{
						if ( current_goodWizardFirst )	{
							badWizardFace.topPic.SetActive (false);
							goodWizardFace.topPic.SetActive (true);
						}
						else {
							badWizardFace.topPic.SetActive (true);
							goodWizardFace.topPic.SetActive (false);
						}

						this.headShotsDone = true;
					}

					if (!finishCurrentText) {
						// The plain letter wait comes first, so a portrait change below can triple it.
						myLetterTime = minLetterWaitTime;

						// The top slot is finished before the bottom starts; empty source slots
						// are skipped.
						if (topTextTemp != textToDo [0].topText && textToDo [0].topText != "") {
								
							if (word != "") {

								// @ forces a line break: pad to the next boundary, then add a
								// newline. From Length 10, wordBreak is 36/25 = 1, spaces fill to
								// Length 24 and the newline makes 25.
								if (word.Substring (0, 1) == "@") {
									int wordBreak = (topText.Length + 1 + maximumLineLength) / maximumLineLength;
									while (wordBreak != (topText.Length + 1) / maximumLineLength)
										topText += " ";
									
									topText += "\n";
									
									topTextTemp += "@";
								}
								else {
									topText += word.Substring (0, 1);
									
									topTextTemp += word.Substring (0, 1);
								}

								word = word.Substring (1, word.Length - 1);

							} else {
								// Reads the next word from index topTextTemp.Length through the
								// first space or newline; the fetch costs a typing step without
								// showing a letter.
								for ( int L = topTextTemp.Length; L < textToDo[0].topText.Length; L++ ) {

									word += textToDo[0].topText.Substring (L, 1);

									if ( textToDo[0].topText.Substring (L, 1) == " " || textToDo[0].topText.Substring (L, 1) == "\n" ) 
										break;
								}

								wordThisRound++;

								
								// Wraps when the word would cross a boundary: from Length 20 with
								// a 6-character word, 0 < 26/25 = 1, wordBreak is 27/25 = 1,
								// padding reaches 24 and the newline puts the word at 25.
								if ( topText.Length / maximumLineLength < (topText.Length + word.Length) / maximumLineLength ) {
									int wordBreak = (topText.Length+1 + word.Length) / maximumLineLength;
									while ( wordBreak != (topText.Length+1) / maximumLineLength )
										topText += " ";
									
									topText += "\n";
								}

							}
						}
						else if (bottomTextTemp != textToDo [0].bottomText && textToDo [0].bottomText != "") {
								
							// Shows a bottom portrait only when the speakers differ, tripling the
							// letter wait for the switch; with the same speaker both bottom
							// portraits stay hidden.
							if (firstChange) {
								word = "";

								if (current_goodWizardSecond && !current_goodWizardFirst) {
									badWizardFace.bottomPic.SetActive (false);
									goodWizardFace.bottomPic.SetActive (true);

									myLetterTime = minLetterWaitTime*3;
								} else if (!current_goodWizardSecond && current_goodWizardFirst) {
									badWizardFace.bottomPic.SetActive (true);
									goodWizardFace.bottomPic.SetActive (false);
									
									myLetterTime = minLetterWaitTime*3;
								}

								firstChange = false;
							} else if ( word != "" ) {
								if (word.Substring (0, 1) == "@") {
									int wordBreak = (bottomText.Length + 1 + maximumLineLength) / maximumLineLength;
									while (wordBreak != (bottomText.Length + 1) / maximumLineLength)
										bottomText += " ";
									
									bottomText += "\n";
									
									bottomTextTemp += "@";
								}
								else {
									bottomText += word.Substring (0, 1);
									
									bottomTextTemp += word.Substring (0, 1);
								}
								
								word = word.Substring (1, word.Length - 1);
							} else {
								for ( int L = bottomTextTemp.Length; L < textToDo[0].bottomText.Length; L++ ) {
									
									word += textToDo[0].bottomText.Substring (L, 1);
									
									if ( textToDo[0].bottomText.Substring (L, 1) == " " || textToDo[0].bottomText.Substring (L, 1) == "\n" ) 
										break;
								}

								wordThisRound++;
								
								if ( bottomText.Length / maximumLineLength < (bottomText.Length + word.Length) / maximumLineLength ) {
									int wordBreak = (bottomText.Length+1 + word.Length) / maximumLineLength;
									while ( wordBreak != (bottomText.Length+1) / maximumLineLength )
										bottomText += " ";
									
									bottomText += "\n";
								}
								
							}
						}
						else {
							// The last entry with no follow-up ends at once; otherwise 12 words
							// give 50/60*12/6 ≈ 1.67 s, or 1.25 s when shocking.
							finishCurrentText = true;

							if ( textToDo.Count == 1 && currentNextText == "" )
								myFinishTime = 0;
							else if ( currentShock )
								myFinishTime = ( waitTime_WordsPerMin / 60f * wordThisRound ) / 8;
							else
								myFinishTime = ( waitTime_WordsPerMin / 60f * wordThisRound ) / 6;
						}
					}
				}
			}
		
			if (myFinishTime >= 0) {
				if ( gameData.popupOnScreen )
					myFinishTime -= gameData.GetCoreDelta ();
				else
					myFinishTime -= gameData.GetDelta ();
	
				if (myFinishTime < 0) {
					if (textToDo.Count > 0) {

						// Shocking entries never unfreeze here; otherwise unfreeze if the next
						// entry does not freeze, or, with none queued, if there is no follow-up,
						// and never under a popup.
						if ( !currentShock ) {
							
							if ( textToDo.Count > 1 ) {
								if ( !textToDo[1].freezeCharacter && !gameData.popupOnScreen )
									gameData.FreezePlayer (false);
							} else {
								if ( currentNextText == string.Empty && !gameData.popupOnScreen )
									gameData.FreezePlayer (false);
							}
						}

						// Saved as seen, so a non-repeatable entry is filtered from now on.
						gameData.SaveFile().AddNewStoryTrigger(textToDo[0].name);

						if ( currentShock )
							this.Shock ();

						textToDo.RemoveAt (0);

					}
					ShowNewText ();
				}
			}

			if (myLetterTime >= 0) {
				// Applied on every pass, so at text speed 3 the wait drains 3 × 3 = 9 times as
				// fast as at 1.
				myLetterTime -= gameData.GetCoreDelta () *	gameData.GetTextSpeed ();
			}

			// The speaker flag picks which placement shows the text; the other is hidden and
			// emptied, even with an empty queue.
			if ( current_goodWizardFirst ) {
				if ( !goodWizardFace.topTextPlacement.gameObject.activeSelf )
					goodWizardFace.topTextPlacement.gameObject.SetActive (true);

				if ( badWizardFace.topTextPlacement.gameObject.activeSelf )
					badWizardFace.topTextPlacement.gameObject.SetActive (false);

				goodWizardFace.topTextPlacement.text = topText;
				badWizardFace.topTextPlacement.text = string.Empty;
			} else {
				if ( goodWizardFace.topTextPlacement.gameObject.activeSelf )
					goodWizardFace.topTextPlacement.gameObject.SetActive (false);
				
				if ( !badWizardFace.topTextPlacement.gameObject.activeSelf )
					badWizardFace.topTextPlacement.gameObject.SetActive (true);

				goodWizardFace.topTextPlacement.text = string.Empty;
				badWizardFace.topTextPlacement.text = topText;
			}

			if (current_goodWizardSecond ) {
				if ( !goodWizardFace.bottomTextPlacement.gameObject.activeSelf )
					goodWizardFace.bottomTextPlacement.gameObject.SetActive (true);
				
				if ( badWizardFace.bottomTextPlacement.gameObject.activeSelf )
					badWizardFace.bottomTextPlacement.gameObject.SetActive (false);
				
				goodWizardFace.bottomTextPlacement.text = bottomText;
				badWizardFace.bottomTextPlacement.text = string.Empty;
			} else {
				if ( goodWizardFace.bottomTextPlacement.gameObject.activeSelf )
					goodWizardFace.bottomTextPlacement.gameObject.SetActive (false);
				
				if ( !badWizardFace.bottomTextPlacement.gameObject.activeSelf )
					badWizardFace.bottomTextPlacement.gameObject.SetActive (true);

				goodWizardFace.bottomTextPlacement.text = string.Empty;
				badWizardFace.bottomTextPlacement.text = bottomText;
			}

			myTextSpeed -= 1;
		} while (myTextSpeed > 0);
	}
	
	void OnDrawGizmos ()	
	{
	}
}
