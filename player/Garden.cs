// The player's part of the engine: builds, in C#, the garden scene and the assets and prefabs it
// references, as the engine would load them. Sprites are blank placeholders named after what they
// show.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the garden's data and objects in three stages and returns the pointer (a mouse component)
/// at the end. The first stage makes ScriptableObject assets: six items, two trades paid in honey,
/// and a font whose Sprite fields are filled by reflection. Each item's position in the list
/// doubles as its itemID, and later code reaches items by index. The second stage makes templates,
/// each passed to Engine.MakePrefab so that it and its children leave the scene and the engine
/// neither finds nor starts them. The third stage makes scene objects, which stay live and refer to
/// those templates and assets; the order matters because later steps use values made earlier, such
/// as the letter template inside Writer and the bee template inside the hive.
/// </summary>
public static class Garden
{
    /// <summary>
    /// Makes a new Sprite on every call and caches nothing, so two calls with the same name give
    /// two distinct sprites.
    /// </summary>
    static Sprite Pic(string name) => new Sprite(name);

    /// <summary>
    /// Makes a root object, or a child when a parent is given; passing false to SetParent keeps the
    /// new object's local position as it was at creation instead of recomputing it to hold a world
    /// position.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null)
    {
        GameObject made = new GameObject(name);
        if (parent != null)
        {
            made.transform.SetParent(parent.transform, false);
        }
        return made;
    }

    /// <summary>
    /// Adds a named child under parent that carries one new component of type T, and returns that
    /// component, so callers reach the child object through its gameObject.
    /// </summary>
    static T Child<T>(GameObject parent, string name) where T : Component => Obj(name, parent).AddComponent<T>();

    /// <summary>
    /// The sprite takes the object's own name, so the "dark" renderer shows a sprite named "dark";
    /// passing false leaves the renderer off, as for the cell's dark and red overlays.
    /// </summary>
    static SpriteRenderer Renderer(GameObject parent, string name, bool enabled = true)
    {
        SpriteRenderer made = Child<SpriteRenderer>(parent, name);
        made.sprite = Pic(name);
        made.enabled = enabled;
        return made;
    }

    /// <summary>
    /// Always makes exactly four children, suffixed 0 to 3: Several&lt;Image&gt;(menu, "honey
    /// picture") yields "honey picture 0" through "honey picture 3", which line up with the four
    /// honey costs.
    /// </summary>
    static T[] Several<T>(GameObject parent, string name) where T : Component =>
        Enumerable.Range(0, 4).Select(i => Child<T>(parent, name + " " + i)).ToArray();

    // For the fields a scene sets that the class keeps private ([SerializeField]).
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>
    /// Builds an unparented object with a T component, fills its type, display name and item, and
    /// adds a child renderer named "&lt;name&gt; image" whose object becomes myImage; it makes no
    /// template, so the trade rep built with it stays in the scene.
    /// </summary>
    static T GridThing<T>(string name, objType type, string myName, item myItem) where T : gridObject
    {
        T made = Obj(name).AddComponent<T>();
        made.myType = type;
        made.myName = myName;
        made.myItem = myItem;
        made.myImage = Renderer(made.gameObject, name + " image").gameObject;
        return made;
    }

