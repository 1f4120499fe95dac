/*
 * Holds the list of trades that tradeBlockManager turns into menu rows.
 */
using System.Collections.Generic;
using UnityEngine;

public class TradeManager : MonoBehaviour
{
    //pref trade
    public tradeObject myTradePref;
    public List<tradeObject> myTrades = new List<tradeObject>();

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
