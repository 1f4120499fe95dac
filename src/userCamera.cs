/*
 * Pans and zooms an orthographic camera from the keyboard. Arrow keys move it at camScaleSquared
 * units per second, so panning speeds up when zoomed out. Z and X shrink or grow camScale, and
 * CorrectScale turns that into view size while keeping the point under the mouse object fixed on
 * screen.
 */
using UnityEngine;

public class userCamera : MonoBehaviour
{
    public GameObject thisObj;
    public GameObject mouse;
    public float camScale = 1;
    /// <summary>
    /// Holds the square of camScale once CorrectScale has run, and doubles as the orthographic
    /// size.
    /// </summary>
    public float camScaleSquared = 1;

    public Camera myCam;

    // Start is called before the first frame update
    void Start()
    {
        CorrectScale();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            thisObj.transform.position += new Vector3(0, Time.deltaTime * camScaleSquared, 0);
        }
        if (Input.GetKey(KeyCode.DownArrow))
        {
            thisObj.transform.position += new Vector3(0, -Time.deltaTime * camScaleSquared, 0);
        }
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            thisObj.transform.position += new Vector3(-Time.deltaTime * camScaleSquared, 0, 0);
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            thisObj.transform.position += new Vector3(Time.deltaTime * camScaleSquared, 0, 0);
        }

        if (Input.GetKey(KeyCode.Z))
        {
            // Zooming in stops at 0.1, so camScale never reaches 0, where CorrectScale would
            // divide by 0, or turns negative and zooms out again.
            camScale = Mathf.Max(camScale - Time.deltaTime, 0.1f);
            CorrectScale();
        }
        if (Input.GetKey(KeyCode.X))
        {
            camScale += Time.deltaTime;
            CorrectScale();
        }
    }

    public void CorrectScale()
    {
        // The mouse offset is measured at the old zoom, before camScaleSquared changes, then
        // multiplied by the new one. An offset of 3 at zoom 1 becomes 12 at zoom 4, matching the
        // view's growth.
        Vector3 mousePosDistFromCamNorm = new Vector3((mouse.transform.position.x - thisObj.transform.position.x) / camScaleSquared, (mouse.transform.position.y - thisObj.transform.position.y) / camScaleSquared, 0);
        camScaleSquared = camScale * camScale;
        // Object scale follows the view size at one seventh: camScale 2 gives size 4 and scale
        // 4/7.
        thisObj.transform.localScale = new Vector3((camScaleSquared) / 7, (camScaleSquared) / 7, 1);
        thisObj.transform.position = mouse.transform.position - mousePosDistFromCamNorm * camScaleSquared;
        // z stays at -10 so the camera remains in front of the scene.
        thisObj.transform.position = new Vector3(thisObj.transform.position.x, thisObj.transform.position.y, -10);
        myCam.orthographicSize = camScaleSquared;
    }
}
