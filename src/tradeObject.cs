/*
 * Asset describing a trade: pay cost of buyingWith to receive stockGiven of sellingFor, with a
 * name and seller picture for the menu row.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "ScriptableObjects/trade", order = 2)]
public class tradeObject : ScriptableObject
{
    public string name;
    public Sprite sellerPic;
    public item buyingWith;
    public item sellingFor;
    public gridObject placeable;
    public int cost;
    public int stockGiven;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
