/*
 * Runs the cursor every frame: it follows the pointer in world space, finds the hex cell under it
 * and, based on selectorState, selects objects, draws bee paths, drags the camera or places an
 * item. Click and press events arrive through gotMouseClick, gotMouseDown and gotMouseUp and are
 * only stored as flags. Update reads these flags and clears the click flag at the end of the
 * frame. The static inMenu and framePause flags, set here by triggers and by menuOrganiser, make
 * Update return before any grid handling. A change in LockedObject asks menuOrganiser to open the
 * matching object menu.
 */
using System.Collections.Generic;
using UnityEngine;

public enum selectorState {
    passive,
    locked,
    drawing,
    dragging
}

public class mouse : MonoBehaviour
{
    public const bool devCheats = true;

    /// <summary>
    /// Set when the cursor's trigger overlaps a collider tagged "menu" and by menuOrganiser; stays
    /// set until cleared.
    /// </summary>
    public static bool inMenu;

    public static bool framePause;

    /// <summary>
    /// A one-frame click flag, cleared at the end of Update or by a skipped frame; mouseDownGot
    /// instead stays set until gotMouseUp.
    /// </summary>
    public bool mouseClickGot;

    public bool mouseDownGot;

    public GameObject selector;

    public SpriteRenderer placeableSprite;

    public GameObject myCamera;

    public dotManager dotMan;

    public menuOrganiser menuOrg;

    /// <summary>
    /// Lets a drawn path reenter any cell except the one it just left.
    /// </summary>
    public bool doubleCrossAble;

    /// <summary>
    /// Lets a drawn path step back onto its first cell.
    /// </summary>
    public bool loopsAllowed;

    /// <summary>
    /// Recomputed every frame; it is null on skipped frames or when no cell is found.
    /// </summary>
    public gridCell selectedCell;

    /// <summary>
    /// The cell whose objects are being cycled by repeated clicks.
    /// </summary>
    public gridCell selectLocked;

    public Vector3 lastPosition;

    /// <summary>
    /// An index into myGridObjects followed by myGridLeavingObjects: with 2 objects and 1 leaving
    /// object, index 2 means myGridLeavingObjects[0].
    /// </summary>
    public int cellObjectNum;

    public gridObject LockedObject;

    /// <summary>
    /// Last frame's LockedObject, compared at the end of Update to detect a change in selection.
    /// </summary>
    gridObject prevLockedObject;

    public selectorState myState;

    public beeLine drawPath;

    public beeHive drawingFor;

    /// <summary>
    /// While set, a change in selection does not reopen the object menu; it is passed along when a
    /// drawn path is added.
    /// </summary>
    public bee redrawingFor;

    public item placingFor;



    void Start()
    {
        Debug.Log("time right now "+ System.DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString());
    }

    public void selectNewObject(gridObject newSelect){
        LockedObject = newSelect;
        myState = selectorState.locked;
    }

    /// <summary>
    /// Clearing prevLockedObject as well means the next Update sees no change in selection and
    /// opens no menu.
    /// </summary>
    public void deselectAll(){
        LockedObject = null;
        myState = selectorState.passive;
        prevLockedObject = null;
        selectedCell = null;
        selectLocked = null;
    }

    public void gotMouseClick(){
        mouseClickGot = true;
    }

    public void gotMouseDown(){
        mouseDownGot = true;
    }

    public void gotMouseUp(){
        mouseDownGot = false;
    }

