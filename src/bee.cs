/*
 * Runs a grid bee each frame. After the shared grid movement step, it drops a trail of pollen
 * particles while it carries pollen toward a stop other than the flower the pollen came from. When
 * the bee comes to rest in a cell, it trades with every pollen node there: loose pollen moves both
 * ways, and colour is rubbed between the bee, the node and the bee's previous origin flower. The
 * bee's pollen sprite is then recoloured, and its trail particles fly to the node if its origin
 * changed.
 */
using System.Collections.Generic;
using UnityEngine;



/// <summary>
/// Colour of pollen on a bee or flower; nothing is first, so a new PollenBum carries nothing.
/// </summary>
public enum pollBumType
{
    nothing,
    clear,
    red,
    blue,
    yellow
}

public class bee : gridObject
{
    public float speed = 1;
    public int flyRange = 10;
    public const bool usePollenTrail = true;

    /// <summary>
    /// Colour and source flower carried by this bee. The origin is null while the type is nothing,
    /// including after a clear node wipes it.
    /// </summary>
    public PollenBum myPollenBum = new PollenBum();
    public SpriteRenderer myPollBumRenderer;
    public Sprite[] allPollenPics;

    public GameObject pollenParticle;
    /// <summary>
    /// Trail particles spawned since the bee last took colour from a new flower; pollenDistribution
    /// empties the list when the bee's origin changes.
    /// </summary>
    public List<GameObject> myPollenParticles = new List<GameObject>();
    public float pollenParticleTimer = 0f;

    // Start is called before the first frame update
    void Start()
    {
        // Movement step time is the inverse of speed, so speed 2 gives 0.5.
        maxMoveTimer = 1 / speed;
        gameObject.name = myName + " (bee)";
    }

    public void changePollBum(pollBumType newType)
    {
        // The enum value indexes the sprite array, nothing 0 through yellow 4. A value past the
        // array end keeps the current sprite, e.g. yellow when only three sprites are set.
        if ((int)newType < allPollenPics.Length)
        {
            myPollBumRenderer.sprite = allPollenPics[(int)newType];
        }
    }

    // Update is called once per frame
    void Update()
    {
        standardCycle();

        if (myPollenBum != null && myPollenBum.myType != pollBumType.nothing && pollenParticle != null && isMoving)
        {
            // The trail shows only while the next stop on the path exists and is not the flower
            // the pollen came from.
            if (pollen.findNextStop(movePath, movePathDirection, myPollenBum.originFlower) != null && pollen.findNextStop(movePath, movePathDirection, myPollenBum.originFlower) != myPollenBum.originFlower)
            {
                poopPollenParticles();
            }
        }

        // Trades only once the bee has settled: no move in progress, timer at zero and no previous
        // cell.
        if (moveTimer == 0 && !isMoving && oldCell == null && myCell != null) {
            pollenDistribution();
        }
    }

    public void pollenDistribution()
    {
        for (int i = 0; i < myCell.myGridObjects.Count; i += 1)
        {
            if (myCell.myGridObjects[i].gameObject != null)
            {
                if (myCell.myGridObjects[i].pollenNode)
                {
                    // The index advances only when tryScoopUp returns false. The loop therefore
                    // ends only if each successful scoop takes that entry out of the list.
                    int p = 0;
                    while (p < myPollen.Count)
                    {
                        if (!myPollen[p].tryScoopUp(myCell.myGridObjects[i]))
                        {
                            p += 1;
                        }

                    }

                    int pp = 0;
                    while (pp < myCell.myGridObjects[i].myPollen.Count)
                    {
                        if (!myCell.myGridObjects[i].myPollen[pp].tryScoopUp(this))
                        {
                            pp += 1;
                        }

                    }

                    // Captured before the rub and before the overwrite below, so it is the origin
                    // from before this visit; the check at the end compares against it.
                    gridObject bumOrigin = myPollenBum.originFlower;
                    myCell.myGridObjects[i].rubPollBum(myPollenBum);
                    
                    if (bumOrigin != null)
                    {
                        PollenBum newPollenBum = new PollenBum();
                        newPollenBum.myType = myCell.myGridObjects[i].myPollBum;
                        newPollenBum.originFlower = myCell.myGridObjects[i];
                        bumOrigin.rubPollBum(newPollenBum);
                    }


                    // A node with nothing leaves the bee as it is, clear empties the bee, and a
                    // colour becomes the bee's with this node as origin. Example: a bee red from
                    // flower A lands on blue B; A is rubbed with blue from B, and the bee turns
                    // blue from B.
                    if (myCell.myGridObjects[i].myPollBum != pollBumType.nothing)
                    {
                        if (myCell.myGridObjects[i].myPollBum == pollBumType.clear)
                        {
                            myPollenBum.myType = pollBumType.nothing;
                            myPollenBum.originFlower = null;
                        }
                        if (myCell.myGridObjects[i].myPollBum == pollBumType.red)
                        {
                            myPollenBum.myType = pollBumType.red;
                            myPollenBum.originFlower = myCell.myGridObjects[i];
                        }
                        if (myCell.myGridObjects[i].myPollBum == pollBumType.blue)
                        {
                            myPollenBum.myType = pollBumType.blue;
                            myPollenBum.originFlower = myCell.myGridObjects[i];
                        }
                        if (myCell.myGridObjects[i].myPollBum == pollBumType.yellow)
                        {
                            myPollenBum.myType = pollBumType.yellow;
                            myPollenBum.originFlower = myCell.myGridObjects[i];
                        }

                        changePollBum(myPollenBum.myType);
                    }

                    // In the example the origin went from A to B, so every trail particle is sent
                    // to this node and the list is emptied, null entries included.
                    if (bumOrigin != myPollenBum.originFlower)
                    {
                        while (myPollenParticles.Count > 0)
                        {
                            if (myPollenParticles[0] != null)
                            {
                                myPollenParticles[0].GetComponent<particle>().moveTo(myCell.myGridObjects[i].gameObject.transform.position, false);
                            }
                            myPollenParticles.RemoveAt(0);
                        }
                    }

                }
            }
        }
    }

    public void poopPollenParticles()
    {
        // Spawns one particle each time 0.6 s of frame time builds up; any time past 0.6 is
        // dropped on reset.
        pollenParticleTimer += Time.deltaTime;
        if (pollenParticleTimer >= 0.6f)
        {
            myPollenParticles.Add(Instantiate(pollenParticle, transform.position, transform.rotation));
            pollenParticleTimer = 0f;
        }
    }

}
