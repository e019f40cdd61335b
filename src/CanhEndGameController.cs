/*
 * On collision the body's horizontal speed is cut by a tenth (vx 5 becomes 4.5). Two seconds later
 * the body is stopped, made static, moved to y = -3, and its Animator is disabled.
 */
using UnityEngine;

public class CanhEndGameController : MonoBehaviour {
    bool IsCollision = false;
    /// <summary>
    /// The countdown starts at the first collision; later collisions do not reset it.
    /// </summary>
    float timeLeft = 2;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (IsCollision)
        {
            timeLeft -= Time.deltaTime;
            if (timeLeft <= 0)
            {
                OnDisableCol();
                IsCollision = false;
            }
        }


    }

    void OnCollisionEnter2D(Collision2D other)
    {
        IsCollision = true;
        Vector2 temp = GetComponent<Rigidbody2D>().velocity;

        GetComponent<Rigidbody2D>().velocity = GetComponent<Rigidbody2D>().velocity + new Vector2(-temp.x / 10, 0);
    }

    void OnDisableCol()
    {
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        gameObject.transform.position = new Vector3(gameObject.transform.position.x, -3.0f, gameObject.transform.position.z);
        GetComponent<Animator>().enabled = false;
    
    }
}
