using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One inventory slot; it shows its item's picture and opens the placer only for items that can be
/// placed.
/// </summary>
public class itemBlock : MonoBehaviour
{
    public Image mySpriteRenderer;
    public item myItem;
    // Start is called before the first frame update
    void Start()
    {
        if (myItem != null)
        {
            mySpriteRenderer.sprite = myItem.picture;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void clicked()
    {
        if (myItem != null && myItem.placeable != null)
        {
            FindObjectOfType<menuOrganiser>().openPlacerMenu(myItem);
        }
    }
}
