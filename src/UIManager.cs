/*
 * Drives the game's Canvas UI: the main menu, the level screen, the win/lose panel, the pause and
 * quit screens, the mode lock panels and the sound toggles. Most panels are parked off screen at x
 * = -1440 and brought in by coroutines, either Tween helpers or per-frame loops that slide them
 * right and snap to zero. On leaving, they slide out to the right and are reset to -1440, so the
 * next slide-in always starts from the left. State is read from and written to the shared GFM
 * object and its sub-managers (GM, AM, HM, LcM, LLM and others). Start must run first: it parks
 * every panel, builds the sprite states and sets uiLoaded, which TriggerGame checks before it
 * changes music.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {

    /// <summary>
    /// Start and ShowMainMenuButtons index this array from 0 to 3, so it needs at least four
    /// entries. Entries 0 and 2 enter from the left, entry 1 from the right and entry 3 from above.
    /// </summary>
    public RectTransform[] mainMenuMovingStuff;
    public RectTransform quitScreen;
    public LockUnlocking classicLock;
    public LockUnlocking movingLock;
    /// <summary>
    /// ShowLockPanel and HideLockPanel slide the lock panels while their buttons are inactive.
    /// Hiding leaves the button off until the next show.
    /// </summary>
    public RectTransform classicLockPanel;
    public GameObject classicLockBtn;
    public RectTransform movingLockPanel;
    public GameObject movingLockBtn;

    [Header ("MENU objects")]
    public List<GameObject> menuObjects = new List<GameObject>();

    [Header ("SPRITES for changing")]
    public Sprite musicOn;
    public Sprite musicOnHover;
    public Sprite musicOff;
    public Sprite musicOffHover;
    public Sprite musicOn_nobg;
    public Sprite musicOnHover_nobg;
    public Sprite musicOff_nobg;
    public Sprite musicOffHover_nobg;
    public Sprite notifOn;
    public Sprite notifOnPressed;
    public Sprite notifOff;
    public Sprite notifOffPressed;

    [Header ("BUTTONS for changing sprites, or other stuff")]
    public Button[] musicButtons;
    /// <summary>
    /// Entry 0 labels the music toggle (musicButtons[1]) and entry 1 labels the sounds toggle
    /// (musicButtons[2]). musicButtons[0] is the master switch and has no label.
    /// </summary>
    public Text[] musicTextOnOff;
    public Button notifButton;
    public Text notifText;

    [Header ("GAME related objects")] 
    public GameObject gameUI;
    public GameObject gameBackground;
    public RectTransform[] topStars;
    public RectTransform[] topPanels;
    public RectTransform gameWon;
    public RectTransform pauseGame;
    public RectTransform pausePanel;
    public RectTransform startPlayingText;
    public RectTransform pathCompleteText;
    public Button restartGame;
    public Button hintsGame;
    public Text hintsGamePlus1;
    public Button faster;
    public Button stepBack;
    public RectTransform fullscreenBlocker;
    public GameObject bigPanelContent;
    public GameObject bigPanelLogo;
    public RectTransform[] topStarsForCollection;
    public ParticleSystem[] topStarsPs;

    [Header ("GAME Won / Lost objects")]
    public Text wonPanelHeader;
    public Text solvedInText;
    public Text targetBestText;
    public CompleteStar[] wonStars;
    public RectTransform gameWonInner;    
    public RectTransform[] gameWonUnlocks;
    public Text[] gameWonUnlocksTxt;
    public Button levels;
    public Button home;
    public Button restart;
    public Button next;
    public Button hintsWonPanel;

    public GameObject cursor;
    public RectTransform plusHint;
    public Text bottomHint;
    public Text bottomPlusOne;

    [Header ("GAME texts")]
    public Text movesCountText;
    public Text targetMovesText;
    public Text bestMovesText;
    public Text levelNumText;

    //sprites
    SpriteState[] musicSprites = new SpriteState[2];
    /// <summary>
    /// In each of these three arrays, index 0 holds the pressed sprite for the on state and index 1
    /// the pressed sprite for the off state. Start fills them, and only their pressedSprite is set.
    /// </summary>
    SpriteState[] musicSpritesWithoutBackground = new SpriteState[2];
    SpriteState[] notifSprites = new SpriteState[2];

    [Header ("Managers")]
    public GameFlowManager GFM;
    /// <summary>
    /// These flags make ShowPlayerNewMode show each unlock banner at most once for as long as this
    /// component exists.
    /// </summary>
    bool classicUnlockShowed = false;
    bool movingUnlockShowed = false;
    /// <summary>
    /// Stays false while Start runs, so the TriggerGame call inside Start neither enables nor
    /// disables music.
    /// </summary>
    bool uiLoaded;

    /// <summary>
    /// Indices in use: 0 is the dash for type 1 levels, and 1 and 2 wrap the hint count in
    /// parentheses. Index 3 is not read in this class.
    /// </summary>
    string[] stringsUsedInUI = { "-", "(", ")", "/" };

    private void Start () {
        uiLoaded = false;
        // Only menuObjects[0] starts active, so the list must not be empty.
        HideMovingTexts ();
        menuObjects[0].SetActive (true);
        for (int i = 1; i < menuObjects.Count; i++) {
            menuObjects[i].SetActive (false);
        }

        musicSprites[0] = new SpriteState ();
        musicSprites[0].pressedSprite = musicOnHover;
        musicSprites[1] = new SpriteState ();
        musicSprites[1].pressedSprite = musicOffHover;

        musicSpritesWithoutBackground[0] = new SpriteState ();
        musicSpritesWithoutBackground[0].pressedSprite = musicOnHover_nobg;
        musicSpritesWithoutBackground[1] = new SpriteState ();
        musicSpritesWithoutBackground[1].pressedSprite = musicOffHover_nobg;

        notifSprites[0] = new SpriteState ();
        notifSprites[0].pressedSprite = notifOnPressed;
        notifSprites[1] = new SpriteState ();
        notifSprites[1].pressedSprite = notifOffPressed;

        topStarsForCollection[0].gameObject.SetActive (false);
        topStarsForCollection[1].gameObject.SetActive (false);
        topStarsForCollection[2].gameObject.SetActive (false);

        //trigger game sequence to make everything invisible
        gameUI.SetActive (true);
        TriggerGame ();
        // TriggerGame just deactivated gameWon. It is switched back on and parked off screen
        // because SlideGameWon does nothing while it is inactive.
        gameWon.gameObject.SetActive (true);
        gameWon.anchoredPosition = new Vector2 (-1440, 0);
        quitScreen.gameObject.SetActive (true);
        quitScreen.anchoredPosition = new Vector2 (-1440, 0);
        pauseGame.gameObject.SetActive (true);
        pauseGame.anchoredPosition = new Vector2 (-1440, 0);
        fullscreenBlocker.gameObject.SetActive (false);

        //lock panels also
        classicLockPanel.anchoredPosition = new Vector2 (-1440, 0);
        classicLockPanel.gameObject.SetActive (true);
        movingLockPanel.anchoredPosition = new Vector2 (-1440, 0);
        movingLockPanel.gameObject.SetActive (true);

        bottomHint.gameObject.SetActive (false);
        bottomPlusOne.gameObject.SetActive (false);
        hintsGamePlus1.gameObject.SetActive (false);

        // Start positions for the staggered entrance in ShowMainMenuButtons. Each element is later
        // tweened to the origin from here.
        mainMenuMovingStuff[0].anchoredPosition = new Vector3 (-1440, 0, 0);
        mainMenuMovingStuff[1].anchoredPosition = new Vector3 (1440, 0, 0);
        mainMenuMovingStuff[2].anchoredPosition = new Vector3 (-1440, 0, 0);
        mainMenuMovingStuff[3].anchoredPosition = new Vector3 (0, 1000, 0);

        uiLoaded = true;
    }

    /// <summary>
    /// The tweens are started but not awaited, so they overlap. They begin at 0, 0.15, 0.3 and 0.4
    /// seconds, and with 0.5 second tweens the last one settles at about 0.9 seconds, after this
    /// coroutine has finished.
    /// </summary>
    public IEnumerator ShowMainMenuButtons () {

        StartCoroutine (Tween.MoveToAnchoredPosition (mainMenuMovingStuff[0], Vector3.zero, 0.5f));

        yield return new WaitForSeconds (0.15F);

        StartCoroutine (Tween.MoveToAnchoredPosition (mainMenuMovingStuff[1], Vector3.zero, 0.5f));

        yield return new WaitForSeconds (0.15F);

        StartCoroutine (Tween.MoveToAnchoredPosition (mainMenuMovingStuff[2], Vector3.zero, 0.5f));

        yield return new WaitForSeconds (0.1F);

        StartCoroutine (Tween.MoveToAnchoredPosition (mainMenuMovingStuff[3], Vector3.zero, 0.5f));

        yield return new WaitForSeconds (0.1F);
    }

    /// <summary>
    /// Deactivates both banners and returns them to x = -1440, the start point that
    /// AnimGoOrComplCoroutine's slide loops expect.
    /// </summary>
    void HideMovingTexts () {
        startPlayingText.gameObject.SetActive (false);
        pathCompleteText.gameObject.SetActive (false);
        startPlayingText.anchoredPosition = new Vector2 (-1440, 0);
        pathCompleteText.anchoredPosition = new Vector2 (-1440, 0);
    }

    #region menu behaviour

    /// <summary>
    /// Activates only menuObjects[id] and deactivates the rest. An id outside the list deactivates
    /// all of them. Showing menu 0 also plays any pending mode unlock.
    /// </summary>
    public void ShowMenu (int id) {
        for (int i = 0; i < menuObjects.Count; i++) {
            if (i == id) {
                menuObjects[i].SetActive (true);
            } else {
                menuObjects[i].SetActive (false);
            }
        }

        if (id == 0) {
            if (GFM.unlockClassicMode || GFM.unlockMovingMode) {
                StartCoroutine (UnlockModes ());
            }
        }
    }

    public void HideMenus () {
        foreach (GameObject obj in menuObjects) {
            obj.SetActive (false);
        }
    }

    public void ShowLockPanel (bool classicOrMoving) {
        StartCoroutine (enShowLockPanel (classicOrMoving));
    }

    IEnumerator enShowLockPanel (bool classicOrMoving) {
        // true selects the classic panel and false the moving panel. The panel is snapped to zero
        // after the tween so that it ends exactly at the origin.
        if (classicOrMoving) {
            classicLockBtn.SetActive (false);
            yield return StartCoroutine (Tween.MoveToLocalPositionLinear (classicLockPanel, Vector3.zero, 0.1F));
            classicLockPanel.anchoredPosition = Vector3.zero;
            classicLockBtn.SetActive (true);
        } else {
            movingLockBtn.SetActive (false);
            yield return StartCoroutine (Tween.MoveToLocalPositionLinear (movingLockPanel, Vector3.zero, 0.1F));
            movingLockPanel.anchoredPosition = Vector3.zero;
            movingLockBtn.SetActive (true);
        }
    }

    public void HideLockPanel (bool classicOrMoving) {
        StartCoroutine (enHideLockPanel (classicOrMoving));
    }

    IEnumerator enHideLockPanel (bool classicOrMoving) {
        // The panel leaves to the right (+1440) and then jumps to the left (-1440), so the next
        // ShowLockPanel slides it in from the left again.
        if (classicOrMoving) {
            classicLockBtn.SetActive (false);
            yield return StartCoroutine (Tween.MoveToLocalPositionLinear (classicLockPanel, Vector3.right * 1440, 0.1F));
            classicLockPanel.localPosition = Vector3.left * 1440;
        } else {
            movingLockBtn.SetActive (false);
            yield return StartCoroutine (Tween.MoveToLocalPositionLinear (movingLockPanel, Vector3.right * 1440, 0.1F));
            movingLockPanel.localPosition = Vector3.left * 1440;
        }
    }

    /// <summary>
    /// Toggles the level screen on or off based on whether gameUI is currently active. Music is
    /// enabled when the level screen is hidden and disabled when it is shown, but only after Start
    /// has completed.
    /// </summary>
    public void TriggerGame () {
        if (gameUI.activeInHierarchy) {
            GFM.GM.StopPlaying ();
            gameUI.SetActive (false);
            gameBackground.SetActive (false);
            gameWon.gameObject.SetActive (false);
            if (uiLoaded) {
                GFM.AM.EnableMusic ();
            }
        } else {
            gameUI.SetActive (true);
            gameBackground.SetActive (true);
            gameWon.gameObject.SetActive (true);
            if (uiLoaded) {
                GFM.AM.DisableMusic ();
            }
        }

        // A pause screen resting at x = 0 counts as open, and in that case the game is unpaused
        // whichever way the toggle went.
        if (pauseGame.anchoredPosition.x == 0) {
            GFM.PauseGame (false);
        }
    }

    #endregion

    #region ui elements changing sprites

    /// <summary>
    /// Redraws the three sound buttons from the GFM flags without changing any of them. A false
    /// master flag (allSounds) overrides both sub-toggles on screen: they show off even when
    /// GFM.music or GFM.sounds is still true.
    /// </summary>
    public void ReloadSoundStates () {
        // when pressed, sprites are changed in sprite animation parameters
        if (GFM.music) {
            musicButtons[1].image.sprite = musicOn_nobg;
            musicButtons[1].spriteState = musicSpritesWithoutBackground[0];
            musicTextOnOff[0].text = GFM.LcM.On;
        } else {
            musicButtons[1].image.sprite = musicOff_nobg;
            musicButtons[1].spriteState = musicSpritesWithoutBackground[1];
            musicTextOnOff[0].text = GFM.LcM.Off;
        }

        if (GFM.sounds) {
            musicButtons[2].image.sprite = musicOn_nobg;
            musicButtons[2].spriteState = musicSpritesWithoutBackground[0];
            musicTextOnOff[1].text = GFM.LcM.On;
        } else {
            musicButtons[2].image.sprite = musicOff_nobg;
            musicButtons[2].spriteState = musicSpritesWithoutBackground[1];
            musicTextOnOff[1].text = GFM.LcM.Off;
        }

        if (GFM.allSounds) {
            musicButtons[0].image.sprite = musicOn;
            musicButtons[0].spriteState = musicSprites[0];
        } else {
            musicButtons[0].image.sprite = musicOff;
            musicButtons[0].spriteState = musicSprites[1];

            musicButtons[1].image.sprite = musicOff_nobg;
            musicButtons[1].spriteState = musicSpritesWithoutBackground[1];

            musicButtons[2].image.sprite = musicOff_nobg;
            musicButtons[2].spriteState = musicSpritesWithoutBackground[1];

            musicTextOnOff[0].text = GFM.LcM.Off;
            musicTextOnOff[1].text = GFM.LcM.Off;
        }
    }

    /// <summary>
    /// Chooses the on or off sprite, pressed state and localized label from GFM.notifications. It
    /// does not change the flag.
    /// </summary>
    public void SetNotificationStuff () {
        if (GFM.notifications) {
            notifButton.image.sprite = notifOn;
            notifButton.spriteState = notifSprites[0];
            notifText.text = GFM.LcM.On;
        } else {
            notifButton.image.sprite = notifOff;
            notifButton.spriteState = notifSprites[1];
            notifText.text = GFM.LcM.Off;
        }
    }

    #endregion

    #region which sounds will turn on/off

    /// <summary>
    /// Master switch. Turning it off only clears allSounds and stops both channels, leaving
    /// GFM.music and GFM.sounds unchanged. Turning it on forces both to true. The new state is
    /// saved in either case.
    /// </summary>
    public void AllSoundsTrigger () {
        if (GFM.allSounds) {
            //image + sprite states
            musicButtons[0].image.sprite = musicOff;
            musicButtons[0].spriteState = musicSprites[1];

            //image + sprite states
            musicButtons[1].image.sprite = musicOff_nobg;
            musicButtons[1].spriteState = musicSpritesWithoutBackground[1];
            musicTextOnOff[0].text = GFM.LcM.Off;

            //image + sprite states
            musicButtons[2].image.sprite = musicOff_nobg;
            musicButtons[2].spriteState = musicSpritesWithoutBackground[1];
            musicTextOnOff[1].text = GFM.LcM.Off;

            GFM.allSounds = false;
            GFM.AM.StartOrStopMusic (false);
            GFM.AM.StartOrStopSounds (false);
        } else {
            //image + sprite states
            musicButtons[0].image.sprite = musicOn;
            musicButtons[0].spriteState = musicSprites[0];
            GFM.allSounds = true;

            //image + sprite states
            musicButtons[1].image.sprite = musicOn_nobg;
            musicButtons[1].spriteState = musicSpritesWithoutBackground[0];
            musicTextOnOff[0].text = GFM.LcM.On;
            GFM.music = true;
            GFM.AM.StartOrStopMusic (true);

            //image + sprite states
            musicButtons[2].image.sprite = musicOn_nobg;
            musicButtons[2].spriteState = musicSpritesWithoutBackground[0];
            musicTextOnOff[1].text = GFM.LcM.On;
            GFM.sounds = true;
            GFM.AM.StartOrStopSounds (true);
        }
        GFM.SaveOnlySound ();
    }

    /// <summary>
    /// With the master off, this turns music and the master on and sets sounds to false, so only
    /// music plays. With the master on, it flips music. If that leaves both music and sounds off,
    /// the master also goes off. Example: master on, music on, sounds off gives music off and
    /// master off.
    /// </summary>
    public void MusicTrigger () {
        if (!GFM.allSounds) {
            //image + sprite states
            musicButtons[1].image.sprite = musicOn_nobg;
            musicButtons[1].spriteState = musicSpritesWithoutBackground[0];
            musicTextOnOff[0].text = GFM.LcM.On;
            GFM.music = true;
            GFM.AM.StartOrStopMusic (true);

            //image + sprite states
            musicButtons[0].image.sprite = musicOn;
            musicButtons[0].spriteState = musicSprites[0];
            GFM.allSounds = true;
            // The sounds button is not redrawn here. It already shows off, because the master was
            // off.
            GFM.sounds = false;

        } else {

            if (GFM.music) {
                //image + sprite states
                musicButtons[1].image.sprite = musicOff_nobg;
                musicButtons[1].spriteState = musicSpritesWithoutBackground[1];
                musicTextOnOff[0].text = GFM.LcM.Off;
                GFM.music = false;
                GFM.AM.StartOrStopMusic (false);
                if (!GFM.sounds) {
                    //image + sprite states
                    musicButtons[0].image.sprite = musicOff;
                    musicButtons[0].spriteState = musicSprites[1];
                    GFM.allSounds = false;
                }

            } else {

                //image + sprite states
                musicButtons[1].image.sprite = musicOn_nobg;
                musicButtons[1].spriteState = musicSpritesWithoutBackground[0];
                musicTextOnOff[0].text = GFM.LcM.On;
                GFM.music = true;
                GFM.AM.StartOrStopMusic (true);

            }

        }
        GFM.SaveOnlySound ();
    }

    /// <summary>
    /// Mirrors MusicTrigger with the roles of music and sounds swapped. From master off, only
    /// sounds end up on. Turning sounds off while music is already off also turns the master off.
    /// </summary>
    public void SoundsTrigger () {
        if (!GFM.allSounds) {
            //image + sprite states
            musicButtons[2].image.sprite = musicOn_nobg;
            musicButtons[2].spriteState = musicSpritesWithoutBackground[0];
            musicTextOnOff[1].text = GFM.LcM.On;
            GFM.sounds = true;
            GFM.AM.StartOrStopSounds (true);

            //image + sprite states
            musicButtons[0].image.sprite = musicOn;
            musicButtons[0].spriteState = musicSprites[0];
            GFM.allSounds = true;
            GFM.music = false;

        } else {

            if (GFM.sounds) {
                //image + sprite states
                musicButtons[2].image.sprite = musicOff_nobg;
                musicButtons[2].spriteState = musicSpritesWithoutBackground[1];
                musicTextOnOff[1].text = GFM.LcM.Off;
                GFM.sounds = false;
                GFM.AM.StartOrStopSounds (false);
                if (!GFM.music) {
                    //image + sprite states
                    musicButtons[0].image.sprite = musicOff;
                    musicButtons[0].spriteState = musicSprites[1];
                    GFM.allSounds = false;
                }
            } else {
                //image + sprite states
                musicButtons[2].image.sprite = musicOn_nobg;
                musicButtons[2].spriteState = musicSpritesWithoutBackground[0];
                musicTextOnOff[1].text = GFM.LcM.On;
                GFM.sounds = true;
                GFM.AM.StartOrStopSounds (true);
            }
        }
        GFM.SaveOnlySound ();
    }

    #endregion

    #region blocking the rest of UI stuff from touching

    /// <summary>
    /// Shows or hides the full-screen blocker object according to YN.
    /// </summary>
    public void EnableDisablingOverlay (bool YN) {
        if (YN) {
            fullscreenBlocker.gameObject.SetActive (true);
        } else {
            fullscreenBlocker.gameObject.SetActive (false);
        }
    }

    #endregion

    #region refreshing certain ui elements and stuff

    /// <summary>
    /// Shows the number of moves taken so far. For every level type except 1, it then re-checks the
    /// star thresholds, so each move or step back can drop or restore a top star.
    /// </summary>
    public void RefreshMovesCount () {
        movesCountText.text = GFM.GM.movesHistory.Count.ToString ();

        if (GFM.GM.typeOfThisLevel != 1) {
            DestroyUpperStar ();
        }
    }

    /// <summary>
    /// Prepares the level screen for GFM.GM.typeOfThisLevel. Type 1 shows dashes in place of move
    /// counts and shows the logo instead of the stats panel and stars. Only type 2 shows the faster
    /// button instead of step back. topPanels[type] is shown for types 0 to 2, and any other type
    /// leaves the panels as they were.
    /// </summary>
    public void SetAllLevelUiObjects () {
        //restart button always on
        restartGame.interactable = true;
        RefreshHintsCount ();

        //type of level
        if (GFM.GM.typeOfThisLevel != 1) {
            RefreshMovesCount ();

            targetMovesText.text = GFM.GM.LLM.movesForThreeStars.ToString ();
            bestMovesText.text = GFM.GM.LLM.bestMoves.ToString ();
            // thisLevelID is zero-based, so level ID 0 is displayed as 1.
            levelNumText.text = (GFM.GM.thisLevelID + 1).ToString ();

            bigPanelContent.SetActive (true);
            bigPanelLogo.SetActive (false);

            //set up stars
            for (int i = 0; i < 3; i++) {
                topStars[i].gameObject.SetActive (true);
            }
        }
        else {

            movesCountText.text = stringsUsedInUI[0];
            targetMovesText.text = stringsUsedInUI[0];
            bestMovesText.text = stringsUsedInUI[0];
            levelNumText.text = (GFM.GM.thisLevelID + 1).ToString ();

            bigPanelContent.SetActive (false);
            bigPanelLogo.SetActive (true);

            //set up stars
            for (int i = 0; i < 3; i++) {
                topStars[i].gameObject.SetActive(false);
            }
        }

        if (GFM.GM.typeOfThisLevel != 2) {
            faster.interactable = false;
            faster.gameObject.SetActive (false);
            stepBack.gameObject.SetActive(true);
        } else {            
            faster.interactable = true;
            faster.gameObject.SetActive (true);
            stepBack.gameObject.SetActive(false);
        }

        //texts and stuff
        switch (GFM.GM.typeOfThisLevel) {
            case 0:
                topPanels[0].gameObject.SetActive (true);
                topPanels[1].gameObject.SetActive (false);
                topPanels[2].gameObject.SetActive (false);
                break;
            case 1:
                topPanels[0].gameObject.SetActive (false);
                topPanels[1].gameObject.SetActive (true);
                topPanels[2].gameObject.SetActive (false);
                break;
            case 2:
                topPanels[0].gameObject.SetActive (false);
                topPanels[1].gameObject.SetActive (false);
                topPanels[2].gameObject.SetActive (true);
                break;
            default:
                break;
        }

        //disable all flying stars
        for (int i = 0; i < 3; i++) {
            topStarsForCollection[i].gameObject.SetActive (false);
        }

    }

    /// <summary>
    /// The hint button is disabled when no hints remain or when a hint is already enabled. The
    /// enabledHint check comes last so it overrides the count check. The label is the localized
    /// word followed by the count in parentheses, for example a count of 3 gives "&lt;Hint&gt;(3)",
    /// and the in-game and win-panel buttons get the same text.
    /// </summary>
    public void RefreshHintsCount () {
        if (GFM.HM.currentHintCount == 0) {
            hintsGame.interactable = false;
        } else {
            hintsGame.interactable = true;
        }

        if (GFM.GM.typeOfThisLevel == 2) {
            stepBack.interactable = false;
        }
        else {
            stepBack.interactable = true;
        }

        if (GFM.GM.enabledHint) {
            hintsGame.interactable = false;
        }

        hintsGame.GetComponentInChildren<Text> ().text = GFM.LcM.Hint + stringsUsedInUI[1] + GFM.HM.currentHintCount.ToString () + stringsUsedInUI[2];
        hintsWonPanel.GetComponentInChildren<Text> ().text = GFM.LcM.Hint + stringsUsedInUI[1] + GFM.HM.currentHintCount.ToString () + stringsUsedInUI[2];
    }

    #endregion

    #region animating the stars

    public void CollectStar (Vector3 pos) {
        StartCoroutine (enCollectStar (pos));
    }

    /// <summary>
    /// Expects GM.collectedStars to already include the new star, so a count of 1 to 3 maps to
    /// index 0 to 2. The flying copy starts at the given world position and moves toward the
    /// matching top star. At the same time it pulses to double size and back over 0.22 seconds,
    /// after which the particles play, the real top star pops in from zero scale and the copy is
    /// hidden.
    /// </summary>
    IEnumerator enCollectStar (Vector3 position) {
        int collectedPresent = GFM.GM.collectedStars - 1;

        topStarsForCollection[collectedPresent].position = position;
        topStarsForCollection[collectedPresent].localRotation = Quaternion.identity;
        topStarsForCollection[collectedPresent].gameObject.SetActive (true);
        topStarsForCollection[collectedPresent].localScale = Vector3.one;
        if (collectedPresent == 0) {
            StartCoroutine (Tween.MoveToAnchoredPosition (topStarsForCollection[collectedPresent], topStars[0].anchoredPosition, 0.25F));
        } else if (collectedPresent == 1) {
            StartCoroutine (Tween.MoveToAnchoredPosition (topStarsForCollection[collectedPresent], topStars[1].anchoredPosition, 0.25F));
        } else if (collectedPresent == 2) {
            StartCoroutine (Tween.MoveToAnchoredPosition (topStarsForCollection[collectedPresent], topStars[2].anchoredPosition, 0.25F));
        }
        yield return StartCoroutine (Tween.ScaleToLocalScale (topStarsForCollection[collectedPresent], Vector3.one * 2, 0.1F));
        yield return StartCoroutine (Tween.ScaleToLocalScale (topStarsForCollection[collectedPresent], Vector3.one, 0.12F));

        topStarsPs[collectedPresent].Play ();

        topStars[collectedPresent].localScale = Vector3.zero;
        topStars[collectedPresent].gameObject.SetActive (true);
        yield return StartCoroutine (Tween.ScaleToLocalScale (topStars[collectedPresent], Vector3.one, 0.1F));

        topStarsForCollection[collectedPresent].gameObject.SetActive (false);
        yield return null;
    }

    /// <summary>
    /// topStars[2] is the third star and topStars[1] the second. Example with three-star target 10
    /// and two-star target 15: move 11 drops star 2, and move 16 drops star 1. Stepping back to 15
    /// restores star 1, and stepping back to 10 restores star 2, one star per call.
    /// </summary>
    public void DestroyUpperStar () {
        if (topStars[2].gameObject.activeInHierarchy) {
            if (GFM.GM.movesHistory.Count > GFM.LLM.movesForThreeStars) {
                StartCoroutine (enDestroyUpperStar (2, true));
            }
        } else if (topStars[1].gameObject.activeInHierarchy) {
            if (GFM.GM.movesHistory.Count > GFM.LLM.movesForTwoStars) {
                StartCoroutine (enDestroyUpperStar (1, true));
            } else if (GFM.GM.movesHistory.Count <= GFM.LLM.movesForThreeStars) {
                StartCoroutine (enDestroyUpperStar (2, false));
            }
        } else {
            if (GFM.GM.movesHistory.Count <= GFM.LLM.movesForTwoStars) {
                StartCoroutine (enDestroyUpperStar (1, false));
            }
        }
    }

    /// <summary>
    /// Runs only while the star sits at its rest position, (170, -40, 0) for star 2 or (0, 10, 0)
    /// for star 1. A star still falling from an earlier call is therefore left alone.
    /// </summary>
    IEnumerator enDestroyUpperStar (int id, bool destroyOrShow) {
        if (id == 2) {
            if (topStars[id].localPosition != new Vector3 (170, -40, 0)) {
                yield break;
            }
        }
        if (id == 1) {
            if (topStars[id].localPosition != new Vector3 (0, 10, 0)) {
                yield break;
            }
        }
        // The fall moves the star down 300, rotates it 180 degrees and fades it over 0.5 seconds.
        // After 0.55 seconds the star is hidden and its position, rotation and colour are reset,
        // so the rest-position guard lets later calls through.
        if (destroyOrShow) {
            StartCoroutine (Tween.MoveToLocalPositionLinear (topStars[id], new Vector3 (topStars[id].localPosition.x, topStars[id].localPosition.y - 300), 0.5F));
            StartCoroutine (Tween.RotateToLocalRotation (topStars[id], new Vector3 (0, 0, 180), 0.5F));
            StartCoroutine (Tween.ColorLerp (topStars[id].GetComponent<Image> (), Color.white, new Color (1, 1, 1, 0), 0.5F));
            yield return new WaitForSeconds (0.55F);
            topStars[id].gameObject.SetActive (false);
            if (id == 2) {
                topStars[id].localPosition = new Vector3 (170, -40, 0);
            } else if (id == 1) {
                topStars[id].localPosition = new Vector3 (0, 10, 0);
            }
            topStars[id].localRotation = Quaternion.Euler (Vector3.zero);
            topStars[id].GetComponent<Image> ().color = Color.white;

        } else {
            topStars[id].localScale = Vector3.zero;
            topStars[id].gameObject.SetActive (true);
            StartCoroutine (Tween.ScaleToLocalScale (topStars[id], Vector3.one, 0.3F));
        }
    }

    #endregion

    #region sliding between levels animations

    /// <summary>
    /// go = true plays the start banner, and false plays the path-complete banner, which adds no
    /// counter or sound. Each banner moves 150 per frame from -1440. It stops after 9 frames at
    /// -90, which is within 100 of zero, and snaps to 0. After 0.75 seconds it keeps moving until
    /// it reaches 1500 and is then reset by HideMovingTexts.
    /// </summary>
    public IEnumerator AnimGoOrComplCoroutine (bool go) {
        if (go) {
            //analytics mode count
            if (GFM.GM.typeOfThisLevel == 0) {
                GFM.gamesPlayedMode2++;
            } else if (GFM.GM.typeOfThisLevel == 1) {
                GFM.gamesPlayedMode1++;
            } else if (GFM.GM.typeOfThisLevel == 2) {
                GFM.gamesPlayedMode3++;
            }

            yield return new WaitForSeconds (0.45F);
            startPlayingText.gameObject.SetActive (true);
            GFM.AM.PlayAudioClip (19);
            while (Mathf.Abs (startPlayingText.anchoredPosition.x) > 100F) {
                startPlayingText.anchoredPosition += new Vector2 (150, 0);
                yield return null;
            }
            startPlayingText.anchoredPosition = new Vector2 (0, 0);
            yield return new WaitForSeconds (0.75F);
            while (Mathf.Abs (startPlayingText.anchoredPosition.x) < 1500F) {
                startPlayingText.anchoredPosition += new Vector2 (150, 0);
                yield return null;
            }
            HideMovingTexts ();

        } else {

            pathCompleteText.gameObject.SetActive (true);
            while (Mathf.Abs (pathCompleteText.anchoredPosition.x) > 100F) {
                pathCompleteText.anchoredPosition += new Vector2 (150, 0);
                yield return null;
            }
            pathCompleteText.anchoredPosition = new Vector2 (0, 0);
            yield return new WaitForSeconds (0.75F);
            while (Mathf.Abs (pathCompleteText.anchoredPosition.x) < 1500F) {
                pathCompleteText.anchoredPosition += new Vector2 (150, 0);
                yield return null;
            }
            HideMovingTexts ();

        }
    }

    #endregion

    #region win lose stuff

    /// <summary>
    /// Reuses the win panel for a loss: no next or home button, hint and levels buttons visible,
    /// and try-again texts. Input is unblocked only after the panel has slid in and the stars have
    /// played.
    /// </summary>
    public IEnumerator ShowGameLost () {
        GFM.GM.HideHint ();
        GFM.SM.ResetEverything ();
        home.gameObject.SetActive (false);
        levels.gameObject.SetActive (true);
        next.gameObject.SetActive (false);
        hintsWonPanel.gameObject.SetActive (true);
        restart.interactable = true;

        wonPanelHeader.text = GFM.LcM.Level + " " + (GFM.GM.thisLevelID + 1).ToString ();
        solvedInText.text = GFM.LcM.TryAgain;
        targetBestText.text = GFM.LcM.OrUseHint;
        yield return StartCoroutine (SlideGameWon (true));
        yield return StartCoroutine (ShowStars ());
        GFM.GM.panelBlockingButtons.SetActive (false);
        EnableDisablingOverlay (false);
    }

    /// <summary>
    /// home is moved to (300, 170) so that it takes the place of next when this is the last level
    /// in the list for its type.
    /// </summary>
    public IEnumerator ShowGameWon () {
        home.gameObject.SetActive (false);
        home.gameObject.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (300, 170);
        levels.gameObject.SetActive (true);
        next.interactable = true;
        next.gameObject.SetActive (true);
        hintsWonPanel.gameObject.SetActive (false);
        restart.interactable = true;

        wonPanelHeader.text = GFM.LcM.Level + " " + (GFM.GM.thisLevelID + 1).ToString ();
        if (GFM.GM.typeOfThisLevel != 1) {
            solvedInText.text = GFM.LcM.SolvedInMoves + " " + GFM.GM.movesHistory.Count.ToString () + " " + GFM.LcM._moves;
            targetBestText.text = GFM.LcM.Target + ": " + GFM.LLM.movesForThreeStars.ToString () + "   " + GFM.LcM.Best + ": " + GFM.LLM.bestMoves.ToString () + "";
        } else {
            solvedInText.text = GFM.LcM.LevelComplete;
            targetBestText.text = GFM.LcM.CollectedStars + ": " + GFM.GM.collectedStars.ToString ();
        }

        switch (GFM.GM.typeOfThisLevel) {
            case 0:
                // On the last level of the list for its type there is no next level, so next is
                // swapped for home.
                if (GFM.GM.thisLevelID == LevelManager.classicLevelsList.Count - 1) {
                    next.gameObject.SetActive (false);
                    home.gameObject.SetActive (true);
                }
                break;
            case 1:
                if (GFM.GM.thisLevelID == LevelManager.starLevelsList.Count - 1) {
                    next.gameObject.SetActive (false);
                    home.gameObject.SetActive (true);
                }
                break;
            case 2:
                if (GFM.GM.thisLevelID == LevelManager.movingLevelsList.Count - 1) {
                    next.gameObject.SetActive (false);
                    home.gameObject.SetActive (true);
                }
                break;
        }

        yield return StartCoroutine (SlideGameWon (true));
        yield return StartCoroutine (ShowStars ());
        // An unlock banner is played inside the panel only while GFM still has an unlock pending.
        // UnlockModes later clears those flags.
        if (GFM.unlockClassicMode || GFM.unlockMovingMode) {
            yield return StartCoroutine (ShowPlayerNewMode ());
        }
        yield return new WaitForSeconds (0.1F);
        GFM.GM.panelBlockingButtons.SetActive (false);
    }

    /// <summary>
    /// A win panel sitting at x = 0 (within 1 unit) means the hint reward is animated on that
    /// panel. Otherwise it is animated on the in-game hint button.
    /// </summary>
    public void HintCollect () {
        if (Mathf.Abs (gameWon.transform.localPosition.x) < 1F) {
            StartCoroutine (enEndHintCollect ());
        } else {
            StartCoroutine (CollectIngameHint ());
        }
    }

    /// <summary>
    /// bottomHint first copies the old label. After RefreshHintsCount it copies the label again, so
    /// the displayed count visibly changes. The floating +1 rises 250 units over 1.5 seconds, the
    /// two texts fade one after the other, and then both are hidden and +1 is moved back to the
    /// origin for the next time.
    /// </summary>
    IEnumerator enEndHintCollect () {
        bottomHint.color = new Color32 (223, 190, 121, 255);
        bottomHint.text = hintsGame.GetComponentInChildren<Text> ().text;
        bottomHint.gameObject.SetActive (true);
        bottomPlusOne.color = new Color32 (223, 190, 121, 255);
        yield return new WaitForSeconds (0.2F);
        bottomHint.GetComponentInChildren<ParticleSystem> ().Play ();
        yield return new WaitForSeconds (0.3F);
        RefreshHintsCount ();
        bottomPlusOne.gameObject.SetActive (true);
        bottomHint.text = hintsGame.GetComponentInChildren<Text> ().text;
        StartCoroutine (Tween.MoveToLocalPositionLinear (bottomPlusOne.rectTransform, Vector3.up * 250, 1.5F));
        yield return new WaitForSeconds (0.8F);
        yield return StartCoroutine (Tween.ColorLerp (bottomHint, new Color32 (223, 190, 121, 255), new Color32 (223, 190, 121, 0), 0.5F));
        yield return StartCoroutine (Tween.ColorLerp (bottomPlusOne, new Color32 (223, 190, 121, 255), new Color32 (223, 190, 121, 0), 0.4F));
        bottomHint.gameObject.SetActive (false);
        bottomPlusOne.gameObject.SetActive (false);
        bottomPlusOne.rectTransform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Shows "+3" when GFM.threeHints is set and "+1" otherwise. Particles play and the count
    /// refreshes after 0.3 seconds. The label floats up, fades, and is reset to the origin.
    /// </summary>
    IEnumerator CollectIngameHint () {
        if (GFM.threeHints) {
            hintsGamePlus1.text = "+3";
        } else {
            hintsGamePlus1.text = "+1";
        }
        hintsGamePlus1.color = new Color32 (223, 190, 121, 255);
        hintsGamePlus1.gameObject.SetActive (true);
        hintsGame.GetComponentInChildren<ParticleSystem> ().Play ();
        yield return new WaitForSeconds (0.3F);
        RefreshHintsCount ();
        StartCoroutine (Tween.MoveToLocalPositionLinear (hintsGamePlus1.rectTransform, Vector3.up * 250, 1.5F));
        yield return new WaitForSeconds (1.2F);
        yield return StartCoroutine (Tween.ColorLerp (hintsGamePlus1, new Color32 (223, 190, 121, 255), new Color32 (223, 190, 121, 0), 0.4F));
        hintsGamePlus1.gameObject.SetActive (false);
        hintsGamePlus1.rectTransform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Mirrors the home button to (-300, 170), shows only home, and makes next and restart
    /// non-interactable.
    /// </summary>
    IEnumerator ForcePlayerToGoToMenuAndSeeSomeShit () {
        home.gameObject.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-300, 170);
        home.gameObject.SetActive (true);
        levels.gameObject.SetActive (false);
        hintsWonPanel.gameObject.SetActive (false);
        next.interactable = false;
        restart.interactable = false;
        yield return null;
    }

    /// <summary>
    /// Shows at most one unlock per call, and classic is checked first. The banner drops 600 units
    /// while the inner panel rises 165. After a second the text fades out, is replaced with the
    /// unlocked-mode message, and fades back in. SlideGameWon returns both to zero before the next
    /// slide.
    /// </summary>
    IEnumerator ShowPlayerNewMode () {
        if (GFM.unlockClassicMode && !classicUnlockShowed) {
            classicUnlockShowed = true;
            gameWonUnlocksTxt[0].text = GFM.LcM.Congrats;
            StartCoroutine (Tween.MoveToLocalPositionLinear (gameWonUnlocks[0], Vector3.down * 600, 0.15F));
            yield return StartCoroutine (Tween.MoveToLocalPositionLinear (gameWonInner, Vector3.up * 165, 0.15F));

            yield return new WaitForSeconds (1F);

            yield return StartCoroutine (Tween.ColorLerp (gameWonUnlocksTxt[0], new Color32 (223, 190, 121, 255), new Color32 (223, 190, 121, 0), 0.25F));

            gameWonUnlocksTxt[0].text = GFM.LcM.ClassicUnlocked;

            yield return StartCoroutine (Tween.ColorLerp (gameWonUnlocksTxt[0], new Color32 (223, 190, 121, 0), new Color32 (223, 190, 121, 255), 0.25F));

        } else if (GFM.unlockMovingMode && !movingUnlockShowed) {
            movingUnlockShowed = true;
            gameWonUnlocksTxt[1].text = GFM.LcM.Congrats;
            StartCoroutine (Tween.MoveToLocalPositionLinear (gameWonUnlocks[1], Vector3.down * 600, 0.15F));
            yield return StartCoroutine (Tween.MoveToLocalPositionLinear (gameWonInner, Vector3.up * 165, 0.15F));

            yield return new WaitForSeconds (1F);

            yield return StartCoroutine (Tween.ColorLerp (gameWonUnlocksTxt[1], new Color32 (223, 190, 121, 255), new Color32 (223, 190, 121, 0), 0.25F));

            gameWonUnlocksTxt[1].text = GFM.LcM.MovingUnlocked;

            yield return StartCoroutine (Tween.ColorLerp (gameWonUnlocksTxt[1], new Color32 (223, 190, 121, 0), new Color32 (223, 190, 121, 255), 0.25F));

        }
    }

    /// <summary>
    /// Moves the cursor back and forth between the home button and a point offset by (+0.2, -0.2).
    /// Each frame it covers 7% of the remaining gap and snaps once within 0.01. From about 0.28
    /// away that takes roughly 46 frames per leg. The outer loop ends once the cursor is
    /// deactivated, for example by HideGameShowMenu.
    /// </summary>
    IEnumerator MoveWithCursor () {
        Vector3 to = home.transform.position;
        Vector3 from = new Vector3(to.x + 0.2f, to.y - 0.2f);
        cursor.transform.position = from;
        cursor.SetActive(true);
        cursor.GetComponent<SpriteRenderer>().color = Color.white;

        while (cursor.activeInHierarchy)
        {
            while (Vector3.Distance(cursor.transform.position, to) > 0.01f)
            {
                cursor.transform.position = Vector3.Lerp(cursor.transform.position, to, 0.07f);
                yield return null;
            }

            cursor.transform.position = to;

            while (Vector3.Distance(cursor.transform.position, from) > 0.01f)
            {
                cursor.transform.position = Vector3.Lerp(cursor.transform.position, from, 0.07f);
                yield return null;
            }

            cursor.transform.position = from;

            yield return null;
        }
    }

    /// <summary>
    /// HideGameWon is started but not awaited, so the panel keeps sliding while the menu appears.
    /// TriggerGame toggles the level screen, so this expects it to be showing.
    /// </summary>
    public void HideGameShowMenu () {
        StartCoroutine (HideGameWon ());
        cursor.SetActive (false);
        TriggerGame ();
        ShowMenu (0);
    }

    public void UnlockMenuModes () {
        StartCoroutine (UnlockModes ());
    }

    /// <summary>
    /// Classic and moving unlocks run one after the other, and each waits for its lock animation to
    /// finish. The flag is cleared only after the animation. The save is read, its next-level field
    /// updated from the mode manager, and written back.
    /// </summary>
    IEnumerator UnlockModes () {
        if (GFM.unlockClassicMode) {
            GFM.AM.PlayAudioClip (0);
            yield return StartCoroutine (classicLock.UnlockMe ());
            GFM.unlockClassicMode = false;
            GFM.CLM.CheckLockAndBadge ();
            Save temp = SaveManager.ReturnSaveFile ();
            temp.nextClassicLevel = GFM.CLM.nextClassicLevel;
            SaveManager.SaveSaveFile (temp);
            GFM.showClassicOffer = false;
        }

        if (GFM.unlockMovingMode) {
            GFM.AM.PlayAudioClip (0);
            yield return StartCoroutine (movingLock.UnlockMe ());
            GFM.unlockMovingMode = false;
            GFM.MLM.CheckLockAndBadge ();
            Save temp = SaveManager.ReturnSaveFile ();
            temp.nextMovingLevel = GFM.MLM.nextMovingLevel;
            SaveManager.SaveSaveFile (temp);
            GFM.showMovingOffer = false;
        }
    }

    /// <summary>
    /// The hint is hidden and the panel slides out before every win star is deactivated, so
    /// ShowStars starts from a clean panel next time.
    /// </summary>
    public IEnumerator HideGameWon () {
        GFM.GM.HideHint ();
        yield return StartCoroutine (SlideGameWon (false));

        yield return null;

        foreach (CompleteStar s in wonStars) {
            s.gameObject.SetActive (false);
        }

        yield return null;
    }

    /// <summary>
    /// Does nothing while gameWon is inactive. The unlock banners and inner panel are reset to zero
    /// on every slide. Sliding in from -1440 at 200 per frame takes 7 frames to reach -40, which
    /// then snaps to 0. Sliding out takes 8 frames to reach 1600, which is then reset to -1440.
    /// </summary>
    IEnumerator SlideGameWon (bool inOut) {
        if (!gameWon.gameObject.activeInHierarchy) {
            yield break;
        }
        gameWonUnlocks[0].gameObject.SetActive (true);
        gameWonUnlocks[1].gameObject.SetActive (true);

        gameWonUnlocks[0].localPosition = Vector3.zero;
        gameWonUnlocks[1].localPosition = Vector3.zero;
        gameWonInner.localPosition = Vector3.zero;
        if (inOut) {
            while (Mathf.Abs (gameWon.anchoredPosition.x) > 200F) {
                gameWon.anchoredPosition += new Vector2 (200, 0);
                yield return null;
            }
            gameWon.anchoredPosition = new Vector2 (0, 0);
        } else {
            while (Mathf.Abs (gameWon.anchoredPosition.x) < 1440F) {
                gameWon.anchoredPosition += new Vector2 (200, 0);
                yield return null;
            }
            gameWon.anchoredPosition = new Vector2 (-1440, 0);
        }
    }


    /// <summary>
    /// Shows wonStars 0 up to collectedStars - 1, so wonStars needs at least as many entries as
    /// collected stars. Star i plays clip i + 10, giving clips 10, 11 and 12 for three stars,
    /// spaced 0.45 seconds apart.
    /// </summary>
    IEnumerator ShowStars () {

        for (int i = 0; i < GFM.GM.collectedStars; i++) {
            wonStars[i].gameObject.SetActive (true);
            wonStars[i].ShowStar ();
            yield return new WaitForSeconds (0.15F);
            GFM.AM.PlayAudioClip (i + 10);
            yield return new WaitForSeconds (0.3F);
        }
    }

    #endregion

    #region showing quit and pause

    /// <summary>
    /// Same slide as SlideGameWon: in from the left to 0, out to the right and then reset to -1440.
    /// It does nothing while the quit screen is inactive.
    /// </summary>
    public IEnumerator ShowHideQuitGame (bool showHide) {
        if (!quitScreen.gameObject.activeInHierarchy) {
            yield break;
        }

        if (showHide) {
            while (Mathf.Abs (quitScreen.anchoredPosition.x) > 200F) {
                quitScreen.anchoredPosition += new Vector2 (200, 0);
                yield return null;
            }
            quitScreen.anchoredPosition = new Vector2 (0, 0);
        } else {
            while (Mathf.Abs (quitScreen.anchoredPosition.x) < 1440F) {
                quitScreen.anchoredPosition += new Vector2 (200, 0);
                yield return null;
            }
            quitScreen.anchoredPosition = new Vector2 (-1440, 0);
        }
    }

    /// <summary>
    /// Sets the cursor's sorting order to 15 while the pause screen slides in and to 25 when it
    /// slides out, then runs the same 200 per frame slide as the other panels.
    /// </summary>
    public IEnumerator ShowHidePauseGame (bool showHide) {
        if (!pauseGame.gameObject.activeInHierarchy) {
            yield break;
        }

        if (showHide) {
            cursor.GetComponent<SpriteRenderer>().sortingOrder = 15;
            while (Mathf.Abs (pauseGame.anchoredPosition.x) > 200F) {
                pauseGame.anchoredPosition += new Vector2 (200, 0);
                yield return null;
            }
            pauseGame.anchoredPosition = new Vector2 (0, 0);
        } else {
            cursor.GetComponent<SpriteRenderer>().sortingOrder = 25;
            while (Mathf.Abs (pauseGame.anchoredPosition.x) < 1440F) {
                pauseGame.anchoredPosition += new Vector2 (200, 0);
                yield return null;
            }
            pauseGame.anchoredPosition = new Vector2 (-1440, 0);
        }
    }
    #endregion

    /// <summary>
    /// Audio is silenced or resumed only for channels enabled under the master switch, and the
    /// flags stay unchanged. On regaining focus, a level that is actively playing and not already
    /// paused is paused.
    /// </summary>
    private void OnApplicationFocus (bool hasFocus) {
        if (!hasFocus) {
            if (GFM.allSounds) {
                if (GFM.sounds) {
                    GFM.AM.StartOrStopSounds (false);
                }
                if (GFM.music) {
                    GFM.AM.StartOrStopMusic (false);
                }
            }
        } else {
            if (GFM.allSounds) {
                if (GFM.sounds) {
                    GFM.AM.StartOrStopSounds (true);
                }
                if (GFM.music) {
                    GFM.AM.StartOrStopMusic (true);
                }
            }
            if (GFM.GameStarted && gameUI.activeInHierarchy && GFM.GM.playing && !GFM.gamePaused) {
                GFM.PauseGame (true);
            }
        }
    }

    /// <summary>
    /// Same rules as OnApplicationFocus with the flag inverted: paused = true silences the enabled
    /// channels, and resuming restarts them and pauses a running level.
    /// </summary>
    private void OnApplicationPause (bool paused) {
        if (paused) {
            if (GFM.allSounds)
            {
                if (GFM.sounds)
                {
                    GFM.AM.StartOrStopSounds(false);
                }
                if (GFM.music)
                {
                    GFM.AM.StartOrStopMusic(false);
                }
            }
        } else {
            if (GFM.allSounds)
            {
                if (GFM.sounds)
                {
                    GFM.AM.StartOrStopSounds(true);
                }
                if (GFM.music)
                {
                    GFM.AM.StartOrStopMusic(true);
                }
            }
            if (GFM.GameStarted && gameUI.activeInHierarchy && GFM.GM.playing && !GFM.gamePaused) {
                GFM.PauseGame (true);
            }
        }
    }
}
