/*
 * Defines the item IDs and the item asset, which holds an entry's pictures, placeable prefab and
 * neighbour bans. cellIsAllowed decides whether the item may go on a cell by checking the
 * pollen-node objects on that cell and on its six linked neighbours.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Its value indexes beeManager.itemScriptables; empty marks objects without an item.
/// </summary>
public enum itemID
{
    regularFlower,
    redFlower,
    blueFlower,
    landingPoint,
    beeHive,
    honey,
    empty
}

[CreateAssetMenu(fileName = "Data", menuName = "ScriptableObjects/item", order = 1)]
public class item : ScriptableObject
{
    public string name;
    public itemID myItemID;
    public string honeyType;
    public Sprite picture;
    public Sprite fillingPic;
    public GameObject placeable;
    public Color menuHue;

    public List<flowerType> bannedNeighbours;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    /// <summary>
    /// Rejects a cell that already holds a pollen node, or one next to a pollen-node flower whose
    /// type is in bannedNeighbours. A null bannedNeighbours disables the second rule.
    /// </summary>
    public bool cellIsAllowed(gridCell checkCell)
    {
        foreach (gridObject gO in checkCell.myGridObjects)
        {
            if (gO.pollenNode == true)
            {
                return false;
            }
        }
        gridCell[] neighCells = new gridCell[] { checkCell.upCell, checkCell.downCell, checkCell.leftUpCell, checkCell.leftDownCell, checkCell.rightUpCell, checkCell.rightDownCell};
        foreach (gridCell neigh in neighCells)
        {
            if (neigh != null)
            {
                foreach (gridObject gO in neigh.myGridObjects)
                {
                    if (gO != null && gO.pollenNode == true && gO.myFlower != null)
                    {
                        if (bannedNeighbours != null && bannedNeighbours.Contains(gO.myFlower.myFlowerType))
                        {
                            return false;
                        }
                    }
                }
            }
        }
        return true;
    }
}
