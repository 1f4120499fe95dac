/*
 * Gives each placed object its cell on the hex grid and moves it between cells. tryMoveCell books
 * the object onto the target cell at once and leaves it on the old cell's leaving list, and
 * moveCycle then slides the transform over maxMoveTimer seconds before clearing that entry. Each
 * frame standardCycle drains a bee's energy while it moves, re-homes objects with no cell, lets
 * trade reps wander, then steps along movePath through followPathCycle before running moveCycle. A
 * tired bee naps when its route returns to the start, which hides it and rebuilds the pollen
 * network.
 */
using System.Collections.Generic;
using UnityEngine;

public enum objType {
    flower,
    landingPoint,
    beeHive,
    bee,
    tradeRep
}

/// <summary>
/// A route: its cells in order, the pollen nodes on them, and the direction pollenNetwork links
/// them in.
/// </summary>
public class beeLine {
    public List<gridCell> path;
    public List<gridObject> stops;
    public int direction;

    public beeLine() {
    }
}

public class gridObject : MonoBehaviour
{
    public objType myType;
    public gridCell myCell;
    public bool pollenNode;
    public bool isClickable = true;
    public bool pollenated;
    /// <summary>
    /// Seconds per one-cell slide. At 0 a move snaps to the target and ends in the frame it is
    /// processed.
    /// </summary>
    public float maxMoveTimer = 1;
    public bool isMoving;
    public bool isTradeRep;
    public bool pooped;
    public string myName;
    public item myItem;
    public tradeObject myTrade;
    public GameObject myImage;
    public bool flipOnTurn;
    public bool positiveIsRight;
    public flower myFlower;
    public List<pollen> myPollen = new List<pollen>();
    public int pollenCapacity = 5;
    public gridCell oldCell;
    /// <summary>
    /// Counts down from maxMoveTimer to 0 during a slide.
    /// </summary>
    public float moveTimer;
    /// <summary>
    /// The pause before the next step. It is set on arriving at a cell with a pollen node, and set
    /// for trade reps after each attempted move.
    /// </summary>
    public float stopTime;
    public float maxStopTime;
    public beeLine movePath;
    public bool useMovePath;
    /// <summary>
    /// Index of the next cell to step to. It can run one past either end and is turned back in
    /// followPathCycle.
    /// </summary>
    public int movePathPlace;
    public bool movePathDirection = true;
    public pollBumType myPollBum;
    public beePrefab myBeePref;

    // Start is called before the first frame update
    void Start()
    {
        gameObject.name = myName + " " + myType.ToString();
    }

    // Update is called once per frame
    void Update()
    {
        standardCycle();
    }

    public void standardCycle() {
        if(myBeePref != null) {
            // Energy drains only while moving; at or below zero the bee is marked pooped, which
            // followPathCycle uses to send it to nap.
            if(myBeePref.energy <= 0) {
                pooped = true;
                myBeePref.pooped = true;
                Debug.Log("im so pooped rn frfr");
            } else {
                if(isMoving) {
                    myBeePref.energy -= Time.deltaTime;
                }
                pooped = false;
            }
        }

        if (myCell == null) {
            Debug.Log("we have an orphaned grid object! moved to closest cell");
            // Rounds the world position to grid coordinates; odd columns sit half a cell higher, so
            // y is shifted by 0.5 first, as in mouse. If no cell is found this passes null and
            // instantMoveCell will throw.
            float orphanY = Mathf.RoundToInt(transform.position.x) % 2 == 0 ? transform.position.y : transform.position.y - 0.5f;
            instantMoveCell(hexGrid.tryFindCell(Mathf.RoundToInt(transform.position.x), Mathf.RoundToInt(orphanY)));
        }
        
        if(isTradeRep) {
            if(stopTime > 0) {
                stopTime -= Time.deltaTime;
            }

            if(stopTime <= 0 && myCell != null) {
                gridCell[] squareNeighbours = new gridCell[6] {
                    myCell.upCell,
                    myCell.downCell,
                    myCell.leftUpCell,
                    myCell.leftDownCell,
                    myCell.rightUpCell,
                    myCell.rightDownCell
                };
                // Each neighbour gets a 1-in-6 roll. tryMoveCell refuses once a move has started,
                // so at most one move happens per tick.
                foreach(gridCell potentialTargetCell in squareNeighbours) {
                    if(Random.Range(0, 6) == 0 && potentialTargetCell != null && potentialTargetCell.myGroundState == groundState.grass) {
                        bool canMove;

                        canMove = true;

                        foreach(gridObject gO in potentialTargetCell.myGridObjects) {
                            // Reps avoid cells holding a pollen node or another rep.
                            if(gO.pollenNode || gO.myType == objType.tradeRep) {
                                canMove = false;
                                break;
                            }
                        }

                        if(canMove) {
                            tryMoveCell(potentialTargetCell);
                            // The pause is randomised to 70-130% of maxStopTime. It is set even
                            // when tryMoveCell refused because a move was already under way.
                            stopTime = maxStopTime * Random.Range(0.7f, 1.3f);
                        }
                    }
                }
            }
        }

        followPathCycle();
        moveCycle();
    }

