// The start: does the engine's part. Builds the scene, then runs frames of 1/60 s and takes the
// player's typed actions, one a line, printing what the screen shows after each.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Reads player commands from standard input and advances the stub engine by hand, one Engine.Step
/// per frame.
/// </summary>
public static class Program
{
    /// <summary>
    /// Length of one frame in seconds; wait turns seconds into frames with the same 60, so "wait
    /// 0.5" runs 30 steps.
    /// </summary>
    const float FRAME = 1f / 60;

    public static void Main()
    {
        // Registration must come first, because Engine.Load calls the builder stored under that
        // name; outside a frame the load runs at once.
        Scene.Register();
        SceneManager.LoadScene("scene");
        // This first step runs each behaviour's Start, ahead of its first Update, before anything
        // is printed.
        Engine.Step(FRAME);
        Print();
        string line;
        // Ends when a handler calls Application.Quit, which sets quitRequested, or when input runs
        // out and ReadLine returns null.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            try
            {
                // Only these errors are reported and skipped. A missing argument gives
                // IndexOutOfRangeException, and a bad number gives FormatException. A car index
                // past the list gives ArgumentOutOfRangeException, which is an ArgumentException.
                // Any other exception ends the program.
                Act(words);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("Cannot do \"" + line + "\": " + e.Message);
            }
            Print();
        }
    }

    static void Act(string[] words)
    {
        GameObject game = GameController.obj.gameObject;
        switch (words[0])
        {
            case "wait":
                // Rounds to the nearest frame: "wait 0.01" gives round(0.6) = 1 step, and a
                // negative time gives none.
                int frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * 60);
                for (int i = 0; i < frames; i++) Engine.Step(FRAME);
                // Returns rather than breaks, so wait adds no extra frame after its own.
                return;
            case "click":
                GameController.obj.Cars[int.Parse(words[1])].gameObject.SendMessage("OnMouseDown");
                break;
            case "volume":
                // The volume handler takes its value from the slider, so the slider is set before
                // the message.
                Refs.obj.VolumeSlider.value = float.Parse(words[1], CultureInfo.InvariantCulture);
                game.SendMessage("INPUT_SetVolume");
                break;
            case "touch":
                // Any word other than "on" turns touch input off.
                Refs.obj.TouchInputToggle.isOn = words[1] == "on";
                game.SendMessage("INPUT_ToggleTouchInput");
                break;
            default:
                // Any other word is the message name, sent to the GameController object with the
                // second word as its argument. Later words are ignored, and a name that no
                // component has only logs an error.
                game.SendMessage(words[0], words.Length > 1 ? words[1] : null);
                break;
        }
        // One frame after each command lets Update act on it before Print.
        Engine.Step(FRAME);
    }

    static void Print()
    {
        GameController game = GameController.obj;
        Console.WriteLine($"{game.GameState}  score {game.Score}  errors {game.Errors}  speed {game.Speed:0.00}  volume {game.Volume:0.00}  timeScale {Time.timeScale}  camera {Camera.main.transform.position}");
        // Lists the Refs fields of type GameObject that are active; in the built scene each of
        // these objects carries its field's name.
        string shown = string.Join(", ", typeof(Refs).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly).Where(f => f.FieldType == typeof(GameObject))
            .Select(f => (GameObject)f.GetValue(Refs.obj)).Where(g => g.activeSelf).Select(g => g.name));
        if (Refs.obj.GameOverScreen.activeSelf) shown += "  header \"" + Refs.obj.GameOverHeader.text + "\"";
        Console.WriteLine("  shown: " + shown);
        for (int i = 0; i < game.Cars.Count; i++)
        {
            Car car = game.Cars[i];
            Console.WriteLine($"  car {i}: {car.color} at {car.transform.position} -> {car.NextNode.name}" + (car.IsActionDone ? "  exits next" : ""));
        }
    }
}
