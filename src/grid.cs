using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Its order matters, because setGroundState uses each value as an index into myPics.
/// </summary>
public enum groundState {
    grass,
    water,
    wooden,
    mudFlat,
    dirt
}

public class gridCell : MonoBehaviour {
    public bool connectsUpward;
    public int[] myGridPos;
    public float tint;
    public groundState myGroundState;
    public SpriteRenderer darkSprite; //Turns off for darkening, when blocked from sight
    public SpriteRenderer redSprite; //Turns on for reddening, to show users they can't build there
    public SpriteRenderer mySprite; //The physical sprite itself
    public Sprite[] myPics; //What to change the sprite itself into
    public List<gridObject> myGridObjects; //These are things which sit on the cell, fully.
    public List<gridObject> myGridLeavingObjects; //After a move, this is things which have just moved off this cell, but need to stay to render the move.
    public gridCell upCell;
    public gridCell downCell;
    public gridCell leftUpCell;
    public gridCell leftDownCell;
    public gridCell rightUpCell;
    public gridCell rightDownCell;

    /// <summary>
    /// True only if the cell is one of the six linked hex neighbours. Null neighbour links can make
    /// a null argument match.
    /// </summary>
    public bool isNextToCell(gridCell thisCell) {
        if(thisCell == upCell || thisCell == downCell || thisCell == leftUpCell || thisCell == leftDownCell || thisCell == rightUpCell || thisCell == rightDownCell) {
            return true;
        }

        return false;
    }

    // Start is called before the first frame update
    void Start()
    {
        setGroundState(myGroundState);
        //This makes the cells have a little more individuality
        if(mySprite != null) {
            // tint sets the grey level of the sprite, so 1 shows it unchanged and 0 shows it
            // black.
            mySprite.color = new Color(tint, tint, tint, 1);
        }
    }

    public void setGroundState(groundState toUseState) {
        myGroundState = toUseState;

        // Values past the end of myPics leave the sprite unchanged instead of throwing.
        if(mySprite != null && myPics != null && (int) myGroundState < myPics.Length) {
            mySprite.sprite = myPics[(int) myGroundState];
        }
    }

    /// <summary>
    /// Dark and red overlays never show together: turning on either one hides the other.
    /// </summary>
    public void darkenSprite(bool makeDark) {
        if(darkSprite != null) {
            darkSprite.enabled = makeDark;
        }
        if(redSprite != null) {
            redSprite.enabled = false;
        }
    }

    public void reddenSprite(bool makeRed) {
        if(redSprite != null) {
            redSprite.enabled = makeRed;
        }
        if(darkSprite != null) {
            darkSprite.enabled = false;
        }
    }
}
