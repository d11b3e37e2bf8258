using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh at the main menu, with its own saved progress, a seeded random
/// and the host's output captured.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string prefs = Path.GetTempFileName();
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("LANEBATTLE_PREFS", prefs);
        UnityEngine.Random.InitState(11);
        Engine.Reset();
        GeneralSettings.IsMute = false;
        GeneralSettings.SmackTalkEnabled = false;
        GeneralSettings.MissionID = -1;
        Common.NewGame();
        Console.SetOut(output);
        Host.Start();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefs);
    }

    /// <summary>Typed commands, as a player types them; returns what they printed.</summary>
    protected string Run(params string[] commands)
    {
        output.GetStringBuilder().Clear();
        foreach (string command in commands)
        {
            Host.Execute(command);
        }
        return output.ToString();
    }

    protected static GameObject Find(string path) => GameObject.Find(path);

    protected static T Get<T>(string path) where T : Component => GameObject.Find(path).GetComponent<T>();

    /// <summary>Saved progress for a fresh player, as an earlier session would have left it.</summary>
    protected static void Saved(int rubies, string unlockedFactions = "0,1,2")
    {
        PlayerPrefs.SetInt("coin", rubies);
        PlayerPrefs.SetString("UnlockedFactions", unlockedFactions);
        Common.NewGame();
    }

    /// <summary>A new skirmish with the first three factions (Kingdom, Undead, Demons).</summary>
    protected void StartSkirmish()
    {
        Run("click GameSelection", "click newgame",
            "drag Faction1 Slot1", "drag Faction2 Slot2", "drag Faction3 Slot3",
            "click FactionSelection/StartButton", "wait 1");
    }

    /// <summary>
    /// A skirmish whose turn has started on an empty field: no enemy wave, obstacles or
    /// collectibles, so a test places just the units it needs.
    /// </summary>
    protected void StartEmptyTurn()
    {
        StartSkirmish();
        System.Array.Clear(Common.enemy.Ai.EnemyGrid);
        foreach (PixelInteractable unit in Units().Where(u => u.ObjectType != PixelObjectType.building))
        {
            unit.Destroy();
        }
        Run("click Main Camera/StartTurn");
    }

    /// <summary>Runs frames until the condition holds, at most for the given game time.</summary>
    protected static bool WaitFor(System.Func<bool> condition, float seconds)
    {
        for (float waited = 0; waited < seconds; waited += Time.deltaTime)
        {
            if (condition())
            {
                return true;
            }
            Engine.Step();
        }
        return condition();
    }

    protected static PixelInteractable[] Units() => Common.gameManager.interactableInGame.Values.SelectMany(l => l).ToArray();

    /// <summary>A minion summoned for owner in a lane and put at a column's tile.</summary>
    protected static PixelMinion Place(int id, Owner owner, int lane, int column)
    {
        GameObject go = Common.gameManager.AddMinion(lane, id, owner);
        go.transform.position = PixelTerrain.GetTilePosition(column, lane);
        return go.GetComponent<PixelMinionView>().Controller;
    }

    protected static string Card(string name) => "Main Camera/ActionBar/" + name + "_action";

    protected static int Count(string name) => Engine.LiveObjects().Count(g => g.name == name);
}
