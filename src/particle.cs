/*
 * Moves a particle in a straight line from its start position to an end point over timeToReachEnd
 * seconds. Start picks the end point at a random angle and at a random distance between
 * minMoveDist and maxMoveDist. At the end the particle destroys itself unless stickAround is set.
 * moveTo restarts the motion from the current world position toward a given goal.
 */
using UnityEngine;

public class particle : MonoBehaviour
{
    public float startSize;

    public float endSize;

    public float maxMoveDist;

    public float minMoveDist;

    public float timeToReachEnd;

    public bool stickAround;

    public float myTimer;

    public Vector3 finalPos;

    public Vector3 startPos;

    

    // Start is called before the first frame update
    void Start()
    {
        float newDir = Random.Range(0f, 2 * 3.141f);
        float newDist = Random.Range(minMoveDist, maxMoveDist);

        float tempX = Mathf.Sin(newDir) * newDist;
        float tempY = Mathf.Cos(newDir) * newDist;

        finalPos = transform.localPosition + new Vector3(tempY, tempX, 0f);

        startPos = transform.localPosition;
        
    }

    // Update is called once per frame
    void Update()
    {
        if(myTimer < timeToReachEnd){
            myTimer += Time.deltaTime;

            // Clamping makes myTimer exactly equal timeToReachEnd, so the destroy check below
            // matches.
            if(myTimer > timeToReachEnd) myTimer = timeToReachEnd;

            // Linear blend: with timeToReachEnd 2 and myTimer 0.5, the position is 75% start and
            // 25% end.
            transform.localPosition = (startPos * (1 - (myTimer / timeToReachEnd))) + (finalPos * (myTimer / timeToReachEnd));

            if(myTimer == timeToReachEnd && !stickAround){
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Resetting myTimer also restarts a particle that had already finished and was kept by
    /// stickAround.
    /// </summary>
    public void moveTo(Vector3 goal, bool stickAroundAnymore){
        finalPos = goal;
        startPos = transform.position;
        myTimer = 0;

        stickAround = stickAroundAnymore;
    }
}