    public void takeNap() {
        movePath = null;
        useMovePath = false;
        hideMe();
        pollenNetwork.updatePollenNetwork();
    }

    public void rubPollBum(PollenBum beesPollenBum) {
        if(myFlower != null) {
            if(myPollBum == pollBumType.red && beesPollenBum.myType == pollBumType.red) {
                myFlower.pollBumRubbed(beesPollenBum);
            }
            if(myPollBum == pollBumType.blue && beesPollenBum.myType == pollBumType.blue) {
                myFlower.pollBumRubbed(beesPollenBum);
            }
            if(myPollBum == pollBumType.yellow && beesPollenBum.myType == pollBumType.yellow) {
                myFlower.pollBumRubbed(beesPollenBum);
            }
        }
    }

    public void followPathCycle() {
        if(useMovePath) {
            // Paths with fewer than two cells are ignored.
            if(movePath.path.Count >= 2) {
                if(!isMoving && stopTime > 0) {
                    stopTime -= Time.deltaTime;
                    // Clamping to exactly 0 matters, because the step below waits for stopTime ==
                    // 0.
                    if(stopTime < 0) {
                        stopTime = 0;
                    }
                }

                if(!isMoving && stopTime == 0) {
                    //This fixes the problem of bee moving unexpectedly, after the path changes while its moving, after passing a few cells down that have just been removed
                    if(movePathPlace >= movePath.path.Count) {
                        // For a loop such as [A, B, C, A], index 4 wraps to 0. The step to A is
                        // refused because the bee already stands there, and the next step goes to
                        // B. A dead-end path such as [A, B, C] turns back at index 2 and walks C,
                        // B, A, then turns forward again at -1.
                        if(movePath.path[movePath.path.Count - 1] == movePath.path[0]) {
                            movePathPlace = 0;
                        } else {
                            movePathPlace = movePath.path.Count - 1;
                            movePathDirection = false;
                        }
                        // A pooped bee naps only when the next index would be 0, so it ends its
                        // trip at the path's start.
                        if(pooped && movePathPlace == 0) {
                            takeNap();
                            return;
                        }
                    } else if (movePathPlace < 0) {
                        if(movePath.path[movePath.path.Count - 1] == movePath.path[0]) {
                            movePathPlace = movePath.path.Count - 1;
                        } else {
                            movePathPlace = 0;
                            movePathDirection = true;
                        }
                        if(pooped && movePathPlace == 0) {
                            takeNap();
                            return;
                        }
                    }
                    // The index advances even when tryMoveCell refuses, for example when the
                    // target is the current cell.
                    tryMoveCell(movePath.path[movePathPlace]);
                    //A looping path keeps going round, while a path with a dead end
                    //walks back and forward along its cells
                    if(movePathDirection) {
                        movePathPlace++;
                    } else {
                        movePathPlace--;
                    }
                }
            }
        }
    }

    public void tryMoveCell(gridCell moveTo) {
        // An object without a cell cannot move this way; instantMoveCell is what places it.
        if(!isMoving && moveTo != null && myCell != null && moveTo != myCell) {
            oldCell = myCell;
            myCell = moveTo;
            // The object is booked on its destination at once, so occupancy checks see it there
            // for the whole slide.
            oldCell.myGridObjects.Remove(this);
            oldCell.myGridLeavingObjects.Add(this);
            myCell.myGridObjects.Add(this);
            moveTimer = maxMoveTimer;
            isMoving = true;
        }
    }

    /// <summary>
    /// Teleports with no slide and no leaving-list entry. moveTo must not be null.
    /// </summary>
    public void instantMoveCell(gridCell moveTo) {
        oldCell = myCell;
        myCell = moveTo;
        if(oldCell != null) {
            oldCell.myGridObjects.Remove(this);
        }
        myCell.myGridObjects.Add(this);
        transform.position = myCell.gameObject.transform.position;
        oldCell = null;
    }

