/*
 * Builds a new in-process garden for each test by clearing the engine's object lists and the
 * game's statics, then building the scene and running one frame. Route and Place look up cells in
 * hexGrid.mainGrid, so they work only after Fresh.
 */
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
        // Empties the engine's private object lists through reflection, so nothing from an earlier
        // test survives.
        foreach (string list in new[] { "objects", "components", "toDestroy" })
        {
            ((IList)typeof(Engine).GetField(list, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        }
        Console.SetOut(TextWriter.Null);
        // A new working directory keeps any files the game writes apart from other tests.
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
        // At the default 0.05 seconds a frame, 20 frames make one second.
        for (int i = 0; i < count; i++)
        {
            Engine.Frame(seconds);
        }
    }

    /// <summary>Places the item with that index on cell (x, y), as loading a save does.</summary>
    public static gridObject Place(int item, int x, int y) => Find<hexGrid>().placeNewObject(Find<beeManager>().itemScriptables[item].placeable,
        hexGrid.mainGrid[x][y].transform.position, hexGrid.mainGrid[x][y]).GetComponent<gridObject>();

    public static beeLine Route(params int[] xy)
    {
        beeLine made = new beeLine { path = new System.Collections.Generic.List<gridCell>() };
        // Arguments are read as x, y pairs; (0, 0, 0, 1) gives cells [0][0] then [0][1], and an
        // odd count throws on the last index.
        for (int i = 0; i < xy.Length; i += 2)
        {
            made.path.Add(hexGrid.mainGrid[xy[i]][xy[i + 1]]);
        }
        return made;
    }

    public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
}
