/*
 * Moves a UI image from initialSpot to destination over one second while shrinking it from 1.5 to
 * 1, then destroys it.
 */
using UnityEngine;
using UnityEngine.UI;

public class itemFloater : MonoBehaviour
{
    public Vector3 initialSpot;
    public Vector3 destination;
    public float timer;
    public Image mySprite;

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        if (timer > 1f)
        {
            timer = 1;
        }
        // Eases by the square of timer, so at 0.5 s the image is a quarter of the way.
        transform.localPosition = (initialSpot * (1 - (timer * timer))) + (destination * (timer * timer));
        transform.localScale = new Vector3(1.5f - timer * 0.5f , 1.5f - timer * 0.5f, 1);
        if (timer == 1)
        {
            Destroy(gameObject);
        }
    }
}
