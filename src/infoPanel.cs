using UnityEngine;

/// <summary>
/// Panel header that slides its top block from y 4.5 down to 2.9 over about a third of a second.
/// </summary>
public class infoPanel : MonoBehaviour
{
    public writer myHeader;
    public writer myNamer;
    public GameObject topBlock;
    public float startTimer = 1;

    public void createPanel(string headerText, string nameText)
    {
        myHeader.myText = headerText;
        myNamer.myText = nameText;
        myHeader.writeStuff();
        myNamer.writeStuff();
        // Resets the block and the timer to the start so the slide-in plays from the top.
        topBlock.transform.localPosition = new Vector3(0, 4.5f, 0);
        startTimer = 1;
    }

    void Update()
    {
        // Times three, so a startTimer of 1 reaches 0 in about 0.33 s.
        startTimer -= Time.deltaTime*3;
        if (startTimer<0)
        {
            startTimer = 0;
        }

        // Linear blend: at startTimer 1 the y is 4.5, at 0.5 it is 3.7, at 0 it rests at 2.9.
        topBlock.transform.localPosition = new Vector3(0, 4.5f * startTimer +2.9f*(1-startTimer), 0);
    }
}
