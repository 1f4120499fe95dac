/*
 * Lays out the inventory as a honeycomb of item cells under this object when it starts, filling
 * them from beeManager.playerItems in reading order.
 */
using UnityEngine;

public class itemBlockManager : MonoBehaviour
{
    public GameObject itemCell;
    // Start is called before the first frame update
    void Start()
    {
        placeItemCells();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// The six rows alternate between five and four cells. Full rows sit at x -160 to 160 in steps
    /// of 80, offset rows at -120 to 120, and row r sits at y 204 - 69r. That gives 27 cells: cells
    /// past the item count stay empty, and items past the 27th get no cell.
    /// </summary>
    public void placeItemCells()
    {
        int curY = 0;
        int curX = 0;
        int itemsSeen = 0;
        bool offsetByHalf = false;
        for (curY = 0; curY < 6; curY++)
        {
            while ((curX < 4 && offsetByHalf) || (curX < 5 && !offsetByHalf))
            {
                float newX;
                if (offsetByHalf)
                {
                    newX = (curX - 2) * 80 + 40;
                }
                else
                {
                    newX = (curX - 2) * 80;
                }
                float newY = 204 - (curY * 69);
                GameObject newCell = Instantiate(itemCell, transform.position, transform.rotation);
                if (itemsSeen < beeManager.playerItems.Count)
                {
                    newCell.GetComponent<itemBlock>().myItem = beeManager.playerItems[itemsSeen];
                }
                newCell.transform.parent = this.gameObject.transform;
                newCell.transform.localPosition = new Vector3(newX, newY, 0);
                newCell.transform.localScale = new Vector3(1, 1, 1);
                curX++;
                itemsSeen++;
            }
            offsetByHalf = !offsetByHalf;
            curX = 0;
        }
    }
}
