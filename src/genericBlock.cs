/*
 * Fills a menu block from its gridObject: the name, an icon taken from the image's SpriteRenderer,
 * and colours derived from the item's menuHue through changeHue. useButton digs up flowers and
 * landing points, opens the hive menu for a bee hive, and only logs for other types. setUpBlock
 * needs myGridObject and myText assigned before it runs.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class genericBlock : MonoBehaviour
{
    public TextMeshProUGUI myText;
    public string objectsName = "null";
    public bool warping;
    public bool warpUp;
    public float warpPercent;
    public menuWarp[] myWarps;
    public gridObject myGridObject;
    public Image myIcon;
    public Image myBackdrop;
    public Image myTopBanner;
    public Image myIconBack;
    public Image myButtonBack;
    public TextMeshProUGUI myButtonText;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void setUpBlock() {
        SpriteRenderer possIcon;

        objectsName = myGridObject.myName;
        // Without an image or SpriteRenderer, the icon keeps whatever sprite it already had.
        if(myGridObject.myImage != null && myGridObject.myImage.TryGetComponent<SpriteRenderer>(out possIcon)) {
            myIcon.sprite = possIcon.sprite;
        }

        myText.text = objectsName;

        // With no item, every colour is left as it was.
        if(myGridObject.myItem != null) {
            if(myBackdrop != null) {
                myBackdrop.color = myGridObject.myItem.menuHue;
            }
            if(myTopBanner != null) {
                myTopBanner.color = changeHue(myGridObject.myItem.menuHue, 0.8f);
            }
            if(myIconBack != null) {
                myIconBack.color = changeHue(myGridObject.myItem.menuHue, 1.8f);
            }
            if(myButtonBack != null) {
                myButtonBack.color = changeHue(myGridObject.myItem.menuHue, 1.8f);
            }
            if(myButtonText != null) {
                myButtonText.color = changeHue(myGridObject.myItem.menuHue, 0.1f);
            }
            if(myText.text != null) {
                myText.color = changeHue(myGridObject.myItem.menuHue, 0.1f);
            }
        }
    }

    public Color changeHue(Color initialColour, float mult) {
        // A multiplier above 1 blends each channel toward white by (mult - 1), and one at or below
        // 1 scales it toward black. For a 0.5 channel, 1.8 gives 1 - 0.5 * 0.2 = 0.9, 0.8 gives
        // 0.4, and 0.1 gives 0.05; alpha is always 1.
        if(mult > 1) {
            return new Color(1 - ((1 - initialColour.r) * (1 - (mult - 1))), 1 - ((1 - initialColour.g) * (1 - (mult - 1))), 1 - ((1 - initialColour.b) * (1 - (mult - 1))), 1);
        } else {
            return new Color(initialColour.r * mult, initialColour.g * mult, initialColour.b * mult, 1);
        }
    }

    public void useButton() {
        // Flowers and landing points are dug up and the menu is closed.
        if(myGridObject.myType == objType.flower || myGridObject.myType == objType.landingPoint) {
            hexGrid.digUpObject(myGridObject);
            FindObjectOfType<menuOrganiser>().closeMenu();
        } else if(myGridObject.myType == objType.beeHive) {
            FindObjectOfType<menuOrganiser>().openHive();
        } else {
            Debug.Log("im not sure what this object is!");
        }
    }
}
