/*
 * Draws a string as sprite letters laid out on a grid, one child object per character. An '=' in
 * the text marks a line break, and wrapText inserts more of them when maxLineLength is positive.
 * Spacing comes from two marker objects when both are set, and from fixed defaults otherwise.
 */
using UnityEngine;

public class writer : MonoBehaviour
{
    public GameObject letterPrefab;
    public font myFont;
    public string myText;
    public Color myColor;
    public bool bold;
    public bool manualWriteOnly;
    public int maxLineLength = 0;

    public GameObject nextLetterMarker;
    public GameObject nextLineMarker;
    public Vector3 newLetterSpot;
    public Vector3 nextLetterDifference;

    void Start()
    {

        if (!manualWriteOnly)
        {
            writeStuff();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public string wrapText(string ogText)
    {
        string finalText = "";
        // Existing '=' breaks are kept, and each line is wrapped on its own.
        string[] ogLines = ogText.Split('=');
        bool first = true;
        foreach (string ogLine in ogLines)
        {
            string newLine = "";
            int currentLength = 0;

            string[] words = ogLine.Split(' ');
            foreach (string word in words)
            {
                Debug.Log("len word: " + (word.Length).ToString());
                // Only word lengths count, not the spaces between words. With maxLineLength 5, 'ab
                // cd' stays together at 4, then 'ef' brings it to 6 and starts a new line, giving
                // 'ab cd=ef'.
                currentLength += word.Length;
                // True for a line's first word, and also while every word so far has been empty,
                // as doubled spaces produce.
                if (currentLength == word.Length)
                {
                    newLine += word;
                }
                else if (currentLength > maxLineLength)
                {
                    newLine += "=" + word;
                    currentLength = word.Length;
                }
                else
                {
                    newLine += " " + word;
                }
            }
            if (!first)
            {
                finalText += "=" + newLine;
            }
            else
            {
                finalText += newLine;
                first = false;
            }
        }
        return finalText;
    }

    public void writeStuff()
    {
        // Works on a clone, so building the map leaves the shared font asset unchanged.
        myFont = Instantiate(myFont);
        myFont.makeLetterPairs();
        if (nextLetterMarker != null && nextLineMarker != null)
        {
            // The letter step is the next-letter marker's x and the line step is the next-line
            // marker's y.
            nextLetterDifference = new Vector3(nextLetterMarker.transform.localPosition.x, nextLineMarker.transform.localPosition.y, 0);
        }
        else
        {
            nextLetterDifference = new Vector3(1.9f, -2f, 0);
            Debug.Log("used default letter kerning");
        }

        if (maxLineLength > 0)
        {
            myText = wrapText(myText);
        }

        foreach (char myLetter in myText)
        {
            if (myLetter == '=')
            {
                
                // A break returns x to 0 and moves down one line step.
                newLetterSpot = new Vector3(0 , newLetterSpot.y, 0);
                newLetterSpot += new Vector3(0, nextLetterDifference.y, 0);
            }
            else
            {

                GameObject newLetter = Instantiate(letterPrefab, transform.position, transform.rotation);
                newLetter.GetComponent<SpriteRenderer>().sprite = myFont.getLetterSprite(myLetter);
                newLetter.GetComponent<SpriteRenderer>().color = myColor;
                newLetter.transform.parent = transform;
                newLetter.transform.localScale = new Vector3(1, 1, 1);
                newLetter.transform.localPosition = newLetterSpot;

                if (bold)
                {
                    GameObject newLetterBold = Instantiate(letterPrefab, transform.position, transform.rotation);
                    newLetterBold.GetComponent<SpriteRenderer>().sprite = myFont.getLetterSprite(myLetter);
                    newLetterBold.GetComponent<SpriteRenderer>().color = myColor;
                    newLetterBold.transform.parent = transform;
                    newLetterBold.transform.localScale = new Vector3(1, 1, 1);
                    // Bold draws a second copy offset 0.1 right and 0.1 down.
                    newLetterBold.transform.localPosition = newLetterSpot+new Vector3(0.1f,-0.1f,0);
                }

                // Each drawn character, blanks included, advances x by one letter step.
                newLetterSpot += new Vector3(nextLetterDifference.x, 0, 0);
            }
        }
    }
}
