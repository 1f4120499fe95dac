/*
 * Builds trade rows under this object: a single row for the trade on the grid object the mouse has
 * locked, or one row per trade listed in TradeManager.
 */
using UnityEngine;

public class tradeBlockManager : MonoBehaviour
{
    public GameObject tradeBlockGameObj;
    public GameObject newTradeBlockGameObj;
    public bool onlySpawnOne;

    // Start is called before the first frame update
    void Start()
    {
        if(onlySpawnOne == true)
        {
            // In single mode the block keeps the spawn position and only its scale is reset.
            makeSingleBlock(FindObjectOfType<mouse>().LockedObject.gameObject.GetComponent<gridObject>().myTrade, tradeBlockGameObj).transform.localScale = new Vector3(1, 1, 1);  
            return;
        }

        makeTradeBlocks();
    }

    public void makeTradeBlocks()
    {
        int i = 0;
        foreach(tradeObject t in FindObjectOfType<TradeManager>().myTrades)
        {
            GameObject newBlock = makeSingleBlock(t, tradeBlockGameObj);
            // Rows sit 130 units apart, starting 50 below the parent: 0 → -50, 1 → -180, 2 → -310.
            newBlock.transform.localPosition = new Vector3(0, (i * -130) - 50, 0);
            newBlock.transform.localScale = new Vector3(1, 1, 1);
            i++;
        }
    }

    public GameObject makeSingleBlock(tradeObject usedTradePref, GameObject usedGameObj)
    {
        GameObject newBlock = Instantiate(usedGameObj, transform.position, transform.rotation);
        // Parenting keeps the world position, so callers set local position and scale afterwards.
        newBlock.transform.SetParent(gameObject.transform, true);

        // A null trade still yields a block, just not set up.
        if(usedTradePref != null)
        {
            tradeBlock bl = newBlock.GetComponent<tradeBlock>();
            bl.myTradeObject = usedTradePref;
            bl.setUpBlock();
        }

        return newBlock;
    }
}
