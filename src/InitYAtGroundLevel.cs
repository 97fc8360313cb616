/*
 * Casts a ray from 2 units above along local down, up to 300 units, and on a hit sets world y to
 * the hit point plus YOffset. With no hit the object is unchanged.
 */
using UnityEngine;

public class InitYAtGroundLevel : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position + transform.up * 2, -transform.up, out hit, 300))
        {
            if (hit.collider != null)
            {
                transform.position = new Vector3(transform.position.x, hit.point.y + YOffset, transform.position.z);
            }
        }
	
	}

    public float YOffset = 0f;
}
