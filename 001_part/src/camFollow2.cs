/*
 * Follows the x of "Second Person Controller" at fixed y and z, with x kept at or above limitEdge.
 */
using UnityEngine;

public class camFollow2 : MonoBehaviour {

  public float zDistance;
  public float yDistance;
  public float limitEdge;

  public void Update () {
    transform.position = new Vector3(GameObject.Find("Second Person Controller").transform.position.x, yDistance, zDistance);

    if (limitEdge > transform.position.x) {
      Vector3 position = transform.position;
      position.x = limitEdge;
      transform.position = position;
    }
  }
}
