/*
 * Plays the end-of-game cutscene as a frame-driven state machine. A qualifying fireball hitting
 * this trigger sets the first step, and Update then advances one step at a time through flashes,
 * ghost and player movement, story text, a camera zoom, typed-out results and finally record and
 * achievement popups. All timing uses Game_Data's delta multiplied by its text speed, so the
 * speed-up control shortens every fade, move and pause alike. The waitTime field pauses the
 * machine, and a popup on screen freezes it entirely. MenuButtonClicked, called by the results
 * menu button, starts the closing fade, and several steps branch on whether the save holds 20 or
 * more runes.
 */
using UnityEngine;

public class FinalRoomTrigger : MonoBehaviour {
    Game_Data gameData;
 
    /// <summary>
    /// None, the default, and Finished have no branch in Update, so the cutscene stays idle in them
    /// until OnTriggerEnter or MenuButtonClicked sets a new step.
    /// </summary>
    private enum AnimationStep {
        None,
        WaitForText1,
        WaitForFlash,
        WaitForFlash2,
        MoveGhost1,
        MoveGhost2,
        WaitForText2,
        Shock1,
        Shock2,
        GhostShoot,
        WaitForBlack1,
        WaitForBlack2,
        MovePlayerUp,
        FadeBlackOut_WhiteIn,
        WaitForFlash3,
        WaitForText3,
        MoveGhost3,
        MoveGhost_ToPlayer,
        WaitForText2_1,
        ZoomCamera,
        ShowEndText,
        ShowTimeText,
        ShowDeathsText,
        ShowCompleteText,
        ShowMenuButton,
        WaitForBlack3,
        Finished
    }

    public GameObject theRoom;
    public Texture roomTextureNormal;
    public Texture roomTextureBroken;

    public string finalStoryStart;
    public string finalStoryStart_100Percent;
    public string finalStoryStart_100Percent_Part2;
    public string finalStoryPart2;
    public string finalStoryPart3;

    public GameObject theFlash;
    public GameObject blackFlash;
    /// <summary>
    /// Alpha change per scaled second in 0-255 units; Update divides by 255, so 510 gives 2 alpha
    /// per scaled second and a full 0-to-1 fade takes 0.5 scaled seconds.
    /// </summary>
    public float flashSpeed = 510;

    public Ghost2 theGhost;
    public GameObject moveGhost1;
    public GameObject moveGhost2;
    public GameObject moveGhost3;
    public GameObject moveGhost_ToPlayer;
    public GameObject playerMoveupPos;
    public PackedSprite ghostBullet;
    public GameObject bulletPos;

    public GameObject playerGlow;

    public TextMesh TheEndText;
    public TextMesh TimeText;
    public TextMesh DeathsText;
    public TextMesh PercentText;
    public GameObject menuButton;

    public Texture bloodyRoom;
    public GameObject deadWizard;

    private AnimationStep myAnimStep;
    /// <summary>
    /// Remaining pause in scaled seconds; while it is positive, Update only counts it down and runs
    /// no step.
    /// </summary>
    private float waitTime;

    public ParticleSystem myParticles;

    /// <summary>
    /// Each flag marks one report in the closing sequence as done, so a report that shows a popup
    /// and returns is not repeated on the next pass.
    /// </summary>
    private bool reportedFinish;
    private bool reported100;
    private bool reportedDeaths;
    private bool reportedTimed;

    void Awake() {
        // Looks up the shared game state by object name; the cutscene reads the save, player, text
        // and interface through it.
        gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
        // Hidden at load and shown only when the player is killed with fewer than 20 runes.
        deadWizard.SetActive(false);
    }
    // Use this for initialization
    void Start() {
        // These are shared materials, so the colour and texture changes the cutscene makes reach
        // every renderer using them; both overlays start fully transparent and the room starts
        // with its normal texture.
        theFlash.GetComponent<Renderer>().sharedMaterial.color = new Color(1, 1, 1, 0);
        blackFlash.GetComponent<Renderer>().sharedMaterial.color = new Color(0, 0, 0, 0);

        theGhost.mySprite.Hide(true);
        ghostBullet.Hide(true);
        theRoom.GetComponent<Renderer>().sharedMaterial.mainTexture = roomTextureNormal;

        playerGlow.transform.position = Vector3.zero;

        // Cleared so the typing steps can append one character at a time, each step using the
        // current text length as the index into the target string.
        TheEndText.text = string.Empty;
        TimeText.text = string.Empty;
        DeathsText.text = string.Empty;
        PercentText.text = string.Empty;

        menuButton.SetActive(false);
    }

