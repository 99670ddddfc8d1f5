/*
 * Moves a side-scrolling character with a CharacterController and handles what it touches. Each
 * Update reads input, clamps horizontal momentum and in-air velocity to ±1.25, and smooths speed.
 * It then applies gravity and jumping, carries the character with any platform it stood on, and
 * calls controller.Move; the collision flags from that Move drive the next frame's ceiling and
 * wall checks. A Jump press is stored as a time and fires on the ground within jump.timeout, with
 * state set through SendMessage. Hits and triggers destroy tagged objects, start the OnDeath
 * coroutine or advance the shared levelChanger.levelNumber.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(CharacterController))]
[AddComponentMenu("2D Platformer/Platformer Controller")]
public class PlatformWalker : MonoBehaviour {

  public bool canControl = true;

  public Transform spawnPoint;
  public bool deathTimer = false;
  /// <summary>
  /// When deathTimer is on, Update starts OnDeath once speed is at or below 0.01 and Time.time has
  /// passed nextDeath, then moves nextDeath deathRate seconds ahead.
  /// </summary>
  public float deathRate = 2;
  public float nextDeath = 0.0f;

  /// <summary>
  /// The mario fields mirror internal state each frame for other components to read.
  /// </summary>
  public float marioMomentum;
  public bool marioJumping;
  public int marioDirection;
  public int marioButton;
  public bool marioDead;
  /// <summary>
  /// Clips are picked by fixed index into this array in the order Resources.LoadAll returns them,
  /// and the field is cast back to Object[] at every use.
  /// </summary>
  public object myClips = Resources.LoadAll("Sounds", typeof(AudioClip));

  public PlatformerControllerMovement movement;
  public PlatformerControllerJumping jump;

  private CharacterController controller;
  /// <summary>
  /// Set by OnControllerColliderHit during Move, read on the next Update, then cleared; the stored
  /// local point lets platform motion and rotation be replayed as a displacement.
  /// </summary>
  private Transform activePlatform;
  private Vector3 activeLocalPlatformPoint;
  private Vector3 activeGlobalPlatformPoint;
  private Vector3 lastPlatformVelocity;

  /// <summary>
  /// Remembers the last emitter state so child emitters are only touched when it changes.
  /// </summary>
  private bool areEmittersOn = false;

  public void Awake () {
    movement.direction = transform.TransformDirection(Vector3.forward);

    controller = (CharacterController)GetComponent(typeof(CharacterController));

    // Spawn reads spawnPoint, so it must be assigned before Awake runs.
    Spawn();
  }

  /// <summary>
  /// Clears speed and vertical speed but leaves momentum and inAirVelocity as they are; OnDeath and
  /// the goal zero momentum before this runs.
  /// </summary>
  public void Spawn () {
    movement.verticalSpeed = 0.0f;
    movement.speed = 0.0f;
    canControl = true;
    marioDead = false;
    transform.position = spawnPoint.position;
  }

  /// <summary>
  /// Runs as a coroutine: control is off for 3 seconds, then Spawn restores it.
  /// </summary>
  public IEnumerator OnDeath () {
    canControl = false;
    marioDead = true;
    movement.verticalSpeed = 0.0f;
    movement.speed = 0.0f;
    movement.momentum = 0.0f;
    audio.clip = (AudioClip)((Object[])myClips)[13];
    audio.Play();
    yield return new WaitForSeconds(3);
    Spawn();
  }

  public void UpdateSmoothedMovementDirection () {
    float h = Input.GetAxisRaw("Horizontal");

    // marioButton reports the raw axis even when control is off, while h is zeroed below; the int
    // cast truncates, so 0.9 becomes 0.
    marioButton = (int)Input.GetAxisRaw("Horizontal");

    if (!canControl)
      h = 0.0f;

    // The 0.1 dead zone keeps direction unchanged when idle, so the character keeps facing its
    // last way.
    movement.isMoving = Mathf.Abs(h) > 0.1f;

    if (movement.isMoving)
      movement.direction = new Vector3(h, 0, 0);

    // Grounded controls
    if (controller.isGrounded) {
      // Smooth the speed based on the current target direction
      float curSmooth = movement.speedSmoothing * Time.deltaTime;

      // Choose target speed
      // We want to support analog input but make sure you cant walk faster diagonally than just forward or sideways
      float targetSpeed = Mathf.Clamp(h, -1, 1);

      if (Input.GetButton("Run") && canControl) {
        targetSpeed *= movement.runSpeed;
      }
      else {
        targetSpeed *= movement.walkSpeed;
      }

      // speed keeps only the magnitude; with h = -1 and Run held, speed heads toward runSpeed
      // while momentum heads toward -runSpeed.
      movement.speed = Mathf.Lerp(movement.speed, Mathf.Abs(targetSpeed), curSmooth);

      //This is horizontal movement
      // Momentum follows at half the rate of speed. With speedSmoothing 10 at 0.02 s per frame,
      // speed lerps by 0.2 and momentum by 0.1. Momentum keeps the sign of targetSpeed, while
      // speed uses its magnitude.
      curSmooth *= 0.5f;
      movement.momentum = Mathf.Lerp(movement.momentum, targetSpeed, curSmooth);
      movement.hangTime = 0.0f;
    }
    // In air controls
    else {
      // Add wait time
      movement.hangTime += Time.deltaTime;

      // This check only limits rightward build-up; leftward values are held to -1.25 by the clamp
      // in Update.
      if (movement.isMoving && (movement.inAirVelocity.x <= 1.25f)) {
        movement.inAirVelocity += new Vector3(Mathf.Sign(h), 0, 0) * Time.deltaTime * movement.inAirControlAcceleration;
      }
    }
  }

  public void FixedUpdate () {
    // Pins z to 0 every physics step so the character stays on the 2D plane.
    Vector3 transformPosition = transform.position;
    transformPosition.z = 0;
    transform.position = transformPosition;
  }

  public void ApplyJumping () {
    // repeatTime is a cooldown measured from the last jump's start.
    if (jump.lastTime + jump.repeatTime > Time.time)
      return;

    // A press made up to jump.timeout seconds before landing still jumps, because lastButtonTime
    // is compared rather than the button state.
    if (controller.isGrounded && jump.enabled && (Time.time < jump.lastButtonTime + jump.timeout)) {
      // Uses v = sqrt(2gh); height 1 with gravity 20 gives sqrt(40), about 6.32.
      movement.verticalSpeed = CalculateJumpVerticalSpeed(jump.height);
      // The jump inherits the velocity of the platform the character was carried by.
      movement.inAirVelocity = lastPlatformVelocity;

      // SendMessage reaches DidJump on this component as well as any other on the object.
      SendMessage("DidJump", SendMessageOptions.DontRequireReceiver);
    }
  }

  public void ApplyGravity () {
    bool jumpButton = Input.GetButton("Jump");

    if (!canControl)
      jumpButton = false;

    // The apex is marked once vertical speed drops to zero or below; OnTriggerEnter uses it to
    // tell a stomp from a side hit.
    if (jump.jumping && !jump.reachedApex && movement.verticalSpeed <= 0.0f) {
      jump.reachedApex = true;
      SendMessage("DidJumpReachApex", SendMessageOptions.DontRequireReceiver);
    }

    bool extraJump;
    // While Jump is held and the character is rising, gravity is skipped until it reaches
    // lastStartHeight + extraHeight; above 0.7 momentum that height grows by |momentum| / 1.2 ×
    // speedBoost, so momentum 1.2 with speedBoost 2 adds 2 units.
    if (Mathf.Abs(movement.momentum) > 0.7f)
      extraJump = jump.jumping && movement.verticalSpeed > 0.0f && jumpButton && transform.position.y < (jump.lastStartHeight + jump.extraHeight + Mathf.Abs(movement.momentum) / 1.2f * jump.speedBoost) && !IsTouchingCeiling();
    else
      extraJump = jump.jumping && movement.verticalSpeed > 0.0f && jumpButton && transform.position.y < (jump.lastStartHeight + jump.extraHeight) && !IsTouchingCeiling();

    if (!extraJump) {
      // On the ground vertical speed is reset to one frame of gravity instead of accumulating, so
      // standing builds no fall speed but still pushes into the floor.
      if (controller.isGrounded)
        movement.verticalSpeed = -movement.gravity * Time.deltaTime;
      else
        movement.verticalSpeed -= movement.gravity * Time.deltaTime;

      // Make sure we don't fall any faster than maxFallSpeed. This gives our character a terminal velocity.
      movement.verticalSpeed = Mathf.Max(movement.verticalSpeed, -movement.maxFallSpeed);
    }
  }

  public float CalculateJumpVerticalSpeed (float targetJumpHeight) {
    // From the jump height and gravity we deduce the upwards speed
    // for the character to reach at the apex.
    return Mathf.Sqrt(2 * targetJumpHeight * movement.gravity);
  }

  public void DidJump () {
    jump.jumping = true;
    jump.reachedApex = false;
    jump.lastTime = Time.time;
    jump.lastStartHeight = transform.position.y;
    // Pushing the button time 10 seconds into the past expires the buffered press so it cannot
    // jump again.
    jump.lastButtonTime = -10;
  }

  public void UpdateEffects () {
    bool wasEmittingEffects = areEmittersOn;

    // Emitters run only while rising in a jump.
    areEmittersOn = jump.jumping && (movement.verticalSpeed > 0.0f);

    if (wasEmittingEffects == areEmittersOn)
      return;

    foreach (ParticleEmitter particleEmitter in GetComponentsInChildren(typeof(ParticleEmitter)))
      particleEmitter.emit = areEmittersOn;
  }

  public void Update () {
    // Storing the press time lets ApplyJumping act on it on a later frame.
    if (Input.GetButtonDown("Jump") && canControl) {
      jump.lastButtonTime = Time.time;
      audio.clip = (AudioClip)((Object[])myClips)[10];
      audio.Play();
    }

    // The flags come from the previous frame's Move; zeroing vertical speed stops the rise under a
    // ceiling.
    if (IsTouchingCeiling()) {
      movement.verticalSpeed = 0.0f;
      audio.clip = (AudioClip)((Object[])myClips)[4];
      audio.Play();
    }

    if (IsTouchingWall())
      movement.momentum = 0.0f;

    if (IsJumping())
      marioJumping = true;
    else
      marioJumping = false;

    // direction.x is ±1 for full input, so marioDirection is -1 or 1; smaller analog values
    // truncate to 0.
    marioDirection = (int)movement.direction.x;
    marioMomentum = movement.momentum;

    if (movement.momentum > 1.25f)
      movement.momentum = 1.25f;

    if (movement.momentum < -1.25f)
      movement.momentum = -1.25f;

    if (movement.inAirVelocity.x > 1.25f)
      movement.inAirVelocity.x = 1.25f;

    if (movement.inAirVelocity.x < -1.25f)
      movement.inAirVelocity.x = -1.25f;

    // Jumping runs after gravity, so a launch overwrites this frame's gravity result.
    UpdateSmoothedMovementDirection();

    // Apply gravity
    ApplyGravity();

    // Apply jumping logic
    ApplyJumping();

    // Moving platform support
    if (activePlatform != null) {
      // The contact point recorded after last frame's Move is re-projected through the platform's
      // current transform; the difference moves the character and, over deltaTime, gives the
      // velocity a jump inherits.
      Vector3 newGlobalPlatformPoint = activePlatform.TransformPoint(activeLocalPlatformPoint);
      Vector3 moveDistance = (newGlobalPlatformPoint - activeGlobalPlatformPoint);
      transform.position = transform.position + moveDistance;
      lastPlatformVelocity = (newGlobalPlatformPoint - activeGlobalPlatformPoint) / Time.deltaTime;
    } else {
      lastPlatformVelocity = Vector3.zero;
    }
    // Cleared so only a platform touched during this frame's Move carries the character next
    // frame.
    activePlatform = null;

    // Save lastPosition for velocity calculation.
    Vector3 lastPosition = transform.position;

    // We always want the movement to be framerate independent.  Multiplying by Time.deltaTime does this.
    Vector3 currentMovementOffset = new Vector3(movement.momentum, movement.verticalSpeed, 0) + movement.inAirVelocity;
    // momentum supplies the x speed and verticalSpeed the y speed, plus any in-air velocity;
    // deltaTime turns speeds into this frame's offset.
    currentMovementOffset *= Time.deltaTime;

    // Move our character!
    movement.collisionFlags = controller.Move(currentMovementOffset);

    // Calculate the velocity based on the current and previous position.
    // This means our velocity will only be the amount the character actually moved as a result of collisions.
    movement.velocity = (transform.position - lastPosition) / Time.deltaTime;

    // Moving platforms support
    if (activePlatform != null) {
      // Records the contact point in both spaces for the next frame's platform step.
      activeGlobalPlatformPoint = transform.position;
      activeLocalPlatformPoint = activePlatform.InverseTransformPoint(transform.position);
    }

    // Set rotation to the move direction
    if (movement.direction.sqrMagnitude > 0.01f) {
      // With direction (1,0,0) LookRotation turns the character's forward toward +x, reached
      // gradually at rotationSmoothing.
      transform.rotation = Quaternion.Slerp(transform.rotation,
                                            Quaternion.LookRotation(movement.direction),
                                            Time.deltaTime * movement.rotationSmoothing);
    }

    // We are in jump mode but just became grounded
    if (controller.isGrounded) {
      // Air control and inherited platform velocity end on landing.
      movement.inAirVelocity = Vector3.zero;
      if (jump.jumping) {
        jump.jumping = false;
        SendMessage("DidLand", SendMessageOptions.DontRequireReceiver);

        Vector3 jumpMoveDirection = movement.direction * movement.speed + movement.inAirVelocity;
        if (jumpMoveDirection.sqrMagnitude > 0.01f)
          movement.direction = jumpMoveDirection.normalized;
      }
    }

    // Update special effects
    UpdateEffects();

    // Once triggered, nextDeath blocks another trigger for deathRate seconds.
    if (deathTimer && Time.time > nextDeath && GetSpeed() <= 0.01f) {
      nextDeath = Time.time + deathRate;
      StartCoroutine(OnDeath());
    }
  }

  public void OnControllerColliderHit (ControllerColliderHit hit) {
    // A Brick hit plays a clip, logs the time and destroys the brick.
    if (hit.gameObject.tag == "Brick") {
      audio.clip = (AudioClip)((Object[])myClips)[3];
      audio.Play();
      Debug.Log(Time.time);
      Destroy(hit.gameObject);
    }

    // A solid under the character carries it while it moves.
    if (hit.normal.y > 0.5f)
      activePlatform = hit.gameObject.transform;
  }

  /// <summary>
  /// Returning IEnumerator lets Unity run this as a coroutine, so the goal branch can wait.
  /// </summary>
  public IEnumerator OnTriggerEnter (Collider other) {
    if (other.gameObject.tag == "Goomba") {
      // A touch counts as a stomp only past the apex and airborne; re-arming lastButtonTime makes
      // a jump fire if the character lands within jump.timeout.
      if (jump.reachedApex && controller.isGrounded == false) {
        audio.clip = (AudioClip)((Object[])myClips)[19];
        audio.Play();
        jump.lastButtonTime = Time.time;
        Destroy(other.gameObject);
      } else {
        StartCoroutine(OnDeath());
      }
    }

    if (other.gameObject.tag == "Spawner") {
      // Clones the scene object named "Goomba" at the character's position.
      Instantiate(GameObject.Find("Goomba"), transform.position, transform.rotation);
    }

    if (other.gameObject.tag == "Lava") {
      StartCoroutine(OnDeath());
    }

    // The goal freezes the character, plays two clips 1 and 6 seconds apart, then swaps the active
    // level.
    if (other.gameObject.tag == "Goal") {
      canControl = false;
      marioDead = true;
      movement.verticalSpeed = 0.0f;
      movement.speed = 0.0f;
      movement.momentum = 0.0f;
      audio.clip = (AudioClip)((Object[])myClips)[8];
      audio.Play();
      yield return new WaitForSeconds(1);
      audio.clip = (AudioClip)((Object[])myClips)[22];
      audio.Play();
      yield return new WaitForSeconds(6);
      GameObject levelObject = GameObject.Find("Level " + levelChanger.levelNumber);
      // Turning the hierarchy off and the root back on leaves "Level N" findable by name while its
      // contents are hidden.
      levelObject.SetActiveRecursively(false);
      levelObject.active = true;
      levelChanger.levelNumber++;
      levelObject = GameObject.Find("Level " + levelChanger.levelNumber);
      levelObject.SetActiveRecursively(true);
    }
  }

  public float GetSpeed () {
    return movement.speed;
  }

  public Vector3 GetVelocity () {
    return movement.velocity;
  }

  public bool IsMoving () {
    return movement.isMoving;
  }

  public bool IsJumping () {
    return jump.jumping;
  }

  /// <summary>
  /// Reads flags from the most recent Move.
  /// </summary>
  public bool IsTouchingCeiling () {
    return (movement.collisionFlags & CollisionFlags.CollidedAbove) != 0;
  }

  public bool IsTouchingWall () {
    return (movement.collisionFlags & CollisionFlags.CollidedSides) != 0;
  }

  public bool IsTouchingBelow () {
    return (movement.collisionFlags & CollisionFlags.CollidedBelow) != 0;
  }

  public Vector3 GetDirection () {
    return movement.direction;
  }

  public float GetHangTime () {
    return movement.hangTime;
  }

  /// <summary>
  /// Unity calls Reset when the component is added or reset in the editor.
  /// </summary>
  public void Reset () {
    gameObject.tag = "Player";
  }

  public void SetControllable (bool controllable) {
    canControl = controllable;
  }
}
