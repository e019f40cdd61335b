/*
 * Drives the player body. Each tap sets an upward velocity of tapForce and resets the rotation,
 * while falling tilts the body downward in step with fall speed. After its first collision ends, a
 * repeating coroutine applies a clockwise torque every second.
 */
using UnityEngine;
using System.Collections;

public class CanhController : MonoBehaviour
{
	public float tapForce;

	public float MaxTapForce;

	public Transform _transform;
	public Rigidbody2D thisRigidbody;
	public float force;

	private bool isDead;
	private bool IsAddTorque;

	// Use this for initialization
	void Start ()
	{
		// The game stays frozen until timeScale is set back to 1, as FlappyDunkManager does when
		// leaving pause.
		Time.timeScale = 0;
		MaxTapForce = tapForce;
		_transform = gameObject.transform;
		thisRigidbody = GetComponent<Rigidbody2D> ();
		// The length of (1000, 1000), about 1414.2.
		force = Vector2.Distance (Vector2.zero, new Vector2 (1000.0f, 1000.0f));
	}

	void Update ()
	{
		if (Input.GetMouseButtonDown (0)) {
			GetComponent<Rigidbody2D> ().velocity = new Vector2 (0, tapForce);
			// With a max step of 0, RotateTowards returns its first argument, so this sets the
			// rotation to zero.
			transform.rotation = Quaternion.RotateTowards (Quaternion.Euler (0, 0, 0), Quaternion.Euler (0, 0, 90), 0);
		} else {
			var velocity = GetComponent<Rigidbody2D> ().velocity;
			if (velocity.y < -0.05) {
				// The step grows with fall speed: at velocity.y = -10 it turns up to 40 degrees
				// toward -90.
				transform.rotation = Quaternion.RotateTowards (Quaternion.Euler (0, 0, 0), Quaternion.Euler (0, 0, -90), -velocity.y * 4);
			}
		}
	}

	public float GetMaxSpeed = 2000;

	void OnCollisionEnter2D (Collision2D other)
	{
		if (other.gameObject.tag.Equals ("Rim2")) {
		}
	}

	void OnCollisionExit2D (Collision2D collision)
	{
		if (!IsAddTorque) {
			StartCoroutine (AddTorque ());
			// The flag lets only one torque loop start; that loop restarts itself every second.
			IsAddTorque = true;

		}
	}

	void Die ()
	{
	}

	IEnumerator DieGui ()
	{
		yield return new WaitForSeconds (0.7f);
	}

	public  IEnumerator AddTorque ()
	{
		yield return new WaitForSeconds (1);
		float realSpeedCoef = 50.0f / 70.0f;
		// About 1414.2 × 50/70 ≈ 1010.2, applied as a negative (clockwise) torque.
		float total = force * realSpeedCoef;
		if (total != 0) {
			thisRigidbody.AddTorque (-total);
		}
		StartCoroutine (AddTorque ());
	}
}
