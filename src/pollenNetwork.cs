/*
 * Builds a shared static graph that links pollen nodes lying one after another along active bee
 * paths. It counts hops outward from a goal node through that graph and prunes flower pollination
 * sources that are no longer linked. workOutNetwork writes netDict from the paths gathered by
 * sumAllBeeLines. getStopsFromGoal and updateAllStops then read it, so the graph must be built
 * before either is called; updatePollenNetwork runs these steps in that order. The Space key
 * rebuilds the graph and logs it.
 */
using System.Collections.Generic;
using UnityEngine;

public class pollenNetwork : MonoBehaviour
{
    /// <summary>
    /// Rebuilt from scratch by workOutNetwork. Walks go from a key to its list, so a node that
    /// never became a key has no onward links.
    /// </summary>
    public static Dictionary<gridObject, List<gridObject>> netDict; //defines who's connected to who, self's the outgoing pollen node, List is the "incoming" pollen nodes
    public static Dictionary<gridObject, Dictionary<gridObject, float>> throughput;
    public static Dictionary<gridObject, float> nectarProduction;

    public static Dictionary<gridCell, List<gridCell>> netDictCells;

    public const bool usePhysicalPollen = false;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Debug key: rebuilds the links and logs each node's list, but unlike updatePollenNetwork
        // it leaves path stops and flower sources untouched.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            workOutNetwork(pollenNetwork.sumAllBeeLines());
            Debug.Log("made a cool network!");
            foreach(gridObject g in netDict.Keys)
            {
                string network = "";

                foreach(gridObject g2 in netDict[g])
                {
                    network = network + ", " + g2.myName;
                }
                Debug.Log(g.myName + " : " + network);
            }
        }
    }

    /// <summary>
    /// updateAllStops reads netDict, so the network has to be rebuilt first.
    /// </summary>
    public static void updatePollenNetwork()
    {
        workOutNetwork(pollenNetwork.sumAllBeeLines());
        updateAllStops();
        Debug.Log("updated network!");
    }

    /// <summary>
    /// Recomputes stops for every path. It then drops any pollination source no longer linked to
    /// its flower in either direction, and resets the flower's points when the last one goes. A
    /// flower with no recorded sources, such as one restored from a save, keeps its points.
    /// </summary>
    public static void updateAllStops()
    {
        // Stops are recomputed for every gridObject with a path, not only the bees whose paths
        // feed the network.
        gridObject[] gridObjs = GameObject.FindObjectsOfType<gridObject>();
        foreach(gridObject gro in gridObjs)
        {
            if(gro.movePath != null && gro.movePath.path != null)
            {
                gro.movePath.stops = mouse.findStops(gro.movePath.path);
            }
        }

        flower[] flowers = GameObject.FindObjectsOfType<flower>();
        foreach (flower flow in flowers)
        {
            if(flow.myGridObj != null)
            {
                int flowIndex = 0;
                int sourceCount = flow.pollenatedFromFlowers.Count;
                // The index advances only when an entry is kept; RemoveAt moves the next entry
                // into the same slot. Null entries are removed too.
                while(flowIndex < flow.pollenatedFromFlowers.Count)
                {
                    gridObject flowPoll = flow.pollenatedFromFlowers[flowIndex];
                    if (flowPoll != null)
                    {
                        // A link in either direction keeps the source. netDict must already be
                        // built here or this lookup throws.
                        if ((netDict.ContainsKey(flowPoll) && netDict[flowPoll].Contains(flow.myGridObj)) ||
                        (netDict.ContainsKey(flow.myGridObj) && netDict[flow.myGridObj].Contains(flowPoll)))
                        {
                            Debug.Log("alls good for this flower!");
                            flowIndex++;
                            continue;
                        }
                    }
                    flow.pollenatedFromFlowers.RemoveAt(flowIndex);
                }

                if(sourceCount > 0 && flow.pollenatedFromFlowers.Count == 0)
                {
                    flow.setPollenationPoints(0);
                }
            }
        }
    }

    /// <summary>
    /// Only clickable bees with a path contribute, taken from the active scene objects that
    /// FindObjectsOfType returns.
    /// </summary>
    public static List<beeLine> sumAllBeeLines()
    {
        List<beeLine> outList = new List<beeLine>();

        bee[] allBees = GameObject.FindObjectsOfType<bee>();
        foreach (bee b in allBees)
        {
            if (b != null && b.isClickable && b.movePath != null)
            {
                outList.Add(b.movePath);
            }
        }

        return outList;
    }

    /// <summary>
    /// Breadth-first count of links from goal, following each node's list in netDict. E.g. if G
    /// lists A and A lists B, the result is G 0, A 1, B 2. Returns null when there is no network or
    /// when goal has no list of its own, even if other nodes list it.
    /// </summary>
    public static Dictionary<gridObject, int> getStopsFromGoal(gridObject goal)
    {
        if (netDict == null || !netDict.ContainsKey(goal))
        {
            return null;
        }

        Dictionary<gridObject, int> findStopsAmounts = new Dictionary<gridObject, int>();
        findStopsAmounts.Add(goal, 0);
        List<gridObject> toFollow = new List<gridObject>();
        toFollow.Add(goal);
        List<gridObject> followed = new List<gridObject>();

        // toFollow is the queue, and its front is the node being expanded; new nodes go to the
        // back, so [0] inside the loop still means the current node.
        while (toFollow.Count > 0)
        {
            // A node that was only ever added as a neighbour has no key, and so no links onward.
            foreach (gridObject go in netDict.ContainsKey(toFollow[0]) ? netDict[toFollow[0]] : new List<gridObject>())
            {
                if (!followed.Contains(go) && !toFollow.Contains(go))
                {
                    toFollow.Add(go);
                    if (!findStopsAmounts.ContainsKey(go))
                    {
                        findStopsAmounts.Add(go, findStopsAmounts[toFollow[0]] + 1);
                    }
                }

                // If a shorter count turns up, the count is lowered and the node is requeued and
                // taken out of followed, so its neighbours are counted again.
                if (findStopsAmounts.ContainsKey(go) && findStopsAmounts[go] > findStopsAmounts[toFollow[0]] + 1)
                {
                    findStopsAmounts[go] = findStopsAmounts[toFollow[0]] + 1;
                    if (!toFollow.Contains(go))
                    {
                        toFollow.Add(go);
                    }
                    if (followed.Contains(go))
                    {
                        followed.Remove(go);
                    }
                }
            }
            followed.Add(toFollow[0]);
            toFollow.RemoveAt(0);
        }

        return findStopsAmounts;
    }

    /// <summary>
    /// Links pollen nodes that follow one another on each path, in cell order and in list order
    /// within a cell, so two nodes sharing a cell are linked too. Direction 1 lists the earlier
    /// node under the later one, -1 lists the later under the earlier, and 0 does both; any other
    /// value adds nothing. Repeated links are skipped.
    /// </summary>
    public static void workOutNetwork(List<beeLine> pathsActive)
    {
        // A fresh dictionary drops links left from paths that are no longer active.
        netDict = new Dictionary<gridObject, List<gridObject>>();

        foreach (beeLine pathActive in pathsActive)
        {
            gridObject lastGridObj = null;
            foreach (gridCell g in pathActive.path)
            {
                foreach (gridObject thisGridObj in g.myGridObjects)
                {
                    if (thisGridObj.pollenNode)
                    {
                        if (lastGridObj != null)
                        {
                            //towards negative direction
                            if (pathActive.direction == 0 || pathActive.direction == 1)
                            {
                                if (netDict.ContainsKey(thisGridObj))
                                {
                                    if (!netDict[thisGridObj].Contains(lastGridObj))
                                    {
                                        netDict[thisGridObj].Add(lastGridObj);
                                    }
                                }
                                else
                                {
                                    netDict.Add(thisGridObj, new List<gridObject>() { lastGridObj });
                                }
                            }
                            //towards positive direction
                            if (pathActive.direction == 0 || pathActive.direction == -1)
                            {
                                if (netDict.ContainsKey(lastGridObj))
                                {
                                    if (thisGridObj != null && !netDict[lastGridObj].Contains(thisGridObj))
                                    {
                                        netDict[lastGridObj].Add(thisGridObj);
                                    }
                                }
                                else
                                {
                                    netDict.Add(lastGridObj, new List<gridObject>() { thisGridObj });
                                }
                            }
                        }
                        // Objects that are not nodes don't reset lastGridObj, so nodes separated
                        // by empty cells still link.
                        lastGridObj = thisGridObj;
                    }

                }
            }
        }
    }
}
