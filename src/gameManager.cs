using UnityEngine;

/// <summary>
/// Holds no state or behaviour yet.
/// </summary>
public class GameManager : MonoBehaviour
{
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
