using UnityEngine;

/// <summary>
/// PlatformWalker's movement settings and state. Walking momentum stays under the 0.7 that counts as
/// running; running reaches the 1.25 clamp.
/// </summary>
[System.Serializable]
public class PlatformerControllerMovement {

  public float walkSpeed = 0.5f;
  public float runSpeed = 1.5f;
  public float inAirControlAcceleration = 1.0f;

  public float gravity = 20.0f;
  public float maxFallSpeed = 20.0f;

  public float speedSmoothing = 10.0f;
  public float rotationSmoothing = 10.0f;

  public Vector3 direction = Vector3.zero;
  public float verticalSpeed = 0.0f;
  public float speed = 0.0f;
  public float momentum = 0.0f;
  public bool isMoving = false;
  public float hangTime = 0.0f;

  public CollisionFlags collisionFlags;
  public Vector3 velocity;
  public Vector3 inAirVelocity = Vector3.zero;
}
