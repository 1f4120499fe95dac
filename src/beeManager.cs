/*
 * Holds the bee roster, the nectar count and the player's item inventory. Each bee's lasting stats
 * live in a beePrefab cloned from a template, and createBeeObjects gives a hive bee to any stats
 * without a scene object. Every frame, bees not out on the map regain energy and recharge timers
 * count down. The inventory is a static list with one item clone per unit, so amounts come from
 * counting matching entries.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What a bee carries: a colour and the flower it was taken from; a new one has nothing and no
/// origin.
/// </summary>
public class PollenBum  {
    public pollBumType myType;
    public gridObject originFlower;

    public PollenBum()
    {

    }
}

[CreateAssetMenu(fileName = "Data", menuName = "ScriptableObjects/bee", order = 1)]
public class beePrefab : ScriptableObject
{
    public float baseSpeed= 1;
    public int baseFlyRange =10;
    public string name;
    /// <summary>
    /// Scene object for this bee, or null while it is not placed; createBeeObjects uses null to
    /// decide which bees still need spawning.
    /// </summary>
    public GameObject myInstance;
    public beeLine givenBeeLine;
    /// <summary>
    /// Resting adds one unit per 1.5 s, so refilling 180 from zero takes 270 s.
    /// </summary>
    public float energy = 180;
    public float maxEnergy = 180;
    /// <summary>
    /// Cleared only when doBeeResting refills energy to full.
    /// </summary>
    public bool pooped = false;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

public class beeManager : MonoBehaviour
{
    public beePrefab myBeePref;
    
    public List<beePrefab> myBees = new List<beePrefab>();
    
    public static int nectarCount = 0;

    public static List<item> playerItems = new List<item>();

    public GameObject itemFloaterPref;

    public List<item> itemScriptables;

    public static bool checkInventory(itemID itemName, int minimumPass)
    {
        int amountFound = 0;
        // Asking for zero passes even with an empty inventory; otherwise the check returns as soon
        // as enough matches are counted.
        if (minimumPass == 0)
        {
            return true;
        }
        foreach (item myItem in beeManager.playerItems)
        {
            if (myItem.myItemID == itemName)
            {
                amountFound += 1;
                if (amountFound >= minimumPass)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public static void removeFromInventory(itemID itemName, int numToRemove)
    {
        int amountRemoved = 0;
        int i = 0;
        // Removes the first matches in list order. The index stays put after a removal because the
        // next entry shifts into it. If too few match, those found are still removed.
        while (amountRemoved < numToRemove && i < playerItems.Count)
        {
            if (playerItems[i].myItemID ==itemName)
            {
                playerItems.RemoveAt(i);
                amountRemoved += 1;
            }
            else
            {
                i += 1;
            }
        }
        if (amountRemoved < numToRemove)
        {
            Debug.Log("less than needed was removed! " + amountRemoved.ToString() + " / " + numToRemove.ToString());
        }
        else
        {
            Debug.Log("successfully removed items.");
        }
    }

    public static void addToInventory(item itemType, int numToAdd, bool makeFloater)
    {
        for (int i = 0; i < numToAdd; i += 1)
        {
            // Each unit is its own clone of the item asset.
            playerItems.Add(Instantiate(itemType));
        }

        if (makeFloater)
        {
            FindObjectOfType<beeManager>().makeFloater(itemType);
        }
    }

    public void makeFloater(item itemType)
    {
        // The floater spawns at the manager, is parented under the menu, and has its scale reset
        // to 1.
        GameObject newFloater = Instantiate(itemFloaterPref, transform.position, transform.rotation);
        newFloater.GetComponent<itemFloater>().mySprite.sprite = itemType.picture;
        newFloater.transform.SetParent(FindObjectOfType<menuOrganiser>().gameObject.transform);
        newFloater.transform.localScale = new Vector3(1, 1, 1);
    }

    public void makeFirstBees()
    {
        Debug.Log("making first bees!");
        // Each bee is a clone of the template, so editing its stats leaves the template unchanged.
        myBees.Add(Instantiate(myBeePref));
        myBees[0].name = "Betty";
        myBees[0].baseSpeed = 1;
        myBees[0].baseFlyRange = 10;

        myBees.Add(Instantiate(myBeePref));
        myBees[1].name = "Bemilda";
        myBees[1].baseSpeed = 1;
        myBees[1].baseFlyRange = 10;
        createBeeObjects(false);
    }
    void Update()
    {


        Debug.Log("Time change: " + Time.deltaTime.ToString());
        if (Input.GetKeyDown(KeyCode.B))
        {
            myBees.Add(Instantiate(myBeePref));
            // Names the bee just added, however many there were before.
            myBees[myBees.Count - 1].name = "bee C";
            myBees[myBees.Count - 1].baseSpeed = 1;
            myBees[myBees.Count - 1].baseFlyRange = 10;
            createBeeObjects(false);
        }

        doBeeResting();
        
    }

    public void doBeeResting()
    {
        foreach (beePrefab bee in myBees)
        {
            // Only bees that are unplaced or not clickable rest.
            if (bee.myInstance == null || bee.myInstance.GetComponent<gridObject>().isClickable == false)
            {
                bee.energy += Time.deltaTime / 1.5f;
                if (bee.energy >= bee.maxEnergy)
                {
                    bee.pooped = false;
                    bee.energy = bee.maxEnergy;
                }
            }
        }

        for (int i = 0; i < honeyMenuManager.rechargeTimes.Length; i += 1)
        {
            // Every recharge timer counts down and is floored at zero.
            honeyMenuManager.rechargeTimes[i] -= Time.deltaTime;
            if (honeyMenuManager.rechargeTimes[i] <= 0)
            {
                honeyMenuManager.rechargeTimes[i] = 0;
            }
        }
    }

    public void makeBabyBee()
    {
        myBees.Add(Instantiate(myBeePref));
        string[] possNames = new string[] { "Bangelina", "Bane", "Bolly", "Bemma", "Bemily", "Barah", "Batilda", "Bam", "Bilis", "Baphrodite" };
        // Names cycle by roster size after the add: the fourth bee gets index 4, Bemily, and the
        // eleventh wraps to index 1, Bane.
        myBees[myBees.Count - 1].name = possNames[myBees.Count % possNames.Length];
        myBees[myBees.Count - 1].baseSpeed = 1;
        myBees[myBees.Count - 1].baseFlyRange = 10;
        createBeeObjects(false);
    }

    public void createBeeObjects(bool outOfHive)
    {
        for (int i = 0; i < myBees.Count; i += 1)
        {
            // Only bees without an instance are spawned, so calling this again does not duplicate
            // bees; all go to the first hive found.
            if (myBees[i].myInstance == null)
            {
                FindObjectOfType<beeHive>().placeExistingBee(myBees[i], outOfHive);
            }
        }

        if (outOfHive)
        {
            // The pollen network is refreshed only when bees were placed out of the hive.
            pollenNetwork.updatePollenNetwork();
        }
    }
}
