/*
 * Shows one menu prefab at a time under menuSpot, updates the header text and sets the static
 * currentMenuType that mouse and nectarCounter read. Every open method first destroys the current
 * menu and then creates the new one, so at most one menu instance exists. The methods also set two
 * static flags on mouse: inMenu decides whether grid input stays blocked, and framePause skips one
 * mouse update. openGridObject is called by mouse whenever the selected object changes, and
 * openPlacerMenu passes an item to mouse for placing.
 */
using System.Diagnostics.CodeAnalysis;
using TMPro;
using UnityEngine;

/// <summary>
/// The menu states; currentMenuType always holds exactly one of them, and garden means no menu is
/// open.
/// </summary>
public enum menuType {
    garden,
    hive,
    trade,
    honey,
    item,
    redraw,
    gridObj,
    placing
}

public class menuOrganiser : MonoBehaviour
{
    /// <summary>
    /// Static, so mouse and nectarCounter can read it without a reference; every open or close
    /// method sets it last.
    /// </summary>
    public static menuType currentMenuType;

    /// <summary>
    /// The single live menu instance, destroyed and replaced by each open method and by closeMenu.
    /// </summary>
    public GameObject currentMenu;

    public GameObject hiveMenu; 

    public GameObject honeyMenu; 

    public GameObject itemMenu;

    public GameObject tradeMenu;

    public GameObject redrawMenu;

    public GameObject placingMenu;

    public GameObject beeObjMenu;

    public GameObject tradeRepMenu;

    public GameObject generalObjMenu;

    /// <summary>
    /// The parent of every created menu; each menu gets unit scale and zero local position under
    /// it.
    /// </summary>
    public GameObject menuSpot;

    public TextMeshProUGUI headerText;
    /// <summary>
    /// Starts the game in the garden state, with the header and mouse flags reset.
    /// </summary>
    void Start()
    {
        closeMenu();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void openHive(){
        if(currentMenu != null){
            Destroy(currentMenu);
        }
        currentMenu = Instantiate(hiveMenu, transform.position, transform.rotation);
        // SetParent keeps the world transform, so the scale and local position are reset on the
        // next two lines.
        currentMenu.transform.SetParent(menuSpot.transform, true);
        currentMenu.transform.localScale = new Vector3(1f,1f,1f);
        currentMenu.transform.localPosition = new Vector3(0f,0f,0f);
        headerText.text = "Bee Hive";
        // The hive, trade, honey and item menus set inMenu to true, which stops mouse.Update from
        // handling the grid; framePause also makes the next mouse update drop any pending click.
        mouse.inMenu = true;
        mouse.framePause = true;

        currentMenuType = menuType.hive;
    }

    public void openTrade(){
        if(currentMenu != null){
            Destroy(currentMenu);
        }
        currentMenu = Instantiate(tradeMenu, transform.position, transform.rotation);
        currentMenu.transform.SetParent(menuSpot.transform, true);
        currentMenu.transform.localScale = new Vector3(1f,1f,1f);
        currentMenu.transform.localPosition = new Vector3(0f,0f,0f);
        headerText.text = "Animal Trades";
        mouse.inMenu = true;
        mouse.framePause = true;
        currentMenuType = menuType.trade;
    }
    public void openHoney(){
        if(currentMenu != null){
            Destroy(currentMenu);
        }
        currentMenu = Instantiate(honeyMenu, transform.position, transform.rotation);
        currentMenu.transform.SetParent(menuSpot.transform, true);
        currentMenu.transform.localScale = new Vector3(1f,1f,1f);
        currentMenu.transform.localPosition = new Vector3(0f,0f,0f);
        headerText.text = "Honey Mixing";
        mouse.inMenu = true;
        mouse.framePause = true;
        currentMenuType = menuType.honey;
    }
    public void openItems(){
        if(currentMenu != null){
            Destroy(currentMenu);
        }
        currentMenu = Instantiate(itemMenu, transform.position, transform.rotation);
        currentMenu.transform.SetParent(menuSpot.transform, true);
        currentMenu.transform.localScale = new Vector3(1f,1f,1f);
        currentMenu.transform.localPosition = new Vector3(0f,0f,0f);
        headerText.text = "Your Items";
        mouse.inMenu = true;
        mouse.framePause = true;
        currentMenuType = menuType.item;
    }

    public void openRedraw(){
        if(currentMenu != null){
            Destroy(currentMenu);
        }
        currentMenu = Instantiate(redrawMenu, transform.position, transform.rotation);
        currentMenu.transform.SetParent(menuSpot.transform, true);
        currentMenu.transform.localScale = new Vector3(1f,1f,1f);
        currentMenu.transform.localPosition = new Vector3(0f,0f,0f);
        headerText.text = "The Garden";
        // The redraw, grid object, placing and close paths leave inMenu false, so the grid still
        // takes clicks while these menus are shown.
        mouse.inMenu = false;
        mouse.framePause = true;
        currentMenuType = menuType.redraw;
    }

    /// <summary>
    /// With a null object it falls through to closeMenu, so deselecting in mouse returns to the
    /// garden state.
    /// </summary>
    public void openGridObject(gridObject myObj){
        if(currentMenu != null){
            Destroy(currentMenu);
        }
        if(myObj == null){
            closeMenu();
            return;
        }

        // Bees and trade reps get their own prefabs, which receive no reference to myObj here; any
        // other type uses the general menu.
        if(myObj.myType == objType.bee){
             currentMenu = Instantiate(beeObjMenu, transform.position, transform.rotation);
        }else if(myObj.myType == objType.tradeRep){
             currentMenu = Instantiate(tradeRepMenu, transform.position, transform.rotation);
        }else{
            currentMenu = Instantiate(generalObjMenu, transform.position, transform.rotation);
            // The general menu is the only one handed the object, and this happens before
            // setUpBlock is called.
            currentMenu.GetComponent<genericBlock>().myGridObject = myObj;
            currentMenu.GetComponent<genericBlock>().setUpBlock();
        }
        
        currentMenu.transform.SetParent(menuSpot.transform, true);
        currentMenu.transform.localScale = new Vector3(1f,1f,1f);
        currentMenu.transform.localPosition = new Vector3(0f,0f,0f);
        headerText.text = "The Garden";
        mouse.inMenu = false;
        mouse.framePause = true;
        currentMenuType = menuType.gridObj;
    }

    /// <summary>
    /// Returns to garden mode; with no menu open it only resets the header and flags.
    /// </summary>
    public void closeMenu(){
        if(currentMenu != null){
            Destroy(currentMenu);
        }

        headerText.text = "The Garden";
        mouse.inMenu = false;
        mouse.framePause = true;
        currentMenuType = menuType.garden;
    }

    /// <summary>
    /// mouse.Update shows the item sprite and allows placing only while placingFor is set and
    /// currentMenuType is placing.
    /// </summary>
    public void openPlacerMenu(item usedItem){
        if(currentMenu != null){
            Destroy(currentMenu);
        }
        currentMenu = Instantiate(placingMenu, transform.position, transform.rotation);
        currentMenu.transform.SetParent(menuSpot.transform, true);
        currentMenu.transform.localScale = new Vector3(1f,1f,1f);
        currentMenu.transform.localPosition = new Vector3(0f,0f,0f);
        headerText.text = "The Garden";
        FindObjectOfType<mouse>().placingFor = usedItem;
        // Clearing the selection stops mouse from treating a still-locked object as a placing
        // cancel on the next frame.
        FindObjectOfType<mouse>().deselectAll();
        mouse.inMenu = false;
        mouse.framePause = true;

        currentMenuType = menuType.placing;
    }
}
