using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game as the start does: a freshly loaded scene and its own PlayerPrefs folder.</summary>
public abstract class SceneTest
{
    readonly StringWriter output = new StringWriter();
    protected Game game;

    protected SceneTest()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory("sliding-blocks").FullName;
        Console.SetOut(output);
    }

    protected void Start()
    {
        game = new Game();
    }

    /// <summary>Types the commands and returns what the start printed for them.</summary>
    protected string Run(params string[] commands)
    {
        int from = output.ToString().Length;
        foreach (string command in commands)
        {
            game.Command(command);
        }
        return output.ToString().Substring(from);
    }

    protected static GameManager Manager { get { return GameManager.instance; } }

    protected static Vector3 At(string name)
    {
        return GameObject.Find(name).transform.position;
    }

    protected static string Moves { get { return Manager.levelMovesTextMesh.text; } }

    protected static string[] Stars { get { return Manager.stars.Select(s => s.spriteName).ToArray(); } }

    /// <summary>Level 1 solved in the given even number of moves: A up and down, then the main box out.</summary>
    protected void FinishLevel1(int moves)
    {
        Run("drag A 0 9");
        for (int i = 2; i < moves; i += 2)
        {
            Run("drag A 0 -8.2", "drag A 0 9");
        }
        Run("drag MainBox 30 0");
    }
}
