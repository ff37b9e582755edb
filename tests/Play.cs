// Test helper: a game started through the host in a fresh save folder, its output captured.
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Play
{
    public readonly string Save;
    private readonly StringWriter output = new StringWriter();

    public Play(string save = null)
    {
        Save = save ?? Path.Combine(Path.GetTempPath(), "program-test-" + Guid.NewGuid().ToString("N"));
        Console.SetOut(output);
        // A game starts in a fresh process: the scripts' statics as a process begins them.
        ChangePlanet.IsInit = true;
        // The same dice every run, so that a test's play is repeatable.
        UnityEngine.Random.InitState(1);
        Game.Start(Save);
    }

    /// <summary>Runs host commands, one a line; returns what they printed.</summary>
    public string Run(string commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (string line in commands.Split('\n')) Game.Command(line);
        return output.ToString().Substring(from);
    }

    public string Log { get { return output.ToString(); } }
}
