/*
 * Sets the global Time.timeScale to v every frame, and the default 0 pauses scaled time.
 */
using System;
using UnityEngine;

[Serializable]
public class timeChanger : MonoBehaviour
{
	public float v;

	public timeChanger()
	{
		v = 0;
	}

	public void Update()
	{
		Time.timeScale = v;
	}
	public void Main()
	{
	}
}
