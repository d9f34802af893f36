using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Engine state is static: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Loads the example's scene and plays it as the engine does
static class Play
{
    public const float FRAME = 1f / 60;

    public static GameController Load()
    {
        Scene.Register();
        SceneManager.LoadScene("scene");
        Engine.Step(FRAME);
        return GameController.obj;
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Step(FRAME);
    }

    // A UI button
    public static void Button(string method, object argument = null)
    {
        GameController.obj.gameObject.SendMessage(method, argument);
    }

    // Starts playing with no spawns of its own, so a test places its cars
    public static GameController Playing()
    {
        GameController game = Load();
        Button("INPUT_CloseInstructions");
        game.spawnTimer = -1000;
        return game;
    }

    public static Car CarAt(PathfindingNode node)
    {
        Car car = UnityEngine.Object.Instantiate(GameController.obj.CarPrefab);
        car.transform.position = node.transform.position;
        car.NextNode = node;
        return car;
    }

    // Standard output and error while the action runs
    public static string Output(Action action)
    {
        TextWriter output = Console.Out, error = Console.Error;
        StringWriter captured = new StringWriter();
        Console.SetOut(captured);
        Console.SetError(captured);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(output);
            Console.SetError(error);
        }
        return captured.ToString();
    }
}
