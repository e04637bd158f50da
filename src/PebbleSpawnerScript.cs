using UnityEngine;

public class PebbleSpawnerScript : MonoBehaviour
{

    public GameObject pebble;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Mouse-down is polled every frame, so each click drops one pebble.
        if (Input.GetMouseButtonDown(0))
        {
            Vector2 mousePos = Input.mousePosition;
            // A depth of minus the camera z puts the pebble on the z = 0 plane for a camera placed
            // at negative z.
            Instantiate(pebble, Camera.main.ScreenToWorldPoint(new Vector3(mousePos.x, mousePos.y, -Camera.main.transform.position.z)), Quaternion.identity);
        }
    }

    void FixedUpdate()
    {

    }
}
