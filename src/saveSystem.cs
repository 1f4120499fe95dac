/*
 * Writes the game state to a JSON file and reads it back, with saveManager filling and consuming
 * one struct per system. Save gathers into the static _saveData and then writes it; Load reads
 * into it and then hands each part out. Load throws when the file is missing or unreadable, which
 * saveManager.Start catches.
 */
using UnityEngine;
using System.IO;

public class SaveSystem : MonoBehaviour
{
    [System.Serializable]
    public struct SaveData
    {
        public miscSaveData miscData;
        public allBeePrefData beePrefData;
        public allItemsData itemData;
        public allGridObjectData gridData;
        //add more data datas if you need!
    }

    /// <summary>
    /// Shared buffer between gathering and writing, and between reading and applying.
    /// </summary>
    private static SaveData _saveData;



    /// <summary>
    /// persistentDataPath is Unity's per-platform writable folder, so the file survives restarts.
    /// </summary>
    public static string saveFileName()
    {
        //this works for a bunch of platforms as
        return Application.persistentDataPath + "/save.save";
    }

    public static void Save()
    {
        HandleSaveData();
        File.WriteAllText(saveFileName(), JsonUtility.ToJson(_saveData));
    }

    public static void Load()
    {
        _saveData = JsonUtility.FromJson<SaveData>(File.ReadAllText(saveFileName()));
        HandleLoadData();
    }

    private static void HandleSaveData()
    {
        saveManager manager = FindObjectOfType<saveManager>();
        manager.saveMisc(ref _saveData.miscData);
        manager.saveBees(ref _saveData.beePrefData);
        manager.saveItems(ref _saveData.itemData);
        manager.saveGridObjects(ref _saveData.gridData);
    }
    private static void HandleLoadData()
    {
        saveManager manager = FindObjectOfType<saveManager>();
        manager.loadMisc(_saveData.miscData);
        // Grid objects load before items and bees, so the hive and flowers already exist when bees
        // and their routes are rebuilt.
        manager.loadGridObjects(_saveData.gridData);
        manager.loadItems(_saveData.itemData);
        manager.loadBees(_saveData.beePrefData);
    }

}

[System.Serializable]
public struct miscSaveData
{
    public long timeOfQuit;
    public int nectarCount;
    public float[] honeyRechargeTimes;
    public int[] honeyNectarCounts;
}

[System.Serializable]
public struct allBeePrefData
{
    public beePrefData[] allBees;
}

[System.Serializable]
public struct beePrefData
{
    public string name;
    public float baseSpeed;
    public int baseFlyRange;
    public int myInstanceNUMBER;
    public float energy;
    public float maxEnergy;
    public bool pooped;
    public beeLineData myBeeLine;
}

/// <summary>
/// A bee's route as the grid coordinates of its cells, split across pathX and pathY.
/// </summary>
[System.Serializable]
public struct beeLineData
{
    public int[] pathX;
    public int[] pathY;
    public int direction;
}

[System.Serializable]
public struct allItemsData
{
    public itemID[] allItems;
}

[System.Serializable]
public struct allGridObjectData
{
    public GridObjectData[] allGridObjects;
}

[System.Serializable]
public struct GridObjectData
{
    public itemID myPrefabType;
    public Vector3 position;
    public int[] hexCoordinates;
    public bool pollenated;
    public int pollenationPoints;
}
