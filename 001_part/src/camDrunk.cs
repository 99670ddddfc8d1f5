/*
 * Each frame places the camera at the x of "First Person Controller" with fixed y and z, holds x
 * at or above limitEdge, and turns it about the up axis at 20 degrees a second, one way while
 * moving and the other way when still.
 */
using UnityEngine;

public class camDrunk : MonoBehaviour {

  public float zDistance;
  public float yDistance;
  public float limitEdge;

  public void Update () {
    transform.position = new Vector3(GameObject.Find("First Person Controller").transform.position.x, yDistance, zDistance);

    if (limitEdge > transform.position.x) {
      Vector3 position = transform.position;
      position.x = limitEdge;
      transform.position = position;
    }

    // Camera velocity is nonzero whenever the position changed since last frame.
    if (camera.velocity.magnitude > 0)
      transform.Rotate(Vector3.up * Time.deltaTime * 20);

    if (camera.velocity.magnitude == 0)
      transform.Rotate(-Vector3.up * Time.deltaTime * 20);
  }
}
