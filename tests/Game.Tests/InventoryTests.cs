/*
 * Calls the inventory, placement, honey, trade, colour and text-wrapping methods directly and
 * checks what they return or leave behind. Tests that use the scene start with Scene.Fresh() and
 * pick items by their index in itemScriptables; the removal check shows that index 0 is the
 * regular flower and index 5 is honey. ChangeHue and WrapText work on lone components instead.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The inventory, the menus that spend it, and the small rules of the menus' drawing.</summary>
public class InventoryTests
{
    [Fact]
    public void CheckAndRemove()
    {
        Scene.Fresh();
        Assert.True(beeManager.checkInventory(itemID.honey, 0));
        Assert.False(beeManager.checkInventory(itemID.honey, 1));
        beeManager.addToInventory(Scene.Find<beeManager>().itemScriptables[5], 1, false);
        beeManager.addToInventory(Scene.Find<beeManager>().itemScriptables[0], 1, false);
        // Short of what was asked, it removes what there is.
        beeManager.removeFromInventory(itemID.honey, 2);
        Assert.Equal(new[] { itemID.regularFlower }, beeManager.playerItems.ConvertAll(i => i.myItemID));
    }

    [Fact]
    public void CellIsAllowed()
    {
        Scene.Fresh();
        List<item> items = Scene.Find<beeManager>().itemScriptables;
        Scene.Place(2, 2, 0);
        // Cell (2,1) takes the regular flower (index 0) but not the red one (index 1), which is
        // allowed further out at (4,1); the regular flower is refused at (0,0).
        Assert.False(items[0].cellIsAllowed(hexGrid.mainGrid[0][0]));
        Assert.False(items[1].cellIsAllowed(hexGrid.mainGrid[2][1]));
        Assert.True(items[0].cellIsAllowed(hexGrid.mainGrid[2][1]));
        Assert.True(items[1].cellIsAllowed(hexGrid.mainGrid[4][1]));
    }

    [Fact]
    public void MakeHoney()
    {
        Scene.Fresh();
        Scene.Find<menuOrganiser>().openHoney();
        Scene.Frames(1);
        honeyMenuManager honey = Scene.Find<honeyMenuManager>();
        beeManager.nectarCount = 25;
        // Worked through: 25 nectar fills slot 0's need of 10 and leaves 15, which slot 1 then
        // takes in full.
        honey.makeHoney(0);
        Assert.Equal(new[] { 15, 10 }, new[] { beeManager.nectarCount, honeyMenuManager.nectarCounts[0] });
        // Not enough in the pool for slot 1: all of it goes in.
        honey.makeHoney(1);
        Assert.Equal(new[] { 0, 15 }, new[] { beeManager.nectarCount, honeyMenuManager.nectarCounts[1] });
        // Slot 0 is now full, so this call makes one honey and starts a recharge of 21600 seconds,
        // which is six hours.
        honey.makeHoney(0);
        Assert.Equal(21600, honeyMenuManager.rechargeTimes[0]);
        Assert.Equal(itemID.honey, beeManager.playerItems[0].myItemID);
        // While a slot recharges it takes nothing.
        beeManager.nectarCount = 50;
        honey.makeHoney(0);
        Assert.Equal(new[] { 50, 0 }, new[] { beeManager.nectarCount, honeyMenuManager.nectarCounts[0] });
    }

    [Fact]
    public void TradeShortOfItems()
    {
        Scene.Fresh();
        Scene.Find<menuOrganiser>().openTrade();
        Scene.Frames(1);
        tradeBlock row = Scene.Find<tradeBlock>();
        row.myTradeObject = Object.Instantiate(row.myTradeObject);
        row.myTradeObject.cost = 2;
        beeManager.addToInventory(row.myTradeObject.buyingWith, 1, false);
        row.tryDoTrade();
        Assert.Single(beeManager.playerItems);
        Assert.Equal(menuType.trade, menuOrganiser.currentMenuType);
    }

    [Fact]
    public void ChangeHue()
    {
        genericBlock block = new GameObject("block").AddComponent<genericBlock>();
        Color grey = new Color(0.5f, 0.4f, 0.5f, 0.3f);
        // The expected values fit this rule: below 1 each channel is scaled (0.4 × 0.1 = 0.04),
        // and above 1 it moves toward 1 by the excess times the gap (0.4 + 0.6 × 0.8 = 0.88).
        // Alpha ends at 1 in all three cases.
        Assert.Equal(new Color(0.9f, 0.88f, 0.9f, 1), block.changeHue(grey, 1.8f), new ColorClose());
        Assert.Equal(new Color(0.05f, 0.04f, 0.05f, 1), block.changeHue(grey, 0.1f), new ColorClose());
        Assert.Equal(new Color(0.5f, 0.4f, 0.5f, 1), block.changeHue(grey, 1), new ColorClose());
    }

    class ColorClose : IEqualityComparer<Color>
    {
        /// <summary>
        /// Colours match when their four channels differ by less than 0.001 in total; the constant
        /// hash leaves every comparison to Equals.
        /// </summary>
        public bool Equals(Color x, Color y) => System.Math.Abs(x.r - y.r) + System.Math.Abs(x.g - y.g) + System.Math.Abs(x.b - y.b) + System.Math.Abs(x.a - y.a) < 0.001f;
        public int GetHashCode(Color c) => 0;
    }

    [Fact]
    public void WrapText()
    {
        writer text = new GameObject("text").AddComponent<writer>();
        text.maxLineLength = 5;
        // The = marks a line break: ab cd fills the five-character line, the eight-letter word
        // gets a line to itself without being split, and the = already in the input starts a fresh
        // line, so x y stays together.
        Assert.Equal("ab cd=efghijkl=mn=x y", text.wrapText("ab cd efghijkl mn=x y"));
    }
}
