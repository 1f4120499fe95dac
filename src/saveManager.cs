/*
 * Keeps the game's state in step with a save file and estimates progress made while the game was
 * not running. SaveSystem calls the save* methods to fill its data structs and the load* methods
 * to push them back, and each method finds its game system with FindObjectOfType. Each save
 * records the current Unix time. Startup, regaining the app and the debug key each measure the
 * seconds since timeOfGameExit, move that mark to now and pass the gap to runEstimate. runEstimate
 * turns bee routes into per-second carrying limits and pushes flower output along them toward the
 * hive. It then credits nectar, flower pollen, honey recharge and bee energy for the gap.
 */
using UnityEngine;
using System.Collections.Generic;

/* The way the save system works is essentially that the save manager class takes in ref to a struct to save that information to.
 * each part of the system makes its own data struct in save system, then back up here fills in the struct for that system.
 * load then gets all the data and sends it to back up here for back up to give it back to the proper systems!
 * 
 * NOTE!!!!! So every system must be made to be accessed from FindObjectOfType!!!!
 */

public class saveManager : MonoBehaviour
{
    /// <summary>
    /// Unix seconds that elapsed time is measured from; set by loading, by each estimate, by
    /// pausing or losing focus and by the t key.
    /// </summary>
    public long timeOfGameExit;

    /// <summary>
    /// Template copied with Instantiate once per saved bee in loadBees.
    /// </summary>
    public beePrefab mybeePref;
    /// <summary>
    /// Seconds since the last automatic save.
    /// </summary>
    public float autoSaveTimer;

    private void OnAwake()
    {
    }

    /// <summary>
    /// Writes the save file as the application closes, so the stored quit time is the moment the
    /// game ended.
    /// </summary>
    private void OnApplicationQuit()
    {
        

        SaveSystem.Save();
    }

