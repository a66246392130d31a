/*
 * Spins the object every frame, reading speed as degrees per second about each axis.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
	public Vector3 speed;
	
	private Vector3 angle;
	
	// Use this for initialization
	void Start ()
	{
		angle = transform.eulerAngles;
	}
	
	// Update is called once per frame
	void Update ()
	{				
		Quaternion rx = Quaternion.AngleAxis(speed.x * Time.deltaTime, Vector3.right);
	    Quaternion ry = Quaternion.AngleAxis(speed.y * Time.deltaTime, Vector3.up);
		Quaternion rz = Quaternion.AngleAxis(-speed.z * Time.deltaTime, Vector3.forward);
		// Right-multiplying applies the turns about the object's local axes; speed.y of 90 at 60
		// fps turns 1.5 degrees per frame.
		transform.rotation = transform.rotation * rx * ry * rz;
	}
}