    /// <summary>Builds everything and returns the pointer, which the player's input drives.</summary>
    public static mouse Build()
    {
        // Assets
        beePrefab beeTemplate = ScriptableObject.CreateInstance<beePrefab>();
        // Each name's position is cast to its itemID in the loop below, and later code picks items
        // by index (1 red flower, 2 blue flower, 3 landing point, 4 bee hive, 5 honey), so
        // reordering this array shifts both.
        string[] itemNames = { "regular flower", "red flower", "blue flower", "landing point", "bee hive", "honey" };
        // One RGB triple per item, in the same order as the names; the loop adds alpha 1, so the
        // red flower's menu hue becomes (1, 0.6, 0.6, 1).
        float[][] hues = { new[] { 1f, 1f, 0.6f }, new[] { 1f, 0.6f, 0.6f }, new[] { 0.6f, 0.6f, 1f }, new[] { 0.8f, 0.7f, 0.5f }, new[] { 1f, 0.8f, 0.4f }, new[] { 1f, 0.9f, 0.3f } };
        List<item> items = new List<item>();
        for (int i = 0; i < itemNames.Length; i++)
        {
            item made = ScriptableObject.CreateInstance<item>();
            made.name = itemNames[i];
            made.myItemID = (itemID)i;
            made.picture = Pic(itemNames[i]);
            made.menuHue = new Color(hues[i][0], hues[i][1], hues[i][2], 1);
            items.Add(made);
        }
        // Only honey gets a filling picture, and only the red flower gets a banned neighbour, the
        // blue flower type; the other items keep whatever CreateInstance left in those fields.
        items[5].fillingPic = Pic("honey filling");
        items[1].bannedNeighbours = new List<flowerType> { flowerType.blue };

        // Local function that captures items: every trade sells two of the given item for one
        // honey (items[5]) and shows a seller sprite named "<name> seller".
        tradeObject Trade(string name, item sold)
        {
            tradeObject made = ScriptableObject.CreateInstance<tradeObject>();
            made.name = name;
            made.sellerPic = Pic(name + " seller");
            made.buyingWith = items[5];
            made.cost = 1;
            made.sellingFor = sold;
            made.stockGiven = 2;
            return made;
        }
        // trades[0], the red-flower trade, is also handed to the trade rep near the end, and this
        // same list instance goes to the trade manager.
        List<tradeObject> trades = new List<tradeObject> { Trade("Red flowers", items[1]), Trade("Blue flowers", items[2]) };

        font letters = ScriptableObject.CreateInstance<font>();
        // GetFields with no flags returns only public fields, so each public Sprite field of font
        // gets a sprite named after that field, and a Sprite field added to font is filled without
        // any change to this loop.
        foreach (FieldInfo f in typeof(font).GetFields().Where(f => f.FieldType == typeof(Sprite)))
        {
            f.SetValue(letters, Pic(f.Name));
        }

        // Prefabs
        GameObject letter = Obj("letter");
        // The letter template has a renderer with no sprite set; Writer hands it out as
        // letterPrefab.
        letter.AddComponent<SpriteRenderer>();
        Engine.MakePrefab(letter);

        // Local function that captures letter and letters, so it can only be declared after both;
        // the text colour is black, and manualWriteOnly is false for the shared writer template
        // but true for the panel header and namer.
        writer Writer(GameObject on, bool manualWriteOnly)
        {
            writer made = on.AddComponent<writer>();
            made.letterPrefab = letter;
            made.myFont = letters;
            made.myColor = new Color(0, 0, 0, 1);
            made.manualWriteOnly = manualWriteOnly;
            return made;
        }
        GameObject writerPrefab = Engine.MakePrefab(Writer(Obj("writer"), false).gameObject);

        gridCell cell = Obj("cell").AddComponent<gridCell>();
        cell.mySprite = Renderer(cell.gameObject, "ground");
        // Only the ground renderer starts enabled. myPics holds one sprite per groundState name,
        // in the order Enum.GetNames returns them.
        cell.darkSprite = Renderer(cell.gameObject, "dark", false);
        cell.redSprite = Renderer(cell.gameObject, "red", false);
        cell.myPics = Enum.GetNames(typeof(groundState)).Select(Pic).ToArray();
        Engine.MakePrefab(cell.gameObject);

        particle trail = Obj("particle").AddComponent<particle>();
        trail.minMoveDist = 0.1f;
        trail.maxMoveDist = 0.3f;
        trail.timeToReachEnd = 1;
        trail.stickAround = true;
        Engine.MakePrefab(trail.gameObject);

        // Local function used twice, once for plain pollen and once for nectar; both templates
        // carry the writer template as debugPrefab, and every flower gets both.
        GameObject Pollen(string name, bool isNectar)
        {
            pollen made = Obj(name).AddComponent<pollen>();
            made.isNectar = isNectar;
            made.visBit = Renderer(made.gameObject, name + " blob").gameObject;
            made.debugPrefab = writerPrefab;
            return Engine.MakePrefab(made.gameObject);
        }
        GameObject pollenPrefab = Pollen("pollen", false);
        GameObject nectarPrefab = Pollen("nectar", true);

        // The bee has an empty display name and no item. It also carries a beeHive whose myGridObj
        // is the bee itself, and both the hive and the landing point use this bee as
        // beeObjectPrefab.
        bee flyer = GridThing<bee>("bee", objType.bee, "", null);
        flyer.myPollBumRenderer = Renderer(flyer.gameObject, "pollen bum");
        // One bum sprite per pollBumType name, named "<name> bum", in Enum.GetNames order.
        flyer.allPollenPics = Enum.GetNames(typeof(pollBumType)).Select(n => Pic(n + " bum")).ToArray();
        flyer.pollenParticle = trail.gameObject;
        flyer.maxStopTime = 1;
        flyer.flipOnTurn = true;
        flyer.positiveIsRight = true;
        flyer.gameObject.AddComponent<beeHive>().myGridObj = flyer;
        Engine.MakePrefab(flyer.gameObject);

        // The hive template is stored in items[4].placeable, which links the bee hive item to the
        // object it places; unlike the landing point, it is a pollen node and a drop-off point.
        gridObject hive = GridThing<gridObject>("bee hive", objType.beeHive, "Bee Hive", items[4]);
        hive.pollenNode = true;
        beeHive hiveHive = hive.gameObject.AddComponent<beeHive>();
        hiveHive.myGridObj = hive;
        hiveHive.beeObjectPrefab = flyer.gameObject;
        hiveHive.dropOffPoint = true;
        items[4].placeable = Engine.MakePrefab(hive.gameObject);

        gridObject landing = GridThing<gridObject>("landing point", objType.landingPoint, "Landing Point", items[3]);
        beeHive landingHive = landing.gameObject.AddComponent<beeHive>();
        landingHive.myGridObj = landing;
        landingHive.beeObjectPrefab = flyer.gameObject;
        items[3].placeable = Engine.MakePrefab(landing.gameObject);

        // Builds one flower template. The gridObject and its flower refer to each other, the
        // flower's mySprite is the same renderer GridThing put in myImage, and its sprites are
        // named "<item name>" and "<item name> pollenated".
        GameObject Flower(string myName, flowerType type, pollBumType bum, item myItem)
        {
            gridObject made = GridThing<gridObject>(myItem.name, objType.flower, myName, myItem);
            made.pollenNode = true;
            made.myPollBum = bum;
            flower bloom = made.gameObject.AddComponent<flower>();
            made.myFlower = bloom;
            bloom.myGridObj = made;
            bloom.myFlowerType = type;
            bloom.maxPollenationPoints = 3;
            bloom.myPPbar = Child<pollenationPointsBar>(made.gameObject, "pollenationPointsBar");
            bloom.myPPbar.barBit = Obj("barBit", bloom.myPPbar.gameObject);
            bloom.mySprite = made.myImage.GetComponent<SpriteRenderer>();
            bloom.unpollenatedSprite = Pic(myItem.name);
            bloom.pollenatedSprite = Pic(myItem.name + " pollenated");
            bloom.myPollenPrefab = pollenPrefab;
            bloom.myNectarPrefab = nectarPrefab;
            // The template is stored in the item's placeable and also returned, so the grid's
            // flower fields and the items refer to the same three objects.
            myItem.placeable = Engine.MakePrefab(made.gameObject);
            return myItem.placeable;
        }
        // Pairings: the regular flower goes with the yellow pollen bum, red with red and blue with
        // blue, on items 0, 1 and 2.
        GameObject regularFlower = Flower("Regular Flower", flowerType.regular, pollBumType.yellow, items[0]);
        GameObject redFlower = Flower("Red Flower", flowerType.red, pollBumType.red, items[1]);
        GameObject blueFlower = Flower("Blue Flower", flowerType.blue, pollBumType.blue, items[2]);

        GameObject dot = Engine.MakePrefab(Obj("dot"));

        // The floater's sprite is an Image on its own object, and its destination is (300, -250,
        // 0); the template goes to the bee manager.
        itemFloater floater = Obj("item floater").AddComponent<itemFloater>();
        floater.mySprite = floater.gameObject.AddComponent<Image>();
        floater.destination = new Vector3(300, -250, 0);
        Engine.MakePrefab(floater.gameObject);

        // Local function for the bee and flower panels: the header and namer are separate children
        // with manual-write writers, and topBlock is an empty child.
        GameObject Panel(string name)
        {
            infoPanel made = Obj(name).AddComponent<infoPanel>();
            made.myHeader = Writer(Obj("header", made.gameObject), true);
            made.myNamer = Writer(Obj("namer", made.gameObject), true);
            made.topBlock = Obj("topBlock", made.gameObject);
            return Engine.MakePrefab(made.gameObject);
        }

        // This one row template serves both the hive menu and the bee menu; its single warp acts
        // on its own object.
        beeBlock beeRow = Obj("bee row").AddComponent<beeBlock>();
        beeRow.myText = Child<TextMeshProUGUI>(beeRow.gameObject, "bee name");
        beeRow.icon = Child<Image>(beeRow.gameObject, "bee icon");
        beeRow.workingIcon = Pic("working");
        beeRow.sleepingIcon = Pic("sleeping");
        beeRow.poopedIcon = Pic("pooped");
        beeRow.myButton = Obj("draw path button", beeRow.gameObject);
        beeRow.myStatusText = Child<TextMeshProUGUI>(beeRow.gameObject, "bee status");
        menuWarp warp = Child<menuWarp>(beeRow.gameObject, "bee details");
        warp.myObject = warp.gameObject;
        warp.firstTransformScale = new Vector3(1, 1, 1);
        warp.secondTransformPosition = new Vector3(0, -100, 0);
        warp.secondTransformScale = new Vector3(1, 2, 1);
        beeRow.myWarps = new[] { warp };
        Engine.MakePrefab(beeRow.gameObject);

        // A second beeBlock with only a cost text. Only the hive menu gets it, as
        // newBeeBlockGameObj, while the bee menu has none and sets singleBee instead.
        beeBlock buyRow = Obj("buy row").AddComponent<beeBlock>();
        buyRow.myCostText = Child<TextMeshProUGUI>(buyRow.gameObject, "bee cost");
        Engine.MakePrefab(buyRow.gameObject);

        tradeBlock tradeRow = Obj("trade row").AddComponent<tradeBlock>();
        tradeRow.myText = Child<TextMeshProUGUI>(tradeRow.gameObject, "trade name");
        tradeRow.animalSprite = Child<Image>(tradeRow.gameObject, "seller");
        tradeRow.sellingForSprite = Child<Image>(tradeRow.gameObject, "selling for");
        tradeRow.buyingWithSprite = Child<Image>(tradeRow.gameObject, "buying with");
        Engine.MakePrefab(tradeRow.gameObject);

        itemBlock slot = Obj("item slot").AddComponent<itemBlock>();
        slot.mySpriteRenderer = slot.gameObject.AddComponent<Image>();
        Engine.MakePrefab(slot.gameObject);

        beeBlockManager hiveMenu = Obj("hive menu").AddComponent<beeBlockManager>();
        hiveMenu.beeBlockGameObj = beeRow.gameObject;
        hiveMenu.newBeeBlockGameObj = buyRow.gameObject;
        Engine.MakePrefab(hiveMenu.gameObject);

        beeBlockManager beeMenu = Obj("bee menu").AddComponent<beeBlockManager>();
        beeMenu.beeBlockGameObj = beeRow.gameObject;
        beeMenu.singleBee = true;
        Engine.MakePrefab(beeMenu.gameObject);

        honeyMenuManager honeyMenu = Obj("honey menu").AddComponent<honeyMenuManager>();
        honeyMenu.emptySprite = Pic("empty honey");
        // The four pictures and four texts line up with the four costs, while honeyTypes holds
        // only the honey item.
        honeyMenu.honeyPics = Several<Image>(honeyMenu.gameObject, "honey picture");
        honeyMenu.honeyTypes = new[] { items[5] };
        honeyMenu.honeyCosts = new[] { 10, 20, 30, 40 };
        honeyMenu.honeyTexts = Several<TextMeshProUGUI>(honeyMenu.gameObject, "honey text");
        Engine.MakePrefab(honeyMenu.gameObject);

        itemBlockManager itemMenu = Obj("item menu").AddComponent<itemBlockManager>();
        itemMenu.itemCell = slot.gameObject;
        Engine.MakePrefab(itemMenu.gameObject);

        tradeBlockManager tradeMenu = Obj("trade menu").AddComponent<tradeBlockManager>();
        tradeMenu.tradeBlockGameObj = tradeRow.gameObject;
        Engine.MakePrefab(tradeMenu.gameObject);

        tradeBlockManager tradeRepMenu = Obj("trade rep menu").AddComponent<tradeBlockManager>();
        tradeRepMenu.tradeBlockGameObj = tradeRow.gameObject;
        tradeRepMenu.onlySpawnOne = true;
        Engine.MakePrefab(tradeRepMenu.gameObject);

        genericBlock general = Obj("general menu").AddComponent<genericBlock>();
        general.myText = Child<TextMeshProUGUI>(general.gameObject, "object name");
        general.myIcon = Child<Image>(general.gameObject, "object icon");
        general.myBackdrop = Child<Image>(general.gameObject, "backdrop");
        general.myTopBanner = Child<Image>(general.gameObject, "banner");
        general.myIconBack = Child<Image>(general.gameObject, "icon back");
        general.myButtonBack = Child<Image>(general.gameObject, "button back");
        general.myButtonText = Child<TextMeshProUGUI>(general.gameObject, "button text");
        Engine.MakePrefab(general.gameObject);

        // Scene objects, in the scene's order
        GameObject camera = Obj("Main Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        userCamera view = camera.AddComponent<userCamera>();
        view.thisObj = camera;
        view.myCam = camera.AddComponent<Camera>();
        view.camScale = 2;

        // The pointer is a scene object: the camera's userCamera and the drag handle both point
        // back at its GameObject, and Build returns it.
        mouse pointer = Obj("pointer").AddComponent<mouse>();
        view.mouse = pointer.gameObject;
        pointer.selector = Obj("selector");
        pointer.placeableSprite = Child<SpriteRenderer>(pointer.gameObject, "placeable");
        pointer.myCamera = camera;

        // The grid gets the cell template and the same three flower templates that are stored in
        // the items' placeable fields.
        hexGrid grid = Obj("grid").AddComponent<hexGrid>();
        grid.cell = cell.gameObject;
        grid.regularFlower = regularFlower;
        grid.redFlower = redFlower;
        grid.blueFlower = blueFlower;

        // The bee manager gets the whole item list, so its indexes follow itemNames, and it gets
        // the same bee template asset that the save manager receives.
        beeManager bees = Obj("bees").AddComponent<beeManager>();
        bees.myBeePref = beeTemplate;
        bees.itemScriptables = items;
        bees.itemFloaterPref = floater.gameObject;

        Obj("save").AddComponent<saveManager>().mybeePref = beeTemplate;
        Obj("network").AddComponent<pollenNetwork>();

        // The dot manager is a live scene object, reached only through the pointer.
        pointer.dotMan = Obj("dots").AddComponent<dotManager>();
        pointer.dotMan.dotPrefab = dot;

        Obj("trades").AddComponent<TradeManager>().myTrades = trades;

        // The canvas's menus are the templates built above, not scene copies. The redraw and
        // placing menus are empty templates made here, while menuSpot, the header text and the
        // nectar counter are live children.
        menuOrganiser menus = Obj("canvas").AddComponent<menuOrganiser>();
        menus.hiveMenu = hiveMenu.gameObject;
        menus.honeyMenu = honeyMenu.gameObject;
        menus.itemMenu = itemMenu.gameObject;
        menus.tradeMenu = tradeMenu.gameObject;
        menus.redrawMenu = Engine.MakePrefab(Obj("redraw menu"));
        menus.placingMenu = Engine.MakePrefab(Obj("placing menu"));
        menus.beeObjMenu = beeMenu.gameObject;
        menus.tradeRepMenu = tradeRepMenu.gameObject;
        menus.generalObjMenu = general.gameObject;
        menus.menuSpot = Obj("menuSpot", menus.gameObject);
        menus.headerText = Child<TextMeshProUGUI>(menus.gameObject, "header");
        nectarCounter counter = Child<nectarCounter>(menus.gameObject, "nectar counter");
        counter.myText = counter.gameObject.AddComponent<TextMeshProUGUI>();
        pointer.menuOrg = menus;

        panelManager panels = Obj("panels").AddComponent<panelManager>();
        panels.beePanel = Panel("bee panel");
        panels.flowerPanel = Panel("flower panel");

        // Built like a placed object but never made a template, so it stays live at (4, 2, 0) with
        // the red-flower trade and no item.
        gridObject rep = GridThing<gridObject>("trade rep", objType.tradeRep, "Trade Rep", null);
        rep.transform.position = new Vector3(4, 2, 0);
        rep.isTradeRep = true;
        rep.myTrade = trades[0];
        rep.maxStopTime = 3;

        Obj("drag handle").AddComponent<draggable>().mouse = pointer.gameObject;

        // DropdownSample keeps these fields private, so Set writes them by reflection, and each
        // name must match a declared field exactly.
        DropdownSample sample = Obj("dropdown sample").AddComponent<DropdownSample>();
        Set(sample, "text", Child<TextMeshProUGUI>(sample.gameObject, "selection"));
        Set(sample, "dropdownWithoutPlaceholder", Child<TMP_Dropdown>(sample.gameObject, "without placeholder"));
        TMP_Dropdown withPlaceholder = Child<TMP_Dropdown>(sample.gameObject, "with placeholder");
        // Only the placeholder dropdown starts at value -1; the other keeps its default.
        withPlaceholder.value = -1;
        Set(sample, "dropdownWithPlaceholder", withPlaceholder);

        // Program keeps this pointer and calls its mouse methods directly on press and release.
        return pointer;
    }
}
