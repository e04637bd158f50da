/*
 * Moves the frog from one floating base to the next. Trigger callbacks pick a target near the
 * frog, Jump locks onto that target and starts the flight, and Update slides the frog toward it
 * and, on arrival, makes it the new base. While on a base, the frog is pinned to the base's
 * position every frame. Bases change tag and Rigidbody2D settings as the frog arrives and leaves.
 * After landing, or after leaving a Bridge trigger, the collider is switched off and a coroutine
 * flips it back half a second later.
 */
using UnityEngine;
using System.Collections;

public class FrogScript : MonoBehaviour {

    public bool CanJump;
    public GameObject CurrentBase;
    public bool OnBridge;
    public bool Win;
    public float BridgeDistance;
    public GameObject Raft;

    /// <summary>
    /// Disabled on landing and on leaving a Bridge trigger, then re-enabled by ToggleCollider.
    /// </summary>
    CircleCollider2D Collider;

    /// <summary>
    /// The frog moves along a unit vector scaled by deltaTime/jumpTime, so its speed is 1/jumpTime
    /// units per second; for example, 0.5 gives 2 units per second.
    /// </summary>
    public float jumpTime;

    Animator animator;

    /// <summary>
    /// Bridge is the current candidate set by the trigger callbacks, and BridgeToJumpTo is the
    /// target locked in by Jump and cleared on landing.
    /// </summary>
    GameObject Bridge;
    GameObject BridgeToJumpTo;

    bool isJumping;

	// Use this for initialization
	void Start ()
    {
        isJumping = false;
        Collider = GetComponent<CircleCollider2D>();
        animator = GetComponent<Animator>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (OnBridge)
        {
            // Keeps the frog riding its base while the base drifts under physics.
            transform.position = CurrentBase.transform.position;
        }

        if (isJumping)
        {
            Vector3 movement = BridgeToJumpTo.transform.position - transform.position;
            float distance = movement.magnitude;
            // Arrival happens once the frog is within 0.5 units, at which point it snaps exactly
            // onto the target.
            if( distance < 0.5f )
            {
                transform.position = BridgeToJumpTo.transform.position;
                isJumping = false;
                animator.SetBool("isJumping", isJumping);
                // Landing on a Raft sets Win. The tag then becomes "Used", so this base no longer
                // matches the Bridge or Raft checks in the trigger callbacks.
                if (BridgeToJumpTo.gameObject.tag == "Raft")
                {
                    Win = true;
                }
                BridgeToJumpTo.gameObject.tag = "Used";
                CurrentBase = BridgeToJumpTo;
                // The occupied base is made heavy with high drag; Jump restores mass 1 and drag
                // 0.2 when the frog leaves and retags it "Bridge".
                CurrentBase.GetComponent<Rigidbody2D>().mass = 20;
                CurrentBase.GetComponent<Rigidbody2D>().drag = 1;
                CurrentBase.GetComponent<Rigidbody2D>().angularDrag = 1;
                OnBridge = true;
                CanJump = false;
                Collider.enabled = false;
                BridgeToJumpTo = null;
                StartCoroutine("ToggleCollider");
            }
            else
            {
                movement.Normalize();
                transform.Translate(movement * (Time.deltaTime / jumpTime), Space.World);
            }
        }

    }

    public void Jump()
    {
        if(!isJumping && CanJump )
        {        
            isJumping = true;
            CanJump = false;
            OnBridge = false;
            BridgeToJumpTo = Bridge;
            Vector3 movement = BridgeToJumpTo.transform.position - transform.position;
            movement = new Vector3(movement.x, movement.y, 0).normalized;
            // Atan2 gives the heading measured from +x, and subtracting π/2 points the sprite's up
            // axis at the target. For a target straight to the right, atan2(0,1)=0, minus 90°
            // gives a z rotation of -90°.
            transform.rotation = Quaternion.Euler(new Vector3( 0.0f, 0.0f, (Mathf.Atan2(movement.y, movement.x) - Mathf.PI / 2) * Mathf.Rad2Deg));
            animator.SetBool("isJumping", isJumping);
            if (CurrentBase)
            {
                CurrentBase.gameObject.tag = "Bridge";
                CurrentBase.GetComponent<Rigidbody2D>().mass = 1;
                CurrentBase.GetComponent<Rigidbody2D>().drag = 0.2f;
                CurrentBase.GetComponent<Rigidbody2D>().angularDrag = 0.2f;
            }
        }
    }

    void OnTriggerStay2D(Collider2D col)
    {
        if (col.gameObject.CompareTag("Bridge"))
        {
            // With several Bridge contacts, a new one replaces Bridge only if it is closer to Raft
            // than the stored BridgeDistance. For example, with 3.0 stored, a bridge at 2.0
            // replaces it and 2.0 becomes the stored distance.
            if( Bridge )
            { 
                if( (Raft.transform.position - col.gameObject.transform.position).magnitude < BridgeDistance )
                {
                    Bridge = col.gameObject;
                    BridgeDistance = (Raft.transform.position - col.gameObject.transform.position).magnitude;
                    CanJump = true;
                }
            }
            else
            {
                Bridge = col.gameObject;
                BridgeDistance = (Raft.transform.position - col.gameObject.transform.position).magnitude;
            }
            CanJump = true;
        }
        // A Raft contact always becomes the target and overrides any bridge.
        if (col.gameObject.CompareTag("Raft"))
        {
            CanJump = true;
            Bridge = col.gameObject;
            BridgeDistance = (Raft.transform.position - col.gameObject.transform.position).magnitude;
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        // Leaving any Bridge trigger clears the target and CanJump, even while another bridge is
        // still in contact, until ToggleCollider re-enables the collider.
        if (col.gameObject.CompareTag("Bridge"))
        {
            CanJump = false;
            Collider.enabled = false;
            Bridge = null;
            StartCoroutine("ToggleCollider");
        }
    }

    /// <summary>
    /// Waits 0.5 s and flips the collider's enabled state, which was disabled just before each
    /// start. It then stops every coroutine on this behaviour, including any other pending
    /// ToggleCollider.
    /// </summary>
    IEnumerator ToggleCollider()
    {
        yield return new WaitForSeconds(0.5f);
        Collider.enabled = !Collider.enabled;
        StopAllCoroutines();
        yield return null;
    }

    void StopCoroutines()
    {
        StopAllCoroutines();
    }

}