    // Update is called once per frame
    void Update() {
        // A popup on screen freezes the whole sequence, including countdowns, which lets the
        // closing reports show their popups one at a time.
        if (gameData.popupOnScreen)
            return;

        if(waitTime > 0) {
            // Scaled by text speed, so a waitTime of 2 at a text speed of 2 clears once the summed
            // delta reaches 1.
            waitTime -= gameData.GetDelta() * gameData.GetTextSpeed();
            return;
        }

        // White fade-in; once it is opaque, the ghost is placed at the player's x and y (keeping
        // its own z) and the room swaps to the broken texture while the screen is hidden.
        if(myAnimStep == AnimationStep.WaitForFlash) {
            theFlash.GetComponent<Renderer>().sharedMaterial.color = new Color(1, 1, 1, theFlash.GetComponent<Renderer>().material.color.a + flashSpeed * (gameData.GetDelta() * gameData.GetTextSpeed()) / 255f);
            if(theFlash.GetComponent<Renderer>().material.color.a >= 1) {
                myAnimStep = AnimationStep.WaitForFlash2;
                theGhost.transform.position = new Vector3(gameData.thePlayer.transform.position.x, gameData.thePlayer.transform.position.y, theGhost.transform.position.z);
                theRoom.GetComponent<Renderer>().sharedMaterial.mainTexture = roomTextureBroken;
            }
        }
        else if(myAnimStep == AnimationStep.WaitForFlash2) {
            // Fade back out; at zero the ghost is revealed and the opening story text starts,
            // using the 100-percent variant when more than 19 runes are collected.
            theFlash.GetComponent<Renderer>().sharedMaterial.color = new Color(1, 1, 1, theFlash.GetComponent<Renderer>().material.color.a - flashSpeed * (gameData.GetDelta() * gameData.GetTextSpeed()) / 255f);
            if (theFlash.GetComponent<Renderer>().material.color.a <= 0) {

                theGhost.mySprite.Hide(false);

                myAnimStep = AnimationStep.MoveGhost1;

                if (gameData.SaveFile().getRunesCollected().Count > 19)
                    gameData.textFactory.DisplayText(finalStoryStart_100Percent);
                else
                    gameData.textFactory.DisplayText(finalStoryStart);
            }
        }
        else if (myAnimStep == AnimationStep.MoveGhost1) {

            // MoveTowards lands exactly on the target once it is within one step, so the equality
            // check below does finish.
            theGhost.gameObject.transform.position = Vector3.MoveTowards(theGhost.gameObject.transform.position, moveGhost1.transform.position, 2.5f * (gameData.GetDelta() * gameData.GetTextSpeed()));
            if(theGhost.gameObject.transform.position == moveGhost1.transform.position) {
                theGhost.StartIdle();
                myAnimStep = AnimationStep.WaitForText1;
            }
        }
        else if (myAnimStep == AnimationStep.WaitForText1) {
            // Waits for the story text started in WaitForFlash2 to end.
            if(!gameData.textFactory.IsPlaying()) {
                myAnimStep = AnimationStep.WaitForBlack1;
            }
        }
        else if(myAnimStep == AnimationStep.WaitForBlack1) {
            // Fade to black; while fully black, the player is set to z -2, the ghost's x scale is
            // made negative and the player's positive so each faces a fixed way, and player
            // control, animation and gravity are taken over so the next step can lift the player.
            blackFlash.GetComponent<Renderer>().sharedMaterial.color = new Color(0, 0, 0, blackFlash.GetComponent<Renderer>().material.color.a + flashSpeed * (gameData.GetDelta() * gameData.GetTextSpeed()) / 255f);
            if(blackFlash.GetComponent<Renderer>().material.color.a >= 1) {
                gameData.thePlayer.transform.position = new Vector3(gameData.thePlayer.transform.position.x, gameData.thePlayer.transform.position.y, -2);

                theGhost.transform.localScale = new Vector3(-Mathf.Abs(theGhost.transform.localScale.x), theGhost.transform.localScale.y, theGhost.transform.localScale.z);

                gameData.thePlayer.transform.localScale = new Vector3(Mathf.Abs(gameData.thePlayer.transform.localScale.x), gameData.thePlayer.transform.localScale.y, gameData.thePlayer.transform.localScale.z);

                myAnimStep = AnimationStep.MovePlayerUp;
                
                gameData.thePlayer.overrideMovement = true;
                gameData.thePlayer.overrideAnimations = true;
                gameData.thePlayer.dropDown = false;
                gameData.FreezePlayer(true);
                gameData.thePlayer.GetComponent<Rigidbody>().useGravity = false;
            }
        }
        else if(myAnimStep == AnimationStep.MovePlayerUp) {
            // Lifts the player at 3 units per scaled second while the glow follows one unit
            // further along z.
            gameData.thePlayer.transform.position = Vector3.MoveTowards(gameData.thePlayer.transform.position, playerMoveupPos.transform.position, 3 * (gameData.GetDelta() * gameData.GetTextSpeed()));
            Vector3 playerTrans = gameData.thePlayer.transform.position;
            playerTrans.z = gameData.thePlayer.transform.position.z + 1;
            playerGlow.transform.position = playerTrans;
            if(gameData.thePlayer.transform.position == playerMoveupPos.transform.position) {
                myAnimStep = AnimationStep.GhostShoot;

                // The bullet starts at the ghost, and the ghost plays Move, which GhostShoot
                // switches back to Idle on its first frame.
                ghostBullet.transform.position = theGhost.transform.position;
                ghostBullet.Hide(false);

                theGhost.mySprite.PlayAnim("Move");
            }
        }
        else if(myAnimStep == AnimationStep.GhostShoot) {
            if(theGhost.mySprite.GetCurAnim().name == "Move") {
                theGhost.mySprite.PlayAnim("Idle");
            }

            // The player has gravity off and movement overridden, so the bullet's target stays put
            // and is reached exactly at 1 unit per scaled second.
            ghostBullet.transform.position = Vector3.MoveTowards(ghostBullet.transform.position, gameData.thePlayer.transform.position, 1f * (gameData.GetDelta() * gameData.GetTextSpeed()));
            if(ghostBullet.transform.position == gameData.thePlayer.transform.position) {
                myAnimStep = AnimationStep.FadeBlackOut_WhiteIn;
            }
        }
        else if(myAnimStep == AnimationStep.FadeBlackOut_WhiteIn) {
            // Black fades out while white fades in at the same rate; the step ends only when black
            // has reached 0 and white has reached 1.
            blackFlash.GetComponent<Renderer>().sharedMaterial.color = new Color(0, 0, 0, blackFlash.GetComponent<Renderer>().material.color.a - flashSpeed * (gameData.GetDelta() * gameData.GetTextSpeed()) / 255f);
            theFlash.GetComponent<Renderer>().sharedMaterial.color = new Color(1, 1, 1, theFlash.GetComponent<Renderer>().material.color.a + flashSpeed * (gameData.GetDelta() * gameData.GetTextSpeed()) / 255f);
            
            if(blackFlash.GetComponent<Renderer>().sharedMaterial.color.a <= 0) {
                if(theFlash.GetComponent<Renderer>().sharedMaterial.color.a >= 1) {
                    // Below 20 runes the stone player is hidden and replaced by the dead wizard;
                    // with 20 or more the player stays visible.
                    gameData.thePlayer.TurnToStone();

                    if (gameData.SaveFile().getRunesCollected().Count < 20) {
                        gameData.thePlayer.Hide();
                        deadWizard.SetActive(true);
                    }

                    myAnimStep = AnimationStep.WaitForFlash3;

                    ghostBullet.gameObject.SetActive(false);
                    playerGlow.SetActive(false);
                }
            }
        }
        else if(myAnimStep == AnimationStep.WaitForFlash3) {
            // For runs below 20 runes the bloody room texture is set while the screen is still
            // white, so the swap is not seen.
            if (gameData.SaveFile().getRunesCollected().Count < 20) {
                theRoom.GetComponent<Renderer>().sharedMaterial.mainTexture = bloodyRoom;
            }

            theFlash.GetComponent<Renderer>().sharedMaterial.color = new Color(1, 1, 1, theFlash.GetComponent<Renderer>().material.color.a - flashSpeed * (gameData.GetDelta() * gameData.GetTextSpeed()) / 255f);
            if(theFlash.GetComponent<Renderer>().material.color.a <= 0) {

                // Once the white is gone, gravity and dropDown return so the player falls, and z
                // goes back to 0 from the -2 set for the lift.
                gameData.thePlayer.dropDown = true;
                gameData.thePlayer.overrideMovement = true;
                gameData.thePlayer.GetComponent<Rigidbody>().useGravity = true;

                gameData.thePlayer.transform.position = new Vector3(gameData.thePlayer.transform.position.x, gameData.thePlayer.transform.position.y, 0);

                myAnimStep = AnimationStep.MoveGhost_ToPlayer;
            }
        }
        else if(myAnimStep == AnimationStep.MoveGhost_ToPlayer) {
            theGhost.transform.position = Vector3.MoveTowards(theGhost.transform.position, moveGhost_ToPlayer.transform.position, 1.5f * (gameData.GetDelta() * gameData.GetTextSpeed()));
            if(theGhost.transform.position == moveGhost_ToPlayer.transform.position) {
                myAnimStep = AnimationStep.WaitForText2;
                // Second story text, again choosing the 100-percent variant above 19 runes.
                if (gameData.SaveFile().getRunesCollected().Count > 19)
                    gameData.textFactory.DisplayText(finalStoryStart_100Percent_Part2);
                else
                    gameData.textFactory.DisplayText(finalStoryPart2);
            }
        }
        else if(myAnimStep == AnimationStep.WaitForText2) {
            if(!gameData.textFactory.IsPlaying()) {
                // Flips the ghost's facing and pauses 2 scaled seconds before part 3.
                theGhost.transform.localScale = new Vector3(-theGhost.transform.localScale.x, theGhost.transform.localScale.y, theGhost.transform.localScale.z);
                waitTime = 2f;
                myAnimStep = AnimationStep.WaitForText2_1;
            }
        } else if(myAnimStep == AnimationStep.WaitForText2_1) {
            // Runs once after the pause: it starts the last story text and moves the ghost while
            // the text plays.
            myAnimStep = AnimationStep.MoveGhost2;
            gameData.textFactory.DisplayText(finalStoryPart3);

            theGhost.mySprite.PlayAnim("Move");

        } else if (myAnimStep == AnimationStep.MoveGhost2) {
            theGhost.gameObject.transform.position = Vector3.MoveTowards(theGhost.gameObject.transform.position, moveGhost2.transform.position, 1.5f * (gameData.GetDelta() * gameData.GetTextSpeed()));
            if(theGhost.gameObject.transform.position == moveGhost2.transform.position) {
                myAnimStep = AnimationStep.MoveGhost3;
            }
        } else if (myAnimStep == AnimationStep.MoveGhost3) {
            theGhost.gameObject.transform.position = Vector3.MoveTowards(theGhost.gameObject.transform.position, moveGhost3.transform.position, 1.5f * (gameData.GetDelta() * gameData.GetTextSpeed()));
            // Needs both the ghost at its final point and the part-3 text finished before the zoom
            // starts.
            if (theGhost.gameObject.transform.position == moveGhost3.transform.position && !gameData.textFactory.IsPlaying()) {
                myAnimStep = AnimationStep.ZoomCamera;
            }
        } else if (myAnimStep == AnimationStep.ZoomCamera) {
            // Two separate moves: vertically toward the player's y minus a fixed offset at 0.25
            // units per scaled second, which also pulls z to 0, then horizontally toward the
            // player's x at 0.5.
            Camera.main.transform.position = Vector3.MoveTowards(Camera.main.transform.position, new Vector3(Camera.main.transform.position.x, gameData.thePlayer.transform.position.y - 0.1413574f, 0), .25f * (gameData.GetDelta() * gameData.GetTextSpeed()));
            Camera.main.transform.position = Vector3.MoveTowards(Camera.main.transform.position, new Vector3(gameData.thePlayer.transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z), .5f * (gameData.GetDelta() * gameData.GetTextSpeed()));

            // Orthographic size eases down to 1 at 0.5 per scaled second, and a size already below
            // 1 is snapped up to 1.
            if (Camera.main.orthographicSize > 1f)
                Camera.main.orthographicSize = Mathf.MoveTowards(Camera.main.orthographicSize, 1f, .5f * (gameData.GetDelta() * gameData.GetTextSpeed()));
            else if (Camera.main.orthographicSize < 1f)
                Camera.main.orthographicSize = 1f;

            // Done when x and y match their targets (z is compared with itself) and the size is
            // exactly 1; then a 1.5 pause follows.
            if (Camera.main.transform.position == new Vector3(gameData.thePlayer.transform.position.x, gameData.thePlayer.transform.position.y - 0.1413574f, Camera.main.transform.position.z) && Camera.main.orthographicSize == 1f) {
                waitTime = 1.5f;
                myAnimStep = AnimationStep.ShowEndText;
            }

        } else if (myAnimStep == AnimationStep.ShowEndText) {
            // Typewriter effect: one character per step, taken at the current length, with a wait
            // of length/120 per character, so "The End" (7 characters) waits 7/120, about 0.058
            // scaled seconds each, and about 0.41 in total.
            if(TheEndText.text != "The End") {
                TheEndText.text += "The End".Substring(TheEndText.text.Length, 1);
                waitTime = "The End".Length / 120f;
            }
            else {
                waitTime = 1.5f;
                myAnimStep = AnimationStep.ShowTimeText;
            }
        } else if(myAnimStep == AnimationStep.ShowTimeText) {
            // Same typing for the play time, with the target string rebuilt from the save on each
            // step.
            if (TimeText.text != "Time: " + gameData.SaveFile().getTimePlayed_str()) {
                TimeText.text += ("Time: " + gameData.SaveFile().getTimePlayed_str()).Substring(TimeText.text.Length, 1);
                waitTime = ("Time: " + gameData.SaveFile().getTimePlayed_str()).Length / 120f;
            }
            else {
                waitTime = 1.5f;
                myAnimStep = AnimationStep.ShowDeathsText;
            }
        } else if(myAnimStep == AnimationStep.ShowDeathsText) {
            if(DeathsText.text != "Deaths: " + gameData.SaveFile().getDeaths()) {
                DeathsText.text += ("Deaths: " + gameData.SaveFile().getDeaths()).Substring(DeathsText.text.Length, 1);
                waitTime = ("Deaths: " + gameData.SaveFile().getDeaths()).Length / 120f;
            }
            else {
                // Saving, which the trigger suspended with dontSave, is re-enabled before
                // BeatenGame runs; the interface text is refreshed after it, and the percentage
                // typed next is read only after BeatenGame.
                waitTime = 1.5f;
                gameData.dontSave = false;
                gameData.SaveFile().BeatenGame();
                gameData.theInterface.interfaceText.UpdateText();
                myAnimStep = AnimationStep.ShowCompleteText;
            }
        } else if(myAnimStep == AnimationStep.ShowCompleteText) {
            if (PercentText.text != gameData.SaveFile().getPercentage() + "% Completed!") {
                PercentText.text += (gameData.SaveFile().getPercentage() + "% Completed!").Substring(PercentText.text.Length, 1);
                waitTime = (gameData.SaveFile().getPercentage() + "% Completed!").Length / 120f;
            }
            else {
                waitTime = 1.5f;
                myAnimStep = AnimationStep.ShowMenuButton;
            }
        } else if(myAnimStep == AnimationStep.ShowMenuButton) {
            // Hides the speed-up control and shows the menu button; Finished has no branch, so the
            // machine waits there until MenuButtonClicked.
            gameData.theInterface.speedUp.SetActive(false);
            menuButton.SetActive(true);
            myAnimStep = AnimationStep.Finished;
        } else if(myAnimStep == AnimationStep.WaitForBlack3) {

            // The speed-up control is shown again, and gameFinished is set, on every frame of the
            // final fade.
            gameData.theInterface.speedUp.SetActive(true);

            blackFlash.GetComponent<Renderer>().sharedMaterial.color = new Color(0, 0, 0, blackFlash.GetComponent<Renderer>().material.color.a + flashSpeed * (gameData.GetDelta() * gameData.GetTextSpeed()) / 255f);

            gameData.SaveFile().gameFinished = true;

            // Reports run only at full black with no popup. Each report that shows a popup sets
            // its flag, waits 1 scaled second and returns, and the popup then blocks Update until
            // it is dismissed, so the popups appear one per pass in the order finish, no deaths,
            // timed, 100 percent.
            if (blackFlash.GetComponent<Renderer>().material.color.a >= 1f && !gameData.popupOnScreen) {
                // Restores a full-screen viewport and a fixed aspect before handing control back.
                Camera.main.rect = new Rect(0, 0, 1, 1);
                Camera.main.aspect = 1.3333f;

                //Finished Game
                if (!reportedFinish) {
                    gameData.DataRecord("Finished_Game");
                    reportedFinish = true;
                    // The popup wording depends on whether the alpha save already holds the
                    // achievement; GetAchievement is called either way.
                    if (!gameData.SaveFileAlpha().HasAchievement(AchID.Achievement_FinishGame))
                        gameData.CreatePopup("Achievement Unlocked!\n" + "Completed the game!");
                    else
                        gameData.CreatePopup("Completed the game again!");
                    AchievementManager.GetAchievement(AchID.Achievement_FinishGame);

                    waitTime = 1.0f;

                    return;
                }

                //Deaths
                if (!reportedDeaths) {
                    reportedDeaths = true;

                    // The death count goes to the first bucket it is under: for example, 30 deaths
                    // passes the 10 and 25 checks and records LessThan50, while 250 or more
                    // records MoreThan250.
                    if (gameData.SaveFile().getDeaths() < 10)
                        gameData.DataRecord("FinishGame_LessThan10Deaths");
                    else if (gameData.SaveFile().getDeaths() < 25)
                        gameData.DataRecord("FinishGame_LessThan25Deaths");
                    else if (gameData.SaveFile().getDeaths() < 50)
                        gameData.DataRecord("FinishGame_LessThan50Deaths");
                    else if (gameData.SaveFile().getDeaths() < 100)
                        gameData.DataRecord("FinishGame_LessThan100Deaths");
                    else if (gameData.SaveFile().getDeaths() < 250)
                        gameData.DataRecord("FinishGame_LessThan250Deaths");
                    else
                        gameData.DataRecord("FinishGame_MoreThan250Deaths");

                    // Zero deaths also gets its own record and popup; this branch additionally
                    // calls UnlockedAchievement on the alpha save.
                    if (gameData.SaveFile().getDeaths() == 0) {
                        gameData.DataRecord("FinishGame_NoDeaths");
                        if (!gameData.SaveFileAlpha().HasAchievement(AchID.Achievement_NoDeaths))
                            gameData.CreatePopup("Achievement Unlocked!\n" + "Completed the game with no deaths!");
                        else
                            gameData.CreatePopup("Completed the game with no deaths!");
                        AchievementManager.GetAchievement(AchID.Achievement_NoDeaths);
						gameData.SaveFileAlpha().UnlockedAchievement(AchID.Achievement_NoDeaths);
                        waitTime = 1.0f;
                        return;
                    }
                }

                //Timed
                if (!reportedTimed) {
                    reportedTimed = true;

                    // When the time is under the achievement time, the timed popup returns before
                    // the time buckets; otherwise the time is checked against 3600, 5400 and 7200,
                    // so for example 4000 records the 90-minute bucket.
                    if (gameData.SaveFile().TimeIsUnderAchievementTime()) {
                        gameData.DataRecord("FinishGame_UnderTime");
                            if (!gameData.SaveFileAlpha().HasAchievement(AchID.Achievement_TimedGame))
                                gameData.CreatePopup("Achievement Unlocked!\n" + "Completed the game in under 30 minutes!");
                            else
                                gameData.CreatePopup("Completed the game in under 30 minutes!");
                        AchievementManager.GetAchievement(AchID.Achievement_TimedGame);
                        waitTime = 1.0f;
                        return;
                    }
                    else if (gameData.SaveFile().getTimePlayed() <= (60 * 60))
                        gameData.DataRecord("FinishGame_60Mins");
                    else if (gameData.SaveFile().getTimePlayed() <= (60 * 60) * 1.5f)
                        gameData.DataRecord("FinishGame_90Mins");
                    else if (gameData.SaveFile().getTimePlayed() <= (60 * 60) * 2f)
                        gameData.DataRecord("FinishGame_120Mins");
                    else
                        gameData.DataRecord("FinishGame_MoreThan120Mins");
                }
                if (!reported100) {
                    reported100 = true;

                    // Only exactly 100 gets the popup; otherwise a value above 74 records
                    // 75Percent (so 74.5 counts), above 49 records 50Percent, and the rest record
                    // LessThan50Percent.
                    if (gameData.SaveFile().getPercentage() == 100f) {
                        gameData.DataRecord("FinishGame_100Percent");
                            if (!gameData.SaveFileAlpha().HasAchievement(AchID.Achievement_100Percent))
                                gameData.CreatePopup("Achievement Unlocked!\n" + "Completed the game with 100% complete!");
                            else
                                gameData.CreatePopup("Completed the game with 100% complete!");
                        waitTime = 1.0f;
                        AchievementManager.GetAchievement(AchID.Achievement_100Percent);
                        return;
                    }
                    else if (gameData.SaveFile().getPercentage() > 74f)
                        gameData.DataRecord("FinishGame_75Percent");
                    else if (gameData.SaveFile().getPercentage() > 49f)
                        gameData.DataRecord("FinishGame_50Percent");
                    else
                        gameData.DataRecord("FinishGame_LessThan50Percent");
                }
                // After every report, this hands over to Game_Data and returns the machine to None
                // so this branch stops running.
                gameData.FinishedGame();
                myAnimStep = AnimationStep.None;
            }
        }
    }

