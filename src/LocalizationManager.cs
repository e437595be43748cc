/*
 * Looks up every UI string for the current language and writes the results into fixed Text
 * components. Init must run first to fetch the language manager. FirstStart picks a language from
 * the system language. ChangeLanguagetTo switches by numeric ID, saves it through GFM, and also
 * adjusts font sizes. ReloadAllStrings fills each string field from its matching key field, then
 * pushes the strings onto the Text references.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class LocalizationManager : MonoBehaviour 
{

	//Common keys
	[Header("Manager")]
	public GameFlowManager GFM;
	/// <summary>
	/// Key fields are assigned outside this class, for instance in the Inspector. ReloadAllStrings
	/// reads each one to fill the field of the same name without "Key".
	/// </summary>
	[Header("Common key strings")]
	public string StarModeKey;
	public string ClassicModeKey;
	public string MovingModeKey;
	public string HomeBtnKey;
	public string PreviousKey;
	public string NextKey;
	public string OnKey;
	public string OffKey;
	public string BackKey;

	//Main menu keys
	[Header("Main menu key strings")]
	public string SettingsKey;
	public string InfoKey;
	public string QuitKey;
	public string InfoTextKey;
	public string MusicKey;
	public string SoundsKey;
	public string LockedClassicKey;
	public string LockedMovingKey;

	//In-game keys
	[Header("In-game key strings")]
	public string MoveKey;
	public string TargetKey;
	public string BestKey;
	public string LevelKey;
	public string RestartKey;
	public string HintKey;
	public string FasterKey;
	public string UndoKey;
	public string StartPlayingKey;
	public string PathCompleteKey;

	[Header("Game won key strings")]
	public string LevelCompleteKey;
	public string SolvedInMovesKey;
	public string LevelsKey;
	public string ReplayKey;
	public string CollectedStarsKey;
	public string _completedKey;
	public string _movesKey;

	[Header("Game lost key strings")]
	public string GameLostKey;
	public string TryAgainKey;
	public string OrUseHintKey;

	[Header("Quit game & pause game key strings")]
	public string ReallyQuitKey;
	public string GamePausedKey;
	public string ResumeKey;

	[Header("New localized keys")]
	public string SpecialOfferKey;
	public string ThreeFreeHintsKey;
	public string ClassicUnlockKey;
	public string MovingUnlockKey;
	public string LikeRtbKey;
	public string RateUsKey;
	public string SureKey;
	public string LaterKey;
	public string NeverKey;
	public string PlusOneKey;
	public string PlusThreeKey;
	public string ThanksKey;
	public string NotificationKey;
	public string NotifTitleKey;
	public string NotifBodyKey;
	public string CongratsKey;
	public string ClassicUnlockedKey;
	public string MovingUnlockedKey;

	//Variables to store current language strings
	//formated for use in C# scripts and Unity UI's Texts
	[Header("Common strings")]
	public string StarMode;
	/// <summary>
	/// Resolved text for the loaded language. Every field is overwritten on each ReloadAllStrings
	/// call.
	/// </summary>
	public string ClassicMode;
	public string MovingMode;
	public string HomeBtn;
	public string Previous;
	public string Next;
	public string On;
	public string Off;
	public string Back;

	//Main menu strings
	[Header("Main menu strings")]
	public string Settings;
	public string Info;
	public string Quit;
	public string InfoText;
	public string Music;
	public string Sounds;
	public string LockedClassic;
	public string LockedMoving;

	//In-game strings
	[Header("In-game strings")]
	public string Move;
	public string Target;
	public string Best;
	public string Level;
	public string Restart;
	public string Hint;
	public string Faster;
	public string Undo;
	public string StartPlaying;
	public string PathComplete;

	[Header("Game won strings")]
	public string LevelComplete;
	public string SolvedInMoves;
	public string Levels;
	public string Replay;
	public string CollectedStars;
	public string _completed;
	public string _moves;

	[Header("Game lost strings")]
	public string GameLost;
	public string TryAgain;
	public string OrUseHint;

	[Header("Quit game & pause game strings")]
	public string ReallyQuit;
	public string GamePaused;
	public string Resume;

	[Header("New localized strings")]
	public string SpecialOffer;
	public string ThreeFreeHints;
	public string ClassicUnlock;
	public string MovingUnlock;
	public string Notification;
	public string NotifTitle;
	public string NotifBody;
	public string Congrats;
	public string ClassicUnlocked;
	public string MovingUnlocked;

	/// <summary>
	/// Stays null until Init runs, and every method below dereferences it.
	/// </summary>
	private SmartLocalization.LanguageManager LangM;

	//Stuff we need to update
	[Header("Common UI")]
	[Header("UI elemetns")]
	public Text[] UI_StarMode;
	/// <summary>
	/// Every array slot and single Text must be assigned, since ReloadAllStrings writes .text to
	/// each of them without a check.
	/// </summary>
	public Text[] UI_ClassicMode;
	public Text[] UI_MovingMode;
	public Text[] UI_HomeBtn;
	public Text[] UI_Previous;
	public Text[] UI_Next;
	public Text[] UI_MusicSoundOnOff;
	public Text UI_Back;

	[Header("Main menu UI")]
	public Text UI_Settings;
	public Text UI_Info;
	public Text UI_Quit;
	public Text UI_InfoText;
	public Text UI_Music;
	public Text UI_Sounds;
	public Text UI_LockedClassic;
	public Text UI_LockedMoving;

	[Header("In-game UI")]
	public Text UI_TopMoving;
	public Text UI_TopClassic;
	public Text UI_TopStar;

	public Text UI_Move;
	public Text UI_Target;
	public Text UI_Best;
	public Text UI_Level;
	public Text UI_Restart;
	public Text[] UI_Hint;
	public Text UI_Faster;
	public Text UI_Undo;
	public Text UI_StartPlaying;
	public Text UI_PathComplete;

	[Header("Game won / lost UI")]
	public Text UI_HeaderWonLost;
	public Text UI_SolvedInMoves;
	public Text UI_TargetBestHint;
	public Text[] UI_Levels;
	public Text UI_Replay;

	[Header("Quit game & pause game UI")]
	public Text UI_ReallyQuit;
	public Text UI_GamePaused;
	public Text UI_Resume;

	[Header("New localized UI")]
	public Text UI_Notif;

	//Initialize localization manager
	public void Init()
	{
		// Must be called before FirstStart or ChangeLanguagetTo, which both use LangM.
		LangM = LanguageManager.Instance;
	}

	/// <summary>
	/// Unlike ChangeLanguagetTo, this skips ChangeSizesOfTextFields and the UIM calls, so font
	/// sizes keep their scene values on first start.
	/// </summary>
	public void FirstStart()
	{
		SetLanguageOnStart();
		ReloadAllStrings();
	}

	//Set language on start - from system language
	public void SetLanguageOnStart()
	{
		string systemLanguage = LangM.GetSystemLanguageEnglishName();
		Debug.Log("Detected language of system: " + systemLanguage);

		// An "Unknown" system language skips the switch entirely. The already loaded language
		// stays, and no ID is saved.
		if (systemLanguage != "Unknown")
		{
			// Each culture code is paired with the same numeric ID that ChangeLanguagetTo uses,
			// for example French with "fr" and 4. The two methods have to stay in step.
			switch (systemLanguage)
			{
				case "English":
					LangM.ChangeLanguage("en");
					GFM.SaveOnlyLanguage(1);
					break;
				case "French":
					LangM.ChangeLanguage("fr");
					GFM.SaveOnlyLanguage(4);
					break;
				case "German":
					LangM.ChangeLanguage("de");
					GFM.SaveOnlyLanguage(2);
					break;
				case "Italian":
					LangM.ChangeLanguage("it");
					GFM.SaveOnlyLanguage(5);
					break;
				case "Portuguese":
					LangM.ChangeLanguage("pt-BR");
					GFM.SaveOnlyLanguage(6);
					break;
				// Both Portuguese variants load "pt-BR" and save ID 6.
				case "Portuguese (Brazil)":
					LangM.ChangeLanguage("pt-BR");
					GFM.SaveOnlyLanguage(6);
					break;
				case "Spanish":
					LangM.ChangeLanguage("es");
					GFM.SaveOnlyLanguage(3);
					break;
				// Any other detected language loads the default language, but no ID is saved for
				// it.
				default:
					LangM.ChangeLanguage(LangM.defaultLanguage);
					break;
			}

		}
		Debug.Log("Language set to " + LangM.CurrentlyLoadedCulture.englishName);
    }

    /// <summary>
    /// Switches the language, saves the ID, refreshes all texts, sets font sizes for that ID, then
    /// calls back into GFM.UIM.
    /// </summary>
    public void ChangeLanguagetTo(int langID) 
	{
		// An ID outside 1 to 6 leaves the loaded language unchanged. The ID is still saved and the
		// strings reloaded below.
		switch (langID) 
		{
			case 1:
			LangM.ChangeLanguage("en");
			break;
			case 2:
			LangM.ChangeLanguage("de");
			break;
			case 3:
			LangM.ChangeLanguage("es");
			break;
			case 4:
			LangM.ChangeLanguage("fr");
			break;
			case 5:
			LangM.ChangeLanguage("it");
			break;
			case 6:
			LangM.ChangeLanguage("pt-BR");
			break;
		}

		GFM.SaveOnlyLanguage(langID);
		ReloadAllStrings();
		ChangeSizesOfTextFields(langID);
		// These run after ReloadAllStrings, so nothing they write to the UI is overwritten by the
		// reload.
		GFM.UIM.ReloadSoundStates();
		GFM.UIM.SetNotificationStuff();
	}

	//Reload all localized strings
	private void ReloadAllStrings()
	{
		// First phase: resolve every key into its string field. Strings such as CollectedStars,
		// _completed and SpecialOffer are only stored here, because no Text in this class receives
		// them.
		StarMode = LangM.GetTextValue(StarModeKey);
		ClassicMode = LangM.GetTextValue(ClassicModeKey);
		MovingMode = LangM.GetTextValue(MovingModeKey);
		HomeBtn = LangM.GetTextValue(HomeBtnKey);
		Previous = LangM.GetTextValue(PreviousKey);
		Next = LangM.GetTextValue(NextKey);
		On = LangM.GetTextValue(OnKey);
		Off = LangM.GetTextValue(OffKey);
		Back = LangM.GetTextValue(BackKey);

		Settings = LangM.GetTextValue(SettingsKey);
		Info = LangM.GetTextValue(InfoKey);
		Quit = LangM.GetTextValue(QuitKey);
		InfoText = LangM.GetTextValue(InfoTextKey);
		Music = LangM.GetTextValue(MusicKey);
		Sounds = LangM.GetTextValue(SoundsKey);
		LockedClassic = LangM.GetTextValue(LockedClassicKey);
		LockedMoving = LangM.GetTextValue(LockedMovingKey);

		Move = LangM.GetTextValue(MoveKey);
		Target = LangM.GetTextValue(TargetKey);
		Best = LangM.GetTextValue(BestKey);
		Level = LangM.GetTextValue(LevelKey);
		Restart = LangM.GetTextValue(RestartKey);
		Hint = LangM.GetTextValue(HintKey);
		Faster = LangM.GetTextValue(FasterKey);
		Undo = LangM.GetTextValue(UndoKey);
		StartPlaying = LangM.GetTextValue(StartPlayingKey);
		PathComplete = LangM.GetTextValue(PathCompleteKey);

		LevelComplete = LangM.GetTextValue(LevelCompleteKey);
		SolvedInMoves = LangM.GetTextValue(SolvedInMovesKey);
		Levels = LangM.GetTextValue(LevelsKey);
		Replay = LangM.GetTextValue(ReplayKey);
		CollectedStars = LangM.GetTextValue(CollectedStarsKey);
		_completed = LangM.GetTextValue(_completedKey);
		_moves = LangM.GetTextValue(_movesKey);

		GameLost = LangM.GetTextValue(GameLostKey);
		TryAgain = LangM.GetTextValue(TryAgainKey);
		OrUseHint = LangM.GetTextValue(OrUseHintKey);

		ReallyQuit = LangM.GetTextValue(ReallyQuitKey);
		GamePaused = LangM.GetTextValue(GamePausedKey);
		Resume = LangM.GetTextValue(ResumeKey);

		SpecialOffer = LangM.GetTextValue(SpecialOfferKey);
		ThreeFreeHints = LangM.GetTextValue(ThreeFreeHintsKey);
		ClassicUnlock = LangM.GetTextValue(ClassicUnlockKey);
		MovingUnlock = LangM.GetTextValue(MovingUnlockKey);
		Notification = LangM.GetTextValue(NotificationKey);
		NotifTitle = LangM.GetTextValue(NotifTitleKey);
		NotifBody = LangM.GetTextValue(NotifBodyKey);
		Congrats = LangM.GetTextValue(CongratsKey);
		ClassicUnlocked = LangM.GetTextValue(ClassicUnlockedKey);
		MovingUnlocked = LangM.GetTextValue(MovingUnlockedKey);

		// Second phase: push the resolved strings onto the Text components. An array gets the same
		// string in every entry.
		for (int i = 0; i < UI_StarMode.Length; i++)
		{
			UI_StarMode[i].text = this.StarMode;
		}
		for (int i = 0; i < UI_ClassicMode.Length; i++)
		{
			UI_ClassicMode[i].text = this.ClassicMode;
		}
		for (int i = 0; i < UI_MovingMode.Length; i++)
		{
			UI_MovingMode[i].text = this.MovingMode;
		}
		for (int i = 0; i < UI_HomeBtn.Length; i++)
		{
			UI_HomeBtn[i].text = this.HomeBtn;
		}
		for (int i = 0; i < UI_Previous.Length; i++)
		{
			UI_Previous[i].text = this.Previous;
		}
		for (int i = 0; i < UI_Next.Length; i++)
		{
			UI_Next[i].text = this.Next;
		}
		for (int i = 0; i < UI_MusicSoundOnOff.Length; i++)
		{
			// Every music and sound toggle label is set to the On text, whatever the actual
			// setting.
			UI_MusicSoundOnOff[i].text = this.On;
		}
		UI_Back.text = this.Back;

		UI_Settings.text = this.Settings;
		UI_Info.text = this.Info;
		UI_Quit.text = this.Quit;
		UI_InfoText.text = this.InfoText;
		// A colon is appended to the label, so a value X is shown as "X:".
		UI_Music.text = this.Music + ":";
		UI_Sounds.text = this.Sounds + ":";
		UI_LockedClassic.text = this.LockedClassic;
		UI_LockedMoving.text = this.LockedMoving;

		UI_Move.text = this.Move;
		UI_Target.text = this.Target;
		UI_Best.text = this.Best;
		UI_Level.text = this.Level;
		UI_Restart.text = this.Restart;
		for (int i = 0; i < UI_Hint.Length; i++)
		{
			UI_Hint[i].text = this.Hint;
		}
		UI_Faster.text = this.Faster;
		UI_Undo.text = this.Undo;
		UI_StartPlaying.text = this.StartPlaying;
		UI_PathComplete.text = this.PathComplete;

		// The shared won/lost header is given the level-complete text.
		UI_HeaderWonLost.text = this.LevelComplete;
		UI_SolvedInMoves.text = this.SolvedInMoves;
		for (int i = 0; i < UI_Levels.Length; i++)
		{
			UI_Levels[i].text = this.Levels;
		}
		UI_Replay.text = this.Replay;

		UI_ReallyQuit.text = this.ReallyQuit;
		UI_GamePaused.text = this.GamePaused;
		UI_Resume.text = this.Resume;

		// Of the newer strings, only Notification is written to a Text here.
		UI_Notif.text = this.Notification;
	}

	private void ChangeSizesOfTextFields(int langID)
	{
		// Fixed font sizes for each language ID, to fit the different text lengths. IDs outside 1
		// to 6 change nothing.
		switch (langID)
		{
			case 1:
				this.UI_Move.fontSize = 80;
				this.UI_HeaderWonLost.fontSize = 55;
				this.UI_SolvedInMoves.fontSize = 60;
				this.UI_TargetBestHint.fontSize = 60;
				this.UI_TopStar.fontSize = 50;
				this.UI_TopClassic.fontSize = 50;
				this.UI_TopMoving.fontSize = 50;
				// UI_HeaderWonLost is assigned twice in each case, and the later value wins. Case
				// 2 sets 47, then 45, and ends at 45.
				this.UI_HeaderWonLost.fontSize = 55;
			break;

			case 2:
				this.UI_Move.fontSize = 80;
				this.UI_HeaderWonLost.fontSize = 47;
				this.UI_SolvedInMoves.fontSize = 60;
				this.UI_TargetBestHint.fontSize = 60;
				this.UI_TopStar.fontSize = 50;
				this.UI_TopClassic.fontSize = 40;
				this.UI_TopMoving.fontSize = 40;
				this.UI_HeaderWonLost.fontSize = 45;
			break;

			case 3:
				this.UI_Move.fontSize = 50;
				this.UI_HeaderWonLost.fontSize = 53;
				this.UI_SolvedInMoves.fontSize = 58;
				this.UI_TargetBestHint.fontSize = 58;
				this.UI_TopStar.fontSize = 45;
				this.UI_TopClassic.fontSize = 50;
				this.UI_TopMoving.fontSize = 36;
				this.UI_HeaderWonLost.fontSize = 50;
			break;

			case 4:
				this.UI_Move.fontSize = 80;
				this.UI_HeaderWonLost.fontSize = 55;
				this.UI_SolvedInMoves.fontSize = 52;
				this.UI_TargetBestHint.fontSize = 52;
				this.UI_TopStar.fontSize = 50;
				this.UI_TopClassic.fontSize = 45;
				this.UI_TopMoving.fontSize = 40;
				this.UI_HeaderWonLost.fontSize = 55;
			break;

			case 5:
				this.UI_Move.fontSize = 80;
				this.UI_HeaderWonLost.fontSize = 50;
				this.UI_SolvedInMoves.fontSize = 52;
				this.UI_TargetBestHint.fontSize = 52;
				this.UI_TopStar.fontSize = 50;
				this.UI_TopClassic.fontSize = 40;
				this.UI_TopMoving.fontSize = 36;
				this.UI_HeaderWonLost.fontSize = 55;
			break;

			case 6:
				this.UI_Move.fontSize = 50;
				this.UI_HeaderWonLost.fontSize = 55;
				this.UI_SolvedInMoves.fontSize = 52;
				this.UI_TargetBestHint.fontSize = 52;
				this.UI_TopStar.fontSize = 50;
				this.UI_TopClassic.fontSize = 50;
				this.UI_TopMoving.fontSize = 36;
				this.UI_HeaderWonLost.fontSize = 55;
			break;
		}
	}

}
