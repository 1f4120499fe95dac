/*
 * Tracks a flower's pollination. Rubs from bees carrying other flowers' pollen raise
 * pollenationPoints. setPollenationPoints clamps the points to 0..max, redraws the bar and sprite,
 * flags the grid object pollenated, refreshes the fog, and spawns nectar at the moment the max is
 * first reached. While pollenated, Update refills nectar bound for the drop-off hive on a timer
 * and shows that timer on the bar. findFellowFlowerTypes sets up the slots that makePollenCycle
 * fills with pollen sent to same-type objects, and determinePP scores the flower by a
 * breadth-first walk of pollenNetwork.netDict.
 */
using System.Collections.Generic;
using UnityEngine;

public enum flowerType {
    regular,
    red,
    blue
}

public class flower : MonoBehaviour
{
    public gridObject myGridObj;
    public flowerType myFlowerType;
    public List<gridObject> myFellowFlowerTypes;
    public Dictionary<gridObject, GameObject> pollenForFlower;
    public float pollenationPercent;
    public int pollenationPoints;
    public int maxPollenationPoints;
    public pollenationPointsBar myPPbar;
    public SpriteRenderer mySprite;
    public Sprite pollenatedSprite;
    public Sprite unpollenatedSprite;
    public List<gridObject> pollenatedFromFlowers = new List<gridObject>();
    public GameObject myPollenPrefab;
    public GameObject myNectarPrefab;
    public float pollenRespawnTimer;
    public float pollenRespawnMax = 10;

    // Start is called before the first frame update
    void Start()
    {
        setPollenationPoints(pollenationPoints);
    }

    // Update is called once per frame
    void Update()
    {
        if(myGridObj != null && myGridObj.pollenated) {
            if(pollenRespawnTimer < pollenRespawnMax) {
                pollenRespawnTimer += Time.deltaTime;
            }
            // Subtracting rather than zeroing keeps any overshoot. If the cell already holds 3
            // pollen, the timer stays full and the bar reads empty until one piece leaves.
            if(pollenRespawnTimer >= pollenRespawnMax && myGridObj.myPollen.Count < 3) {
                makeNewNectar();
                pollenRespawnTimer -= pollenRespawnMax;
            }

            // The bar empties as the timer fills: at 2.5 of 10 seconds its x scale is 0.75.
            myPPbar.transform.localScale = new Vector3(1 - pollenRespawnTimer/pollenRespawnMax, 1, 1);
        } else {
            myPPbar.transform.localScale = new Vector3(1, 1, 1);
        }
    }

    public void pollBumRubbed(PollenBum beesPollenBum) {
        // A rub carrying this flower's own pollen adds nothing.
        if(beesPollenBum.originFlower != myGridObj) {
            // A new origin joins the list, while a repeated origin resets the list to just that
            // one. Points gained equal the list length, so origins A, B, C give +1, +2, +3, and a
            // second A then gives +1.
            if(!pollenatedFromFlowers.Contains(beesPollenBum.originFlower)) {
                pollenatedFromFlowers.Add(beesPollenBum.originFlower);
            } else {
                pollenatedFromFlowers = new List<gridObject> {beesPollenBum.originFlower};
            }
            setPollenationPoints(pollenationPoints + pollenatedFromFlowers.Count);
        }
    }

    public void setPollenationPoints(int newPP) {
        bool alreadyAtMax;

        alreadyAtMax = false;

        // This is read before the new value is stored, so the nectar below spawns only on the step
        // into max, not on every set made while already at max.
        if(pollenationPoints >= maxPollenationPoints) {
            alreadyAtMax = true;
        }

        pollenationPoints = newPP;
        if(pollenationPoints > maxPollenationPoints) {
            pollenationPoints = maxPollenationPoints;
        }

        if(pollenationPoints < 0) {
            pollenationPoints = 0;
        }

        //This is to draw the bar with how pollenated
        if(myPPbar != null && maxPollenationPoints != 0) {
            // The float casts avoid integer division: 3 of 5 points draws 0.6, not 0.
            myPPbar.changeBarVis((float) pollenationPoints / (float) maxPollenationPoints);
        }
        
        //Makes nectar now, when max pollination is reached
        if(!alreadyAtMax && pollenationPoints == maxPollenationPoints) {
            makeNewNectar();
        }

        //This is to change the sprite from natural to pollenated
        if(mySprite != null) {
            // At max with no pollenatedSprite, the unpollenated sprite is used if one is set.
            if(pollenationPoints == maxPollenationPoints && pollenatedSprite != null) {
                mySprite.sprite = pollenatedSprite;
            }  else if(unpollenatedSprite != null){ 
                mySprite.sprite = unpollenatedSprite;
            }
        }

        //Marks the grid object as pollenated once the maximum is reached
        if(myGridObj != null) {
            if(pollenationPoints == maxPollenationPoints) {
                myGridObj.pollenated = true;
            } else {
                myGridObj.pollenated = false;
            }
            hexGrid.fogUpdate();
        }
    }

