using UnityEngine;

/// <summary>
/// Holds a field that nothing assigns or reads yet.
/// </summary>
public class ControlsDisplay : MonoBehaviour 
{

    GameObject PlayerUI;

    // Use this for initialization
    void Start () 
    {
    }
    
    // Update is called once per frame
    void Update () 
    {
    
    }
}
