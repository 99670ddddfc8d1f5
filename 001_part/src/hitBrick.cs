/*
 * Main shifts this object one unit along negative x.
 */
using UnityEngine;

public class hitBrick : MonoBehaviour {

  public void Main () {
    Vector3 position = transform.position;
    position.x -= 1;
    transform.position = position;
  }
}
