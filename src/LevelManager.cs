/*
 * Keeps one persistent controller that tracks the current level, loads each level as a scene named
 * by its number, and saves progress in PlayerPrefs. Awake reads the saved state and survives later
 * scene loads. Every level change follows the same order. A setter first raises levelEnding and
 * updates currentLevel. Then the fader fades to opaque and a callback loads the scene. The fader
 * then fades back out, and LoadingEnded clears the flag. The menu state controls which buttons
 * respond, and Escape either opens the menu or quits.
 */
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using DG.Tweening;
using UnityEngine.SceneManagement;
using System;

public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Also used as the scene name, so level 3 loads the scene called "3".
    /// </summary>
    public int currentLevel;

    private bool iSMenuOn;

    public Transform nextButton;
    public Transform prievButton;
    public Transform soundButton;

    public Transform menuToggle;

    public Button demoButton;
    public Button demoImageArmorButton;
    public Text demoText;
    public Image demoImageArmor;

    public Image fader;
    private ColorChanger colorChanger;

    private Game_Manager gameManager;

    /// <summary>
    /// True while a fade or scene swap is running. It starts true in Awake and only LoadingEnded
    /// clears it, which lets callers such as MenuToggle ignore input during transitions.
    /// </summary>
    private bool levelEnding;

    public LevelChanger[] levelChangers;

    private bool gameFinished;

    private int reachedLevel;
    /// <summary>
    /// The number of the last level, recorded by LoadAfterWin when the player beats it.
    /// </summary>
    private int howManyLevels;

    public bool DELETE_PREFS;

    void Awake()
    {
        // Saved progress is wiped both before and after it is read, so the session starts from the
        // defaults (level 1) and nothing persists.
        if (DELETE_PREFS)
        {
            PlayerPrefs.DeleteAll();
        }

        currentLevel = PlayerPrefs.GetInt("currentLevel", 1);
        reachedLevel = PlayerPrefs.GetInt("reachedLevel", 1);
        if (PlayerPrefs.GetInt("finished", 0) == 1)
        {
            gameFinished = true;
        }
        if (gameFinished)
        {
            howManyLevels = PlayerPrefs.GetInt("howManyLevels");
        }

        if (DELETE_PREFS)
        {
            PlayerPrefs.DeleteAll();
        }

        // The navigation and sound buttons stay disabled until TurnMenu(true) opens the menu.
        nextButton.GetComponent<Button>().interactable = false;
        prievButton.GetComponent<Button>().interactable = false;
        soundButton.GetComponent<Button>().interactable = false;
        levelEnding = true;

        Application.targetFrameRate = 60;
        Input.multiTouchEnabled = false;
        DOTween.Init();

        colorChanger = FindObjectOfType<ColorChanger>();
        // Each level is its own scene, and LoadScene in single mode replaces the previous one, so
        // this object must persist to keep level state and the fader.
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        SceneManager.LoadScene(currentLevel.ToString());
        fader.color = colorChanger.GetFaderColor();
        // A zero-length fade makes the fader opaque at once to hide the first scene load. It then
        // fades out after 0.3 s, and LoadingEnded runs at the end.
        fader.DOFade(1f, 0.0f);
        fader.DOFade(0, 0.3f).SetDelay(0.3f).OnComplete(LoadingEnded);
    }

    void UpdateLeveChangerButtons()
    {
        for (int i = 0; i < levelChangers.Length; i++)
        {
            levelChangers[i].UpdateButtonState();
        }
    }

    public int GetCurrentLevel()
    {
        return currentLevel;
    }

    public bool IsLevelEnding()
    {
        return levelEnding;
    }

    public void SetLevelEnding(bool isEnding)
    {
        levelEnding = isEnding;
    }

    public void LoadNext()
    {
        // CanStreamedLevelBeLoaded only checks that a scene with that name is in the build. Past
        // the last level, the level wraps to 1 without writing currentLevel to PlayerPrefs.
        if (Application.CanStreamedLevelBeLoaded((currentLevel + 1).ToString()))
        {
            levelEnding = true;
            currentLevel += 1;
            PlayerPrefs.SetInt("currentLevel", currentLevel);
            UpdateLeveChangerButtons();
        }
        else
        {
            levelEnding = true;
            currentLevel = 1;
        }

        fader.color = colorChanger.GetFaderColor();
        // The screen fades to opaque over 0.3 s before Load swaps the scene.
        fader.DOFade(1, 0.3f).OnComplete(Load);
    }

    public void LoadPriev()
    {
        if (Application.CanStreamedLevelBeLoaded((currentLevel - 1).ToString()))
        {
            levelEnding = true;
            currentLevel -= 1;
            PlayerPrefs.SetInt("currentLevel", currentLevel);
            UpdateLeveChangerButtons();
        }
        else
        {
            levelEnding = true;
            // Going back from the first level jumps to the stored last level number.
            currentLevel = PlayerPrefs.GetInt("howManyLevels");
        }

        fader.color = colorChanger.GetFaderColor();
        fader.DOFade(1, 0.3f).OnComplete(Load);
    }

    /// <summary>
    /// Advances after a level is solved. On the final level it records completion and resets to
    /// level 1, using a longer fade so the finish is visible.
    /// </summary>
    public void LoadAfterWin()
    {
        var screenTimeEnd = false;
        if (Application.CanStreamedLevelBeLoaded((currentLevel + 1).ToString()))
        {
            currentLevel += 1;
            PlayerPrefs.SetInt("currentLevel", currentLevel);
            // reachedLevel only ever increases, so replaying an earlier level does not lower it.
            if (currentLevel > PlayerPrefs.GetInt("reachedLevel"))
            {
                PlayerPrefs.SetInt("reachedLevel", currentLevel);
            }
        }
        else
        {
            PlayerPrefs.SetInt("finished", 1);
            // The rate key has three values: 0 means never set, 1 means a review is pending, and 2
            // means it was asked. LoadingEnded moves 1 to 2, so the review prompt appears at most
            // once per saved profile.
            if (PlayerPrefs.GetInt("rate", 0) == 0)
            {
                PlayerPrefs.SetInt("rate", 1);
            }


            screenTimeEnd = true;

            gameFinished = true;
            // For example, winning level 20 when no scene "20"+1 exists stores 20 here, and
            // LoadPriev later uses it to wrap backward.
            PlayerPrefs.SetInt("howManyLevels", currentLevel);
            howManyLevels = PlayerPrefs.GetInt("howManyLevels");

            currentLevel = 1;
        }

        fader.color = colorChanger.GetFaderColor();
        if (screenTimeEnd)
        {
            fader.DOFade(1, 2.5f).OnComplete(LoadAfterWinN);
        }
        else
        {
            fader.DOFade(1, 0.5f).OnComplete(LoadAfterWinN);
        }

    }

    void LoadAfterWinN()
    {
        System.GC.Collect();
        SceneManager.LoadScene(currentLevel.ToString());
        // Returning to level 1 after finishing fades in over 1 s instead of 0.3 s.
        if(currentLevel == 1)
        {
            fader.DOFade(0, 1.0f).SetDelay(0.1f).OnComplete(LoadingEnded);
        }
        else
        {
            fader.DOFade(0, 0.3f).SetDelay(0.1f).OnComplete(LoadingEnded);
        }
    }

    void Load()
    {
        System.GC.Collect();
        SceneManager.LoadScene(currentLevel.ToString());
        fader.DOFade(0, 0.3f).SetDelay(0.1f).OnComplete(LoadingEnded);
    }

    /// <summary>
    /// Final callback of every transition. It reopens input and fires a pending review request.
    /// </summary>
    void LoadingEnded()
    {
        levelEnding = false;
        if (PlayerPrefs.GetInt("rate", 0) == 1)
        {
            PlayerPrefs.SetInt("rate", 2);

            NPBinding.Utility.RateMyApp.AskForReview();
        }
    }

    public bool IsMenuOn()
    {
        return iSMenuOn;
    }

    public bool IsGameFinished()
    {
        return gameFinished;
    }

    /// <summary>
    /// Opening the menu hides the toggle, enables sound, and lets each LevelChanger refresh itself.
    /// Closing it disables all three buttons and shows the toggle again.
    /// </summary>
    public void TurnMenu(bool turnOn)
    {
        if (turnOn)
        {
            iSMenuOn = true;
            menuToggle.gameObject.SetActive(false);
            soundButton.GetComponent<Button>().interactable = true;

            UpdateLeveChangerButtons();
        }
        else
        {
            iSMenuOn = false;
            nextButton.GetComponent<Button>().interactable = false;
            prievButton.GetComponent<Button>().interactable = false;
            menuToggle.gameObject.SetActive(true);
            soundButton.GetComponent<Button>().interactable = false;
        }
    }

    void Update()
    {
        // Escape opens a closed menu and quits from an open one. Unlike MenuToggle, it does not
        // check levelEnding.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (iSMenuOn)
            {
                Application.Quit();
            }
            else if (!iSMenuOn)
            {
                TurnMenu(true);
            }
        }
    }
}
