// The game's scene "scene", built in code as the Unity scene holds it; the start and the tests load it.
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Builds the scene's objects in code whenever the scene is loaded.
/// </summary>
public static class Scene
{
    public static void Register()
    {
        // Only stores the builder; Build runs on each LoadScene, so every load, a restart
        // included, makes all objects anew.
        SceneManager.Register("scene", Build);
    }

    static void Build()
    {
        GameObject cameraObject = new GameObject("Main Camera");
        cameraObject.AddComponent<Camera>();
        cameraObject.transform.position = new Vector3(0, 3, -10);
        // CameraMove gets an empty object as its target, left at the origin.
        cameraObject.AddComponent<CameraMove>().CameraTarget = new GameObject("Camera Target").transform;

        // Every UI object that Refs names, under that name
        Refs refs = new GameObject("Refs").AddComponent<Refs>();
        // Each public field of Refs gets its own object named after the field. A GameObject field
        // takes the object itself; any other field takes a component of its type added to that
        // object. Refs.Awake has already run by then, so obj is set before the fields are.
        foreach (FieldInfo f in typeof(Refs).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
        {
            GameObject ui = new GameObject(f.Name);
            f.SetValue(refs, f.FieldType == typeof(GameObject) ? ui : ui.AddComponent(f.FieldType));
        }
        // The credits box starts 100 high; the start test expects it to end at the full credits
        // text's preferred height.
        refs.FullCreditsRT.sizeDelta = new Vector2(400, 100);
        // The stub AudioSource counts as playing for the clip's length, so here for 60 seconds
        // after Play.
        refs.MusicAudio.clip = new AudioClip { name = "Music", length = 60 };

        AudioController audio = new GameObject("AudioController").AddComponent<AudioController>();
        audio.AudioSourceContainer = new GameObject("AudioSources").transform;
        // Two clips for CLICK and none for SCORE.
        audio.AvailableSounds = new[]
        {
            new AudioController.Sound { Category = SoundCategory.CLICK, Clip = new AudioClip { name = "Click", length = 0.2f } },
            new AudioController.Sound { Category = SoundCategory.CLICK, Clip = new AudioClip { name = "Click 2", length = 0.3f } }
        };

        new GameObject("InputController").AddComponent<InputController>();

        GameController game = new GameObject("GameController").AddComponent<GameController>();
        GameObject carObject = new GameObject("Car");
        // Removed from the scene first, so the car template itself never gets Start or Update;
        // only Instantiate copies join the scene.
        Engine.Prefab(carObject);
        game.CarPrefab = carObject.AddComponent<Car>();
        game.CarPrefab.BodySR = carObject.AddComponent<SpriteRenderer>();
        game.CarPrefab.TopSR = carObject.AddComponent<SpriteRenderer>();
        // Three renderers sit on one object, told apart only by the Car field each is stored in.
        game.CarPrefab.WindowSR = carObject.AddComponent<SpriteRenderer>();

        // The roundabout: a stop node a side leads onto a ring of entry points, each with an exit
        string[] sides = { "N", "W", "S", "E" };
        string[] colors = { "YELLOW", "RED", "BLUE", "GREEN" };
        Vector2[] directions = { new Vector2(0, 1), new Vector2(-1, 0), new Vector2(0, -1), new Vector2(1, 0) };
        PathfindingNode[] ring = new PathfindingNode[4];
        PathfindingNode[] spawns = new PathfindingNode[4];
        for (int i = 0; i < 4; i++)
        {
            // left is the next side in the array, a quarter turn anticlockwise from side.
            Vector2 side = directions[i], left = directions[(i + 1) % 4];
            ring[i] = Node("Ring " + sides[i], side * 2);
            ring[i].IsEntryPoint = true;
            ring[i].ActionNext = Node("Exit " + sides[i] + " " + colors[i], side * 6 + left);
            ring[i].ActionNext.Color = colors[i];
            spawns[i] = Node("Spawn " + sides[i], side * 6 - left);
            spawns[i].stop = true;
            spawns[i].Next = ring[i];
        }
        // Linked only once all four exist; each ring node leads to the next side's, from N to W to
        // S to E and back to N.
        for (int i = 0; i < 4; i++) ring[i].Next = ring[(i + 1) % 4];
        // The four spawn fields follow the order of sides.
        game.SpawnN = spawns[0];
        game.SpawnW = spawns[1];
        game.SpawnS = spawns[2];
        game.SpawnE = spawns[3];
    }

    static PathfindingNode Node(string name, Vector2 position)
    {
        GameObject node = new GameObject(name);
        node.transform.position = position;
        return node.AddComponent<PathfindingNode>();
    }
}
