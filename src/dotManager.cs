/*
 * Draws route previews as dot sprites. For each consecutive pair of cells on a beeLine it spawns
 * dots at both cells and at the one-third and two-thirds points between them. Every spawned dot is
 * kept in dots so that clearAllPaths can destroy them all. Both drawNew methods clear first, then
 * record what they draw in the static currentPath.
 */
using System.Collections.Generic;
using UnityEngine;

public class dotManager : MonoBehaviour
{
    public GameObject dotPrefab;
    public List<GameObject> dots;
    public static List<beeLine> currentPath;
    public int connectingDotNum = 2;

    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void clearAllPaths() {
        currentPath = new List<beeLine>();
        while(dots.Count > 0) {
            Destroy(dots[0]);
            dots.RemoveAt(0);
        }
    }

    public void drawNewPath(beeLine myPath) {
        clearAllPaths();
        currentPath.Add(myPath);
        drawAPath(myPath);
    }

    public void drawManyNewPaths(List<beeLine> myPaths) {
        clearAllPaths();
        // The caller's own list is stored, not a copy, so later changes to it show up in
        // currentPath.
        currentPath = myPaths;
        foreach(beeLine myPath in myPaths) {
            drawAPath(myPath);
        }
    }

    public void drawAPath(beeLine myPath) {
        int cellNum;
        int nextCellNum;
        GameObject dotInst;

        cellNum = 0;
        nextCellNum = 1;
        dotInst = null;

        // A path of 3 cells loops twice, for pairs 0-1 and 1-2, and makes 8 dots; the shared
        // middle cell gets two dots at the same spot. A path of 0 or 1 cells draws nothing.
        while(nextCellNum < myPath.path.Count) {
            dotInst = Instantiate(dotPrefab, myPath.path[cellNum].gameObject.transform.position, transform.rotation);
            dots.Add(dotInst);
            dotInst = Instantiate(dotPrefab, myPath.path[nextCellNum].gameObject.transform.position, transform.rotation);
            dots.Add(dotInst);
            // (2a + b) / 3 is one third of the way from a to b; the next dot, (a + 2b) / 3, is two
            // thirds of the way.
            dotInst = Instantiate(dotPrefab, (
                myPath.path[cellNum].gameObject.transform.position * 2
                + myPath.path[nextCellNum].gameObject.transform.position) / 3,
                transform.rotation);
            dots.Add(dotInst);
            dotInst = Instantiate(dotPrefab, (
                myPath.path[cellNum].gameObject.transform.position
                + myPath.path[nextCellNum].gameObject.transform.position * 2) / 3,
                transform.rotation);
            dots.Add(dotInst);

            nextCellNum++;
            cellNum++;
        }
    }
}
