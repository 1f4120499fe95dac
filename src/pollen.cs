/*
 * Pollen piece that rides on a carrier gridObject (a bee or a flower), copies its position every
 * frame, and is consumed once it reaches targetFlower, adding to beeManager.nectarCount when it is
 * nectar. tryScoopUp decides whether the piece moves onto a passing bee or off onto a flower. It
 * uses hop counts from pollenNetwork.getStopsFromGoal and falls back to straight-line distance.
 * findNextStop gives the stop a path visits after a given node. Each move updates stuckTo and its
 * myPollen list together, while jumpCycle and the debug labels are visual only.
 */
using System.Collections.Generic;
using UnityEngine;

public class pollen : gridObject
{
    public bool isNectar = false;

    public gridObject originFlower;
    public gridObject targetFlower;
    /// <summary>
    /// Carrier whose position this piece copies; a null value makes the piece destroy itself on the
    /// next Update.
    /// </summary>
    public gridObject stuckTo;
    
    /// <summary>
    /// Hop counts from targetFlower, refreshed on each scoop attempt and each debug frame; null
    /// when the target has no links of its own in the network.
    /// </summary>
    public Dictionary<gridObject, int> stopsToTarget;

    public GameObject visBit; //the mesh that is gonna have all the jumping animations on it
    public Vector3 localSpot; //the position it'll be at, to jump up and down from
    /// <summary>
    /// Unsquashed scale of visBit, captured in Start and restored whenever no squash is applied.
    /// </summary>
    public Vector3 oglocalScale;

    /// <summary>
    /// Hop phase: negative values count up through a rest, and 0 to 1 is the airborne arc. It
    /// starts at 0, so the first frame begins a hop.
    /// </summary>
    public float timer;

    public GameObject debugPrefab;
    public List<GameObject> debugs = new List<GameObject>();
    public bool debugOn;

