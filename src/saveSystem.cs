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
        saveManager pleaseWork = FindObjectOfType<saveManager>();
        pleaseWork.saveMisc(ref _saveData.miscData);
        pleaseWork.saveBees(ref _saveData.beePrefData);
        pleaseWork.saveItems(ref _saveData.itemData);
        pleaseWork.saveGridObjects(ref _saveData.gridData);
    }
    private static void HandleLoadData()
    {
        saveManager pleaseWork = FindObjectOfType<saveManager>();
        pleaseWork.loadMisc(_saveData.miscData);
        // Grid objects load before items and bees, so the hive and flowers already exist when bees
        // and their routes are rebuilt.
        pleaseWork.loadGridObjects(_saveData.gridData);
        pleaseWork.loadItems(_saveData.itemData);
        pleaseWork.loadBees(_saveData.beePrefData);
    }

}
