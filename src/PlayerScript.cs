/*
 * Reads one XInput gamepad plus the keyboard to steer two reticles, drop pebbles and make the frog
 * jump. Start spawns both reticles from Resources and binds the pad whose index equals player; if
 * no pad is connected there, it deactivates the object. Each Update keeps the previous pad state
 * and moves both reticles in 0.1 steps while ReticleReal stays inside the main camera's viewport.
 * It also spawns a pebble at ReticleReal when a throw is allowed by count and cooldown, and calls
 * FrogScript.Jump on the jump input.
 */
using UnityEngine;
using XInputDotNetPure;

public class PlayerScript : MonoBehaviour {

    /// <summary>
    /// Cast directly to PlayerIndex to choose which pad to read.
    /// </summary>
    public int player;

    bool playerIndexSet = false;
    PlayerIndex playerIndex;
    GamePadState state;
    GamePadState prevState;

    public GameObject Reticle;
    public GameObject ReticleReal;
    public GameObject Watereffect;

    /// <summary>
    /// Decremented on each throw, and throws stop once it reaches zero.
    /// </summary>
    public int Pebbles = 3;
    /// <summary>
    /// Starts at 0, so the first throw is allowed at once; Update keeps lowering it every frame,
    /// even below zero.
    /// </summary>
    float PebbleCooldown;
    public float PebbleCooldownStart = 1.0f;

    public Camera cam1;
    public Camera camReal;

    // Use this for initialization
    void Start () 
	{
        Reticle = (GameObject)Instantiate(Resources.Load("Reticle"));
        Reticle.transform.position = new Vector3(cam1.transform.position.x, cam1.transform.position.y - 1, cam1.transform.position.z);
        ReticleReal = (GameObject)Instantiate(Resources.Load("Reticle"));
        // ReticleReal is turned 90° about x, while Reticle keeps its spawned orientation.
        ReticleReal.transform.Rotate(new Vector3(90.0f, 0.0f, 0.0f));

        // playerIndexSet is false on Start, so this check always runs once.
        if (!playerIndexSet || !prevState.IsConnected)
        {
            PlayerIndex testPlayerIndex = (PlayerIndex)player;
            GamePadState testState = GamePad.GetState(testPlayerIndex);
            if (testState.IsConnected)
            {
                Debug.Log(string.Format("GamePad found {0}", testPlayerIndex));
                playerIndex = testPlayerIndex;
                playerIndexSet = true;
            }
            else
            {
                // With no pad at this index the whole object is deactivated, so Update stops and
                // keyboard input is ignored as well.
                this.gameObject.SetActive(false);
            }
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        PebbleCooldown -= Time.deltaTime;

        // prevState holds the previous frame's pad state, which both the stick checks and the
        // release detection below rely on.
        prevState = state;
        state = GamePad.GetState(playerIndex);

        Vector3 viewportPosition = Camera.main.WorldToViewportPoint(ReticleReal.transform.position);
        // The stick is read from prevState, one frame old, with a 0.1 deadzone; any nonzero raw
        // keyboard axis also counts.
        if ( prevState.ThumbSticks.Left.X < -0.1 || Input.GetAxisRaw("Horizontal") < 0)
        {
            // Bounds of 0.01 to 0.99 in the viewport keep ReticleReal on screen; only ReticleReal
            // is tested, and Reticle moves in the same step.
            if (viewportPosition.x > 0.01f)
            {
                ReticleReal.transform.position = new Vector3(  ReticleReal.transform.position.x - 0.1f
                                                                , ReticleReal.transform.position.y
                                                                , ReticleReal.transform.position.z );
                Reticle.transform.position = new Vector3(   Reticle.transform.position.x - 0.1f
                                                            , Reticle.transform.position.y
                                                            , Reticle.transform.position.z);
            }
        }
        if (prevState.ThumbSticks.Left.X > 0.1 || Input.GetAxisRaw("Horizontal") > 0)
        {
            if (viewportPosition.x < 0.99f)
            {
                ReticleReal.transform.position = new Vector3(ReticleReal.transform.position.x + 0.1f
                                                                , ReticleReal.transform.position.y
                                                                , ReticleReal.transform.position.z);
                Reticle.transform.position = new Vector3(Reticle.transform.position.x + 0.1f
                                                            , Reticle.transform.position.y
                                                            , Reticle.transform.position.z);
            }
        }
        if (prevState.ThumbSticks.Left.Y > 0.1 || Input.GetAxisRaw("Vertical") > 0)
        {
            if (viewportPosition.y < 0.99f)
            {
                ReticleReal.transform.position = new Vector3(ReticleReal.transform.position.x
                                                                , ReticleReal.transform.position.y + 0.1f
                                                                , ReticleReal.transform.position.z);
                // On vertical input, ReticleReal moves along y while Reticle moves along z.
                Reticle.transform.position = new Vector3(Reticle.transform.position.x
                                                            , Reticle.transform.position.y
                                                            , Reticle.transform.position.z + 0.1f );
            }
        }
        if (prevState.ThumbSticks.Left.Y < -0.1 || Input.GetAxisRaw("Vertical") < 0)
        {
            if (viewportPosition.y > 0.01f)
            {
                ReticleReal.transform.position = new Vector3(ReticleReal.transform.position.x
                                                                , ReticleReal.transform.position.y - 0.1f
                                                                , ReticleReal.transform.position.z);
                Reticle.transform.position = new Vector3(Reticle.transform.position.x
                                                            , Reticle.transform.position.y
                                                            , Reticle.transform.position.z - 0.1f);
            }
        }

        // The A button fires on release, meaning pressed last frame and released now; Space fires
        // on key down.
        if ((prevState.Buttons.A == ButtonState.Pressed && state.Buttons.A == ButtonState.Released ) || Input.GetKeyDown(KeyCode.Space))
        {
            // For example, with a cooldown of 1.0, a second throw 0.4 s after the first is
            // ignored.
            if (Pebbles > 0 && PebbleCooldown <= 0.0f)
            {
                GameObject pebble = (GameObject)Instantiate(Resources.Load("Pebble"));
                pebble.transform.position = ReticleReal.transform.position;
                Pebbles--;
                PebbleCooldown = PebbleCooldownStart;

                Debug.DrawRay(Reticle.transform.position, (Vector3.up * -1.0f));

                //3d ray
                RaycastHit hitinfo;
                // Casts a ray from the main camera through ReticleReal's screen point. On a hit,
                // the pebble stores it for its Bloop call; on a miss, watereffect keeps its
                // default value.
                Ray ray = Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint(ReticleReal.transform.position));
                if (Physics.Raycast(ray, out hitinfo))
                {
                    pebble.GetComponent<PebbleScript>().watereffect = hitinfo;
                }


            }
        }
        // The X button also fires on release, as does the J key on key down.
        if ((prevState.Buttons.X == ButtonState.Pressed && state.Buttons.X == ButtonState.Released ) || Input.GetKeyDown(KeyCode.J))
        {
            GetComponent<FrogScript>().Jump();
        }
		
	}
}
