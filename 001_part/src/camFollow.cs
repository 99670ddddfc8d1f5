/*
 * Each frame sets the camera to the x of the object named "Mario " plus characterNumber, with
 * fixed y and z, and clamps x into [xLimitMin, xLimitMax].
 */
using UnityEngine;

public class camFollow : MonoBehaviour {

  public float zDistance;
  public float yDistance;
  public float xLimitMin;
  public float xLimitMax;

  //Character 0 = who the camera is following
  public int characterNumber;

  public void Update () {
    // characterNumber 0 looks up "Mario 0"; the name is searched every frame.
    transform.position = new Vector3(GameObject.Find("Mario " + characterNumber).transform.position.x, yDistance, zDistance);

    if (xLimitMin > transform.position.x) {
      Vector3 position = transform.position;
      position.x = xLimitMin;
      transform.position = position;
    }

    if (xLimitMax < transform.position.x) {
      Vector3 position = transform.position;
      position.x = xLimitMax;
      transform.position = position;
    }
  }
}
