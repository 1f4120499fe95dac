/*
 * Runs one row of the hive menu. The row animates its menuWarp targets between two layouts and,
 * each frame, shows a bee's name, state icon and energy from the beePrefab it points to. It also
 * offers actions to redraw that bee's path or, on the new-bee row, to buy a bee with nectar. On
 * the buy row myBeePref stays null, which skips the per-frame display.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class beeBlock : MonoBehaviour
{
    public string beesName = "null";
    public TextMeshProUGUI myText;
    public bool warping;
    public bool warpUp;
    public float warpPercent;
    public menuWarp[] myWarps;
    public beePrefab myBeePref;
    public Image icon;
    public Sprite workingIcon;
    public Sprite sleepingIcon;
    public Sprite poopedIcon;
    public GameObject myButton;
    public TextMeshProUGUI myStatusText;
    public TextMeshProUGUI myCostText;
    private int myCost;

    // Start is called before the first frame update
    void Start()
    {
        if (myCostText != null)
        {
            // The price doubles with each bee owned and is fixed when the row starts: 2 bees cost
            // 200, 3 cost 400, 4 cost 800.
            myCost = Mathf.RoundToInt(Mathf.Pow(2, FindObjectOfType<beeManager>().myBees.Count - 2)) * 200;
            myCostText.text = myCost.ToString();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // warpPercent moves 2 per second toward 1 or 0, so a full warp takes half a second. It is
        // clamped, and warping stops on the frame it reaches the end, after that final value has
        // been applied.
        if (warping)
        {
            if (warpUp)
            {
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

        if (myBeePref != null)
        {
            updateDisplay();
        }
    }

    public void doWarps()
    {
        foreach (menuWarp myWarp in myWarps)
        {
            myWarp.warpMe(warpPercent);
        }
    }

    public void updateDisplay()
    {
        myText.text = beesName;
        Debug.Log("set it up");
        // Working means the bee has a live instance that is clickable; otherwise the row shows
        // pooped, and failing that, resting.
        if (myBeePref.myInstance != null && myBeePref.myInstance.GetComponent<gridObject>().isClickable == true)
        {
            icon.sprite = workingIcon;
            if (myStatusText != null)
            {
                // The energy ratio is shown to one decimal: 123.4 of 180 gives 685.56, which
                // rounds to 686 and displays as 68.6%.
                myStatusText.text = "Currently: working. " + ((Mathf.Round(myBeePref.energy / myBeePref.maxEnergy * 1000) / 10).ToString() + "% energy");
            }
        }
        else if (myBeePref.pooped)
        {
            icon.sprite = poopedIcon;
            if (myButton != null)
            {
                myButton.SetActive(false);
            }
            if (myStatusText != null)
            {
                myStatusText.text = "Currently: pooped! " + ((Mathf.Round(myBeePref.energy / myBeePref.maxEnergy * 1000) / 10).ToString() + "% energy");
            }
        }
        else
        {
            icon.sprite = sleepingIcon;
            if (myStatusText != null)
            {
                myStatusText.text = "Currently: chilling " + ((Mathf.Round(myBeePref.energy / myBeePref.maxEnergy * 1000) / 10).ToString() + "% energy");
            }
        }
    }

    public void drawMyPath()
    {
        if (myBeePref != null)
        {
            if (myBeePref.myInstance != null)
            {
                // Redraw is offered only for a bee that is placed and not pooped. The mouse is
                // told which bee is being redrawn, then selects it, then the redraw menu opens.
                if (!myBeePref.pooped)
                {
                    FindObjectOfType<mouse>().redrawingFor = myBeePref.myInstance.GetComponent<bee>();
                    FindObjectOfType<mouse>().selectNewObject(myBeePref.myInstance.GetComponent<bee>());
                    FindObjectOfType<menuOrganiser>().openRedraw();
                }
            }
        }
    }

    public void makeNewBee()
    {
        // Buys only when nectar covers the price, deducting it before the bee is made, then
        // reopens the hive menu.
        if (beeManager.nectarCount >= myCost)
        {
            beeManager.nectarCount -= myCost;
            FindObjectOfType<beeManager>().makeBabyBee();
            FindObjectOfType<menuOrganiser>().openHive();
        }
    }
}
