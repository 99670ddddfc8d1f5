using UnityEngine;

[System.Serializable]
public class NewBehaviourScript : MonoBehaviour {
    public int levelNumber;

    public NewBehaviourScript() { levelNumber = 1; }


    public void Update() {
        // Levels are found by name "Level N", so scene objects must follow that pattern; a missing
        // one makes Find return null and the next call throws. The V branch stops at 5 and the C
        // branch at 1.
        if ( Input.GetKeyUp(KeyCode.V) && levelNumber < 5 ) {
            Debug.Log( "Start key released" );
            GameObject levelOff = GameObject.Find( "Level " + levelNumber );
            levelOff.SetActiveRecursively( false );
            // Re-activates only the root after deactivating its children, so the level object
            // itself stays findable by GameObject.Find next time.
            levelOff.active = true;
            Debug.Log( "Turned off level " + levelNumber );
            levelNumber++;
    		GameObject levelOn = GameObject.Find( "Level " + levelNumber );
            levelOn.SetActiveRecursively( true );
            Debug.Log( "Turned on level " + levelNumber );
        }

        if ( Input.GetKeyUp(KeyCode.C) && levelNumber > 1 ) {
            Debug.Log( "Select key released" );
            GameObject levelOff = GameObject.Find( "Level " + levelNumber );
            levelOff.SetActiveRecursively( false );
            levelOff.active = true;
            Debug.Log( "Turned off level " + levelNumber );
            levelNumber--;
    		GameObject levelOn = GameObject.Find( "Level " + levelNumber );
            levelOn.SetActiveRecursively( true );
            Debug.Log( "level down: " + levelNumber );
        }
   }
}
