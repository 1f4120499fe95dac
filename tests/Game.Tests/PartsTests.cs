using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs whose result is only a moved or drawn object, through the player's scene in this process.</summary>
public class PartsTests
{
    // The letters a writer draws that can be seen.
    static string[] Letters(writer text) => Object.FindObjectsOfType<SpriteRenderer>()
        .Where(r => r.transform.parent == text.transform && r.color.a > 0).Select(r => r.sprite.name).ToArray();

    [Fact]
    public void InfoPanel()
    {
        Scene.Fresh();
        panelManager panels = Scene.Find<panelManager>();
        panels.newBase(beeHive.myBees[0]);
        infoPanel panel = panels.currentPanel.GetComponent<infoPanel>();
        Assert.Equal(new[] { "upperB", "upperE", "upperE" }, Letters(panel.myHeader));
        Assert.Equal(new[] { "upperB", "lowerE", "lowerT", "lowerT", "lowerY" }, Letters(panel.myNamer));
        Assert.Equal(4.5f, panel.topBlock.transform.localPosition.y);
        Scene.Frames(8);
        Assert.Equal(2.9f, panel.topBlock.transform.localPosition.y, 0.001f);
        panels.newBase(flower.findBeeHive().myGridObj);
        Scene.Frames(1);
        Assert.True(panels.currentPanel == null);
    }

    [Fact]
    public void SmallParts()
    {
        Scene.Fresh();
        // The drag handle follows the pointer while the button is held.
        draggable handle = Scene.Find<draggable>();
        Input.mousePosition = new Vector3(100, 100, 0);
        Input.KeyDown(KeyCode.Mouse0);
        Scene.Frames(1);
        Input.mousePosition = new Vector3(130, 150, 0);
        Scene.Frames(1);
        Input.KeyUp(KeyCode.Mouse0);
        Assert.Equal(new Vector3(30, 50, 0), handle.transform.position);

        // A bee row's warp moves its part to the second pose in half a second.
        Scene.Find<menuOrganiser>().openHive();
        Scene.Frames(1);
        beeBlock row = Scene.Find<beeBlock>();
        row.warping = row.warpUp = true;
        Scene.Frames(11);
        Assert.Equal(new Vector3(0, -100, 0), row.myWarps[0].transform.localPosition);
        Scene.Find<menuOrganiser>().closeMenu();

        // An item floater flies for a second toward the items and removes itself.
        beeManager bees = Scene.Find<beeManager>();
        beeManager.addToInventory(bees.itemScriptables[5], 1, true);
        Scene.Frames(10);
        itemFloater floater = Scene.Find<itemFloater>();
        Assert.Equal(1.25f, floater.transform.localScale.x, 0.01f);
        Assert.True(floater.transform.localPosition.x > 0 && floater.transform.localPosition.y < 0);
        Scene.Frames(11);
        Assert.True(floater == null);

        // A route from the hive through two flowers: the bee trails particles and calls them in.
        hexGrid grid = Scene.Find<hexGrid>();
        grid.placeNewObject(bees.itemScriptables[0].placeable, new Vector3(0, 1, 0), hexGrid.mainGrid[0][1]);
        grid.placeNewObject(bees.itemScriptables[0].placeable, new Vector3(0, 2, 0), hexGrid.mainGrid[0][2]);
        beeLine route = new beeLine { path = new List<gridCell> { hexGrid.mainGrid[0][0], hexGrid.mainGrid[0][1], hexGrid.mainGrid[0][2] } };
        flower.findBeeHive().newPathAdded(route, beeHive.myBees[0]);
        pollenNetwork.updatePollenNetwork();
        Scene.Frames(55);
        GameObject trail = beeHive.myBees[0].myPollenParticles.FirstOrDefault();
        Assert.NotNull(trail);
        Scene.Frames(30);
        Assert.True(trail == null);

        // Nectar on a flower off the route hops in place, and shows the hop counts to its target
        // while debugOn is set.
        gridObject aside = grid.placeNewObject(bees.itemScriptables[0].placeable, new Vector3(4, 4, 0), hexGrid.mainGrid[4][4]).GetComponent<gridObject>();
        pollen nectar = aside.myFlower.makeNewGoober(flower.findBeeHive().myGridObj, true).GetComponent<pollen>();
        Scene.Frames(11);
        Assert.Equal(nectar.localSpot.y + 0.2f, nectar.visBit.transform.localPosition.y, 0.02f);
        nectar.debugOn = true;
        Scene.Frames(2);
        Assert.Equal(new[] { "number0", "number1", "number2" }, nectar.debugs.SelectMany(d => Letters(d.GetComponent<writer>())).OrderBy(t => t));
        nectar.debugOn = false;
        Scene.Frames(1);
        Assert.Empty(Object.FindObjectsOfType<writer>());

        // Holding Z zooms in ever closer and stops short of 0.
        Camera view = Scene.Find<Camera>();
        Input.KeyDown(KeyCode.Z);
        for (int i = 0; i < 60; i++)
        {
            float before = view.orthographicSize;
            Scene.Frames(1);
            Assert.InRange(view.orthographicSize, float.Epsilon, before);
        }
        Input.KeyUp(KeyCode.Z);
    }
}