    // Update is called once per frame
    void Update()
    {

        // Any other menu state drops the item being placed, so leaving the placing menu cancels
        // placing.
        if(placingFor != null && menuOrganiser.currentMenuType == menuType.placing){
            //draw the sprite of the placeable over the cell points
            Debug.Log("placing gonna happen");
            placeableSprite.sprite = placingFor.picture;
            if(mouseClickGot){
                Debug.Log("click recieved in state");
            }
        }else{
            Debug.Log("placing broke idk");
            placeableSprite.sprite = null;
            placingFor = null;
        }
        Debug.Log(mouseClickGot.ToString() + " " + mouseDownGot.ToString());
        transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        transform.position = new Vector3(transform.position.x, transform.position.y, 0f);

        // Cleared before the skip check, so a skipped frame leaves no cell selected.
        selectedCell = null;
        // Only one frame is skipped per framePause set; inMenu keeps skipping until cleared. A
        // skipped frame drops its click too.
        if(inMenu || framePause){
            framePause = false;
            mouseClickGot = false;
            return;
        }
        // Odd columns are shifted by half a cell: at x=3 and y=2.7 the lookup uses (3, 2), and at
        // x=2 it uses (2, 3); findNearerCell then refines the guess.
        if(Mathf.RoundToInt(transform.position.x) % 2 == 0){
            selectedCell = hexGrid.tryFindCell(Mathf.RoundToInt(transform.position.x), Mathf.RoundToInt(transform.position.y));
        }else{
            selectedCell = hexGrid.tryFindCell(Mathf.RoundToInt(transform.position.x), Mathf.RoundToInt(transform.position.y - 0.5f));
        }
        selectedCell = hexGrid.findNearerCell(selectedCell, transform.position);

        if(selectedCell != null){
            // Placing needs a click, at least one of the item in inventory and an allowed cell; on
            // success it uses one item and ends placing.
            if(mouseClickGot && placingFor != null && beeManager.checkInventory(placingFor.myItemID, 1) && placingFor.cellIsAllowed(selectedCell)){
                Debug.Log("placing success");
                FindObjectOfType<hexGrid>().placeNewObject(placingFor.placeable, transform.position, selectedCell);
                beeManager.removeFromInventory(placingFor.myItemID, 1);
                placingFor = null;
            }
            if(myState == selectorState.passive){
                selectLocked = selectedCell;

                // Scans the combined list from index 0 and locks the first clickable object; if
                // none is clickable, the state stays passive.
                if(mouseClickGot){
                    cellObjectNum = 0;
                    while(cellObjectNum < selectLocked.myGridObjects.Count + selectLocked.myGridLeavingObjects.Count){
                        if(cellObjectNum < selectLocked.myGridObjects.Count){
                            if(selectLocked.myGridObjects[cellObjectNum].isClickable){
                                selectNewObject(selectLocked.myGridObjects[cellObjectNum]);
                            break;
                            }
                        }else{
                            if(selectLocked.myGridLeavingObjects[cellObjectNum - selectLocked.myGridObjects.Count].isClickable){
                                selectNewObject(selectLocked.myGridLeavingObjects[cellObjectNum - selectLocked.myGridObjects.Count]);
                                break;
                            }
                        }
                        cellObjectNum++;
                    }
                }
            }else if(myState == selectorState.locked){
                if(mouseClickGot){
                    
                    // Clicking the same cell again moves to the next index and wraps at the end:
                    // with 3 objects, index 2 goes to 0. The scan below does not wrap, so if no
                    // clickable object follows, the previous selection stays.
                    if(selectLocked == selectedCell){
                        cellObjectNum ++;
                        if(cellObjectNum >= selectLocked.myGridObjects.Count + selectLocked.myGridLeavingObjects.Count){
                            cellObjectNum = 0;
                        }
                    }else{
                        cellObjectNum = 0;
                        selectLocked = selectedCell;
                    }
                    while(cellObjectNum < selectLocked.myGridObjects.Count + selectLocked.myGridLeavingObjects.Count){
                        if(cellObjectNum < selectLocked.myGridObjects.Count){
                            if(selectLocked.myGridObjects[cellObjectNum].isClickable){
                                selectNewObject(selectLocked.myGridObjects[cellObjectNum]);
                            break;
                            }
                        }else{
                            if(selectLocked.myGridLeavingObjects[cellObjectNum - selectLocked.myGridObjects.Count].isClickable){
                                selectNewObject(selectLocked.myGridLeavingObjects[cellObjectNum - selectLocked.myGridObjects.Count]);
                                break;
                            }
                        }
                        cellObjectNum++;
                    }
                    // A cell with no objects drops the selection and returns to passive.
                    if(selectLocked.myGridObjects.Count <= 0 && selectLocked.myGridLeavingObjects.Count <= 0){
                        //no objects on this cell...
                        LockedObject = null;
                        myState = selectorState.passive;
                    }
                }
            }

            if(LockedObject != null){//highlight the selected thing

                // An object's move path is drawn only if it is not already shown; otherwise paths
                // are cleared, except while drawing.
                if(LockedObject.movePath != null && LockedObject.useMovePath){
                    if(!dotManager.currentPath.Contains(LockedObject.movePath)){
                         dotMan.drawNewPath(LockedObject.movePath);
                    }
                }else{
                    if(myState != selectorState.drawing){
                        dotMan.clearAllPaths();
                    }
                }

                // GetKey is true on every frame the key is held, so tryMoveCell runs once per
                // frame.
                if(Input.GetKey(KeyCode.W)){
                    LockedObject.tryMoveCell(LockedObject.myCell.upCell);
                }
                if(Input.GetKey(KeyCode.S)){
                    LockedObject.tryMoveCell(LockedObject.myCell.downCell);
                }
                if(Input.GetKey(KeyCode.A)){
                    LockedObject.tryMoveCell(LockedObject.myCell.leftDownCell);
                }
                if(Input.GetKey(KeyCode.Q)){
                    LockedObject.tryMoveCell(LockedObject.myCell.leftUpCell);
                }
                if(Input.GetKey(KeyCode.E)){
                    LockedObject.tryMoveCell(LockedObject.myCell.rightUpCell);
                }
                if(Input.GetKey(KeyCode.D)){
                    LockedObject.tryMoveCell(LockedObject.myCell.rightDownCell);
                }


                // mouseClickGot is still set, so the same click that selects a bee or landing
                // point also starts a new path for its beeHive.
                if(LockedObject.myType == objType.bee || LockedObject.myType == objType.landingPoint){
                    if(mouseClickGot){
                        myState = selectorState.drawing;
                        drawPath = new();
                        drawPath.path = new();
                        drawingFor = LockedObject.gameObject.GetComponent<beeHive>();
                    }
                    
                    if(myState != selectorState.drawing) dotMan.drawManyNewPaths(LockedObject.gameObject.GetComponent<beeHive>().myPaths);
                }

                selector.transform.position = LockedObject.gameObject.transform.position;


                
            }else{

                // A click on a cell with nothing selected starts a camera drag.
                if(mouseClickGot){
                    myState = selectorState.dragging;
                }

                if(myState != selectorState.drawing) {
                    selector.transform.position = selectLocked.gameObject.transform.position;
                    dotMan.clearAllPaths();
                }
            }
        }else{
            // With the cursor off the grid, paths and darkened cells are cleared unless a path is
            // being drawn.
            if(myState != selectorState.drawing){
            
                dotMan.clearAllPaths();
                FindObjectOfType<hexGrid>().darkenDrawingCells(null, 0, null);
            }
        }

        if(myState == selectorState.drawing){

            // On release, paths of two or more cells are saved with their stops and the pollen
            // network is refreshed; shorter paths are dropped.
            if(!mouseDownGot){//end line
                if(drawPath.path.Count >= 2){
                    drawPath.stops = findStops(drawPath.path);
                    drawingFor.newPathAdded(drawPath, redrawingFor);
                    pollenNetwork.updatePollenNetwork();
                }
                myState = selectorState.locked;

                FindObjectOfType<hexGrid>().darkenDrawingCells(null, 0, null);
            }else{
                if(selectedCell != null){
                    if(drawPath.path.Count == 0){
                        drawPath.path.Add(selectedCell);
                        // The count given is the cells still reachable: with flyRange 5 and 1 cell
                        // drawn it passes 5. With no bees there is no range, so nothing is darkened.
                        if(beeHive.myBees.Count > 0) FindObjectOfType<hexGrid>().darkenDrawingCells(selectedCell, beeHive.myBees[beeHive.myBeeInt % beeHive.myBees.Count].flyRange - drawPath.path.Count + 1, drawPath.path);
                    }
                    else if(drawPath.path.Count >= 2 && drawPath.path[drawPath.path.Count - 2] == selectedCell){//negative draw
                            drawPath.path.RemoveAt(drawPath.path.Count - 1);
                            dotMan.drawNewPath(drawPath);
                            FindObjectOfType<hexGrid>().darkenDrawingCells(selectedCell, beeHive.myBees[beeHive.myBeeInt % beeHive.myBees.Count].flyRange - drawPath.path.Count + 1, drawPath.path);

                    }
                    
                    else if((!drawPath.path.Contains(selectedCell) && !doubleCrossAble || (doubleCrossAble && selectedCell != drawPath.path[drawPath.path.Count-1] || (loopsAllowed && selectedCell == drawPath.path[0]))) && selectedCell.isNextToCell(drawPath.path[drawPath.path.Count - 1])){  //newCell
                        // A cell is added only while Count <= flyRange, so with flyRange 5 a path
                        // holds at most 6 cells; the bee used is myBees[myBeeInt % myBees.Count].
                        if(beeHive.myBees.Count > 0 && drawPath.path.Count <= beeHive.myBees[beeHive.myBeeInt % beeHive.myBees.Count].flyRange){
                            drawPath.path.Add(selectedCell);
                            dotMan.drawNewPath(drawPath);
                            FindObjectOfType<hexGrid>().darkenDrawingCells(selectedCell, beeHive.myBees[beeHive.myBeeInt % beeHive.myBees.Count].flyRange - drawPath.path.Count + 1, drawPath.path);
                        }
                    }
                }
            }
        }else if(myState == selectorState.dragging){
            // The click frame records an anchor. On later frames the camera moves against the
            // cursor's world movement, which keeps the grabbed point under the pointer.
            if(mouseClickGot){//start drag
                lastPosition = new Vector3(transform.position.x, transform.position.y, 0f);
            }else if(!mouseDownGot){//end drag
                myState = selectorState.passive;
            }else{//dragging
                myCamera.transform.position -= transform.position - lastPosition;
                transform.position = lastPosition;
            }
        }


        // Any change in selection, including to null, opens the matching menu or closes it, unless
        // a redraw is in progress.
        if(prevLockedObject != LockedObject && redrawingFor == null){
            menuOrg.openGridObject(LockedObject);
        }

        // While redrawing, locking a different object ends the redraw and shows that object's
        // menu.
        if(redrawingFor != null && LockedObject != null && LockedObject.gameObject != redrawingFor.gameObject && myState != selectorState.drawing && myState == selectorState.locked){
            
            redrawingFor = null;
            menuOrg.openGridObject(LockedObject);
        }

        // Locking an object while an item is being placed cancels the placing.
        if(placingFor != null && LockedObject != null && myState == selectorState.locked){//placing cancel
            Debug.Log("placing cancelled");
            placingFor = null;
            menuOrg.openGridObject(LockedObject);
            placeableSprite.sprite = null;
        }

        prevLockedObject = LockedObject;

        mouseClickGot = false;
       

    }

    /// <summary>
    /// Returns the pollenNode objects of each cell in path order, from myGridObjects only; a cell
    /// that appears twice adds its stops twice.
    /// </summary>
    static public List<gridObject> findStops(List<gridCell> usedPath){
        List<gridObject> foundStops = new();

        foreach(gridCell c in usedPath){
            foreach(gridObject g in c.myGridObjects){
                if(g.pollenNode){
                    foundStops.Add(g);
                }
            }
        }

        return foundStops;
    }


    public void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "menu"){
            inMenu = true;
        }
    }

    public void OnTriggerExit2D(Collider2D other)
    {
        if(other.tag == "menu"){
            inMenu = false;
        }
    }
}
