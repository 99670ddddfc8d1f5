/// <summary>
/// PlatformWalker's jump settings and state. The times start far in the past, so no jump starts
/// without a press.
/// </summary>
[System.Serializable]
public class PlatformerControllerJumping {

  public bool enabled = true;

  public float height = 1.0f;
  // Held Jump keeps rising up to this far above the start.
  public float extraHeight = 1.0f;
  public float speedBoost = 1.0f;

  // Least time between jumps, and how long a press is kept before landing.
  public float repeatTime = 0.05f;
  public float timeout = 0.15f;

  public bool jumping = false;
  public bool reachedApex = false;

  public float lastButtonTime = -10.0f;
  public float lastTime = -10.0f;
  public float lastStartHeight = 0.0f;
}
