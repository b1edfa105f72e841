/*
 * Scrolls the object horizontally at speed units per second and wraps it: moving left past
 * leftPositionX it jumps to rightPositionX, and moving right it wraps the other way.
 */
using UnityEngine;

public class Cloud : MonoBehaviour 
{
	public MoveDirection _moveDirection;

	public int leftPositionX = -20;
	public int rightPositionX = 20;

	public float speed = 0.5f;

	void Update () 
	{
		if(_moveDirection == MoveDirection.Left)
		{
			// The wrap frame does not move. With the defaults, one pass of 40 units at 0.5 takes
			// 80 s.
			if(transform.position.x <= leftPositionX)
			transform.position = new Vector3 (rightPositionX, transform.position.y, transform.position.z);
			else
			transform.position += new Vector3(-Time.deltaTime*speed,0,0);
		}
		else
		{
			if(transform.position.x >= rightPositionX)
			transform.position = new Vector3 (leftPositionX, transform.position.y, transform.position.z);
			else
			transform.position += new Vector3(Time.deltaTime*speed,0,0);
		}
	}


	public enum MoveDirection
	{
		Left,
		Right,
	}
}
