/*
 * Builds and maintains a hex grid of gridCell objects stored column by column in the static
 * mainGrid, and runs the grid-wide passes that recolour it. startUpSequence must run first:
 * makeInitialGrid instantiates the cells, then connectCells walks outward from (0,0) and wires
 * each cell's six neighbour links, which every later pass relies on. Placing or digging objects
 * goes through placeNewObject and digUpObject, which refresh the pollen network and then call
 * fogUpdate to recompute dirt and grass. darkenDrawingCells and cutIntoChunks walk the neighbour
 * links ring by ring from chosen cells to shade areas, and darkenDrawingCells keeps its lit set in
 * allDarkCells between calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class hexGrid : MonoBehaviour
{
    /// <summary>
    /// Keyed first by column x, then by row y, so a lookup is mainGrid[x][y]. It is static, so
    /// tryFindCell, findNearerCell and the other static helpers reach it without an instance.
    /// makeInitialGrid fills it.
    /// </summary>
    public static Dictionary<int, Dictionary<int, gridCell>> mainGrid = new Dictionary<int, Dictionary<int, gridCell>>();
    /// <summary>
    /// Prefab that makeInitialGrid instantiates once per grid position; it must carry a gridCell
    /// component, because that component is read straight after instantiation.
    /// </summary>
    public GameObject cell;
    /// <summary>
    /// Prefab that placeRandomFlowers scatters.
    /// </summary>
    public GameObject regularFlower;
    public GameObject redFlower;
    public GameObject blueFlower;

    /// <summary>
    /// Cells lit by the most recent darkenDrawingCells call that had an origin; each such call
    /// replaces the list, and a call with a null origin empties it.
    /// </summary>
    public List<gridCell> allDarkCells = new List<gridCell>();

    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Needs the grid already built, because mainGrid[0][0], [0][-2] and [-2][-1] are indexed
    /// directly and throw KeyNotFoundException if missing. It also needs a beeManager in the scene
    /// whose itemScriptables are ordered by itemID.
    /// </summary>
    public void placeStartingBeeHive()
    {
        beeManager ourBees = FindObjectOfType<beeManager>();
        // The bee hive goes on the origin and a landing point on two nearby cells; world positions
        // match grid positions because column x sits at world x.
        placeNewObject(ourBees.itemScriptables[(int)itemID.beeHive].placeable, new Vector3(0, 0, 0), mainGrid[0][0]);
        placeNewObject(ourBees.itemScriptables[(int)itemID.landingPoint].placeable, new Vector3(0, -2, 0), mainGrid[0][-2]);
        placeNewObject(ourBees.itemScriptables[(int)itemID.landingPoint].placeable, new Vector3(-2, -1, 0), mainGrid[-2][-1]);
        // Runs after the three placements, each of which has already refreshed the pollen network
        // and the fog.
        ourBees.makeFirstBees();
    }

    // Update is called once per frame
    void Update()
    {
        // Key F scatters flowers and key G reruns the fog pass, each on the frame the key goes
        // down.
        if (Input.GetKeyDown(KeyCode.F))
        {
            placeRandomFlowers();
        }
        if (Input.GetKeyDown(KeyCode.G))
        {
            fogUpdate();
        }
    }

    /// <summary>
    /// Order matters: connectCells reads cells from mainGrid and throws if makeInitialGrid has not
    /// filled it yet.
    /// </summary>
    public void startUpSequence()
    {
        makeInitialGrid();
        connectCells();
    }

    /// <summary>
    /// Works in two passes: every cell is first reset to dirt, then each pollenated object turns
    /// its own cell and its up to six linked neighbours to grass. Because of the reset, grass
    /// remains only around objects that are pollenated now. A cell next to two such objects is
    /// simply set to grass twice.
    /// </summary>
    public static void fogUpdate()
    {
        gridCell[] allCells = FindObjectsOfType<gridCell>();
        for (int i = 0; i < allCells.Length; i++)
        {
            if (allCells[i] != null)
            {
                allCells[i].setGroundState(groundState.dirt);
            }
        }
        gridObject[] allObjects = FindObjectsOfType<gridObject>();
        for (int i = 0; i < allObjects.Length; i++)
        {
            // Objects not yet assigned to a cell are skipped.
            if (allObjects[i].myCell != null)
            {
                if (allObjects[i].pollenated)
                {
                    allObjects[i].myCell.setGroundState(groundState.grass);
                    if (allObjects[i].myCell.upCell != null)
                    {
                        allObjects[i].myCell.upCell.setGroundState(groundState.grass);
                    }
                    if (allObjects[i].myCell.downCell != null)
                    {
                        allObjects[i].myCell.downCell.setGroundState(groundState.grass);
                    }
                    if (allObjects[i].myCell.leftUpCell != null)
                    {
                        allObjects[i].myCell.leftUpCell.setGroundState(groundState.grass);
                    }
                    if (allObjects[i].myCell.leftDownCell != null)
                    {
                        allObjects[i].myCell.leftDownCell.setGroundState(groundState.grass);
                    }
                    if (allObjects[i].myCell.rightUpCell != null)
                    {
                        allObjects[i].myCell.rightUpCell.setGroundState(groundState.grass);
                    }
                    if (allObjects[i].myCell.rightDownCell != null)
                    {
                        allObjects[i].myCell.rightDownCell.setGroundState(groundState.grass);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Instantiates the prefab at placePosition with this object's rotation and snaps its
    /// gridObject onto cellPosition. Nothing here derives one of these from the other, so the
    /// caller must keep the world position and the cell consistent. The prefab must carry a
    /// gridObject component. Returns the new instance.
    /// </summary>
    public GameObject placeNewObject(GameObject newObject, Vector3 placePosition, gridCell cellPosition)
    {
        GameObject newItem = Instantiate(newObject, placePosition, transform.rotation);
        newItem.GetComponent<gridObject>().instantMoveCell(cellPosition);
        // Re-applies the flower's current pollenationPoints through its setter, so whatever
        // setPollenationPoints does also runs for the freshly placed flower.
        if (newItem.GetComponent<gridObject>().myFlower != null)
        {
            newItem.GetComponent<gridObject>().myFlower.setPollenationPoints(newItem.GetComponent<gridObject>().myFlower.pollenationPoints);
        }
        // The network refresh comes before fogUpdate, so the fog pass reads the pollenated flags
        // as they stand after that refresh.
        pollenNetwork.updatePollenNetwork();
        fogUpdate();
        return newItem;
    }

    /// <summary>
    /// Returns one of the object's item to the inventory when it has one, then destroys the object
    /// through cleanDestroy. It then refreshes the network and the fog in the same order as
    /// placeNewObject.
    /// </summary>
    public static void digUpObject(gridObject toDig)
    {
        if (toDig.myItem != null)
        {
            beeManager.addToInventory(toDig.myItem, 1, true);
        }
        toDig.cleanDestroy();
        pollenNetwork.updatePollenNetwork();
        fogUpdate();
    }

    /// <summary>
    /// Picks a lattice of centre cells, shades every cell within numberWide steps of one of them,
    /// and then sets those cells to dirt. With numberWide 2 the position formulas reduce to x =
    /// 6*xs + 3*(ys%2) and y = 4*ys + ys/2, using C# truncating division and remainder. On the 16
    /// by 16 grid the scan finds (0,0), (6,0) and (-6,0), then (3,4) and (-3,4) above, and (-3,-4)
    /// and (3,-4) below; each odd row is shifted three columns.
    /// </summary>
    public void cutIntoChunks()
    {
        List<gridCell> dotCells = new List<gridCell>();
        int numberWide = 2;
        int xsCounted = 0;
        int xCountDir = 1;
        int yCountDir = 1;
        int ysCounted = 0;
        int[] newPos = new int[2];
        newPos[0] = (((numberWide * 2) * xsCounted) + (2 * xsCounted) + ((ysCounted % 2) * (numberWide + 1)));
        // The last term matters only for an odd numberWide; with numberWide 2 it is zero.
        newPos[1] = (((numberWide * 2) * ysCounted) + (ysCounted / 2) - ((numberWide % 2) * yCountDir * ysCounted / 2));
        // Scans rows upward (yCountDir 1) from row 0, then downward from row -1, and stops when
        // yCountDir reaches 0. Each direction ends at the first row whose xs = 0 cell is missing,
        // even if other cells of that row exist.
        while (yCountDir != 0)
        {
            while (tryFindCell(newPos[0], newPos[1]) != null)
            {
                xsCounted = 0;
                xCountDir = 1;
                // Within a row, walks xs upward from 0, then downward from -1, and each direction
                // ends at its first missing cell. xs is left at 0, so the next row starts at its
                // own xs = 0 position.
                while (xCountDir != 0)
                {
                    while (tryFindCell(newPos[0], newPos[1]) != null)
                    {
                        dotCells.Add(tryFindCell(newPos[0], newPos[1]));
                        Debug.Log("new cell spot: " + newPos[0] + "," + newPos[1]);
                        xsCounted += xCountDir;

                        newPos[0] = (((numberWide * 2) * xsCounted) + (2 * xsCounted) + ((ysCounted % 2) * (numberWide + 1)));
                        newPos[1] = (((numberWide * 2) * ysCounted) + (ysCounted / 2) - ((numberWide % 2) * yCountDir * ysCounted / 2));
                    }
                    if (xCountDir == 1)
                    {
                        xCountDir = -1;
                        xsCounted = -1;
                    }
                    else
                    {
                        xCountDir = 0;
                        xsCounted = 0;
                    }
                    newPos[0] = (((numberWide * 2) * xsCounted) + (2 * xsCounted) + ((ysCounted % 2) * (numberWide + 1)));
                    newPos[1] = (((numberWide * 2) * ysCounted) + (ysCounted / 2) - ((numberWide % 2) * yCountDir * ysCounted / 2));
                }
                ysCounted += yCountDir;
                newPos[0] = (((numberWide * 2) * xsCounted) + (2 * xsCounted) + ((ysCounted % 2) * (numberWide + 1)));
                newPos[1] = (((numberWide * 2) * ysCounted) + (ysCounted / 2) - ((numberWide % 2) * yCountDir * ysCounted / 2));
            }
            if (yCountDir == 1)
            {
                yCountDir = -1;
                ysCounted = -1;
            }
            else
            {
                yCountDir = 0;
                ysCounted = 0;
            }
            newPos[0] = (((numberWide * 2) * xsCounted) + (2 * xsCounted) + ((ysCounted % 2) * (numberWide + 1)));
            newPos[1] = (((numberWide * 2) * ysCounted) + (ysCounted / 2) - ((numberWide % 2) * yCountDir * ysCounted / 2));
        }
        xsCounted = 0;
        List<gridCell> darkenedCells = new List<gridCell>();
        List<gridCell> prevCell = new List<gridCell>(dotCells);
        List<gridCell> curCell = new List<gridCell>();
        List<gridCell> stillPlace = new List<gridCell>();
        // One breadth-first pass from all centre cells at once: ring i holds the cells i steps
        // from the nearest centre, for i = 0 to numberWide. stillPlace records every visited cell,
        // so no cell enters two rings, and a cell shared by overlapping patches is shaded once.
        for (int i = 0; i <= numberWide; i++)
        {
            foreach (gridCell cell in prevCell)
            {
                if (cell != null)
                {
                    darkenedCells.Add(cell);
                    cell.darkenSprite(false);
                    // The last ring is shaded but not expanded, so the reach is exactly numberWide
                    // steps.
                    if (i < numberWide)
                    {
                        if (cell.upCell != null && !prevCell.Contains(cell.upCell) && !stillPlace.Contains(cell.upCell))
                        {
                            if (!curCell.Contains(cell.upCell))
                            {
                                curCell.Add(cell.upCell);
                            }
                        }
                        if (cell.downCell != null && !prevCell.Contains(cell.downCell) && !stillPlace.Contains(cell.downCell))
                        {
                            if (!curCell.Contains(cell.downCell))
                            {
                                curCell.Add(cell.downCell);
                            }
                        }
                        if (cell.leftUpCell != null && !prevCell.Contains(cell.leftUpCell) && !stillPlace.Contains(cell.leftUpCell))
                        {
                            if (!curCell.Contains(cell.leftUpCell))
                            {
                                curCell.Add(cell.leftUpCell);
                            }
                        }
                        if (cell.leftDownCell != null && !prevCell.Contains(cell.leftDownCell) && !stillPlace.Contains(cell.leftDownCell))
                        {
                            if (!curCell.Contains(cell.leftDownCell))
                            {
                                curCell.Add(cell.leftDownCell);
                            }
                        }
                        if (cell.rightUpCell != null && !prevCell.Contains(cell.rightUpCell) && !stillPlace.Contains(cell.rightUpCell))
                        {
                            if (!curCell.Contains(cell.rightUpCell))
                            {
                                curCell.Add(cell.rightUpCell);
                            }
                        }
                        if (cell.rightDownCell != null && !prevCell.Contains(cell.rightDownCell) && !stillPlace.Contains(cell.rightDownCell))
                        {
                            if (!curCell.Contains(cell.rightDownCell))
                            {
                                curCell.Add(cell.rightDownCell);
                            }
                        }
                    }
                }
                stillPlace.Add(cell);
            }
            prevCell = curCell;
            curCell = new List<gridCell>();
        }
        foreach (gridCell cell in darkenedCells)
        {
            cell.setGroundState(groundState.dirt);
        }
    }

    /// <summary>
    /// Gives each cell that holds no grid objects a one-in-five chance of getting a regularFlower
    /// at its position, since Random.Range(0, 5) returns 0 to 4. Flowers are instantiated directly,
    /// so this method itself does none of placeNewObject's cell assignment, network refresh or fog
    /// update.
    /// </summary>
    public void placeRandomFlowers()
    {
        gridCell[] allCells = FindObjectsOfType<gridCell>();
        for (int i = 0; i < allCells.Length; i++)
        {
            if (allCells[i] != null && allCells[i].myGridObjects.Count == 0 && Random.Range(0, 5) == 0)
            {
                Instantiate(regularFlower, allCells[i].transform.position, transform.rotation);
            }
        }
    }

    /// <summary>
    /// With a null origin, clears the view: every cell gets darkenSprite(false) and allDarkCells is
    /// emptied. Otherwise it darkens everything and reddens one path cell. It then lights the cells
    /// reachable from currentOrigin within distanceLeft steps that can be reached without entering
    /// the blocked path cells.
    /// </summary>
    public void darkenDrawingCells(gridCell currentOrigin, int distanceLeft, List<gridCell> usedBeePath)
    {
        gridCell[] allCells = FindObjectsOfType<gridCell>();
        List<gridCell> usedSpaces;
        if (currentOrigin == null)
        {
            allDarkCells = new List<gridCell>();
            foreach (gridCell cell in allCells)
            {
                if (cell != null)
                {
                    cell.darkenSprite(false);
                }
            }
        }
        else
        {
            // Blocked cells are the path minus its first and last entries and minus every copy of
            // currentOrigin. The path must hold at least one entry here, or RemoveAt(0) throws.
            // For a path [A, B, C, D] with origin D, the blocked set is [B, C] and C is reddened.
            usedSpaces = new List<gridCell>(usedBeePath);
            usedSpaces.RemoveAt(0);
            if (usedSpaces.Count >= 1)
            {
                usedSpaces.RemoveAt(usedSpaces.Count - 1);
            }
            while (usedSpaces.Contains(currentOrigin))
            {
                usedSpaces.Remove(currentOrigin);
            }
            foreach (gridCell cell in allCells)
            {
                if (cell != null)
                {
                    cell.darkenSprite(true);
                }
            }
            // At this point allDarkCells still holds the previous call's lit cells, and they are
            // darkened as well before the list is replaced.
            foreach (gridCell cell in allDarkCells)
            {
                if (cell != null)
                {
                    cell.darkenSprite(true);
                }
            }
            if (usedSpaces.Count >= 1)
            {
                usedSpaces[usedSpaces.Count - 1].reddenSprite(true);
            }
            allDarkCells = new List<gridCell>();
            // curCell holds the current ring and is replaced each ring.
            List<gridCell> curCell = new List<gridCell>();
            curCell.Add(currentOrigin);
            List<gridCell> curCell2 = new List<gridCell>();
            List<gridCell> stillPlace = new List<gridCell>();
            // Visits distanceLeft + 1 rings, with ring 0 being the origin. With distanceLeft 0
            // only the origin is lit, and a negative value lights nothing.
            for (int i = 0; i <= distanceLeft; i++)
            {
                foreach (gridCell cell in curCell)
                {
                    // A blocked cell is neither lit nor expanded, yet it still goes into
                    // stillPlace. The search therefore cannot pass through the path, and the lit
                    // area bends around it.
                    if (cell != null && !usedSpaces.Contains(cell))
                    {
                        allDarkCells.Add(cell);
                        cell.darkenSprite(false);
                        if (i < distanceLeft)
                        {
                            if (cell.upCell != null && !curCell.Contains(cell.upCell) && !stillPlace.Contains(cell.upCell))
                            {
                                if (!curCell2.Contains(cell.upCell))
                                {
                                    curCell2.Add(cell.upCell);
                                }
                            }
                            if (cell.downCell != null && !curCell.Contains(cell.downCell) && !stillPlace.Contains(cell.downCell))
                            {
                                if (!curCell2.Contains(cell.downCell))
                                {
                                    curCell2.Add(cell.downCell);
                                }
                            }
                            if (cell.leftUpCell != null && !curCell.Contains(cell.leftUpCell) && !stillPlace.Contains(cell.leftUpCell))
                            {
                                if (!curCell2.Contains(cell.leftUpCell))
                                {
                                    curCell2.Add(cell.leftUpCell);
                                }
                            }
                            if (cell.leftDownCell != null && !curCell.Contains(cell.leftDownCell) && !stillPlace.Contains(cell.leftDownCell))
                            {
                                if (!curCell2.Contains(cell.leftDownCell))
                                {
                                    curCell2.Add(cell.leftDownCell);
                                }
                            }
                            if (cell.rightUpCell != null && !curCell.Contains(cell.rightUpCell) && !stillPlace.Contains(cell.rightUpCell))
                            {
                                if (!curCell2.Contains(cell.rightUpCell))
                                {
                                    curCell2.Add(cell.rightUpCell);
                                }
                            }
                            if (cell.rightDownCell != null && !curCell.Contains(cell.rightDownCell) && !stillPlace.Contains(cell.rightDownCell))
                            {
                                if (!curCell2.Contains(cell.rightDownCell))
                                {
                                    curCell2.Add(cell.rightDownCell);
                                }
                            }
                        }
                    }
                    stillPlace.Add(cell);
                }
                curCell = curCell2;
                curCell2 = new List<gridCell>();
            }
        }
    }

    /// <summary>
    /// Fills mainGrid with a 16 by 16 block of cells, with x and y each running from -8 to 7
    /// because the end bounds are exclusive. circular is false, so the placement condition is
    /// always true and every position gets a cell. Columns alternate in height: even x sits at
    /// world y, and odd x is raised by 0.5, so (-7, 3) lands at world (-7, 3.5). Only the unraised
    /// columns get connectsUpward, which connectCells uses to orient the diagonal links.
    /// </summary>
    public void makeInitialGrid()
    {
        bool circular = false;
        List<int[]> specialCases = new List<int[]>();
        specialCases.Add(new int[2]);
        int ringSize = 8;
        int crntX = -ringSize;
        int crntY = -ringSize;
        int endX = ringSize;
        int endY = ringSize;
        float curHeight = 0;
        while (crntX < endX)
        {
            // Each column's dictionary is replaced, so calling this again drops the earlier cells
            // from the map without destroying their objects.
            mainGrid[crntX] = new Dictionary<int, gridCell>();
            crntY = -ringSize;
            while (crntY < endY)
            {
                if (!circular || specialCases.Contains(new int[] { crntX, crntY }))
                {
                    GameObject crntCell = Instantiate(cell, new Vector3(crntX, crntY + curHeight, 0), transform.rotation);
                    mainGrid[crntX].Add(crntY, crntCell.GetComponent<gridCell>());
                    if (curHeight == 0)
                    {
                        crntCell.GetComponent<gridCell>().connectsUpward = true;
                    }
                    crntCell.GetComponent<gridCell>().myGridPos = new int[] { crntX, crntY };
                    crntCell.GetComponent<gridCell>().tint = Random.Range(0.8f, 1.0f);
                }
                crntY++;
            }
            crntX++;
            if (curHeight == 0)
            {
                curHeight = 0.5f;
            }
            else
            {
                curHeight = 0;
            }
        }
    }

    /// <summary>
    /// Returns null when either the column key or the row key is absent, instead of throwing as
    /// direct mainGrid indexing does.
    /// </summary>
    public static gridCell tryFindCell(int xpos, int ypos)
    {
        if (mainGrid.ContainsKey(xpos))
        {
            if (mainGrid[xpos].ContainsKey(ypos))
            {
                return mainGrid[xpos][ypos];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns whichever of firstCell and its six linked neighbours lies closest to mySpot in world
    /// space, so it moves at most one step; walking further needs repeated calls. Because the
    /// comparison is strict, ties keep the earlier candidate, and firstCell wins any tie.
    /// </summary>
    public static gridCell findNearerCell(gridCell firstCell, Vector3 mySpot)
    {
        if (firstCell == null)
        {
            return null;
        }
        gridCell[] allCells = new gridCell[] {firstCell.upCell, firstCell.downCell, firstCell.leftDownCell,
            firstCell.leftUpCell, firstCell.rightDownCell, firstCell.rightUpCell};
        gridCell closest = firstCell;
        foreach (gridCell cell in allCells)
        {
            if (cell != null)
            {
                if (Vector3.Distance(cell.transform.position, mySpot) < Vector3.Distance(closest.transform.position, mySpot))
                {
                    closest = cell;
                }
            }
        }
        return closest;
    }

    /// <summary>
    /// Breadth-first walk from (0,0) that sets each cell's six neighbour links from mainGrid and
    /// queues newly found neighbours. Up and down are (x, y+1) and (x, y-1). In a connectsUpward
    /// column, the same-row cell in the next column is the upper diagonal and row y-1 is the lower
    /// one. In raised columns, the same-row cell is the lower diagonal and row y+1 is the upper
    /// one. So (0,0) links leftUp to (-1,0) and leftDown to (-1,-1).
    /// </summary>
    public void connectCells()
    {
        int[] startSpot = {0, 0};
        List<int[]> cellsToCount = new List<int[]>();
        cellsToCount.Add(startSpot);
        List<int[]> countedCells = new List<int[]>();
        while (cellsToCount.Count > 0)
        {
            // Indexed directly, so (0,0) must exist. The queue is first in, first out: each entry
            // is read from index 0 and removed at the end of its iteration.
            gridCell crntGrid = mainGrid[cellsToCount[0][0]][cellsToCount[0][1]];
            Debug.Log("cell: " + cellsToCount[0][0] + "," + cellsToCount[0][1]);
            if (mainGrid.ContainsKey(cellsToCount[0][0]) && mainGrid[cellsToCount[0][0]].ContainsKey(cellsToCount[0][1] + 1))
            {
                crntGrid.upCell = mainGrid[cellsToCount[0][0]][cellsToCount[0][1] + 1];
            }
            if (mainGrid.ContainsKey(cellsToCount[0][0]) && mainGrid[cellsToCount[0][0]].ContainsKey(cellsToCount[0][1] - 1))
            {
                crntGrid.downCell = mainGrid[cellsToCount[0][0]][cellsToCount[0][1] - 1];
            }
            if (mainGrid.ContainsKey(cellsToCount[0][0] - 1) && mainGrid[cellsToCount[0][0] - 1].ContainsKey(cellsToCount[0][1]))
            {
                if (crntGrid.connectsUpward)
                {
                    crntGrid.leftUpCell = mainGrid[cellsToCount[0][0] - 1][cellsToCount[0][1]];
                }
                else
                {
                    crntGrid.leftDownCell = mainGrid[cellsToCount[0][0] - 1][cellsToCount[0][1]];
                }
            }
            if (mainGrid.ContainsKey(cellsToCount[0][0] + 1) && mainGrid[cellsToCount[0][0] + 1].ContainsKey(cellsToCount[0][1]))
            {
                if (crntGrid.connectsUpward)
                {
                    crntGrid.rightUpCell = mainGrid[cellsToCount[0][0] + 1][cellsToCount[0][1]];
                }
                else
                {
                    crntGrid.rightDownCell = mainGrid[cellsToCount[0][0] + 1][cellsToCount[0][1]];
                }
            }
            // Row offset of the second diagonal neighbour on each side: -1 for unraised columns
            // and +1 for raised ones.
            int numToSheer = 1;
            if (crntGrid.connectsUpward)
            {
                numToSheer = -1;
            }
            if (mainGrid.ContainsKey(cellsToCount[0][0] - 1) && mainGrid[cellsToCount[0][0] - 1].ContainsKey(cellsToCount[0][1] + numToSheer))
            {
                if (crntGrid.connectsUpward)
                {
                    crntGrid.leftDownCell = mainGrid[cellsToCount[0][0] - 1][cellsToCount[0][1] + numToSheer];
                }
                else
                {
                    crntGrid.leftUpCell = mainGrid[cellsToCount[0][0] - 1][cellsToCount[0][1] + numToSheer];
                }
            }
            if (mainGrid.ContainsKey(cellsToCount[0][0] + 1) && mainGrid[cellsToCount[0][0] + 1].ContainsKey(cellsToCount[0][1] + numToSheer))
            {
                if (crntGrid.connectsUpward)
                {
                    crntGrid.rightDownCell = mainGrid[cellsToCount[0][0] + 1][cellsToCount[0][1] + numToSheer];
                }
                else
                {
                    crntGrid.rightUpCell = mainGrid[cellsToCount[0][0] + 1][cellsToCount[0][1] + numToSheer];
                }
            }
            // List.Contains on int[] compares array references, so these checks match through each
            // cell's own myGridPos array rather than by coordinate values.
            if (crntGrid.upCell != null && !cellsToCount.Contains(crntGrid.upCell.myGridPos) && !countedCells.Contains(crntGrid.upCell.myGridPos))
            {
                cellsToCount.Add(crntGrid.upCell.myGridPos);
            }
            if (crntGrid.downCell != null && !cellsToCount.Contains(crntGrid.downCell.myGridPos) && !countedCells.Contains(crntGrid.downCell.myGridPos))
            {
                cellsToCount.Add(crntGrid.downCell.myGridPos);
            }
            if (crntGrid.leftDownCell != null && !cellsToCount.Contains(crntGrid.leftDownCell.myGridPos) && !countedCells.Contains(crntGrid.leftDownCell.myGridPos))
            {
                cellsToCount.Add(crntGrid.leftDownCell.myGridPos);
            }
            if (crntGrid.leftUpCell != null && !cellsToCount.Contains(crntGrid.leftUpCell.myGridPos) && !countedCells.Contains(crntGrid.leftUpCell.myGridPos))
            {
                cellsToCount.Add(crntGrid.leftUpCell.myGridPos);
            }
            if (crntGrid.rightDownCell != null && !cellsToCount.Contains(crntGrid.rightDownCell.myGridPos) && !countedCells.Contains(crntGrid.rightDownCell.myGridPos))
            {
                cellsToCount.Add(crntGrid.rightDownCell.myGridPos);
            }
            if (crntGrid.rightUpCell != null && !cellsToCount.Contains(crntGrid.rightUpCell.myGridPos) && !countedCells.Contains(crntGrid.rightUpCell.myGridPos))
            {
                cellsToCount.Add(crntGrid.rightUpCell.myGridPos);
            }
            countedCells.Add(cellsToCount[0]);
            cellsToCount.RemoveAt(0);
        }
    }
}
