/*
 * Tracks only the x of "Mario " plus characterNumber, with y and z fixed.
 */
using UnityEngine;

public class camNearSquish : MonoBehaviour {

  public float zDistance;
  public float yDistance;

  //Character 0 = who the camera is following
  public int characterNumber;

  public void Update () {
    transform.position = new Vector3(GameObject.Find("Mario " + characterNumber).transform.position.x, yDistance, zDistance);
  }
}
