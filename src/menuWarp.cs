/*
 * Moves and scales one object along a straight line between two stored layouts as a value from 0
 * to 1 is fed in.
 */
using UnityEngine;

public class menuWarp : MonoBehaviour
{
    public GameObject myObject;
    public Vector3 firstTransformPosition;
    public Vector3 secondTransformPosition;
    public Vector3 firstTransformScale;
    public Vector3 secondTransformScale;


    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void warpMe(float percentMove)
    {
        if (myObject != null)
        {
            // 0 gives the first position and scale, 1 the second, and 0.5 the midpoint.
            myObject.transform.localPosition = firstTransformPosition * (1 - percentMove) + secondTransformPosition * percentMove;
            myObject.transform.localScale = firstTransformScale* (1 - percentMove) + secondTransformScale * percentMove;
        }
    }
}