    /// <summary>
    /// Returns the first hive found with dropOffPoint set, or null when none has it.
    /// </summary>
    public static beeHive findBeeHive() {
        foreach(beeHive myBH in FindObjectsOfType<beeHive>()) {
            if(myBH.dropOffPoint) {
                return myBH;
            }
        }
        return null;
    }

    public void makeNewNectar() {
        beeHive myTrueBH;

        myTrueBH = findBeeHive();
        if(myTrueBH != null) {
            makeNewGoober(myTrueBH.gameObject.GetComponent<gridObject>(), true);
        }else {
            Debug.Log("vaguely catastrophic error, can't find a bee hive!");
        }
    }

    /// <summary>
    /// Returns null for nectar when myNectarPrefab is unset. Each new piece starts stuck to this
    /// flower's grid object and joins its myPollen list, which Update's cap of three counts.
    /// </summary>
    public GameObject makeNewGoober(gridObject thisTargetFlower, bool isNectar) {
        GameObject newGoober;

        newGoober = null;

        if(isNectar) {
            if(myNectarPrefab != null) {
                newGoober = Instantiate(myNectarPrefab, transform.position, transform.rotation);
            }
        } else {
            newGoober = Instantiate(myPollenPrefab, transform.position, transform.rotation);
        }
        
        if(newGoober != null) {
            pollen newPollen;

            newPollen = newGoober.GetComponent<pollen>();
            newPollen.originFlower = myGridObj;
            newPollen.targetFlower = thisTargetFlower; 
            newPollen.stuckTo = myGridObj;
            myGridObj.myPollen.Add(newPollen);
        }

        return newGoober;
    }

    public void findFellowFlowerTypes() {
        // Both collections are rebuilt on each call. A null slot means no pollen is currently out
        // for that flower.
        pollenForFlower = new Dictionary<gridObject, GameObject>();
        myFellowFlowerTypes = new List<gridObject>();

        foreach(gridObject myGO in FindObjectsOfType<gridObject>()) { 
            if(myGO.myType == myGridObj.myType && myGO != myGridObj) {
                myFellowFlowerTypes.Add(myGO);
                if(!pollenForFlower.ContainsKey(myGO)) {
                    pollenForFlower.Add(myGO, null);
                }
            }
        }
    }

    public void makePollenCycle() {
        pollenRespawnTimer += Time.deltaTime;

        if(pollenRespawnTimer >= pollenRespawnMax) {
            // Each timer expiry sends at most one pollen, to the first fellow with an empty slot.
            // The timer resets even when no slot was free.
            foreach(gridObject myGO in myFellowFlowerTypes) {
                if(pollenForFlower.ContainsKey(myGO) && pollenForFlower[myGO] == null) {
                    pollenForFlower[myGO] = makeNewGoober(myGO, false);
                    break;
                }
            }

            pollenRespawnTimer = 0;
        }
    }

    public float determinePP() {
        float PPsum;
        Dictionary<gridObject, List<gridObject>> myNetDict;
        List<gridObject> checkList;
        List<int> sepDistList;
        List<gridObject> checkedList;

        PPsum = 0;
        myNetDict = pollenNetwork.netDict;

        if(myGridObj == null) {
            myGridObj = gameObject.GetComponent<gridObject>();
        }

        if(myNetDict.ContainsKey(myGridObj)) {
            // checkList is the walk's queue, and sepDistList runs in parallel, holding each queued
            // node's hop distance from this flower.
            checkList = new List<gridObject> {myGridObj};
            sepDistList = new List<int> {0};
            checkedList = new List<gridObject>();

            while(checkList.Count > 0) {
                // Every reached neighbour must itself be a key of netDict, or this lookup throws.
                foreach(gridObject myNeighbour in myNetDict[checkList[0]]) {
                    if(!checkedList.Contains(myNeighbour) && !checkList.Contains(myNeighbour)) {
                        checkList.Add(myNeighbour);
                        sepDistList.Add(sepDistList[0] + 1);
                    }
                }
                // The start node, at distance 0, scores nothing.
                if(sepDistList[0] != 0) {
                    PPsum += PPfromFlower(myGridObj, checkList[0], sepDistList[0]);
                }
                checkedList.Add(checkList[0]);
                checkList.RemoveAt(0);
                sepDistList.RemoveAt(0);
            }

            return PPsum;
        } else {
            return 0;
        }
    }

    public float PPfromFlower(gridObject myFlower, gridObject otherFlower, int sepDist) {
        if(myFlower.myType == objType.flower && otherFlower.myType == objType.flower) {
            // A neighbour one hop away gives 1, two hops gives 0.5 and three gives 0.25.
            // Non-flower nodes still carry the walk onward but score 0.
            return Mathf.Pow(0.5f, sepDist - 1);
        } else {
            return 0;
        }
    }
}