    private void OnApplicationFocus(bool isFocused)
    {
        // Losing focus saves and marks the time; regaining it measures the seconds since
        // timeOfGameExit, restarts that mark and runs the estimate for the gap.
        if (!isFocused)
        {
            SaveSystem.Save();
            timeOfGameExit = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
        else
        {
            // Example: a mark of 1000 read at 1600 gives 600 seconds, and the mark becomes 1600 so
            // the same span is not counted twice.
            long usedTime = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() - timeOfGameExit;
            timeOfGameExit = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            runEstimate(usedTime);
        }
    }

    private void OnApplicationPause(bool isPaused)
    {
        // Pausing saves and marks the time; resuming estimates progress for the seconds spent
        // paused.
        if (isPaused)
        {
            SaveSystem.Save();
            timeOfGameExit = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
        else
        {
            long usedTime = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() - timeOfGameExit;
            timeOfGameExit = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            runEstimate(usedTime);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // The grid is built first because loading places objects into hexGrid.mainGrid cells and
        // restores bee routes by cell coordinates.
        FindObjectOfType<hexGrid>().startUpSequence();
        // If loading throws, for example when no save file exists yet, the current scene is
        // written out and read back so every system still goes through its load path. A file that
        // exists but fails to load is first moved aside to save.save.bad, so it is not overwritten.
        try
        {
            SaveSystem.Load();
        }
        catch
        {
            if (System.IO.File.Exists(SaveSystem.saveFileName()))
            {
                System.IO.File.Move(SaveSystem.saveFileName(), SaveSystem.saveFileName() + ".bad", true);
            }
            SaveSystem.Save();
            SaveSystem.Load();
        }
        // timeOfGameExit now holds the quit time loaded from the file, so this gap is the time the
        // game was closed.
        long usedTime = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() - timeOfGameExit;
        timeOfGameExit = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        runEstimate(usedTime);
    }

    // Update is called once per frame
    void Update()
    {
        // Debug keys: s saves, l runs an estimate for the time since the mark, t resets the mark
        // to now.
        if (Input.GetKeyDown("s"))
        {
            SaveSystem.Save();
        }

        if (Input.GetKeyDown("l"))
        {
            long usedTime = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() - timeOfGameExit;
            timeOfGameExit = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            runEstimate(usedTime);
        }

        if (Input.GetKeyDown("t"))
        {
            timeOfGameExit = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        autoSaveTimer += Time.deltaTime;
        // Saves roughly every 30 seconds; the timer returns to 0 rather than keeping the
        // overshoot.
        if (autoSaveTimer > 30)
        {
            SaveSystem.Save();
            autoSaveTimer = 0;
        }
    }

    //save and load misc data

    public void saveMisc(ref miscSaveData data)
    {
        // Stored quit time that loadMisc hands back to timeOfGameExit, letting Start measure the
        // time away.
        data.timeOfQuit = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        data.nectarCount = beeManager.nectarCount;
        data.honeyRechargeTimes = honeyMenuManager.rechargeTimes;
        data.honeyNectarCounts = honeyMenuManager.nectarCounts;
    }

    public void loadMisc(miscSaveData data)
    {
        timeOfGameExit = data.timeOfQuit;

        beeManager.nectarCount = data.nectarCount;

        honeyMenuManager.rechargeTimes = data.honeyRechargeTimes;
        honeyMenuManager.nectarCounts = data.honeyNectarCounts;
    }

    #region//save and load items
    public void saveItems(ref allItemsData data)
    {
        // Stores only each item's ID, in inventory order; the array is sized to the list so the
        // indexes line up.
        data.allItems = new itemID[beeManager.playerItems.Count];
        int i = 0;
        foreach (item s in beeManager.playerItems)
        {
            data.allItems[i] = beeManager.playerItems[i].myItemID;
            i++;
        }
    }

    public void loadItems(allItemsData data)
    {
        // The inventory is rebuilt from scratch so loading never adds to items already held.
        beeManager.playerItems = new List<item>();

        beeManager bm = FindObjectOfType<beeManager>();

        foreach (itemID s in data.allItems)
        {
            // The saved ID's integer value indexes itemScriptables, so that list must stay in the
            // same order as the itemID values.
            beeManager.addToInventory(bm.itemScriptables[(int)s], 1, false);
        }
    }
    #endregion

    #region//save and load bees
    public void saveBees(ref allBeePrefData data)
    {
        data.allBees = doBeePack();
    }

    public void loadBees(allBeePrefData data)
    {
        // Bees are only restored when the manager has none, so a scene that already holds bees is
        // left as is.
        if (FindObjectOfType<beeManager>().myBees == null || FindObjectOfType<beeManager>().myBees.Count == 0)
        {
            List<beePrefab> newBeePrefs = new List<beePrefab>();
            foreach (beePrefData b in data.allBees)
            {
                // Each record gets a fresh copy of the template with its saved stats copied on.
                beePrefab newBeePref = Instantiate(mybeePref);
                newBeePref.name = b.name;
                newBeePref.baseSpeed = b.baseSpeed;
                newBeePref.baseFlyRange = b.baseFlyRange;
                newBeePref.energy = b.energy;
                newBeePref.maxEnergy = b.maxEnergy;
                newBeePref.pooped = b.pooped;
                // A route is restored only when one was saved. pathX and pathY are read with the
                // same index, so they must have equal length, and each pair is turned back into a
                // cell through hexGrid.tryFindCell.
                if(b.myBeeLine.pathX != null && b.myBeeLine.pathX.Length > 0)
                {
                    newBeePref.givenBeeLine = new beeLine();
                    newBeePref.givenBeeLine.direction = b.myBeeLine.direction;
                    newBeePref.givenBeeLine.path = new List<gridCell>();
                    for(int i = 0; i < b.myBeeLine.pathX.Length; i++)
                    {
                        newBeePref.givenBeeLine.path.Add(hexGrid.tryFindCell(b.myBeeLine.pathX[i], b.myBeeLine.pathY[i]));
                    }
                }
                newBeePrefs.Add(newBeePref);
            }

            // The new list replaces the manager's bees before createBeeObjects builds their scene
            // objects.
            FindObjectOfType<beeManager>().myBees = newBeePrefs;
            FindObjectOfType<beeManager>().createBeeObjects(true);
        }
    }
    /// <summary>
    /// Converts the manager's bees into save records in list order; myInstanceNUMBER is simply the
    /// bee's position in that list.
    /// </summary>
    public beePrefData[] doBeePack()
    {
        List<beePrefab> allBeePrefs = FindObjectOfType<beeManager>().myBees;

        beePrefData[] thingToRet = new beePrefData[allBeePrefs.Count];

        for (int i = 0; i < thingToRet.Length; i++)
        {
            thingToRet[i] = new beePrefData();
            thingToRet[i].name = allBeePrefs[i].name;
            thingToRet[i].baseSpeed = allBeePrefs[i].baseSpeed;
            thingToRet[i].baseFlyRange = allBeePrefs[i].baseFlyRange;
            thingToRet[i].myInstanceNUMBER = i;
            thingToRet[i].energy = allBeePrefs[i].energy;
            thingToRet[i].maxEnergy = allBeePrefs[i].maxEnergy;
            thingToRet[i].pooped = allBeePrefs[i].pooped;
            // A route is kept only for a bee whose scene object exists, carries a bee component,
            // is clickable and has a movePath. Every other bee gets null path arrays, which
            // loadBees reads as no route.
            if (allBeePrefs[i].myInstance != null)
            {
                bee instanceBee = allBeePrefs[i].myInstance.GetComponent<bee>();
                if(allBeePrefs[i].myInstance != null && instanceBee != null && instanceBee.isClickable && instanceBee.movePath != null)
                {
                    Debug.Log("gonna keep a beeline!");
                    thingToRet[i].myBeeLine = new beeLineData();
                    thingToRet[i].myBeeLine.pathX = new int[instanceBee.movePath.path.Count];
                    thingToRet[i].myBeeLine.pathY = new int[instanceBee.movePath.path.Count];
                    thingToRet[i].myBeeLine.direction = instanceBee.movePath.direction;
                    int count = 0;
                    // Each cell on the path is stored as its two grid coordinates, split across
                    // pathX and pathY at the same index.
                    foreach (gridCell g in instanceBee.movePath.path)
                    {
                        thingToRet[i].myBeeLine.pathX[count] = g.myGridPos[0];
                        thingToRet[i].myBeeLine.pathY[count] = g.myGridPos[1];
                        count++;
                    }
                }
                else
                {
                    thingToRet[i].myBeeLine.pathX = null;
                    thingToRet[i].myBeeLine.pathY = null;
                }
            }
            else
            {
                thingToRet[i].myBeeLine.pathX = null;
                thingToRet[i].myBeeLine.pathY = null;
            }
        }
        return thingToRet;
    }
    #endregion

    #region//save and load gridObjects
    public void saveGridObjects(ref allGridObjectData data)
    {
        data.allGridObjects = doGridObjectsPack();
    }

    public void loadGridObjects(allGridObjectData data)
    {
        hexGrid fhg = FindObjectOfType<hexGrid>();
        beeManager bm = FindObjectOfType<beeManager>();
        

        foreach (GridObjectData g in data.allGridObjects)
        {
            // Records marked itemID.empty stand for objects that had no item when saved and are
            // not recreated.
            if (g.myPrefabType != itemID.empty)
            {
                // The placeable comes from itemScriptables by the saved ID and goes to the saved
                // world position, on the cell found in hexGrid.mainGrid by the saved coordinates.
                gridObject placeThis = fhg.placeNewObject(bm.itemScriptables[(int)g.myPrefabType].placeable, g.position, hexGrid.mainGrid[g.hexCoordinates[0]][g.hexCoordinates[1]]).GetComponent<gridObject>();
                // Pollination state is only restored on objects that carry a flower.
                if (placeThis.myFlower != null)
                {
                    placeThis.pollenated = g.pollenated;
                    placeThis.myFlower.pollenationPoints = g.pollenationPoints;
                }
            }
        }

        // A save without a hive still ends with one, since the starting hive is placed when none
        // was loaded.
        if (FindObjectOfType<beeHive>() == null)
        {
            FindObjectOfType<hexGrid>().placeStartingBeeHive();
        }
    }
    public GridObjectData[] doGridObjectsPack()
    {
        // Every grid object in the scene gets a record, so the array length matches the object
        // count even for objects without an item.
        gridObject[] allGridObjs = FindObjectsOfType<gridObject>();
        GridObjectData[] thingToRet = new GridObjectData[allGridObjs.Length];

        for (int i = 0; i < thingToRet.Length; i++)
        {
            if (allGridObjs[i].myItem != null)
            {
                thingToRet[i] = new GridObjectData();
                thingToRet[i].myPrefabType = allGridObjs[i].myItem.myItemID;
                thingToRet[i].position = allGridObjs[i].gameObject.transform.position;
                thingToRet[i].hexCoordinates = allGridObjs[i].myCell.myGridPos;
                if (allGridObjs[i].myFlower != null)
                {
                    thingToRet[i].pollenated = allGridObjs[i].pollenated;
                    thingToRet[i].pollenationPoints = allGridObjs[i].myFlower.pollenationPoints;
                }
            }
            else
            {
                // Objects without an item are written as itemID.empty so loadGridObjects can skip
                // them.
                thingToRet[i] = new GridObjectData();
                thingToRet[i].myPrefabType = itemID.empty;
            }
        }
        return thingToRet;
    }
    #endregion

    /// <summary>
    /// Credits progress for usedTime seconds away by modelling nectar as a per-second flow from
    /// flowers, through bee routes, to the hive.
    /// </summary>
    public void runEstimate(long usedTime)
    {
        Debug.Log("Time elapsed since save " + usedTime);
        // Both tables are rebuilt on every call, so no capacity or output carries over from an
        // earlier estimate.
        pollenNetwork.throughput = new Dictionary<gridObject, Dictionary<gridObject, float>>();

        gridObject[] allGridObjects = FindObjectsOfType<gridObject>();
        pollenNetwork.nectarProduction = new Dictionary<gridObject, float>();
        foreach (gridObject g in allGridObjects)
        {
            if(g.myFlower != null)
            {
                // A flower yields 1 divided by pollenRespawnMax per second; anything else starts
                // with no output of its own.
                pollenNetwork.nectarProduction[g] = 1 / g.myFlower.pollenRespawnMax;
            }
            else
            {
                pollenNetwork.nectarProduction[g] = 0;
            }
        }
        int i = 0;
        foreach (bee g in FindObjectsOfType<bee>())
        {
            float tripTime = 0;
            // Only clickable bees with a route add carrying capacity; each route's capacity is
            // pollenCapacity divided by the seconds one full trip takes.
            if (g.movePath != null && g.isClickable)
            {
                // The same first and last cell means a loop flown one way. Example: 5 cells, 3
                // stops, maxMoveTimer 1, maxStopTime 2 and capacity 4 give 4 + 4 = 8 seconds, so
                // each stop-to-next-stop edge carries 0.5 per second.
                if (g.movePath.path[0] == g.movePath.path[g.movePath.path.Count - 1])
                {
                    Debug.Log("bee has loop");
                    tripTime += (g.movePath.path.Count - 1) * g.maxMoveTimer;
                    tripTime += (g.movePath.stops.Count - 1) * g.maxStopTime;
                    for (i = 0; i + 1 < g.movePath.stops.Count; i++)
                    {
                        if(pollenNetwork.throughput.ContainsKey(g.movePath.stops[i]) == false)
                        {
                            pollenNetwork.throughput[g.movePath.stops[i]] = new Dictionary<gridObject, float>();
                        }
                        // Assignment, not addition: a later bee on the same pair of stops replaces
                        // this value.
                        pollenNetwork.throughput[g.movePath.stops[i]][g.movePath.stops[i + 1]] = g.pollenCapacity / tripTime;
                    }
                }
                else
                {
                    Debug.Log("bee has one line");
                    // An open route is flown out and back, so both times double. The same example
                    // takes 16 seconds, and each edge carries 0.25 per second in both directions.
                    tripTime += (g.movePath.path.Count - 1) * g.maxMoveTimer * 2;
                    tripTime += (g.movePath.stops.Count - 1) * g.maxStopTime * 2;
                    for (i = 0; i + 1 < g.movePath.stops.Count; i++)
                    {
                        if (pollenNetwork.throughput.ContainsKey(g.movePath.stops[i]) == false)
                        {
                            pollenNetwork.throughput[g.movePath.stops[i]] = new Dictionary<gridObject, float>();
                        }
                        pollenNetwork.throughput[g.movePath.stops[i]][g.movePath.stops[i + 1]] = g.pollenCapacity / tripTime;
                        if (pollenNetwork.throughput.ContainsKey(g.movePath.stops[i + 1]) == false)
                        {
                            pollenNetwork.throughput[g.movePath.stops[i + 1]] = new Dictionary<gridObject, float>();
                        }
                        pollenNetwork.throughput[g.movePath.stops[i + 1]][g.movePath.stops[i]] = g.pollenCapacity / tripTime;
                    }
                }
            }
        }
        // Hop counts from the hive. When none are found the estimate ends here, so nectar, honey
        // recharge and bee energy stay as they were.
        Dictionary<gridObject, int> stopsFromGoal = pollenNetwork.getStopsFromGoal(flower.findBeeHive().myGridObj);
        if (stopsFromGoal == null || stopsFromGoal.Count == 0)
        {
            Debug.Log("bweh, broken");
            return;
        }
        List<gridObject> connectedGridObjects = new List<gridObject>();
        // Only objects reachable from the hive take part in the transfer.
        foreach (gridObject g in allGridObjects)
        {
            if (g != null && stopsFromGoal.ContainsKey(g))
            {
                connectedGridObjects.Add(g);
            }
        }
        Debug.Log("connected count:" + connectedGridObjects.Count);
        List<gridObject> connectedInOrder = new List<gridObject>();
        i = 0;
        // Selection sort by hop count, smallest first; on a tie the earlier object keeps its place
        // because the comparison is strict. The first entry is the one treated as the hive below.
        while (connectedGridObjects.Count > 0)
        {
            int j;
            int minIndex = 0;
            for (j = 0; j < connectedGridObjects.Count; j++)
            {
                if (stopsFromGoal[connectedGridObjects[j]] < stopsFromGoal[connectedGridObjects[minIndex]])
                {
                    minIndex = j;
                }
            }
            connectedInOrder.Add(connectedGridObjects[minIndex]);
            connectedGridObjects.RemoveAt(minIndex);
        }
        if (connectedGridObjects.Count > 0)
        {
            connectedInOrder.Add(connectedGridObjects[0]);
        }
        Debug.Log("sorted count:" + connectedInOrder.Count);
        string sortedNames = "sorted values:";
        foreach (gridObject g in connectedInOrder)
        {
            sortedNames += " " + g.gameObject.name;
        }
        Debug.Log(sortedNames);

        // A copy is kept because connectedInOrder is emptied from the back, while allConnected is
        // still needed for neighbour checks and the payout.
        List<gridObject> allConnected = new List<gridObject>(connectedInOrder);

        // Works from the farthest object inward, moving each object's output one hop closer until
        // only the first, hive-side entry holds the total.
        while (connectedInOrder.Count > 1)
        {
            List<gridObject> moveInto = new List<gridObject>();
            gridObject movingOut = connectedInOrder[connectedInOrder.Count - 1];
            int outSide = stopsFromGoal[movingOut];
            foreach (gridObject g in allConnected)
            {
                // Receivers are network neighbours of the object being emptied that sit strictly
                // fewer hops from the hive.
                if (pollenNetwork.netDict.ContainsKey(g) && pollenNetwork.netDict[g].Contains(movingOut) && stopsFromGoal[g] < outSide)
                {
                    moveInto.Add(g);
                    Debug.Log("added something cooool");
                }
            }
            foreach (gridObject g in moveInto)
            {
                // A neighbour that no bee route links to this object is skipped.
                if (pollenNetwork.throughput.ContainsKey(movingOut) == false || pollenNetwork.throughput[movingOut].ContainsKey(g) == false)
                {
                    Debug.Log("dict was missing (" + movingOut.gameObject.name + ") -> (" + g.gameObject.name + ")");
                    continue;
                }
                // Example: output 0.3 over an edge of 0.5 moves all 0.3, leaves the edge at 0.2
                // and stops. Output 0.8 over 0.5 moves 0.5, zeroes the edge and tries the next
                // receiver with the remaining 0.3, which stays put if no receiver takes it.
                if (pollenNetwork.nectarProduction[movingOut] <= pollenNetwork.throughput[movingOut][g])
                {
                    Debug.Log("successful transfer (" + movingOut.gameObject.name + ") -" + pollenNetwork.throughput[movingOut][g] + "-> (" + g.gameObject.name + ")");
                    pollenNetwork.nectarProduction[g] += pollenNetwork.nectarProduction[movingOut];
                    
                    pollenNetwork.throughput[movingOut][g] -= pollenNetwork.nectarProduction[movingOut];
                    pollenNetwork.nectarProduction[movingOut] = 0;

                    break;
                }
                else
                {
                    Debug.Log("partial transfer (" + movingOut.gameObject.name + ") -" + pollenNetwork.throughput[movingOut][g] + "-> (" + g.gameObject.name + ")");
                    pollenNetwork.nectarProduction[g] += pollenNetwork.throughput[movingOut][g];
                    pollenNetwork.nectarProduction[movingOut] -= pollenNetwork.throughput[movingOut][g];
                    
                    pollenNetwork.throughput[movingOut][g] = 0;
                }
            }
            connectedInOrder.RemoveAt(connectedInOrder.Count - 1);
        }
        if (connectedInOrder.Count > 0)
        {
            Debug.Log(connectedInOrder[0].gameObject.name + " final hive nectar per second: " + pollenNetwork.nectarProduction[connectedInOrder[0]]);
            // Hive rate times seconds away, truncated to whole nectar: 0.25 per second over 600
            // seconds adds 150.
            beeManager.nectarCount += (int)((pollenNetwork.nectarProduction[connectedInOrder[0]]) * ((int)usedTime));
            foreach (gridObject g in allGridObjects)
            {
                Debug.Log("somethign happen");
                int nectar = 0;
                // Per-object pollen: an unpollinated flower gets none. An object outside the
                // network, or with output left after the transfer, gets its leftover rate times
                // the gap. Otherwise a flower gets a single pollen once the gap reaches
                // pollenRespawnMax.
                if(g.myFlower != null && g.pollenated == false)
                {
                    nectar = 0;
                    Debug.Log("flower isnt pollenated!");
                }
                else if(allConnected.Contains(g) == false || pollenNetwork.nectarProduction[g] > 0)
                {
                    nectar = (int)((pollenNetwork.nectarProduction[g]) * ((int)usedTime));
                    Debug.Log("flower is gonna have emassed nectar!");
                }
                else if(g.myFlower != null && (int)usedTime >= g.myFlower.pollenRespawnMax)
                {
                    nectar = 1;
                    Debug.Log("flower gets a safety nectar");
                }

                // The amount is capped at the object's pollenCapacity.
                if(nectar > g.pollenCapacity)
                {
                    nectar = g.pollenCapacity;
                }

                Debug.Log("EN: " + nectar);

                // New pollen is only spawned on a flower whose pollen list exists and is empty,
                // with one makeNewNectar call per unit.
                if(g.myFlower != null && g.myPollen != null && g.myPollen.Count == 0)
                {
                    Debug.Log("my flower exists!");
                    Debug.Log((int)usedTime + " vs " + g.myFlower.pollenRespawnMax);
                    while(nectar > 0)
                    {
                        Debug.Log("emassed nectar made!");
                        g.myFlower.makeNewNectar();
                        nectar--;
                    }
                }
            }
        }

        // Honey recharge timers count down by the seconds away and stop at 0.
        for (int j = 0; j < honeyMenuManager.rechargeTimes.Length; j++)
        {
            honeyMenuManager.rechargeTimes[j] -= (int)usedTime;
            if(honeyMenuManager.rechargeTimes[j] < 0)
            {
                honeyMenuManager.rechargeTimes[j] = 0;
            }
        }

        // Bees with no scene object, not clickable, or pooped are treated as resting and regain
        // energy; the others spend it.
        foreach (beePrefab b in FindObjectOfType<beeManager>().myBees)
        {
            //energy gain
            if (b.myInstance == null || b.myInstance.GetComponent<gridObject>().isClickable == false || b.pooped == true)
            {
                // Rest recovers one energy per 1.5 seconds; pooped only clears once energy reaches
                // maxEnergy.
                b.energy += ((int)usedTime) / 1.5f;
                if (b.energy >= b.maxEnergy)
                {
                    b.pooped = false;
                    b.energy = b.maxEnergy;
                }
                continue;
            }

            //time was too much for the energy
            b.energy -= ((int)usedTime);
            // A working bee spends one energy per second, and if that runs out the overdrawn
            // seconds count as rest at the 1.5 rate. Energy 100 over 400 seconds is -300, giving
            // 200. With maxEnergy 150 the bee ends full and active; below it the bee is put to
            // sleep with takeNap and marked pooped.
            if (b.energy <= 0)
            {
                b.energy = Mathf.Abs(b.energy / 1.5f);
                if (b.energy > b.maxEnergy)
                { 
                    b.energy = b.maxEnergy;
                    b.pooped = false;
                    continue;
                }
                else
                {
                    b.myInstance.GetComponent<gridObject>().takeNap();
                    b.pooped = true;
                }
            }
            else
            {
                b.pooped = false;
            }

        }
    }
}
