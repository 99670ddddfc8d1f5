/*
 * Steps between "Level N" objects on key release: V goes forward and C goes back, with one level's
 * contents active at a time. levelNumber is static, shared with the character's goal handling.
 */
using UnityEngine;

public class levelChanger : MonoBehaviour {

  public static int levelNumber = 1;

  public void Update () {

    // V needs levelNumber below 23 and C needs it above 1, so keys alone keep it within 1 to 23.
    if (Input.GetKeyUp(KeyCode.V) && levelNumber < 23) {
      Debug.Log("Start key released");
      GameObject levelOldObject = GameObject.Find("Level " + levelNumber);
      levelOldObject.SetActiveRecursively(false);
      // The root stays active so GameObject.Find can still locate this level by name later.
      levelOldObject.active = true;
      Debug.Log("Turned off level " + levelNumber);
      levelNumber++;
      GameObject levelNewObject = GameObject.Find("Level " + levelNumber);
      levelNewObject.SetActiveRecursively(true);
      Debug.Log("Turned on level " + levelNumber);
    }

    if (Input.GetKeyUp(KeyCode.C) && levelNumber > 1) {
      Debug.Log("Start key released");
      GameObject levelOldObject = GameObject.Find("Level " + levelNumber);
      levelOldObject.SetActiveRecursively(false);
      levelOldObject.active = true;
      Debug.Log("Turned off level " + levelNumber);
      levelNumber--;
      GameObject levelNewObject = GameObject.Find("Level " + levelNumber);
      levelNewObject.SetActiveRecursively(true);
      Debug.Log("Turned on level " + levelNumber);
    }
  }
}