    public void MenuButtonClicked() {
        // Starts the closing fade and reports; called by the results menu button.
        myAnimStep = AnimationStep.WaitForBlack3;
    }

    void OnTriggerEnter(Collider collider) {
        // Only the player and fireballs react; the player is given a fixed velocity of 20 on x and
        // 5 on y.
        if (collider.gameObject.tag != "Player" && collider.gameObject.tag != "Fireball")
            return;

        if (collider.gameObject.tag == "Player") {
            collider.gameObject.GetComponent<Rigidbody>().velocity = new Vector3(20, 5, 0);
        }

        if (collider.gameObject.tag == "Fireball") {
            collider.gameObject.GetComponent<Fireball_Script>().DestroyFireball();
            // A fireball starts the cutscene only once the jelly boss is dead or the debug flag is
            // set. The collider is then disabled so the cutscene cannot start twice, time counting
            // stops, the save is written, and further saving is suspended until ShowDeathsText.
            if (gameData.SaveFile().jellyBossDead || gameData.debugMode_FinishGame) {

                gameObject.GetComponent<Collider>().enabled = false;
                gameData.stopCounting = true;
                gameData.SaveFile().SaveData();
                gameData.theInterface.pauseButton.SetActive(false);
                gameData.dontSave = true;
                // The player's vertical velocity is kept across the freeze and the horizontal
                // velocity is cleared, so the player keeps rising or falling into the cutscene.
                float oldVelocity = gameData.thePlayer.GetComponent<Rigidbody>().velocity.y;
                gameData.FreezePlayer(true);
                gameData.thePlayer.dropDown = true;
                gameData.thePlayer.GetComponent<Rigidbody>().velocity = new Vector3(0, oldVelocity, 0);

                myAnimStep = AnimationStep.WaitForFlash;
            }
        }

        // Particles restart on every accepted hit, whether or not the cutscene starts.
        myParticles.Stop();
        myParticles.Play();
    }

    void OnDrawGizmos() {
        // Editor markers for the cutscene points; bulletPos is drawn, but the bullet itself starts
        // at the ghost.
        Gizmos.DrawSphere(moveGhost1.transform.position, .25f);
        Gizmos.DrawSphere(moveGhost2.transform.position, .25f);
        Gizmos.DrawSphere(moveGhost3.transform.position, .25f);
        Gizmos.DrawSphere(bulletPos.transform.position, .25f);
        Gizmos.DrawSphere(playerMoveupPos.transform.position, .25f);
    }

}
