using UnityEngine;

public class PebbleSpawnerScript : MonoBehaviour
{

    public GameObject pebble;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // Mouse-down is polled in FixedUpdate, so a click that falls between physics steps can be
        // missed.
        if (Input.GetMouseButtonDown(0))
        {
            Vector2 mousePos = Input.mousePosition;
            // A depth of minus the camera z puts the pebble on the z = 0 plane for a camera placed
            // at negative z.
            Instantiate(pebble, Camera.main.ScreenToWorldPoint(new Vector3(mousePos.x, mousePos.y, -Camera.main.transform.position.z)), Quaternion.identity);
        }
    }

    void Update()
    {

    }
}
