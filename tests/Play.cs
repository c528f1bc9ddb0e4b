using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The tests share the scene, SoundManager.instance and the stand-ins' services.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a fresh title scene, as the start begins, and plays through its commands.</summary>
public abstract class Play {
    readonly StringWriter output = new StringWriter();

    protected Play() {
        Console.SetOut(output);
        SoundManager.instance = null;
        Host.Begin();
    }

    /// <summary>Runs the commands as typed at the start and returns what they printed.</summary>
    protected string Run(params string[] commands) {
        int from = output.GetStringBuilder().Length;
        foreach (string command in commands) {
            Host.Command(command);
        }
        return output.ToString().Substring(from);
    }

    protected string Printed {
        get { return output.ToString(); }
    }

    protected static GameObject[] Named(string name) {
        return Engine.objects.Where(o => o.name == name).ToArray();
    }

    protected static T Find<T>(string name) where T : Component {
        return GameObject.Find(name).GetComponent<T>();
    }
}