    // Start is called before the first frame update
    void Start()
    {
        // Random resting offset, x in -0.5..0.5 and y in -0.5..0.3, so pieces on one carrier don't
        // all sit on the same spot.
        localSpot = new Vector3(Random.Range(-.5f, .5f), Random.Range(-.5f, .3f), 0);
        if (visBit != null)
        {
            oglocalScale = visBit.transform.localScale;
            visBit.transform.localPosition = localSpot;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(stuckTo != null)
        {
            transform.position = stuckTo.gameObject.transform.position;
            // Reaching the target consumes the piece; it leaves the flower's myPollen list first,
            // so that list and its capacity check stop counting it.
            if(stuckTo == targetFlower)
            {
                Debug.Log("reached target flower!");
                if (isNectar)
                {
                    beeManager.nectarCount++;
                }
                stuckTo.myPollen.Remove(this);
                Destroy(this.gameObject);
            }
        }
        else
        {
            Debug.Log("i lost my gridObject im stuck to!");
            Destroy(this.gameObject);
        }

        if(visBit != null)
        {
            jumpCycle();
        }

        if (debugOn)
        {
            stopsToTarget = pollenNetwork.getStopsFromGoal(targetFlower);
            // Labels are spawned only while the list is empty, so they keep the counts from the
            // first debug frame even if the network changes later.
            if (debugs.Count == 0 && stopsToTarget != null && stopsToTarget.Count > 0)
            {
                foreach (gridObject go in stopsToTarget.Keys)
                {
                    GameObject deb = Instantiate(debugPrefab, go.transform.position, transform.rotation);
                    debugs.Add(deb);
                    deb.GetComponent<writer>().myText = stopsToTarget[go].ToString();
                }
            }
        }
        else
        {
            // Turning debugOn off clears every label by removing index 0 until the list is empty.
            while(debugs.Count > 0)
            {
                Destroy(debugs[0]);
                debugs.RemoveAt(0);
            }
        }
    }

    public void jumpCycle()
    {
        timer += Time.deltaTime;

        // Clamping to exactly 1 lets the equality test at the end catch the landing frame.
        if(timer > 1)
        {
            timer = 1;
        }

        if (timer < 0)
        {
            // The last half second of the rest squashes the piece: the factor (timer + 0.5) * 2
            // rises from 0 to 1, so at timer -0.25 the x scale is 1.25 times the original and y is
            // 5/6; at 0 they reach 1.5 and 2/3.
            if(timer > -0.5f)
            {
                visBit.transform.localScale = oglocalScale + new Vector3(oglocalScale.x / 2, -oglocalScale.y / 3, 0) * (timer + 0.5f) * 2;
            }
            else
            {
                visBit.transform.localScale = oglocalScale;
            }
            visBit.transform.localPosition = localSpot;
        }
        else
        {
            visBit.transform.localScale = oglocalScale;
            // Parabolic arc with a peak of 0.2 units: the height is 0 at timer 0 and 1, and 0.2 at
            // timer 0.5.
            visBit.transform.localPosition = localSpot + 0.2f * new Vector3(0, -4 * Mathf.Pow(timer - 0.5f, 2) + 1, 0);
        }

        if (timer == 1)
        {
            // Rest for 2 to 4 seconds before the next hop, the final 0.5 of which is the squash.
            timer = Random.Range(-4f, -2f);
        }
    }

    /// <summary>
    /// Labels are separate scene objects, so they are removed here as well as when debugOn is
    /// turned off.
    /// </summary>
    public void OnDestroy()
    {
        while (debugs.Count > 0)
        {
            Destroy(debugs[0]);
            debugs.RemoveAt(0);
        }
    }

    /// <summary>
    /// Returns true and moves the piece to scoopTo when that brings it nearer its target. The
    /// checks below only log.
    /// </summary>
    public bool tryScoopUp(gridObject scoopTo)
    {
        if(scoopTo == null)
        {
            Debug.Log("missing scoopTo");
        }
        if(stuckTo == null)
        {
            Debug.Log("missing stuckTo");
        }
        if (targetFlower == null)
        {
            Debug.Log("missing targetFlower");
        }
        // Bee branch: the piece is picked up only if the stop the bee reaches after the current
        // carrier is fewer hops from the target, e.g. 2 hops against the carrier's 3.
        if (scoopTo.myType == objType.bee && scoopTo.myPollen.Count < scoopTo.pollenCapacity)
        {
            if (scoopTo.movePath != null)
            {
                gridObject nextStop = findNextStop(scoopTo.movePath, scoopTo.movePathDirection, stuckTo);
                stopsToTarget = pollenNetwork.getStopsFromGoal(targetFlower);

                if (nextStop != null && stopsToTarget != null &&
                    stopsToTarget.ContainsKey(nextStop) &&
                    stopsToTarget.ContainsKey(stuckTo) &&
                    stopsToTarget[nextStop] < stopsToTarget[stuckTo])
                {
                    Debug.Log("stuck to a bee (due to paths)!");
                    stuckTo.myPollen.Remove(this);
                    stuckTo = scoopTo;
                    stuckTo.myPollen.Add(this);
                    return true;
                }
                else if (nextStop != null && (stopsToTarget == null || !stopsToTarget.ContainsKey(nextStop)))
                {
                    if (Vector3.Distance(nextStop.transform.position, targetFlower.transform.position) < Vector3.Distance(transform.position, targetFlower.transform.position))
                    {
                        Debug.Log("stuck to a bee! (Using basic distance)");
                        stuckTo.myPollen.Remove(this);
                        stuckTo = scoopTo;
                        stuckTo.myPollen.Add(this);
                        return true;
                    }
                }

                Debug.Log("this bee will make me further away!");
            }
        }
        else
        {
            // Drop branch, which a full bee also reaches: it uses the carrier's own path and the
            // stop after scoopTo, and the capacity check below then turns a full bee away.
            if (stuckTo.movePath != null)
            {
                gridObject nextStop = findNextStop(stuckTo.movePath, stuckTo.movePathDirection, scoopTo);
                stopsToTarget = pollenNetwork.getStopsFromGoal(targetFlower);

                if (scoopTo.myPollen.Count >= scoopTo.pollenCapacity)
                {
                    Debug.Log("flower has max pollen already!");
                }
                else
                {
                    // Drop onto scoopTo when riding on would not lower the hop count, e.g. scoopTo
                    // at 1 hop and the carrier's next stop at 2.
                    if (nextStop != null && stopsToTarget != null && 
                        stopsToTarget.ContainsKey(nextStop) && 
                        stopsToTarget.ContainsKey(scoopTo) &&
                        stopsToTarget[nextStop] >= stopsToTarget[scoopTo])
                    {
                        Debug.Log("stuck to a flower (due to paths)! ");
                        stuckTo.myPollen.Remove(this);
                        stuckTo = scoopTo;
                        stuckTo.myPollen.Add(this);
                        return true;
                    }
                    else if (nextStop != null)
                    {
                        if (stopsToTarget == null || !stopsToTarget.ContainsKey(nextStop))
                        {
                            // Fallback: drop when the carrier's next stop is no nearer the target
                            // in straight-line distance than scoopTo.
                            if (Vector3.Distance(nextStop.transform.position, targetFlower.transform.position) >= Vector3.Distance(scoopTo.transform.position, targetFlower.transform.position))
                            {
                                Debug.Log("stuck to a flower!");
                                stuckTo.myPollen.Remove(this);
                                stuckTo = scoopTo;
                                stuckTo.myPollen.Add(this);
                                return true;
                            }
                        }
                    }

                    Debug.Log("this flower's not as close as the next one!");
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Scans from the front when movePathDirection is true and from the back otherwise, so with
    /// repeated entries the first match in travel order wins, then returns the stop one step
    /// further on.
    /// </summary>
    public static gridObject findNextStop(beeLine movePath, bool movePathDirection, gridObject thisNode)
    {
        if (movePath.stops.Count == 0)
        {
            return null;
        }

        int myIndex = 0;
        //find index
        if (movePathDirection)
        {
            myIndex = 0;
        }
        else
        {
            myIndex = movePath.stops.Count - 1;
        }

        while (myIndex < movePath.stops.Count && myIndex >= 0)
        {
            if (movePath.stops[myIndex] == thisNode)
            {
                Debug.Log("hit my node!");

                //pop forward or back one
                if (movePathDirection)
                {
                    myIndex++;
                }
                else
                {
                    myIndex--;
                }

                //whatch for out of bounds errors
                if(myIndex < 0)
                {
                    myIndex = 1;
                }
                if (myIndex > movePath.stops.Count - 1)
                {
                    myIndex = movePath.stops.Count - 2;
                }
                // The second clamp covers a one-stop path, where the reflection leaves the index
                // out of range and the single stop itself is returned.
                if(myIndex < 0)
                {
                    myIndex = 0;
                }
                if (myIndex > movePath.stops.Count - 1)
                {
                    myIndex = movePath.stops.Count - 1;
                }

                //return the stop
                return movePath.stops[myIndex];
            }

            //if we haven't found the thisNode, increment position in the stops list, depending on movePathDirection
            if (movePathDirection)
            {
                myIndex++;
            }
            else
            {
                myIndex--;
            }
        }

        //in case we didn't find our node (I hope this never happens)

        Debug.Log("no next stop found :(");
        // Null also when thisNode is not on the path; tryScoopUp then returns false.
        return null;
    }
}
