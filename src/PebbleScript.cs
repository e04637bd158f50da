/*
 * Shrinks a pebble uniformly from initialSize to nothing over time seconds. It then spawns a
 * ripple at its position, passes the stored raycast hit to rippleSharp.Bloop on the RealWater
 * object and destroys itself.
 */
using UnityEngine;

public class PebbleScript : MonoBehaviour {

    public GameObject ripple;
    public float time;
    public float initialSize;
    public RaycastHit watereffect;

	// Use this for initialization
	void Start ()
    {

        // Start needs an object tagged RealWater that carries a rippleSharp component.
        water = GameObject.FindGameObjectWithTag("RealWater");
        waterScript = water.GetComponent<rippleSharp>();
        transform.localScale = new Vector3(initialSize, initialSize, initialSize);
    }

    GameObject water;
    rippleSharp waterScript;

	// Update is called once per frame
	void FixedUpdate ()
    {
        // For example, with initialSize 1, time 2 and a 0.02 fixed step, the pebble shrinks by
        // 0.01 per step and drops below zero after about 100 steps.
        float scaling = Time.fixedDeltaTime * initialSize / time;
        transform.localScale -= new Vector3(scaling, scaling, scaling);

        if(transform.localScale.x < 0.0f)
        {
            Instantiate(ripple, transform.position, Quaternion.identity);
            waterScript.Bloop(watereffect);
            Destroy(this.gameObject);
        }
	}
    void Update()
    {
    }
}
