/*
 * Bobs the object around its starting local position with separate sine waves on x and y. A random
 * phase per instance keeps copies out of step.
 */
using UnityEngine;

public class FloatingObject : MonoBehaviour
{
    public float xSpeed;
    public float ySpeed;
    public float xForce;
    public float yForce;
	float rnd;
    public Vector3 basePos;
    
	void Start () {
        basePos = transform.localPosition;
		rnd = Random.Range (0f, 100f);
	}
	
	void Update () {
		transform.localPosition = basePos + new Vector3(Mathf.Sin((Time.time + rnd) * xSpeed)*xForce,Mathf.Sin((Time.time + rnd) * ySpeed)*yForce,0);
	}

}
