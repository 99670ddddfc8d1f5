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
		// Direction flips once it passes a limit; with both limits zero it reverses every frame
		// near x = 0.
		if (transform.position.x < minimum || transform.position.x > maximum)
		{
			movementDirection = movementDirection * -1;
		}
	}
	public void Main()
	{
	}
}
