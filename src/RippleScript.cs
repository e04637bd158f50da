/*
 * Grows this sprite every physics step and fades its material's alpha over life seconds, then
 * destroys the material and the object. While it lasts, it pushes overlapping non-trigger
 * colliders tagged MovableObject, Bridge or Used away from its center.
 */
using UnityEngine;

public class RippleScript : MonoBehaviour {

	private SpriteRenderer spriteRenderer;
	public float life;
	public float strength;

	private float timePassed = 0f;

	// Use this for initialization
	void Start () {
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	void FixedUpdate() {
		// Expanding effect
		transform.localScale += new Vector3(Time.fixedDeltaTime, Time.fixedDeltaTime, Time.fixedDeltaTime);

		// Fade effect
		timePassed += Time.fixedDeltaTime;

		Color color = spriteRenderer.material.color;
		// With life 2 and a 0.02 step, alpha drops 0.01 per step, reaching zero after about 2
		// seconds.
		color.a -= Time.fixedDeltaTime / life;
		if (color.a < 0f) {
			color.a = 0f;
		}
		spriteRenderer.material.color = color;

		if (timePassed > life) {
			Destroy(spriteRenderer.material);
			Destroy(gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerStay2D(Collider2D other) {
		// If the other was a joe
		if (other.CompareTag("MovableObject") || other.CompareTag("Bridge") || other.CompareTag("Used")) {
			if (!other.isTrigger) {
				Vector3 difference = other.gameObject.transform.position - transform.position;
				float dist = difference.magnitude;
				difference.Normalize();
				// The push strength falls with the square of the distance: strength 4 at distance
				// 2 gives force 1. Zero distance is skipped because it would divide by zero.
				if (dist > 0f) {
					other.attachedRigidbody.AddForce(new Vector2(difference.x, difference.y) * (strength / (dist * dist)));
				}
			}
		}
	}
}
