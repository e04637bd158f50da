/*
 * At Start, gives the object a random starting rotation, a random impulse on each axis and a
 * random torque; minVelRot and maxVelRot bound both the impulse components and the torque.
 */
using UnityEngine;

public class InitialVelocityRotation : MonoBehaviour {

    Rigidbody2D rigidBody;

    public float minVelRot;
    public float maxVelRot;

    // Use this for initialization
    void Start () 
    {
        transform.Rotate(new Vector3(0, 0, UnityEngine.Random.Range(0f, 36000f)));
        rigidBody = GetComponent<Rigidbody2D>();
        rigidBody.AddForce(new Vector2(UnityEngine.Random.Range(minVelRot, maxVelRot), UnityEngine.Random.Range(minVelRot, maxVelRot)), ForceMode2D.Impulse);
        rigidBody.AddTorque(UnityEngine.Random.Range(minVelRot, maxVelRot));
    }
    
    // Update is called once per frame
    void Update () 
    {
    
    }
}
