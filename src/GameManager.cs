/*
 * Keeps the scene-wide game state in one component that others reach through the static instance
 * set in Awake: play or pause, lives, score, highscore, power gauge, experience level, gold and
 * the owned character. Property setters raise static events only when a value actually changes,
 * and most values are written to PlayerPrefs as they change. Start restores saved values, picks
 * the intro or main canvas and shows only the current character's object. UpdateScore is the
 * per-hit path, feeding experience, rank, gold, score, gauge and highscore bonuses in turn.
 * Rewarded ads call back to refill lives or add gold.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.Audio;

/// <summary>
/// A highscore threshold and the gold paid once when it is first reached.
/// </summary>
[Serializable]
public class BonusHighscore
{
	public int ScoreLevel;
	public int GoldReward;

	public BonusHighscore(int scoreLevel, int goldReward)
	{
		ScoreLevel = scoreLevel;
		GoldReward = goldReward;
	}
}

/// <summary>
/// Gold and level needed to unlock a character, with its scene object copied from PlayerList.
/// </summary>
[Serializable]
public class PlayersDesc
{
    public int RequestedGold;
    public int RequestLevel;
    public GameObject Player;

    public PlayersDesc (int requestedGold, int requestLevel, GameObject player)
	{
		RequestedGold = requestedGold;
        RequestLevel = requestLevel;
		Player = player;
    }
}

public class GameManager : MonoBehaviour
{
    public int NextRank = 0;
    private int CurrentLevel = 0;

    bool ComboTime = false;

    private AsyncOperation async;
    /// <summary>
    /// Score points gathered toward the next 10-gold payout; kept below 100 and not saved.
    /// </summary>
    private int Minicounter = 0;

    public int TotalXP = 0;

    public AudioMixer MasterMixer;
    public static GameManager instance;

    public GameObject LoadScreenPanel;
    public GameObject[] PlayerList;
    /// <summary>
    /// With one life, a single missed block brings lives to zero and raises OnPlayerDestroyed.
    /// </summary>
    public const int MaxLives = 1;
    public int NbGold;

    public enum GameState { Pause, GameOver, Play };
    public AudioSource GUIMove;
    public MessageControl DisplayMessage;

    private List<string> Encouragements = new List<string>{ "Fight for\nyou destinity", "Keep\nFaith",
        "Force and Love\n no fear","The devil is \n a liar"};
    private string LoadSceneName;
    private int IndexBonusHighscore;

    public GameUI gameUiInstance;

    GameState _gamestate;
    int _powergauge;
    int _nblives;
    int _scoreCount;
    int _highscoreCount;
    string gameId = "YOUR_GAME_ID";
    bool testMode;
	public string placementId = "rewardedVideo";

    int CurrentCharacter = 0;

    /// <summary>
    /// Thresholds ascend and are paid in order. The saved IndexBonusHighscore keeps each payout to
    /// once across sessions.
    /// </summary>
    private List<BonusHighscore> bonusHighscoreTable= new List<BonusHighscore >{ new BonusHighscore(100, 10), new BonusHighscore(250, 25), new BonusHighscore(500, 50), new BonusHighscore(1000, 100), new BonusHighscore(5000, 500) };
    /// <summary>
    /// Entry 0 is the free starting character. Each later entry gives the gold and level needed to
    /// switch to it.
    /// </summary>
    private List<PlayersDesc> playersDescList = new List<PlayersDesc> { new PlayersDesc(0, 0, null), new PlayersDesc(450,3, null), new PlayersDesc(1000,5, null), new PlayersDesc(2250,7, null) };

    /// <summary>
    /// Level is floor(sqrt(TotalXP) / 5), so 100 XP gives 10 * 0.2 = 2.
    /// </summary>
    private const float ExpConst = 1.0f / 5.0f;
    bool TrainingMode = false;

    public bool SoundEnable = true;
    public bool MusicEnable = true;

	public GameObject MainScreenCanvas;
	public GameObject IntroScreenCanvas;


	/// <summary>
	/// Stored without raising any event; the Update methods of the spawner and blocks poll it each
	/// frame.
	/// </summary>
	public GameState gamestate
    {
        get { return _gamestate; }
        set {
            if (value != _gamestate)
            {
                _gamestate = value;
            }
        }
    }
    public int powergauge
    {
        get { return _powergauge; }
        set
        {
            if (value != _powergauge)
            {
                _powergauge = value;
                if (OnPowerGaugeChanged != null)
                    OnPowerGaugeChanged(_powergauge);
            }
        }
    }
    
    public int nblives
    {
        get { return _nblives; }
        set
        {
            if (value != _nblives)
            {
                _nblives = value;
                if (OnLiveChanged != null)
                    OnLiveChanged(_nblives);
            }
        }
    }
    /// <summary>
    /// In training mode any change, including a reset to zero, is ignored and no event fires.
    /// </summary>
    public int scoreCount
    {
        get { return _scoreCount; }
        set
        {
            if(value != _scoreCount)
            {
				if (TrainingMode)
					return;
                _scoreCount = value;
                if (OnScoreChanged != null)
                    OnScoreChanged(_scoreCount);
            }
        }
    }

    public int highscoreCount
    {
        get { return _highscoreCount; }
        set
        {
            if (value != _highscoreCount)
            {
				if (TrainingMode)
					return;
				_highscoreCount = value;
                if (OnHighScroreChanged != null)
                    OnHighScroreChanged(_highscoreCount);
            }
        }
    }

    public void EnableComboTime()
    {
        ComboTime = true;
    }

    public void DisableComboTime()
    {
        ComboTime = false;
    }

    /// <summary>
    /// At most one tier is paid per call. A highscore jumping from 90 to 260 pays 10 gold and moves
    /// the index to 1, and the 25 follows on the next new highscore.
    /// </summary>
    private void UpdateBonusHighScoreCount()
    {
        BonusHighscore highscore = null;
        if (IndexBonusHighscore < bonusHighscoreTable.Count)
            highscore = bonusHighscoreTable[IndexBonusHighscore];

        if (highscore != null && highscoreCount >= highscore.ScoreLevel )
        {
            SetGold(highscore.GoldReward);
            IndexBonusHighscore = IndexBonusHighscore+1;
            PlayerPrefs.SetInt("IndexBonusHighScorePlayerPrefs", IndexBonusHighscore);
        }
    }

    /// <summary>
    /// Set in Awake so it exists before any other component's Start or Update reads it.
    /// </summary>
    void Awake()
    {
        instance = GetComponent<GameManager>();
    }

    public void SetTrainingMode(bool value)
    {
        TrainingMode = value;
    }

    /// <summary>
    /// Copies scene objects into the descriptors, skipping null entries and any beyond the four
    /// descriptors.
    /// </summary>
    private void UpdatePlayerList()
    {
        for(int i = 0; i < playersDescList.Count ; i++)
        {
            if (i < PlayerList.Length && PlayerList[i] != null)
                playersDescList[i].Player = PlayerList[i];
        }
    }

    /// <summary>
    /// The level only rises here, never falls. The new-character button also lights when gold
    /// exceeds the next price at level 3 or more, but only while the first character is in use.
    /// </summary>
    private void UpdateRank()
    {
        int newlevel = (int)(Mathf.Sqrt(TotalXP) * ExpConst);
        if ( CurrentLevel < newlevel)        
        {
            CurrentLevel = newlevel;
            gameUiInstance.ChangeRank(CurrentLevel.ToString());
            if (DisplayMessage != null)
                DisplayMessage.ShowMessage("You're Level \n" + CurrentLevel.ToString());
        }

        if ( gameUiInstance != null && NbGold > GetNextCharPrice() && CurrentLevel >= 3 && CurrentCharacter == 0)
        {
            gameUiInstance.EnableNewChar();
        }

    }

    /// <summary>
    /// This is the inverse of UpdateRank: at level 2 it gives roughly (3 / 0.2)^2 = 225 XP.
    /// </summary>
    public int GetNextExp()
    {
        return (int)(Mathf.Pow((CurrentLevel + 1) / ExpConst, 2));
    }

    public bool GetTrainingState()
    {
        return TrainingMode;
    }

	/// <summary>
	/// The button label picks the reward. Text containing "Gold" leads to the gold callback, and
	/// anything else to the lives refill.
	/// </summary>
	public void ShowAd(Text txt)
	{
		ShowOptions options = new ShowOptions();
		if (txt.text.IndexOf("Gold") < 0)
		{
			options.resultCallback = HandleShowResult;
		}
		else
		{
			options.resultCallback = HandleShowResultMoney;
		}
		Advertisement.Show(placementId, options);
	}

	/// <summary>
	/// Only a finished video rewards; a skipped or failed one is just logged.
	/// </summary>
	void HandleShowResult(ShowResult result)
	{
		if (result == ShowResult.Finished)
		{
			Debug.Log("Video completed - Offer a reward to the player");
            // The lives are set to MaxLives, not incremented.
            nblives = MaxLives;
            // Offer a reward to the player for watching the ad.
            if (gameUiInstance != null)
			    gameUiInstance.ShowPauseMenu();
		}
		else if (result == ShowResult.Skipped)
		{
			Debug.LogWarning("Video was skipped - Do NOT reward the player");

		}
		else if (result == ShowResult.Failed)
		{
			Debug.LogError("Video failed to show");
		}
	}


    void HandleShowResultMoney(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            Debug.Log("Video completed - Offer a reward to the player");
            SetGold(10);
            if (gameUiInstance != null)
                gameUiInstance.ShowPauseMenu();
        }
    }

    /// <summary>
    /// Static hook registered automatically by the runtime; it only logs a message on quit.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    static void RunOnStart()
    {
        Application.quitting += BeforeQuit;
    }

    static void BeforeQuit()
    {
        Debug.Log("Quitting the Player");
    }

    /// <summary>
    /// Price of the character after the current one, which is 450 gold at character 0. Returns 0
    /// when the index check against the list size fails.
    /// </summary>
    public int GetNextCharPrice()
    {
        int v = 0;
        if (CurrentCharacter < playersDescList.Capacity-1)
            v = playersDescList[CurrentCharacter + 1].RequestedGold;
        return v;
    }

    public int GetNextCharLevel()
    {
        int v = 0;
        if (CurrentCharacter < playersDescList.Capacity - 1)
            v = playersDescList[CurrentCharacter + 1].RequestLevel;
        return v;
    }

	/// <summary>
	/// The saved marker makes Start skip the intro on later launches.
	/// </summary>
	public void SkipIntro()
	{
		PlayerPrefs.SetInt("IntroScenePlayerPrefs", 10);

		IntroScreenCanvas.SetActive(false);
		MainScreenCanvas.SetActive(true);
		gamestate = GameState.Play;
    }

    void Start()
    {
        // On first launch the intro shows and the game stays paused until SkipIntro runs.
        if (PlayerPrefs.GetInt("IntroScenePlayerPrefs", 0) != 10)
        {
			if ( IntroScreenCanvas != null)
				IntroScreenCanvas.SetActive(true);
			if (MainScreenCanvas != null)
				MainScreenCanvas.SetActive(false);
			gamestate = GameState.Pause;
        } else
        {
			if (IntroScreenCanvas != null)
				IntroScreenCanvas.SetActive(false);
			if (MainScreenCanvas != null)
				MainScreenCanvas.SetActive(true);
			gamestate = GameState.Play;
		}

        UpdatePlayerList();

		// Experience and level are restored before UpdateRank, so a level-up message only appears
		// if the saved total has passed the saved level.
		TotalXP = PlayerPrefs.GetInt("TotalHitPlayerPrefs", 0);
        CurrentLevel = PlayerPrefs.GetInt("LevelPlayerPrefs", 0);
        UpdateRank();
		CurrentCharacter = PlayerPrefs.GetInt("CharacterPlayerPrefs", 0);
        highscoreCount = PlayerPrefs.GetInt("HighScorePlayerPrefs", 0);
        IndexBonusHighscore = PlayerPrefs.GetInt("IndexBonusHighScorePlayerPrefs", 0);
        // A missing key reads as 0, so music and sound start switched off until the player turns
        // them on.
        SetMusicOnOff(PlayerPrefs.GetInt("MusicEnablePlayerPrefs", 0) > 0 ? true : false);     
        SetSoundOnOff(PlayerPrefs.GetInt("SoundEnablePlayerPrefs", 0) > 0 ? true : false);     
        // Lives are not saved; each scene load starts with MaxLives.
        nblives = MaxLives;

		Advertisement.Initialize(gameId, testMode);

        // Only the current character object stays active.
        PlayerList[CurrentCharacter].SetActive(true);
        for(int i = 0; i < PlayerList.Length; i++)
        {
            if (PlayerList[i] != null && i != CurrentCharacter)
                PlayerList[i].SetActive(false); 
        }

        // Zeroed first because SetGold adds. The call also re-saves the amount and updates the UI.
        NbGold = 0;
        SetGold(PlayerPrefs.GetInt("NbGoldPlayerPrefs", 0));
        UpdateNewChar();
    }


    void Update()
    {
        
    }

    /// <summary>
    /// These events are static, so subscribers register without a reference to this object.
    /// </summary>
    public delegate void OnPlayerDestroy();
    public static event OnPlayerDestroy OnPlayerDestroyed;

    public delegate void OnLiveChange(int value);
    public static event OnLiveChange OnLiveChanged;

    public delegate void OnScoreChange(int value);
    public static event OnScoreChange OnScoreChanged;

    public delegate void OnPowerGaugeChange(int value);
    public static event OnPowerGaugeChange OnPowerGaugeChanged;

    public delegate void OnHighScoreChange(int value);
    public static event OnHighScoreChange OnHighScroreChanged;

    /// <summary>
    /// Called once per hit. Training mode skips all of it, including experience.
    /// </summary>
    public void UpdateScore(int points)
    {
        if (TrainingMode)
            return;

        TotalXP += 1;
        gameUiInstance.UpdateRankInfos();
        // Range(0,10) >= 7 accepts 7 to 9, so about 30% of hits show an encouragement. This never
        // happens during combo time, and only when DisplayMessage reports it is ready.
        if (DisplayMessage != null && UnityEngine.Random.Range(0, 10) >= 7 && ComboTime == false && DisplayMessage.IsReady())
        {
            int id = UnityEngine.Random.Range(0, Encouragements.Count);
            DisplayMessage.ShowMessage(Encouragements[id]);
        }

		PlayerPrefs.SetInt("TotalHitPlayerPrefs", TotalXP);
        UpdateRank();

        // Every 100 points of score award 10 gold, and any surplus carries over. With Minicounter
        // at 95 and points = 10, 10 gold is paid and Minicounter becomes 5.
        if (Minicounter + points >= 100)
        {
            Minicounter = Minicounter + points - 100;
            SetGold(10);
        } else
        {
            Minicounter += points;
        }

        // The score setter raises OnScoreChanged, and the gauge grows by one per hit.
        scoreCount += points;
        powergauge += 1;
        // A new highscore may pay a bonus tier and is saved at once.
        if (scoreCount > highscoreCount)
        {
            highscoreCount = scoreCount;
            UpdateBonusHighScoreCount();
            PlayerPrefs.SetInt("HighScorePlayerPrefs", highscoreCount);
        }
    }

	public bool IsRewardsReady()
	{
		return Advertisement.IsReady(placementId);
	}

    /// <summary>
    /// Acts only when the score is zero. It rewrites saved keys but leaves the in-memory values
    /// until Start loads them again.
    /// </summary>
    public void ResetHighScore()
    {
        if ( scoreCount == 0)
        {
            PlayerPrefs.SetInt("HighScorePlayerPrefs", 0);
            PlayerPrefs.SetInt("CurrentTraining", 0);
            PlayerPrefs.SetInt("NbGoldPlayerPrefs", 0);
            PlayerPrefs.SetInt("CharacterPlayerPrefs", 0);
            PlayerPrefs.SetInt("TotalHitPlayerPrefs", 0);
		}
    }

    public void SetMusicOnOff( bool value )
	{
        MusicEnable = value;
        PlayerPrefs.SetInt("MusicEnablePlayerPrefs", value?1:0);
        // Each toggle drives its own mixer parameter. The levels are in dB, where 0 is full volume
        // and -100 is effectively silent.
        MasterMixer.SetFloat("MusicVol", value?0:-100);
        if ( gameUiInstance != null )
        {
            gameUiInstance.SetMusic(value);
        }
    }

    public void SetSoundOnOff(bool value)
    {
        SoundEnable = value;
        PlayerPrefs.SetInt("SoundEnablePlayerPrefs", value ? 1 : 0);
        MasterMixer.SetFloat("SfxVol", value ? 0 : -100);
        if (gameUiInstance != null)
        {
            gameUiInstance.SetSound(value);
        }
    }



    /// <summary>
    /// Adds rather than sets, so a negative amount spends and 0 just re-saves and refreshes the
    /// display.
    /// </summary>
    public void SetGold(int gold)
    {
        NbGold += gold;

        PlayerPrefs.SetInt("NbGoldPlayerPrefs", NbGold);

        if (gameUiInstance != null)
        {
            gameUiInstance.SetNbGold(NbGold);

            // Unlocking requires strictly more gold than the price, plus the level requirement and
            // a scene object for the next character, if one follows.
            if (NbGold > GetNextCharPrice() && CurrentLevel >= GetNextCharLevel() && CurrentCharacter + 1 < playersDescList.Count && playersDescList[CurrentCharacter + 1].Player != null)
                gameUiInstance.EnableNewChar();
        }
    }

    /// <summary>
    /// Lives never go below zero. OnPlayerDestroyed fires on every call made once they are at zero,
    /// not only the first.
    /// </summary>
    public void LoseLive()
    {
        if (nblives > 0)
        nblives--;

        if ( nblives <= 0 && OnPlayerDestroyed != null)
        {
            OnPlayerDestroyed();
        }
    }

    public void AddLive()
    {
        nblives++;
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void Restart()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void SaveCurrentTraining(int lv)
    {
        PlayerPrefs.SetInt("CurrentTraining", lv);
    }

    public int GetCurrentTraining()
    {
        return PlayerPrefs.GetInt("CurrentTraining", 0);
    }

    public void PlaySelect()
    {
        if ( GUIMove != null)
            GUIMove.Play();
    }

    public void IncreaseExp(int exp)
    {
        TotalXP += exp;
        PlayerPrefs.SetInt("TotalHitPlayerPrefs", TotalXP);
        UpdateRank();
    }

    /// <summary>
    /// Here unlocking needs gold equal to or above the price, where SetGold demands strictly more.
    /// Without a scene object for the next character, the label shows it as coming soon instead.
    /// </summary>
    public void UpdateNewChar()
    {
        gameUiInstance.DisableNewChar();
        if (NbGold >= GetNextCharPrice() && gameUiInstance != null && CurrentLevel >= GetNextCharLevel() )
        {
            if (CurrentCharacter + 1 < playersDescList.Count && playersDescList[CurrentCharacter + 1].Player != null )
                gameUiInstance.EnableNewChar();
            else
                gameUiInstance.BuyText.text = "NEW CHARACTER (<color=white>SOON</color>)\nCOST: <color=orange> "+ GetNextCharPrice() + "G </color> + <color=yellow> Level " + GetNextCharLevel().ToString()+ " </color>";
        } else 
        if ( gameUiInstance != null )
            gameUiInstance.BuyText.text = "NEW CHARACTER (<color=red>LOCKED</color>)\nCOST: <color=orange> "+GetNextCharPrice()+ "G </color> + <color=yellow> Level " + GetNextCharLevel()+ " </color>";
    }

    public void PlayLevel(string name)
    {
        LoadSceneName = name;
        StartCoroutine(LoadScreen());
    }

    /// <summary>
    /// Spends the price first, then SetGold(0) saves the reduced total. The fixed label set
    /// afterwards overrides the one written by UpdateNewChar.
    /// </summary>
    public void BuyCharacter()
    {
        NbGold -= GetNextCharPrice();
        CurrentCharacter++;
        SetGold(0);
        gameUiInstance.DisableNewChar();
        UpdateNewChar();
        PlayerPrefs.SetInt("CharacterPlayerPrefs", CurrentCharacter);
        gameUiInstance.BuyText.text = "NEW CHARACTER (<color=white>SOON</color>)\nCOST: <color=orange> 5000 G </color> + <color=yellow> KUNFU MASTER </color>";
        PlayerList[CurrentCharacter].SetActive(true);
        for (int i = 0; i < PlayerList.Length; i++)
        {
            if (PlayerList[i] != null && i != CurrentCharacter)
                PlayerList[i].SetActive(false);
        }
    }

    /// <summary>
    /// With activation off, loading holds at 0.9 progress. Once that is reached, activation is
    /// allowed and the loop ends when the scene switches.
    /// </summary>
    IEnumerator LoadScreen()
    {
        async = SceneManager.LoadSceneAsync(LoadSceneName);
        async.allowSceneActivation = false;

        if (LoadScreenPanel != null)
        {
            LoadScreenPanel.SetActive(true);
        }

        while (async.isDone == false )
        {
            if (async.progress >= 0.9f)
            {
                async.allowSceneActivation = true;
            }
            yield return null;
        }
    }
}
