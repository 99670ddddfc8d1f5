using UnityEngine;

public class invisibleChanger : MonoBehaviour {

  public bool invisiLevel = false;

  /// <summary>
  /// Applied every frame, so toggling invisiLevel takes effect on the next frame.
  /// </summary>
  public void Update () {
    bool isTrue = true;
    if (invisiLevel == isTrue)
      GameObject.Find("Level").renderer.enabled = false;
    else
      GameObject.Find("Level").renderer.enabled = true;
  }
}
