/*
 * While a target is set, each frame faces it and orbits it at Speed degrees per second around its
 * up axis plus AxisRotation.
 */
using UnityEngine;

public class RotatingCamera : MonoBehaviour
{
	public Transform ObjectToLook;
	public float Speed;
	public Vector3 AxisRotation = Vector3.zero;
	
	// Update is called once per frame
	void Update () 
	{
		if(ObjectToLook != null)
		{
			transform.LookAt(ObjectToLook);
			transform.RotateAround(ObjectToLook.position, ObjectToLook.up + AxisRotation, Speed * Time.deltaTime);
		}
	}
}
