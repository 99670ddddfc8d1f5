/*
 * Tracks both x and y of the object named "Mario " plus characterNumber, keeping z at zDistance.
 */
using UnityEngine;

public class camNear : MonoBehaviour {

  public float zDistance;
  public float yDistance;

  //Character 0 = who the camera is following
  public int characterNumber;

  public void Update () {
    transform.position = new Vector3(GameObject.Find("Mario " + characterNumber).transform.position.x, GameObject.Find("Mario " + characterNumber).transform.position.y, zDistance);
  }
}
