using System;
using UnityEngine;

[Serializable]
public class moveGoomba : MonoBehaviour
{
	public float movementSpeed;
	public int movementDirection;
	public float minimum;
	public float maximum;

	public moveGoomba()
	{
		movementSpeed = 0;
		movementDirection = -1;
		minimum = 0;
		maximum = 0;
	}

	public void Update()
	{
		transform.position = new Vector3(transform.position.x + movementSpeed * movementDirection * Time.deltaTime, transform.position.y, transform.position.z);
		// Past a limit, direction turns back toward the range, however far a long frame took it;
		// with both limits zero it reverses every frame near x = 0.
		if (transform.position.x < minimum)
		{
			movementDirection = Math.Abs(movementDirection);
		}
		else if (transform.position.x > maximum)
		{
			movementDirection = -Math.Abs(movementDirection);
		}
	}
	public void Main()
	{
	}
}
