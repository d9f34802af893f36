/*
 * Gathers the UI objects that gameplay code reaches through the static obj, which Awake points at
 * the newest instance. In the built scene, Scene.Build fills every field after Awake has run, each
 * with an object named after the field. Program prints the names of the active GameObject fields
 * as the screens shown.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

// Scene references to the UI that GameController drives
public class Refs : MonoBehaviour
{
    public static Refs obj;

    [Header("Texts")]
    public TextMeshProUGUI TitleText;
    public TextMeshProUGUI InstructionsText;
    public TextMeshProUGUI CreditsText;
    public TextMeshProUGUI FullCreditsText;
    public TextMeshProUGUI GameOverHeader;
    public RectTransform FullCreditsRT;

    [Header("Screens")]
    public GameObject InstructionsScreen;
    public GameObject GameButtons;
    public GameObject ScoreDisplay;
    public GameObject GameOverScreen;
    public GameObject PauseScreen;
    public RectTransform GameStartFader;

    [Header("Help panels")]
    public GameObject HelpInstructionsPanel;
    public GameObject HelpCreditsPanel;
    public GameObject HelpSettingsPanel;
    public GameObject HelpControlsPanel;
    public Button HelpInstructionsButton;
    public Button HelpCreditsButton;
    public Button HelpSettingsButton;
    public Button HelpControlsButton;

    [Header("Settings")]
    public Slider VolumeSlider;
    public Toggle TouchInputToggle;
    public AudioSource MusicAudio;

    void Awake()
    {
        obj = this;
    }
}
