/*
 * Shows beeManager.nectarCount. Whenever the count rises, the label holds at y 283 for one second,
 * then slides up to y 350 over the next second. Outside the garden the label stays at 350, and
 * dontMove only updates the text.
 */
using TMPro;
using UnityEngine;

public class nectarCounter : MonoBehaviour
{
    public int myNectarCount;

    public float timer;

    public TextMeshProUGUI myText;

    public bool dontMove;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(dontMove){
            myText.text = "Your Nectar Amount: " + beeManager.nectarCount.ToString();
            return;
        }
        if(myNectarCount != beeManager.nectarCount){
            // A drop in the count updates the text without restarting the slide.
            if(myNectarCount < beeManager.nectarCount) timer = 2;
            myNectarCount = beeManager.nectarCount;
            myText.text = "Your Nectar Amount: " + beeManager.nectarCount.ToString();
        }

        if(timer >= 0){

            timer -= Time.deltaTime;

            if(timer < 0f) timer = 0f;

            if(timer > 1f){
                transform.localPosition = new Vector3(0f, 283f, 0f);
            }else{
                // With timer 0.5 the label sits at y 283 + 67 * 0.5 = 316.5, and it reaches 350 at
                // timer 0.
                transform.localPosition = new Vector3(0f, 283f + 67 * (1f - timer), 0f);
            }
        }

        if(menuOrganiser.currentMenuType != menuType.garden){
            transform.localPosition = new Vector3(0f, 350f, 0f);
        }
    }
}
