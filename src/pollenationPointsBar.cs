using UnityEngine;

public class pollenationPointsBar : MonoBehaviour
{

    public GameObject barBit;
    public float currentPercent;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Takes a fraction from 0 to 1, not a percent. Values outside that range are clamped.
    /// </summary>
    public void changeBarVis(float percentFilled)
    {
        if(barBit == null)
        {
            return;
        }
        if(percentFilled > 1)
        {
            percentFilled = 1;
        }
        if(percentFilled < 0)
        {
            percentFilled = 0;
        }
        //animate barBit 
        barBit.transform.localPosition = new Vector3(-4 + (percentFilled * 4), 0, 0);
        barBit.transform.localScale = new Vector3(percentFilled, 1, 0);
    }
}
