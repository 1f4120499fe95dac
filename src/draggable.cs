/*
 * While the left mouse button is held, moves the object by the mouse's screen-pixel displacement
 * since the press, added to where the object stood at the press; upDownOnly keeps x and z at their
 * press values.
 */
using UnityEngine;

public class draggable : MonoBehaviour
{
    public GameObject mouse;
    public Vector3 ogPosition;
    public Vector3 ogMousePosition;
    public float change;
    public bool upDownOnly;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Mouse0)) {
            ogMousePosition = Input.mousePosition;
            ogPosition = transform.position;
        } else if(Input.GetKey(KeyCode.Mouse0)) {
            transform.position = ogPosition + Input.mousePosition - ogMousePosition;
            if(upDownOnly) {
                transform.position = new Vector3(ogPosition.x, transform.position.y, ogPosition.z);
            }
        }
    }
}
