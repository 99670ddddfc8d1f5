/*
 * Each frame, moves this object onto the object named "Mario " plus characterNumber, for example
 * "Mario 2", so it follows that character.
 */
using System;
using UnityEngine;

[Serializable]
public class partFollow : MonoBehaviour
{
	public int characterNumber;

	public void Update()
	{
		transform.position = new Vector3(GameObject.Find("Mario " + characterNumber).transform.position.x, GameObject.Find("Mario " + characterNumber).transform.position.y, GameObject.Find("Mario " + characterNumber).transform.position.z);
	}
	public void Main()
	{
	}
}
