/*
 * Hands new flight paths to bees and tracks them. The bee list and the full path list are static,
 * so every hive shares them, while each hive's own list keeps only its newest paths, at most one
 * per bee. placeExistingBee spawns a hidden bee at the hive and may send it out on its saved path
 * through newPathAdded.
 */
using System.Collections.Generic;
using UnityEngine;

public class beeHive : MonoBehaviour
{
    public gridObject myGridObj;
    public GameObject beeObjectPrefab;
    public List<beeLine> myPaths = new List<beeLine>();
    public static int myBeeInt = 0;
    public static List<beeLine> allPaths = new List<beeLine>();
    public static List<bee> myBees = new List<bee>();

    public bool dropOffPoint = false;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void newPathAdded (beeLine newPath, bee specificBee)
    {
        // A path that ends on its starting cell gets direction 1; any other path gets 0.
        if (newPath.path[0] == newPath.path[newPath.path.Count - 1])
        {
            newPath.direction = 1;
        }
        else
        {
            newPath.direction = 0;
        }

        myPaths.Add(newPath);
        allPaths.Add(newPath);
        // Drops the oldest paths until there are no more paths than bees.
        while (myPaths.Count > myBees.Count)
        {
            myPaths.RemoveAt(0);
        }
        if (specificBee != null)
        {
            specificBee.fromHive(newPath, myGridObj.myCell);
        }
        else
        {
            if (myBees.Count > 0)
            {
                // Round-robin, starting after the last bee used, skips pooped bees with at most
                // one try per bee. With 3 bees and myBeeInt 2, the index steps to 3, wraps to 0,
                // and bee 0 gets the path if it is not pooped. If every bee is pooped, no bee gets
                // it.
                int myStartPos = myBeeInt;
                int tries = 0;
                myBeeInt += 1;
                while (!(myBeeInt == myStartPos) && tries < myBees.Count)
                {
                    if (myBeeInt >= myBees.Count)
                    {
                        myBeeInt = 0;
                    }
                    if (!myBees[myBeeInt].myBeePref.pooped)
                    {
                        myBees[myBeeInt].fromHive(newPath, myGridObj.myCell);
                        break;
                    }
                    myBeeInt += 1;
                    tries += 1;
                }
            }
        }

        // Prunes every hive's list of any path no longer in allPaths.
        foreach (beeHive bHive in FindObjectsOfType<beeHive>())
        {
            int p = 0;
            while (p < bHive.myPaths.Count)
            {

                if (!allPaths.Contains(bHive.myPaths[p]))
                {
                    bHive.myPaths.RemoveAt(p);
                }
                else
                {
                    p += 1;
                }
            }
        }


    }

    public void placeExistingBee(beePrefab beeStats, bool outOfHive)
    {
        GameObject newBee = Instantiate(beeObjectPrefab, transform.position, transform.rotation);
        bee beeScript = newBee.GetComponent<bee>();


        beeScript.speed = beeStats.baseSpeed;
        beeScript.flyRange = beeStats.baseFlyRange;
        beeScript.myName = beeStats.name;
        // Links the stats to the new object, which marks this bee as placed for createBeeObjects.
        beeStats.myInstance = newBee;

        beeScript.hideMe();

        beeScript.myBeePref = beeStats;

        
        myBees.Add(beeScript);
        if (outOfHive)
        {
            if (beeStats.givenBeeLine != null)
            {
                newPathAdded(beeStats.givenBeeLine, beeScript);
            }
        }


    }
}
