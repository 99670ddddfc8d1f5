using UnityEngine;

public class hitBrick : MonoBehaviour {

  /// <summary>
  /// Each call shifts the object one unit toward negative x.
  /// </summary>
  public void Main () {
    float xPos = transform.position.x - 1;
    Vector3 v = transform.position;
    v.x = xPos;
    transform.position = v;
  }
}
