// A plain stand-in for the Unity engine, so that the scripts build and run outside it: the frame
// loop, time, input, the console and the resources beside the program.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {

  // The stand-in's own surface, for the program that plays the host's part.
  public static class Engine {
    // A coroutine waiting to resume, or an Invoke waiting to run.
    internal class Timed {
      public MonoBehaviour owner;
      public IEnumerator routine;
      public string methodName;
      public float time;
      public int frame;
    }

    internal static List<Timed> timed = new List<Timed>();
    internal static List<GameObject> destroyed = new List<GameObject>();
    private static HashSet<MonoBehaviour> woken = new HashSet<MonoBehaviour>();
    private static int frameCount;

    // Clears the scene and time.
    public static void Clear () {
      GameObject.scene.Clear();
      timed.Clear();
      destroyed.Clear();
      woken.Clear();
      frameCount = 0;
      Time.time = 0;
      Time.timeScale = 1;
      Input.held = new HashSet<string>();
    }

    // Runs one frame with the names held: each script of an active object wakes (Awake, then Main)
    // before its first Update, then updates; then the coroutines and Invokes that are due; destroys
    // last.
    public static void Frame (params string[] held) {
      frameCount++;
      Input.previous = Input.held;
      Input.held = new HashSet<string>(held);
      Time.deltaTime = 0.02f * Time.timeScale;
      Time.time += Time.deltaTime;

      foreach (GameObject gameObject in GameObject.scene.ToArray())
        foreach (Component component in gameObject.components.ToArray()) {
          if (!(component is MonoBehaviour) || !gameObject.active)
            continue;
          if (woken.Add((MonoBehaviour)component)) {
            component.Call("Awake");
            component.Call("Main");
          }
          component.Call("Update");
          component.Call("FixedUpdate");
        }

      foreach (Timed due in timed.ToArray())
        if (Time.time >= due.time && frameCount > due.frame) {
          timed.Remove(due);
          if (due.routine != null)
            Resume(due);
          else if (GameObject.scene.Contains(due.owner.gameObject))
            due.owner.Call(due.methodName);
        }

      foreach (GameObject gameObject in GameObject.scene) {
        Camera camera = gameObject.GetComponent<Camera>();
        if (camera != null)
          camera.EndFrame();
      }

      foreach (GameObject gameObject in destroyed)
        gameObject.Remove();
      destroyed.Clear();
    }

    // Runs a coroutine to its next yield: WaitForSeconds resumes once Time.time reaches its end,
    // anything else on the next frame.
    internal static void Resume (Timed coroutine) {
      if (!GameObject.scene.Contains(coroutine.owner.gameObject))
        return;
      try {
        if (!coroutine.routine.MoveNext())
          return;
      }
      catch (Exception e) {
        Console.WriteLine(e.GetType().Name + ": " + e.Message);
        return;
      }
      WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
      coroutine.time = Time.time + (wait == null ? 0 : wait.seconds);
      coroutine.frame = frameCount;
      timed.Add(coroutine);
    }
  }

  public static class Time {
    // Scaled: deltaTime is a fixed 0.02 s a frame times timeScale.
    public static float time { get; internal set; }
    public static float deltaTime { get; internal set; }
    public static float timeScale = 1;
  }

  public enum KeyCode { C, V }

  // Buttons and keys by the names held this frame and the frame before.
  public static class Input {
    internal static HashSet<string> held = new HashSet<string>(), previous = new HashSet<string>();

    public static bool GetButton (string buttonName) {
      return held.Contains(buttonName);
    }

    public static bool GetButtonDown (string buttonName) {
      return held.Contains(buttonName) && !previous.Contains(buttonName);
    }

    public static bool GetKeyUp (KeyCode key) {
      return previous.Contains(key.ToString()) && !held.Contains(key.ToString());
    }

    // "Horizontal" is 1 while Right is held and -1 while Left is.
    public static float GetAxisRaw (string axisName) {
      if (axisName != "Horizontal")
        return 0;
      return (GetButton("Right") ? 1 : 0) - (GetButton("Left") ? 1 : 0);
    }
  }

  public static class Debug {
    public static void Log (object message) {
      Console.WriteLine(message);
    }
  }

  public static class Resources {
    // The files of Resources/<path> beside the program, in name order, each an AudioClip named after
    // its file.
    public static Object[] LoadAll (string path, Type systemTypeInstance) {
      string[] files = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", path));
      Array.Sort(files, StringComparer.Ordinal);
      return Array.ConvertAll(files, file => (Object)new AudioClip { name = Path.GetFileNameWithoutExtension(file) });
    }
  }
}
