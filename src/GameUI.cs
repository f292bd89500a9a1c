/*
 * Drives the in-game HUD and the pause menu. It mirrors score and high score from GameManager's
 * static events and opens the menu as a game-over screen when the player is destroyed. It also
 * toggles the menu for pausing. Pausing sets the state to Pause, slows Time.timeScale to 0.05 and
 * moves the mixer to the pause snapshot; resuming restores 1.0 and the unpause snapshot. The other
 * methods update gold, rank text, the music and sound icons and the buy-character button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class GameUI : MonoBehaviour
{
    [Header("GameHUD")]
    public Text scoreText;
    public Text highscoreText;

    public Text RankName;
    public Slider LifeSlider;
    public Text RankInfos;

    public GameObject NewCharacterBox;
    public Button BuyChar;

    public Animator NewCharAnim;

    public Text NbGold;
    public Animator mAnim;

    public Animator mAnimRank;

    public Text BuyText;

    public AudioMixerSnapshot PauseSnap;
    public AudioMixerSnapshot UnpauseSnap;

    public GameObject VideoAdsButton;
    public Text VideoAdsText;

    public GameObject ResumeButton;

    public GameObject PauseMenu;

    public GameObject MusicOn;
    public GameObject MusicOff;

    public GameObject SoundOn;
    public GameObject SoundOff;
    public BookSpaner mBookSparner;

    // Start is called before the first frame update
    void Start()
    {
        // Time.timeScale is global and outlives a scene load, so a game-over or pause before the
        // load would otherwise leave it at 0.05.
        Time.timeScale = 1.0f;
        // Shows the current values at once, before any change event arrives.
        if (scoreText != null)
            scoreText.text = "Score: " + GameManager.instance.scoreCount.ToString();

        if (highscoreText != null)
            highscoreText.text = "High Score: " + GameManager.instance.highscoreCount.ToString();

        // These static subscriptions are removed in OnDestroy, so a reloaded scene's new UI
        // replaces the old one's handlers.
        GameManager.OnHighScroreChanged += GameManager_OnHighScroreChanged;
        GameManager.OnScoreChanged += GameManager_OnScoreChanged;
        GameManager.OnLiveChanged += GameManager_OnLiveChanged;
        GameManager.OnPlayerDestroyed += GameManager_OnPlayerDestroyed;
        // The scene starts in the unpaused mix, reached over 0.1 seconds.
        UnpauseSnap.TransitionTo(0.1f);
    }

    void OnDestroy()
    {
        GameManager.OnHighScroreChanged -= GameManager_OnHighScroreChanged;
        GameManager.OnScoreChanged -= GameManager_OnScoreChanged;
        GameManager.OnLiveChanged -= GameManager_OnLiveChanged;
        GameManager.OnPlayerDestroyed -= GameManager_OnPlayerDestroyed;
    }

    void GameManager_OnPlayerDestroyed()
    {
        // With no menu assigned, the player's destruction leaves the HUD unchanged.
        if (PauseMenu != null)
        {
            mBookSparner.ClearAll();
            if (!GameManager.instance.GetTrainingState())
            {
                // The continue-by-video button appears only outside training and when a rewarded
                // video is ready.
                VideoAdsButton.SetActive(GameManager.instance.IsRewardsReady());
                VideoAdsText.text = "Watch Video\nto Continue";
            }
            else
            {
                VideoAdsButton.SetActive(false);
            }
            RankInfos.text = "Exp: <color=white>" + GameManager.instance.TotalXP.ToString() + "</color> / Next : <color=white>" + GameManager.instance.GetNextExp().ToString() + "</color>";
            // Hiding Resume turns the shared menu into a game-over screen; ShowPauseMenu switches
            // Resume back on.
            ResumeButton.SetActive(false);
            PauseMenu.SetActive(true);
            PauseMenu.GetComponent<MenuAnim>().ShowMenuItem();
            GameManager.instance.gamestate = GameManager.GameState.Pause;
            // Slows time rather than stopping it: scaled time runs at a twentieth of real time.
            Time.timeScale = 0.05f;
            mBookSparner.Restart();
            PauseSnap.TransitionTo(0.1f);
        }
    }

    void GameManager_OnLiveChanged(int value)
    {
    }

    void GameManager_OnScoreChanged(int value)
    {
        if (scoreText != null)
            scoreText.text = "Score: " + value.ToString();
    }

    void GameManager_OnHighScroreChanged(int value)
    {
        if (highscoreText != null)
            highscoreText.text = "High Score: " + value.ToString();
    }

    public void UpdateRankInfos()
    {
        // Builds the same text the game-over menu shows, for use after experience changes.
        RankInfos.text = "Exp: <color=white>" + GameManager.instance.TotalXP.ToString() + "</color> / Next : <color=white>" + GameManager.instance.GetNextExp().ToString() + "</color>";
    }

    /// <summary>
    /// Toggles the menu: if it is active, the game resumes; otherwise it pauses. The video button
    /// is hidden first, then offered for 10 gold only with gold above zero, outside training and
    /// with a video ready.
    /// </summary>
    public void ShowPauseMenu()
    {
        ResumeButton.SetActive(true);
        VideoAdsButton.SetActive(false);
        if (GameManager.instance.NbGold > 0 && !GameManager.instance.GetTrainingState())
        {
            VideoAdsButton.SetActive(GameManager.instance.IsRewardsReady());
            VideoAdsText.text = "Watch Video\nWin 10 Gold";
        }
        if (PauseMenu != null)
        {
            if (PauseMenu.activeSelf)
            {
                Time.timeScale = 1.0f;
                PauseMenu.GetComponent<MenuAnim>().HideMenuItem();
                GameManager.instance.gamestate = GameManager.GameState.Play;
                UnpauseSnap.TransitionTo(0.1f);
                // Resuming also closes the new-character box that LoadNextChar may have opened.
                NewCharacterBox.SetActive(false);
            }
            else
            {
                PauseMenu.SetActive(true);
                PauseMenu.GetComponent<MenuAnim>().ShowMenuItem();
                GameManager.instance.gamestate = GameManager.GameState.Pause;
                Time.timeScale = 0.05f;
                PauseSnap.TransitionTo(0.1f);
            }
        }
    }

    public void SetMusic(bool val)
    {
        if (val)
        {
            MusicOn.SetActive(true);
            MusicOff.SetActive(false);
        }
        else
        {
            MusicOn.SetActive(false);
            MusicOff.SetActive(true);
        }
    }

    public void SetNbGold(int val)
    {
        NbGold.text = val.ToString();
        // Zero gold updates the text without playing the update animation.
        if (val > 0)
        {
            mAnim.SetTrigger("Update");
        }
    }

    public void SetSound(bool val)
    {
        if (val)
        {
            SoundOn.SetActive(true);
            SoundOff.SetActive(false);
        }
        else
        {
            SoundOn.SetActive(false);
            SoundOff.SetActive(true);
        }
    }

    public void LoadNextChar()
    {
        NewCharacterBox.SetActive(true);
        // Plays the box's Show animation, then asks GameManager to buy the character.
        NewCharAnim.SetTrigger("Show");
        GameManager.instance.BuyCharacter();
    }

    public void ChangeRank(string txt)
    {
        RankName.text = txt; 
        mAnimRank.SetTrigger("Update");
    }

    public void EnableNewChar()
    {
        // EnableNewChar and DisableNewChar only switch whether the buy button responds.
        BuyChar.interactable = true;
    }
    
    public void DisableNewChar()
    {
        BuyChar.interactable = false;
    }
}
