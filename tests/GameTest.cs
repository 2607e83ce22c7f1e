// Runs the game through the example host, as a player drives it: one fresh world a test.
using System;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    /// <summary>
    /// A folder of its own for each test, so one test's saves and levels never reach another;
    /// Dispose deletes it.
    /// </summary>
    protected readonly string Data = Path.Combine(Path.GetTempPath(), "tripeaks-test-" + Guid.NewGuid().ToString("N"));

    // A fresh world in the data folder, started in the first scene or in scene (a debug or demo build).
    protected string Start(string scene = null, bool debug = false, bool demo = false)
    {
        // The game's statics outlive a world in one process (a real run has one world).
        Utils.ModalDialogs.Clear();
        Card.ListCards.Clear();
        CoinBonus.TotalCoinBonus = 0;
        CardBoard.TestingFromEditor = false;
        // The host's output during start is caught and returned; the finally restores the console
        // even when start throws.
        TextWriter console = Console.Out;
        StringWriter said = new StringWriter();
        Console.SetOut(said);
        try
        {
            Host.Start(Data, debug, scene, demo);
        }
        finally
        {
            Console.SetOut(console);
        }
        // wait 0 runs the first frame, so its output is returned too.
        return said + Do("wait 0");
    }

    // Runs the host's commands; returns all they printed.
    protected string Do(params string[] lines)
    {
        StringBuilder said = new StringBuilder();
        foreach (string line in lines)
            said.Append(Host.Execute(line));
        return said.ToString();
    }

    // A save with these players (the first active) as the game writes it.
    protected SaveData Save(params string[] names)
    {
        SaveData save = new SaveData();
        foreach (string name in names)
            save.playerList.Add(new Player(name));
        // -1 marks a save with no players.
        save.ActivePlayerIndex = names.Length > 0 ? 0 : -1;
        Directory.CreateDirectory(Data);
        File.WriteAllText(Path.Combine(Data, "save.sav"), JsonConvert.SerializeObject(save));
        return save;
    }

    protected SaveData Saved()
    {
        SaveData save = new SaveData();
        // Populating a new SaveData keeps its constructor's defaults for fields the file lacks.
        JsonConvert.PopulateObject(File.ReadAllText(Path.Combine(Data, "save.sav")), save);
        return save;
    }

    protected static GameObject Find(string path)
    {
        return EngineHost.Find(path);
    }

    protected static T Find<T>(string path) where T : Component
    {
        GameObject go = EngineHost.Find(path);
        return go == null ? null : go.GetComponent<T>();
    }

    public void Dispose()
    {
        // The world is replaced before its data folder is deleted.
        EngineHost.NewWorld();
        if (Directory.Exists(Data))
            Directory.Delete(Data, true);
    }
}
