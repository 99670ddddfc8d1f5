/*
 * Each frame shows or hides the renderer of the object named "Level" according to invisiLevel.
 */
using UnityEngine;

public class invisibleChanger : MonoBehaviour {

  public bool invisiLevel = false;

  public void Update () {
    if (invisiLevel)
      GameObject.Find("Level").renderer.enabled = false;
    else
      GameObject.Find("Level").renderer.enabled = true;
  }
}
