/*
 * Keeps one info panel for the selected grid object and replaces it whenever a new base is set.
 */
using UnityEngine;

public class panelManager : MonoBehaviour
{
    public gridObject panelBase;
    public GameObject currentPanel;
    public GameObject beePanel;
    public GameObject flowerPanel;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void newBase(gridObject myNewBaseObject)
    {
        // The old panel is destroyed first, so passing null just clears it.
        if (currentPanel != null)
        {
            Destroy(currentPanel);
        }

        panelBase = myNewBaseObject;

        if (panelBase == null)
        {
            return;
        }

        // Bees and flowers each get their own panel; other types are left without one.
        if (panelBase.myType == objType.bee)
        {
            currentPanel = Instantiate(beePanel, transform.position, transform.rotation);
            // Parenting keeps the world position, then the scale is reset to 1.
            currentPanel.transform.parent = transform;
            currentPanel.transform.localScale = new Vector3(1, 1, 1);
            currentPanel.GetComponent<infoPanel>().createPanel("BEE", panelBase.myName);
        }
        if (panelBase.myType == objType.flower)
        {
            currentPanel = Instantiate(flowerPanel, transform.position, transform.rotation);
            currentPanel.transform.parent = transform;
            currentPanel.transform.localScale = new Vector3(1, 1, 1);
            currentPanel.GetComponent<infoPanel>().createPanel("FLOWER", panelBase.myName);
        }
    }
}
