/*
 * Runs one scene of a roundabout traffic game as a scene-wide singleton component that also drives
 * its menus. Awake resets the time scale and enters the instructions state, and Start fills the UI
 * text from the constants, restores the saved volume and opens the instructions help panel. In
 * each frame, Update first steps through a queue of screenshot resolutions. Then, only while
 * playing, it ends the game once Errors reaches ten, raises Speed and spawns cars at random spawn
 * nodes. Button handlers change GameState and then call UpdateUI, and every screen and panel is
 * reached through Refs.obj.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Awake sets this to the newest instance, and other scripts reach the controller through it,
    /// so a second controller in the scene would replace the first.
    /// </summary>
    public static GameController obj;

    // Game info
    public const string TITLE           = "Roundabouts";
    public const string INSTRUCTIONS    = "Direct the cars to the destination which matches their colour. When a car is clicked, it will take the next roundabout exit.";
    public const string AUTHOR          = "Alex Rowan";
    public const string DATE            = "19 January 2019";
    public const string JAM             = "1 hour game jam 195";
    public const string THEME           = "Going in Circles";
    public const string CREDITS         = "<b>Game Developer</b>\n" +
                                            "Alex Rowan\n\n" +
                                            "<b>One Hour Game Jam Theme Song</b>\n" +
                                            "Pixelhop, Tunesmith\n\n" +
                                            "<b>One Hour Game Jam Logo</b>\n" +
                                            "Pixelhop\n\n";


    /// <summary>
    /// GetCategoryColor scans this list in order and returns the first match, so if a category is
    /// listed twice, only its first entry is used.
    /// </summary>
    public List<UIColor> UIColors = new List<UIColor>()
    {
        new UIColor(ColorCategory.BACKGROUND, Color.blue),
        new UIColor(ColorCategory.BUTTON, Color.blue),
        new UIColor(ColorCategory.PANEL, Color.black),
        new UIColor(ColorCategory.TEXT, Color.white),
        new UIColor(ColorCategory.TEXT_HIGHLIGHT, Color.yellow),
        new UIColor(ColorCategory.DANGER, Color.red),
        new UIColor(ColorCategory.WARNING, Color.yellow),
        new UIColor(ColorCategory.INFO, Color.cyan),
        new UIColor(ColorCategory.SUCCESS, Color.green)
    };
    /// <summary>
    /// Update works through these sizes one at a time, and if the list is empty it takes no
    /// screenshots.
    /// </summary>
    public List<Vector2> ScreenshotResolutions = new List<Vector2>();
    /// <summary>
    /// This counter trails LastScreenResizeIndex by one frame, so each capture happens one frame
    /// after its resolution was requested.
    /// </summary>
    public int LastScreenshotCapturedIndex = 0;
    public int LastScreenResizeIndex = 0;
    /// <summary>
    /// Speed starts at 2 and grows by 1/20 per second of play, and the spawn interval is 6 / Speed.
    /// That gives 3 seconds at the start and 1.5 seconds once Speed reaches 4, after 40 seconds of
    /// play.
    /// </summary>
    public float Speed = 2f;

    [Header("Variables")]
    public GameStates GameState;
    public bool SkipInstructionsInEditor = true;
    public bool UsesScore = false;
    public float Score;
    public string ScoreFormat = "0";
    /// <summary>
    /// Update compares this against 10 on every playing frame and calls GameOver once it is
    /// reached.
    /// </summary>
    public float Errors;

    public float Volume
    {
        get { return _volume; }
        // The setter pushes the value to every AudioSource that exists at that moment, and sources
        // created later are not touched by it.
        set
        {
            _volume = value;
            AudioSource[] audios = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
            foreach(AudioSource au in audios)
            {
                au.volume = _volume;
            }
        }
    }
    float _volume = 1f;
    public float spawnTimer;
    public PathfindingNode SpawnN;
    public PathfindingNode SpawnS;
    public PathfindingNode SpawnE;
    public PathfindingNode SpawnW;
    public Car CarPrefab;
    public List<Car> Cars;

    // Overwrite
    void Awake()
    {
        // Time.timeScale is global and carries across scene loads, so without this reset a restart
        // made from the paused state would begin frozen.
        Time.timeScale = 1;
        GameState = GameStates.INSTRUCTIONS;
        obj = this;
    }

    // initialize
    void Start()
    {
        Refs.obj.GameStartFader.gameObject.SetActive(true);

        Refs.obj.CreditsText.text = "This game was made by Alex Rowan\n" + DATE + " for " + JAM + ". Theme \"" + THEME + "\"";
        Refs.obj.TitleText.text = TITLE;
        Refs.obj.InstructionsText.text = INSTRUCTIONS;
        // This reads the value saved by INPUT_SetVolume and falls back to full volume, 1, when
        // nothing has been saved yet.
        Volume = PlayerPrefs.GetFloat("Volume", 1);
        Refs.obj.VolumeSlider.value = Volume;

        Camera.main.backgroundColor = GetCategoryColor(ColorCategory.BACKGROUND);

        Validate();

        Refs.obj.FullCreditsText.text = CREDITS;
        // The width is kept and the height is set to the text's preferred height, so the rect is
        // tall enough to hold every line of CREDITS.
        Refs.obj.FullCreditsRT.sizeDelta = new Vector2(Refs.obj.FullCreditsRT.rect.width, Refs.obj.FullCreditsText.preferredHeight);

        CloseAllHelpPanels();
        // The game opens in the INSTRUCTIONS state with this panel showing, and play starts only
        // when INPUT_CloseInstructions is called.
        OpenHelpPanel("INSTRUCTIONS");

        UpdateUI();
    }

    // Validate
    public void Validate()
    {
        if (Refs.obj.MusicAudio.clip == null)
        {
            Debug.Log("Select Music");
            return;
        }
    }

    // Update
    void Update()
    {
        // Screenshot, one a frame at the size set by the previous frame's resize
        if(LastScreenshotCapturedIndex < LastScreenResizeIndex)
        {
            // The current screen size is the one requested by the previous frame's SetResolution.
            // With two resolutions, frame 1 resizes to the first, frame 2 captures it and resizes
            // to the second, and frame 3 captures the second.
            int w = Screen.width, h = Screen.height;
            ScreenCapture.CaptureScreenshot("screenshot_" + w + "x" + h + ".png");
            LastScreenshotCapturedIndex++;
        }

        if(LastScreenResizeIndex < ScreenshotResolutions.Count)
        {
            int w = Mathf.RoundToInt(ScreenshotResolutions[LastScreenResizeIndex].x), h = Mathf.RoundToInt(ScreenshotResolutions[LastScreenResizeIndex].y);
            Screen.SetResolution(w, h, false);
            LastScreenResizeIndex++;
        }

        // Return if not playing
        if (GameState != GameStates.PLAYING) return;

        // Checked every playing frame; from the frame the game ends, neither Speed nor spawning
        // advances.
        if (Errors >= 10) { GameOver(); return; }

        Speed += Time.deltaTime / 20;
        spawnTimer += Time.deltaTime;
        // At the starting Speed of 2, the timer must pass 3 seconds. It is reset to 0 rather than
        // reduced, so any time beyond the threshold is dropped.
        if(spawnTimer > 6 / Speed)
        {
            spawnTimer = 0;
            Car instance = Instantiate(CarPrefab);

            // The integer overload of Random.Range excludes its upper bound, so it returns 0 to 3
            // and each of the four spawn nodes is equally likely.
            switch (Random.Range(0, 4))
            {
                case 0:
                    instance.transform.position = SpawnN.transform.position;
                    instance.NextNode = SpawnN;
                    break;
                case 1:
                    instance.transform.position = SpawnS.transform.position;
                    instance.NextNode = SpawnS;
                    break;
                case 2:
                    instance.transform.position = SpawnE.transform.position;
                    instance.NextNode = SpawnE;
                    break;
                case 3:
                    instance.transform.position = SpawnW.transform.position;
                    instance.NextNode = SpawnW;
                    break;

            }
        }
    }

    #region Utils
    public void PauseGame()
    {
        GameState = GameStates.PAUSED;
        // A time scale of 0 makes deltaTime zero, which freezes anything driven by it. Update
        // already skips its game logic because the state is no longer PLAYING.
        Time.timeScale = 0f;
        UpdateUI();
    }

    public void UnpauseGame()
    {
        GameState = GameStates.PLAYING;
        Time.timeScale = 1f;
        UpdateUI();
    }

    public void INPUT_PauseGame()
    {
        PauseGame();
    }

    public void INPUT_UnpauseGame()
    {
        UnpauseGame();
    }

    public void INPUT_OpenTwitter()
    {
        Application.OpenURL("https://twitter.com/example_dev");
    }

    public void INPUT_OpenRenvaVel()
    {
        Application.OpenURL("http://studio.example/");
    }

    public void INPUT_OpenJam()
    {
        Application.OpenURL("http://onehourgamejam.com/");
    }

    public void INPUT_OpenInstructions()
    {
        GameState = GameStates.INSTRUCTIONS;
        CloseAllHelpPanels();
        OpenHelpPanel("INSTRUCTIONS");
        UpdateUI();
    }

    public void INPUT_CloseInstructions()
    {
        // Closing the instructions starts or resumes play, and this is the only way the first
        // round begins, since Awake leaves the state at INSTRUCTIONS.
        GameState = GameStates.PLAYING;
        UpdateUI();
    }

    public void INPUT_SetVolume()
    {
        Volume = Refs.obj.VolumeSlider.value;
        // The value is saved so that Start can restore it on the next launch.
        PlayerPrefs.SetFloat("Volume", Volume);
    }

    public void INPUT_Restart()
    {
        // This reloads the scene by name, and the new controller's Awake resets the time scale and
        // the state.
        SceneManager.LoadScene("scene");
    }

    public void INPUT_QuitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// The panel identifier comes from the calling button and must be one of the four uppercase
    /// identifiers matched in OpenHelpPanel.
    /// </summary>
    public void INPUT_OpenHelpPanel(string panel)
    {
        CloseAllHelpPanels();
        OpenHelpPanel(panel);
    }

    /// <summary>
    /// Every help button is re-enabled here.
    /// </summary>
    void CloseAllHelpPanels()
    {
        Refs.obj.HelpInstructionsButton.interactable = true;
        Refs.obj.HelpCreditsButton.interactable = true;
        Refs.obj.HelpSettingsButton.interactable = true;
        Refs.obj.HelpControlsButton.interactable = true;

        // All four panels are hidden here, so none is shown until OpenHelpPanel activates one.
        Refs.obj.HelpInstructionsPanel.SetActive(false);
        Refs.obj.HelpCreditsPanel.SetActive(false);
        Refs.obj.HelpSettingsPanel.SetActive(false);
        Refs.obj.HelpControlsPanel.SetActive(false);
    }

    void OpenHelpPanel(string panel)
    {
        CloseAllHelpPanels();

        // The chosen panel's button is disabled to mark the open tab. An unknown identifier logs
        // an error and leaves every panel closed and every button enabled.
        switch (panel)
        {
            case "INSTRUCTIONS":
                Refs.obj.HelpInstructionsPanel.SetActive(true);
                Refs.obj.HelpInstructionsButton.interactable = false;
                break;
            case "CREDITS":
                Refs.obj.HelpCreditsPanel.SetActive(true);
                Refs.obj.HelpCreditsButton.interactable = false;
                break;
            case "SETTINGS":
                Refs.obj.HelpSettingsPanel.SetActive(true);
                Refs.obj.HelpSettingsButton.interactable = false;
                break;
            case "CONTROLS":
                Refs.obj.HelpControlsPanel.SetActive(true);
                Refs.obj.HelpControlsButton.interactable = false;
                break;
            default:
                Debug.LogError("Unknown help panel identifier: " + panel);
                break;
                
        }
    }
    #endregion

    #region GameControls
    public void Win()
    {
        GameState = GameStates.WIN;
        UpdateUI();
    }

    public void GameOver()
    {
        // Leaving PLAYING stops Update's spawning and speed-up. The time scale stays at 1, so
        // objects driven by their own scripts are not frozen by this method.
        GameState = GameStates.GAME_OVER;
        UpdateUI();
    }
    #endregion

    #region UI

    public void UpdateUI()
    {
        // Every screen is hidden first, so only the screens that match the current state are left
        // visible.
        Refs.obj.InstructionsScreen.SetActive(false);
        Refs.obj.GameButtons.SetActive(false);
        Refs.obj.ScoreDisplay.SetActive(false);
        Refs.obj.GameOverScreen.SetActive(false);

        Refs.obj.GameOverScreen.SetActive(false);
        Refs.obj.PauseScreen.SetActive(false);

        switch(GameState)
        {
            case GameStates.INSTRUCTIONS:
                Refs.obj.InstructionsScreen.SetActive(true);
                // The score display appears in INSTRUCTIONS and PLAYING only when UsesScore is
                // set. WIN and GAME_OVER share one screen and differ only in its header text.
                Refs.obj.ScoreDisplay.SetActive(UsesScore);
                break;
            case GameStates.PLAYING:
                Refs.obj.GameButtons.SetActive(true);
                Refs.obj.ScoreDisplay.SetActive(UsesScore);
                break;
            case GameStates.PAUSED:
                Refs.obj.PauseScreen.SetActive(true);
                break;
            case GameStates.WIN:
                Refs.obj.GameOverHeader.text = "You win!";
                Refs.obj.GameOverScreen.SetActive(true);
                break;
            case GameStates.GAME_OVER:
                Refs.obj.GameOverHeader.text = "Game Over";
                Refs.obj.GameOverScreen.SetActive(true);
                break;
        }
    }

    public Color GetCategoryColor(ColorCategory colorCategory)
    {
        foreach (UIColor c in UIColors)
        {
            if (c.Category == colorCategory)
            {
                return c.Color;
            }
        }

        // Magenta is returned with a logged error, so a missing category shows up visibly instead
        // of throwing.
        Debug.LogError("Missing colour for colour category " + colorCategory);
        return Color.magenta;
    }
    #endregion

    public void INPUT_ToggleTouchInput()
    {
        // This copies the toggle's current state to the input controller's flag each time it is
        // called.
        InputController.obj.TouchInputEnabled = Refs.obj.TouchInputToggle.isOn;
    }

    public int GetGamepadNumber()
    {
        foreach(string x in Input.GetJoystickNames())
        {
            Debug.Log(x);
        }
        // Every joystick name is logged, and the length of the name array is returned as the
        // count.
        return Input.GetJoystickNames().Length;
    }
}
