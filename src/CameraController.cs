using UnityEngine;


public class CameraController : MonoBehaviour
{

    public GameObject player;
    private Vector3 offset;
	public bool IsDead = false;
	// Use this for initialization
	void Start ()
	{
		offset = transform.position - player.transform.position;
		IsDead = false;
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
		if(!IsDead)
		{
        // Follows the player only along x at a fixed offset; y and z stay as they are.
        transform.position = new Vector3((player.transform.position + offset).x, transform.position.y, transform.position.z);
		}
	}
}
