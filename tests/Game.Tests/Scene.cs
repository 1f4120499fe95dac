using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>A new garden in this process, as the player builds it, in its own folder.</summary>
public static class Scene
{
    public static mouse Fresh()
    {
        foreach (string list in new[] { "objects", "components", "toDestroy" })
        {
            ((IList)typeof(Engine).GetField(list, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        }
        Console.SetOut(TextWriter.Null);
        Environment.CurrentDirectory = Directory.CreateTempSubdirectory("garden").FullName;
        hexGrid.mainGrid.Clear();
        beeManager.nectarCount = 0;
        beeManager.playerItems.Clear();
        beeHive.allPaths.Clear();
        beeHive.myBees.Clear();
        beeHive.myBeeInt = 0;
        honeyMenuManager.rechargeTimes = null;
        honeyMenuManager.nectarCounts = null;
        mouse pointer = Garden.Build();
        Frames(1);
        return pointer;
    }

    public static void Frames(int count, float seconds = 0.05f)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame(seconds);
        }
    }

    public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
}
