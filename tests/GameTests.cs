/*
 * Checks the game's rules by loading the scene in the stub engine, sending it the same messages
 * the UI or the console host would, stepping frames, and reading GameController.obj, Refs.obj and
 * the cars found in the scene. Static state such as Time.timeScale, PlayerPrefs and
 * Application.quitRequested lasts from one test to the next, so tests that assert on it set it
 * first. Several tests place cars with Play.CarAt and steer them by setting NextNode and color
 * directly instead of waiting for spawns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class GameTests
{
    /// <summary>
    /// FindObjectsOfType returns an array of the asked type, so the cast to Car[] holds; inactive
    /// objects are left out.
    /// </summary>
    static Car[] CarsInScene() => Object.FindObjectsOfType(typeof(Car)) as Car[];

    [Fact]
    public void Start_ShowsInstructionsWithStoredVolume()
    {
        // Both are set before the load, so the test can check that starting brings timeScale back
        // to 1 and takes the stored 0.3 as the volume.
        Time.timeScale = 0;
        PlayerPrefs.SetFloat("Volume", 0.3f);
        Scene.Register();
        SceneManager.LoadScene("scene");
        Refs refs = Refs.obj;
        // With the music clip taken away, the first frame's output has to mention "Select Music".
        refs.MusicAudio.clip = null;
        string log = Play.Output(() => Play.Frames(1));
        GameController game = GameController.obj;

        Assert.Contains("Select Music", log);
        Assert.Equal(GameStates.INSTRUCTIONS, game.GameState);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(GameController.TITLE, refs.TitleText.text);
        Assert.Equal(GameController.INSTRUCTIONS, refs.InstructionsText.text);
        Assert.StartsWith("This game was made by Alex Rowan", refs.CreditsText.text);
        Assert.Equal(GameController.CREDITS, refs.FullCreditsText.text);
        // The credits box is sized to the text, whose preferred height in the stub is its line
        // count times 20.
        Assert.Equal(refs.FullCreditsText.preferredHeight, refs.FullCreditsRT.sizeDelta.y);
        Assert.Equal(0.3f, game.Volume);
        Assert.Equal(0.3f, refs.VolumeSlider.value);
        Assert.Equal(Color.blue, Camera.main.backgroundColor);
        Assert.True(refs.InstructionsScreen.activeSelf && refs.HelpInstructionsPanel.activeSelf && refs.GameStartFader.gameObject.activeSelf);
    }

    [Fact]
    public void CloseInstructions_PlaysAndSpawnsCarsAtSpawnNodes()
    {
        GameController game = Play.Load();
        Play.Button("INPUT_CloseInstructions");
        Assert.Equal(GameStates.PLAYING, game.GameState);
        Assert.True(Refs.obj.GameButtons.activeSelf);

        int frames = 0;
        // Steps one frame at a time until the first car exists, giving up after 600 frames.
        while (CarsInScene().Length == 0 && frames < 600)
        {
            Play.Frames(1);
            frames++;
        }
        // Speed starts at 2 and grows by 1/20 per second of play: 3 seconds in, it is 2.15.
        Assert.Equal(2 + frames * Play.FRAME / 20, game.Speed, 4);
        // The first car comes within one frame of 6 / Speed seconds. Solving t = 6 / (2 + t/20)
        // gives about 2.8 s, at a Speed of about 2.14.
        Assert.InRange(frames * Play.FRAME, 6 / game.Speed, 6 / game.Speed + Play.FRAME);
        // The spawn resets the timer to zero.
        Assert.Equal(0, game.spawnTimer);
        Car car = CarsInScene()[0];
        Assert.Contains(car.NextNode, new[] { game.SpawnN, game.SpawnS, game.SpawnE, game.SpawnW });
        Assert.Equal(car.NextNode.transform.position, car.transform.position);
    }

    [Fact]
    public void Cars_DriveToTheirEndAndCountScoreOrError()
    {
        GameController game = Play.Playing();
        PathfindingNode ring = game.SpawnN.Next, exit = ring.ActionNext;
        // good starts on the N stop node, and bad starts on the S ring node.
        Car good = Play.CarAt(game.SpawnN), bad = Play.CarAt(game.SpawnS.Next);
        Play.Frames(1);

        // Cars keeps the cars in the order they were placed.
        Assert.Equal(new[] { good, bad }, game.Cars);
        Assert.Contains(good.color, new[] { "YELLOW", "RED", "BLUE", "GREEN" });
        Assert.Equal(good.clr, good.BodySR.color);
        Assert.Equal(ring, good.NextNode);
        Vector3 heading = ring.transform.position - game.SpawnN.transform.position;
        // The rotation is the heading angle less 180. From SpawnN at (1,6) to ring N at (0,2) the
        // heading is (-1,-4), whose atan2 is about -104.04 degrees, so z is about -284.04; the
        // stub Quaternion keeps this negative value as it is.
        Assert.Equal(Mathf.Atan2(heading.y, heading.x) * Mathf.Rad2Deg - 180, good.transform.localRotation.eulerAngles.z, 3);

        // Both cars are sent straight to the N exit: good carries the exit's colour, and bad
        // carries a colour that no exit has.
        good.NextNode = exit;
        good.color = exit.Color;
        bad.NextNode = exit;
        bad.color = "NONE";
        // good starts about 2 units from the exit and bad about 8, so after 90 frames only good
        // has arrived, scored and left Cars.
        Play.Frames(90);
        Assert.Equal((1, 0), (game.Score, game.Errors));
        Assert.Equal(new[] { bad }, game.Cars);
        // The wrong colour counts as an error, and arrived cars are destroyed, so none remain in
        // Cars or in the scene.
        Play.Frames(300);
        Assert.Equal((1, 1), (game.Score, game.Errors));
        Assert.Empty(game.Cars);
        Assert.Empty(CarsInScene());
    }

    [Fact]
    public void Car_WaitsAtStopWhileAnotherHeadsForItsNode()
    {
        GameController game = Play.Playing();
        PathfindingNode ring = game.SpawnN.Next;
        // passing starts on ring E and heads for ring N, which is the node that waiting would take
        // from its stop at SpawnN.
        Car passing = Play.CarAt(game.SpawnE.Next), waiting = Play.CarAt(game.SpawnN);
        Play.Frames(30);
        Assert.Equal(ring, passing.NextNode);
        // waiting is still held at the stop while passing heads for that node.
        Assert.Equal(game.SpawnN, waiting.NextNode);

        Play.Frames(90);
        // Once passing has moved on toward ring W, waiting is free to enter.
        Assert.Equal(ring.Next, passing.NextNode);
        Assert.Equal(ring, waiting.NextNode);
    }

    [Fact]
    public void Click_TogglesActionAndSendsCarOutAtNextExit()
    {
        GameController game = Play.Playing();
        Car car = Play.CarAt(game.SpawnN);
        Play.Frames(1);
        // Each click flips IsActionDone and switches the window colour between the two checked
        // values.
        car.gameObject.SendMessage("OnMouseDown");
        Assert.True(car.IsActionDone);
        Assert.Equal(new Color(0.68235296f, 0.6901961f, 1f), car.WindowSR.color);
        car.gameObject.SendMessage("OnMouseDown");
        Assert.False(car.IsActionDone);
        Assert.Equal(new Color(0.68235296f, 1, 0.9843137f), car.WindowSR.color);

        // A third click sets the action again; carrying the N exit's colour, the car leaves at its
        // first exit and scores.
        car.gameObject.SendMessage("OnMouseDown");
        car.color = game.SpawnN.Next.ActionNext.Color;
        Play.Frames(300);
        Assert.Equal(1, game.Score);
        Assert.Empty(game.Cars);
    }

    [Fact]
    public void Car_FadesTowardGreyOnEachReturnToItsEntryPoint()
    {
        GameController game = Play.Playing();
        PathfindingNode ring = game.SpawnN.Next;
        Car car = Play.CarAt(game.SpawnN);
        Play.Frames(1);
        // Pure red makes the fade easy to read in the red channel alone.
        car.SetColor(new Color(1, 0, 0));
        List<float> reds = new List<float>();
        PathfindingNode last = null;
        while (reds.Count < 6)
        {
            // Steps of 0.1 s; a return is counted on the step where NextNode turns to ring, and
            // the first value is read on the way in from the stop.
            Engine.Step(0.1f);
            if (car.NextNode == ring && last != ring) reds.Add(car.BodySR.color.r);
            last = car.NextNode;
        }
        // Red drops 0.15 on each return and stops at 0.5, the grey the top ends at: 1, 0.85, 0.7,
        // 0.55, then 0.5 twice.
        Assert.Equal(new[] { 1, 0.85f, 0.7f, 0.55f, 0.5f, 0.5f }, reds.Select(r => MathF.Round(r, 3)));
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), car.TopSR.color);
    }

    [Fact]
    public void TenErrors_EndTheGameAndWinSaysSo()
    {
        GameController game = Play.Load();
        Play.Button("INPUT_CloseInstructions");
        // Ten errors end the game on the next frame. The spawn timer is set far past due, so any
        // playing frame would spawn a car and raise Speed; neither happening shows that game over
        // stops both.
        game.Errors = 10;
        game.spawnTimer = 1000;
        float speed = game.Speed;
        Play.Frames(1);
        Assert.Equal(GameStates.GAME_OVER, game.GameState);
        Assert.Equal("Game Over", Refs.obj.GameOverHeader.text);
        Assert.True(Refs.obj.GameOverScreen.activeSelf);
        Assert.Equal(speed, game.Speed);
        Play.Frames(10);
        Assert.Empty(CarsInScene());

        // Win, called directly, sets the WIN state and its own header.
        game.Win();
        Assert.Equal(GameStates.WIN, game.GameState);
        Assert.Equal("You win!", Refs.obj.GameOverHeader.text);
    }

    [Fact]
    public void Pause_StopsCarsAndSpawningUntilUnpaused()
    {
        GameController game = Play.Load();
        Play.Button("INPUT_CloseInstructions");
        Car car = Play.CarAt(game.SpawnS);
        Play.Frames(2);
        Play.Button("INPUT_PauseGame");
        Vector3 at = car.transform.position;
        // The position and timer are read after the pause message, once time is frozen.
        float timer = game.spawnTimer;
        // With timeScale at 0, 400 frames change neither the car's position, the timer nor the car
        // count.
        Play.Frames(400);
        Assert.Equal(GameStates.PAUSED, game.GameState);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Refs.obj.PauseScreen.activeSelf);
        Assert.Equal(at, car.transform.position);
        Assert.Equal(timer, game.spawnTimer);
        Assert.Single(CarsInScene());

        Play.Button("INPUT_UnpauseGame");
        Play.Frames(1);
        Assert.Equal(GameStates.PLAYING, game.GameState);
        Assert.Equal(1, Time.timeScale);
        // One frame after unpausing, the car moves again.
        Assert.NotEqual(at, car.transform.position);
    }

    [Fact]
    public void OpenInstructions_ReturnsToTheInstructionsPanel()
    {
        GameController game = Play.Load();
        Play.Button("INPUT_CloseInstructions");
        // Opening credits first shows that going back to the instructions also switches the help
        // panel back.
        Play.Button("INPUT_OpenHelpPanel", "CREDITS");
        Play.Button("INPUT_OpenInstructions");
        Assert.Equal(GameStates.INSTRUCTIONS, game.GameState);
        Assert.True(Refs.obj.InstructionsScreen.activeSelf && Refs.obj.HelpInstructionsPanel.activeSelf);
        Assert.False(Refs.obj.HelpCreditsPanel.activeSelf || Refs.obj.GameButtons.activeSelf);
    }

    [Fact]
    public void HelpPanels_OpenOneAtATime()
    {
        Play.Load();
        Refs refs = Refs.obj;
        string[] names = { "INSTRUCTIONS", "CREDITS", "SETTINGS", "CONTROLS" };
        GameObject[] panels = { refs.HelpInstructionsPanel, refs.HelpCreditsPanel, refs.HelpSettingsPanel, refs.HelpControlsPanel };
        Button[] buttons = { refs.HelpInstructionsButton, refs.HelpCreditsButton, refs.HelpSettingsButton, refs.HelpControlsButton };
        for (int i = 0; i < 4; i++)
        {
            Play.Button("INPUT_OpenHelpPanel", names[i]);
            for (int j = 0; j < 4; j++)
            {
                // Exactly one panel is open at a time, and its own button is the only one not
                // interactable.
                Assert.Equal(i == j, panels[j].activeSelf);
                Assert.Equal(i != j, buttons[j].interactable);
            }
        }
        // An unknown identifier is logged and leaves every panel closed.
        string log = Play.Output(() => Play.Button("INPUT_OpenHelpPanel", "ABOUT"));
        Assert.Contains("Unknown help panel identifier: ABOUT", log);
        Assert.All(panels, panel => Assert.False(panel.activeSelf));
    }

    [Fact]
    public void SetVolume_ReachesEverySourceAndTheNextLoad()
    {
        Play.Load();
        Refs.obj.VolumeSlider.value = 0.25f;
        Play.Button("INPUT_SetVolume");
        AudioSource[] sources = Object.FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
        // Every AudioSource in the scene takes the volume: the controller's AudioSourcesNumber
        // sources plus the music source that Refs holds.
        Assert.Equal(AudioController.obj.AudioSourcesNumber + 1, sources.Length);
        Assert.All(sources, source => Assert.Equal(0.25f, source.volume));
        // The value is stored in PlayerPrefs, which outlives scene loads.
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("Volume", 1));

        // After Restart and a frame, the rebuilt scene reads the volume back from PlayerPrefs.
        Play.Button("INPUT_Restart");
        Play.Frames(1);
        Assert.Equal(0.25f, GameController.obj.Volume);
        Assert.Equal(0.25f, Refs.obj.VolumeSlider.value);
    }

    [Fact]
    public void Restart_ReloadsAFreshGameEvenWhenPaused()
    {
        GameController first = Play.Load();
        Play.Button("INPUT_CloseInstructions");
        Play.CarAt(first.SpawnN);
        first.Score = 3;
        first.Errors = 2;
        Play.Frames(1);
        Play.Button("INPUT_PauseGame");
        // Restart is sent while paused to show that the new game still runs at timeScale 1.
        Play.Button("INPUT_Restart");
        Play.Frames(1);
        GameController game = GameController.obj;
        // Restart reloads the scene, so GameController.obj is a new instance with no score, errors
        // or cars carried over.
        Assert.NotSame(first, game);
        Assert.Equal(GameStates.INSTRUCTIONS, game.GameState);
        Assert.Equal(0, game.Score + game.Errors);
        Assert.Empty(game.Cars);
        Assert.Empty(CarsInScene());
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void QuitAndLinks_AskTheEngine()
    {
        Play.Load();
        string log = Play.Output(() =>
        {
            // The links reach the stub Application.OpenURL, which prints each address.
            Play.Button("INPUT_OpenTwitter");
            Play.Button("INPUT_OpenRenvaVel");
            Play.Button("INPUT_OpenJam");
        });
        Assert.Contains("https://twitter.com/example_dev", log);
        Assert.Contains("http://studio.example/", log);
        Assert.Contains("http://onehourgamejam.com/", log);
        // Reset first, since the flag is static and stays set across tests.
        Application.quitRequested = false;
        Play.Button("INPUT_QuitGame");
        Assert.True(Application.quitRequested);
    }
}
