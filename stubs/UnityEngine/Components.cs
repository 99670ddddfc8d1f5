// A plain stand-in for the Unity engine, so that the scripts build and run outside it: sound,
// rendering, cameras and the least physics that lets a character stand, walk, jump and touch things.
// Nothing is drawn or heard; a sound that plays is printed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

  public class AudioClip : Object { }

  public class AudioSource : Component {
    public AudioClip clip;

    public void Play () {
      Console.WriteLine("sound: " + clip.name);
    }
  }

  public class Material {
    // What each texture property was given, by the property's name.
    public Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
    public Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

    public void SetTextureOffset (string propertyName, Vector2 offset) {
      offsets[propertyName] = offset;
    }

    public void SetTextureScale (string propertyName, Vector2 scale) {
      scales[propertyName] = scale;
    }
  }

  public class Renderer : Component {
    public bool enabled = true;
    public Material material = new Material();
  }

  public class ParticleEmitter : Component {
    public bool emit;
  }

  public class Camera : Component {
    // How far its object moved in the last frame, over that frame's deltaTime.
    public Vector3 velocity;
    private Vector3 lastPosition;
    private bool placed;

    internal void EndFrame () {
      if (placed)
        velocity = (transform.position - lastPosition) / Time.deltaTime;
      lastPosition = transform.position;
      placed = true;
    }
  }

  // An axis-aligned box centred on its object's position, sized by its localScale.
  public class Collider : Component {
    public bool isTrigger;

    internal bool Overlaps (Collider other) {
      for (int axis = 0; axis < 3; axis++)
        if (Mathf.Abs(transform.position[axis] - other.transform.position[axis]) > (transform.localScale[axis] + other.transform.localScale[axis]) / 2 - 0.001f)
          return false;
      return true;
    }
  }

  [Flags]
  public enum CollisionFlags { None = 0, CollidedSides = 1, CollidedAbove = 2, CollidedBelow = 4 }

  public class ControllerColliderHit {
    public GameObject gameObject;
    public Vector3 normal;
  }

  public class CharacterController : Collider {
    public bool isGrounded;
    private List<Collider> touching = new List<Collider>();

    // Moves along x, then y, stopping at the solid colliders of active objects; then tells the mover
    // of each solid it touched, and of each trigger it overlaps now and did not after its previous move.
    public CollisionFlags Move (Vector3 motion) {
      List<Collider> colliders = GameObject.scene.Where(o => o.active).SelectMany(o => o.components.OfType<Collider>()).Where(c => c != this).ToList();
      List<ControllerColliderHit> hits = new List<ControllerColliderHit>();
      CollisionFlags flags = CollisionFlags.None;
      for (int axis = 0; axis < 2; axis++) {
        if (motion[axis] == 0)
          continue;
        Vector3 position = transform.position;
        position[axis] += motion[axis];
        transform.position = position;
        foreach (Collider solid in colliders)
          if (!solid.isTrigger && Overlaps(solid)) {
            position[axis] = solid.transform.position[axis] - Mathf.Sign(motion[axis]) * (transform.localScale[axis] + solid.transform.localScale[axis]) / 2;
            transform.position = position;
            flags |= axis == 0 ? CollisionFlags.CollidedSides : motion.y > 0 ? CollisionFlags.CollidedAbove : CollisionFlags.CollidedBelow;
            Vector3 normal = Vector3.zero;
            normal[axis] = -Mathf.Sign(motion[axis]);
            hits.Add(new ControllerColliderHit { gameObject = solid.gameObject, normal = normal });
          }
      }
      isGrounded = (flags & CollisionFlags.CollidedBelow) != 0;

      foreach (ControllerColliderHit hit in hits)
        gameObject.Send("OnControllerColliderHit", hit);
      List<Collider> triggers = colliders.FindAll(c => c.isTrigger && Overlaps(c));
      foreach (Collider trigger in triggers.Except(touching))
        gameObject.Send("OnTriggerEnter", trigger);
      touching = triggers;
      return flags;
    }
  }
}
