/*
 * Drives the honey menu's four slots, each with a nectar count and a recharge timer held in static
 * arrays that outlive any one menu instance. Each frame, Update shows for every slot either the
 * time left or whether the slot has enough nectar for its honeyCosts entry. makeHoney, called per
 * slot, either turns a full slot into one honey and starts a six-hour recharge or tops the slot up
 * from beeManager.nectarCount.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class honeyMenuManager : MonoBehaviour
{
    public Sprite emptySprite;
    public Image[] honeyPics;
    public item[] honeyTypes; // should only ever have 1 item
    public int[] honeyCosts;
    public TextMeshProUGUI[] honeyTexts;
    /// <summary>
    /// Measured in seconds; this class only reads these timers and clamps them at zero, and never
    /// counts them down.
    /// </summary>
    public static float[] rechargeTimes;//time left before can make more
    public static int[] nectarCounts;//amount of nectar current that is in

    // Start is called before the first frame update
    void Start()
    {
        // The arrays are created only when absent, so earlier values survive a new menu instance.
        // They hold four entries, so honeyPics, honeyTexts and honeyCosts need at least four each.
        if (rechargeTimes == null || rechargeTimes.Length == 0)
        {
            rechargeTimes = new float[4];
        }
        if (nectarCounts == null || nectarCounts.Length == 0)
        {
            nectarCounts = new int[4];
        }
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < rechargeTimes.Length; i++)
        {
            if (rechargeTimes[i] <= 0)
            {
                rechargeTimes[i] = 0;
                //change to honey ready
                if (nectarCounts[i] >= honeyCosts[i])
                {
                    honeyPics[i].sprite = honeyTypes[0].picture;
                    honeyTexts[i].text = "honey done!";
                }
                else
                {
                    honeyPics[i].sprite = honeyTypes[0].fillingPic;
                    honeyTexts[i].text = (honeyCosts[i] - nectarCounts[i]) + " more nectar!";
                }
            }
            else
            {
                //show time
                honeyPics[i].sprite = emptySprite;
                if (rechargeTimes[i] > 60 * 60)
                {
                    // For example, 7384 s shows as "2h 3m left". Exactly 3600 s falls to the next
                    // branch and shows "60m left".
                    honeyTexts[i].text = "" + ((int)(rechargeTimes[i] / 3600)) + "h " + (((int)(rechargeTimes[i] / 60)) % 60) + "m left";
                }
                else if (rechargeTimes[i] > 60)
                {
                    honeyTexts[i].text = "" + ((int)(rechargeTimes[i] / 60)) + "m left";
                }
                else
                {
                    honeyTexts[i].text = "" + ((int)rechargeTimes[i]) + "s left";
                }
            }
        }
    }

    /// <summary>
    /// With a cost of 10, a slot holding 3 and 12 global nectar, the second branch leaves 5
    /// globally and fills the slot to 10; the honey itself comes on the next call. Nothing happens
    /// while the slot is recharging.
    /// </summary>
    public void makeHoney(int honeyNum)
    {
        if (nectarCounts[honeyNum] >= honeyCosts[honeyNum] && rechargeTimes[honeyNum] == 0)
        {
            nectarCounts[honeyNum] = 0;
            beeManager.addToInventory(honeyTypes[0], 1, true);
            rechargeTimes[honeyNum] = 6 * 60 * 60;
        }
        else if (rechargeTimes[honeyNum] == 0 && (honeyCosts[honeyNum] - nectarCounts[honeyNum]) <= beeManager.nectarCount)
        {
            beeManager.nectarCount = beeManager.nectarCount - (honeyCosts[honeyNum] - nectarCounts[honeyNum]);
            nectarCounts[honeyNum] = honeyCosts[honeyNum];
        }
        else if (rechargeTimes[honeyNum] == 0)
        {
            nectarCounts[honeyNum] = nectarCounts[honeyNum] + beeManager.nectarCount;
            beeManager.nectarCount = 0;
        }
    }
}
