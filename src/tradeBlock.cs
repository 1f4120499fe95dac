/*
 * Drives one trade row in a menu. setUpBlock shows the trade's name and pictures, and tryDoTrade
 * spends the price and grants the goods. Setting warping with warpUp true or false starts an
 * animation that moves warpPercent toward 1 or 0 and passes it to every menuWarp each frame.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class tradeBlock : MonoBehaviour
{
    public TextMeshProUGUI myText;
    public tradeObject myTradeObject;

    public Image animalSprite;
    public Image sellingForSprite;
    public Image buyingWithSprite;

    /// <summary>
    /// Set to start an animation; cleared when warpPercent reaches its end.
    /// </summary>
    public bool warping;
    public menuWarp[] myWarps;
    public bool warpUp;
    /// <summary>
    /// Animation progress, kept between 0 and 1.
    /// </summary>
    public float warpPercent;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (warping == true)
        {
            if (warpUp == true)
            {
                // A rate of 2 per second means a full slide takes half a second. The clamp sets
                // the value exactly to its end, so the equality check that follows stops the
                // animation.
                warpPercent += Time.deltaTime * 2;
                if (warpPercent > 1)
                {
                    warpPercent = 1;
                }
                if (warpPercent == 1)
                {
                    warping = false;
                }
            }
            else
            {
                warpPercent -= Time.deltaTime * 2;
                if (warpPercent < 0)
                {
                    warpPercent = 0;
                }
                if (warpPercent == 0)
                {
                    warping = false;
                }
            }

            doWarps();
        }
    }

    public void doWarps()
    {
        foreach (menuWarp m in myWarps)
        {
            m.warpMe(warpPercent);
        }
    }

    public void setUpBlock()
    {
        // Does nothing without a trade; buyingWith and sellingFor must both be set for their
        // pictures.
        if (myTradeObject != null)
        {
            myText.text = myTradeObject.name;

            animalSprite.sprite = myTradeObject.sellerPic;
            buyingWithSprite.sprite = myTradeObject.buyingWith.picture;
            sellingForSprite.sprite = myTradeObject.sellingFor.picture;
        }
    }

    public void tryDoTrade()
    {
        if(myTradeObject != null && myTradeObject.buyingWith != null)
        {
            // The cost is only removed after the check confirms the player holds at least cost of
            // buyingWith.
            if(beeManager.checkInventory(myTradeObject.buyingWith.myItemID, myTradeObject.cost) == true)
            {
                beeManager.removeFromInventory(myTradeObject.buyingWith.myItemID, myTradeObject.cost);
                beeManager.addToInventory(myTradeObject.sellingFor, myTradeObject.stockGiven, true);
                // After a trade the placer menu opens on the newest inventory entry, if there is
                // one.
                if(beeManager.playerItems.Count > 0)
                {
                    FindObjectOfType<menuOrganiser>().openPlacerMenu(beeManager.playerItems[beeManager.playerItems.Count - 1]);
                }
            }
            else
            {
                Debug.Log("more of " + myTradeObject.buyingWith.name + " is needed! (" + myTradeObject.cost + ")");
                //you're just broke hahahaha
            }
        }
    }

}
