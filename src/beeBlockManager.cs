/*
 * Fills a menu with beeBlock rows. It builds either a single row for the bee the mouse has locked,
 * or a row for every bee followed by a new-bee row.
 */
using UnityEngine;

public class beeBlockManager : MonoBehaviour
{
    public GameObject beeBlockGameObj;
    public GameObject newBeeBlockGameObj;
    public bool singleBee;
    void Start()
    {
        if (singleBee)
        {
            GameObject newBlock = makeSingleBlock(FindObjectOfType<mouse>().LockedObject.gameObject.GetComponent<bee>().myBeePref, beeBlockGameObj);
            newBlock.transform.localPosition = new Vector3(0, 0, 0);
            newBlock.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            makeBeeBlocks();
        }
    }

    public void makeBeeBlocks()
    {
        int i = 0;
        foreach (beePrefab bee in FindObjectOfType<beeManager>().myBees)
        {
            GameObject newBlock = makeSingleBlock(bee,beeBlockGameObj);
            // Rows stack downward 130 units apart starting at -50, so rows 0, 1 and 2 sit at -50,
            // -180 and -310; the new-bee row takes the next slot.
            newBlock.transform.localPosition = new Vector3(0, i * -130 - 50, 0);
            newBlock.transform.localScale = new Vector3(1, 1, 1);
            i += 1;

        }

        GameObject newBlockNew = makeSingleBlock(null, newBeeBlockGameObj);
        newBlockNew.transform.localPosition = new Vector3(0, i * -130 - 50, 0);
        newBlockNew.transform.localScale = new Vector3(1, 1, 1);



    }

    public GameObject makeSingleBlock(beePrefab usedBeePref, GameObject usedGameObj)
    {

        // Spawned at the manager and parented keeping world position; callers then overwrite local
        // position and scale. A null beePrefab leaves the block's script unset, as the new-bee row
        // uses.
        GameObject newBlock = Instantiate(usedGameObj, transform.position, transform.rotation);
        newBlock.transform.SetParent(gameObject.transform, true);


        if (usedBeePref != null)
        {
            beeBlock newBeeBlock = newBlock.GetComponent<beeBlock>();
            newBeeBlock.beesName = usedBeePref.name;
            newBeeBlock.myBeePref = usedBeePref;
            newBeeBlock.updateDisplay();
        }

        return newBlock;

    }
}