    public void hideMe() {
        myImage.SetActive(false);
        isClickable = false;
    }

    public void showMe() {
        myImage.SetActive(true);
        isClickable = true;
    }

    public void fromHive(beeLine newPath, gridCell startPoint) {
        tryMoveCell(startPoint);
        // Zeroing the timer and then running moveCycle completes the first move in this same call,
        // so the bee appears at startPoint instead of sliding there.
        moveTimer = 0;
        moveCycle();
        newMovePath(newPath);
        showMe();
    }

    public void newMovePath(beeLine newPath) {
        // The replaced route is dropped from beeHive.allPaths unless it is the same route.
        if(beeHive.allPaths.Contains(movePath) && movePath != newPath) {
            beeHive.allPaths.Remove(movePath);
        }
        useMovePath = true;
        movePath = newPath;
        movePathPlace = 0;
        movePathDirection = true;
    }

    public void cleanDestroy() {
        // Removes the object from every cell list it might be in, so no cell keeps a reference to
        // it once destroyed. myCell stays set: Destroy waits for the frame's end, and an object
        // without a cell would re-home itself as an orphan in its last Update.
        if(myCell != null && myCell.myGridObjects.Contains(this)) {
            myCell.myGridObjects.Remove(this);
        }
        if(myCell != null && myCell.myGridLeavingObjects.Contains(this)) {
            myCell.myGridLeavingObjects.Remove(this);
        }
        if(oldCell != null && oldCell.myGridObjects.Contains(this)) {
            oldCell.myGridObjects.Remove(this);
        }
        if(oldCell != null && oldCell.myGridLeavingObjects.Contains(this)) {
            oldCell.myGridLeavingObjects.Remove(this);
        }
        oldCell = null;

        Destroy(gameObject);
    }

    public void moveCycle() {
        if(isMoving) {
            // Without an oldCell the move is cancelled and the position is left unchanged.
            if(oldCell == null) {
                isMoving = false;
                Debug.Log("cant move, because i dont know where i came from");
            } else {
                moveTimer -= Time.deltaTime;

                if(moveTimer < 0) {
                    moveTimer = 0;
                }

                float moveProgress = 0;

                if(maxMoveTimer != 0) {
                    // With maxMoveTimer 1 and 0.25 s left, progress is 0.25 and the object is
                    // three quarters of the way to myCell.
                    moveProgress = moveTimer/maxMoveTimer;
                }
                transform.position = oldCell.gameObject.transform.position * moveProgress + myCell.gameObject.transform.position * (1 - moveProgress);
                // The image is flipped horizontally to face the direction of travel.
                // positiveIsRight says which way the unflipped art faces, and a move with no
                // change in x counts as moving right.
                if(flipOnTurn) {
                    if(positiveIsRight) {
                        if(myCell.transform.position.x < oldCell.transform.position.x) {
                            myImage.transform.localScale = new Vector3(-Mathf.Abs(myImage.transform.localScale.x), myImage.transform.localScale.y, 1);
                        } else {
                            myImage.transform.localScale = new Vector3(Mathf.Abs(myImage.transform.localScale.x), myImage.transform.localScale.y, 1);
                        }
                    } else {
                        if(myCell.transform.position.x < oldCell.transform.position.x) {
                            myImage.transform.localScale = new Vector3(Mathf.Abs(myImage.transform.localScale.x), myImage.transform.localScale.y, 1);
                        } else {
                            myImage.transform.localScale = new Vector3(-Mathf.Abs(myImage.transform.localScale.x), myImage.transform.localScale.y, 1);
                        }
                    }
                }
                if(moveTimer == 0) {
                    isMoving = false;
                    // Arriving on a cell that holds a pollen node starts a pause of maxStopTime.
                    if(maxStopTime > 0) {
                        for(int cG = 0; cG < myCell.myGridObjects.Count; cG++) {
                            if(myCell.myGridObjects[cG].pollenNode) {
                                stopTime = maxStopTime;
                                break;
                            }
                        }
                    }
                    // The object stays on the old cell's leaving list until the slide ends, and is
                    // removed from it only here.
                    oldCell.myGridLeavingObjects.Remove(this);
                    oldCell = null;
                }
            }
        }
    }
}
