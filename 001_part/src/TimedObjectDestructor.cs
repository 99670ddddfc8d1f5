using UnityEngine;

// Destroys the game object after the given time out
public class TimedObjectDestructor : MonoBehaviour {

	public float timeOut = 1.0f;
	public bool detachChildren = false;

	/// <summary>
	/// The timer starts here, so changing timeOut after Awake has no effect.
	/// </summary>
	public void Awake () {
		Invoke("DestroyNow", timeOut);
	}

	public void DestroyNow () {
		// Detached children survive the destruction.
		if (detachChildren) {
			transform.DetachChildren();
		}
		DestroyObject(gameObject);
	}
}
