// The start: plays the host's part for the scripts. It builds one scene in code, then reads lines
// from standard input to its end:
//   N NAME...                          run N frames holding those names (Left, Right, Jump, Run, V, C)
//   set OBJECT COMPONENT FIELD VALUE   set a public field, as Unity's inspector does
//   show OBJECT [COMPONENT FIELD]      print an object's position and rotation, or that field
// The argument 002 puts the second part's level switch in the first part's place.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class Program {

  public static void Main (string[] args) {
    Build(args.Length > 0 && args[0] == "002");
    string line;
    while ((line = Console.ReadLine()) != null) {
      try {
        Run(line);
      }
      catch (Exception e) {
        Console.WriteLine(e.Message);
      }
    }
  }

  static GameObject Make (string name, float x, float y, Transform parent) {
    GameObject made = new GameObject(name);
    made.transform.position = new Vector3(x, y, 0);
    made.transform.parent = parent;
    return made;
  }

  static GameObject Box (string name, float x, float y, float width, float height, bool isTrigger, Transform parent) {
    GameObject box = Make(name, x, y, parent);
    box.transform.localScale = new Vector3(width, height, 1);
    box.tag = name;
    box.AddComponent<Collider>().isTrigger = isTrigger;
    return box;
  }

  // Levels 1 to 23 side by side in one place, each with its own ground; only Level 1's children
  // are on. In Level 1, on the right: a brick and the Spawner and Goal triggers overhead, where a
  // jump reaches, then a Goomba on patrol; on the left, a low platform moving to and fro, then Lava.
  public static void Build (bool secondPart) {
    Engine.Clear();
    levelChanger.levelNumber = 1;
    Transform level1 = null;
    for (int i = 1; i <= 23; i++) {
      GameObject level = Make("Level " + i, 0, 0, null);
      Box("Ground", 0, -0.5f, 60, 1, false, level.transform);
      if (i == 1)
        level1 = level.transform;
      else
        level.SetActiveRecursively(false);
      level.active = true;
    }
    Box("Brick", 2, 2.2f, 1, 1, false, level1).AddComponent<hitBrick>();
    Box("Spawner", 2.5f, 2.3f, 1, 1, true, level1);
    Box("Goal", 4, 2.3f, 1, 1, true, level1);
    moveGoomba patrol = Box("Goomba", 7, 0.25f, 1, 0.5f, true, level1).AddComponent<moveGoomba>();
    patrol.movementSpeed = 0.5f;
    patrol.minimum = 6.5f;
    patrol.maximum = 8.5f;
    moveGoomba carrier = Box("Platform", -2.5f, 0.25f, 2, 0.5f, false, level1).AddComponent<moveGoomba>();
    carrier.movementSpeed = 0.5f;
    carrier.minimum = -3.5f;
    carrier.maximum = -1.75f;
    Box("Lava", -5.5f, 0.5f, 1, 1, true, level1);

    GameObject spawn = Make("Spawn Point", 0, 0.5f, null);
    GameObject mario = Make("Mario 0", 0, 0.5f, null);
    mario.AddComponent<CharacterController>();
    mario.AddComponent<AudioSource>();
    mario.AddComponent<PlatformWalker>().spawnPoint = spawn.transform;
    Make("Sparks", 0, 0.5f, mario.transform).AddComponent<ParticleEmitter>();

    GameObject sprite = Make("Sprite", 0, 0.5f, null);
    sprite.AddComponent<partFollow>();
    sprite.AddComponent<marioAnimation>();
    sprite.AddComponent<Renderer>();
    Make("First Person Controller", 0, 0.5f, null).AddComponent<partFollow>();
    Make("Second Person Controller", 0, 0.5f, null).AddComponent<partFollow>();

    camFollow follow = Make("Camera Follow", 0, 2, null).AddComponent<camFollow>();
    follow.yDistance = 2;
    follow.zDistance = -10;
    follow.xLimitMax = 20;
    Make("Camera Near", 0, 0.5f, null).AddComponent<camNear>().zDistance = -5;
    camNearSquish squish = Make("Camera Squish", 0, 2, null).AddComponent<camNearSquish>();
    squish.yDistance = 2;
    squish.zDistance = -5;
    camFollow2 follow2 = Make("Camera Follow 2", 0, 2, null).AddComponent<camFollow2>();
    follow2.yDistance = 2;
    follow2.zDistance = -10;
    GameObject drunk = Make("Camera Drunk", 0, 2, null);
    drunk.AddComponent<Camera>();
    camDrunk drunkFollow = drunk.AddComponent<camDrunk>();
    drunkFollow.yDistance = 2;
    drunkFollow.zDistance = -10;

    Make("Level", 0, 0, null).AddComponent<Renderer>();
    Make("Invisible Changer", 0, 0, null).AddComponent<invisibleChanger>();
    Make("Time Changer", 0, 0, null).AddComponent<timeChanger>().v = 1;
    GameObject timed = Make("Timed", 0, 0, null);
    timed.AddComponent<TimedObjectDestructor>().detachChildren = true;
    Make("Timed Child", 0, 0, timed.transform);
    if (secondPart)
      Make("Level Changer", 0, 0, null).AddComponent<NewBehaviourScript>();
    else
      Make("Level Changer", 0, 0, null).AddComponent<levelChanger>();
  }

  // One input line.
  public static void Run (string line) {
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    int frames;
    if (words.Length == 0)
      return;
    if (int.TryParse(words[0], out frames)) {
      for (int i = 0; i < frames; i++)
        Engine.Frame(words[1..]);
      return;
    }
    string name = string.Join(" ", words[1..]);
    GameObject found = GameObject.Find(name);
    if (words[0] == "show" && found != null) {
      Console.WriteLine(name + ": position " + found.transform.position + ", rotation " + found.transform.rotation);
      return;
    }
    // The object's name, then the component and the field, and for set the value.
    int last = words[0] == "set" ? words.Length - 3 : words.Length - 2;
    if (last > 1) {
      name = string.Join(" ", words[1..last]);
      found = GameObject.Find(name);
    }
    if (found == null) {
      Console.WriteLine(name + " is not found active");
      return;
    }
    Component component = found.GetComponent(typeof(PlatformWalker).Assembly.GetType(words[last]) ?? typeof(Component).Assembly.GetType("UnityEngine." + words[last]));
    FieldInfo field = component.GetType().GetField(words[last + 1]);
    if (words[0] == "set")
      field.SetValue(component, Convert.ChangeType(words[last + 2], field.FieldType, CultureInfo.InvariantCulture));
    else
      Console.WriteLine(name + " " + words[last] + "." + field.Name + " = " + Convert.ToString(field.GetValue(component), CultureInfo.InvariantCulture));
  }
}
