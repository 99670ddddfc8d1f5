/*
 * Builds the example scene through Program.Build, drives it with the same input lines Program.Run
 * reads, and checks the player, enemies, cameras, level switching and timed scripts by the scene's
 * state and the printed output. The constructor sends the console into a buffer and rebuilds the
 * scene, so each test starts from a cleared engine and reads sounds and script exceptions back
 * through Output. Each frame advances 0.02 s of time scaled by timeScale, which turns the frame
 * counts below into seconds. Objects are looked up by name through GameObject.Find, so an inactive
 * or destroyed object reads as null, and At or Script then throws.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The scene is global: one test at a time, each from a new scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Builds the example's scene and drives it with input lines, as a player types them.
public abstract class SceneTest {
  private StringWriter output = new StringWriter();

  protected SceneTest () {
    // Every Console.WriteLine in the stubs and scripts lands here, so sounds such as "sound: 10
    // jump" and exceptions printed by Component.Call can be asserted on.
    Console.SetOut(output);
    Program.Build(false);
  }

  /// <summary>
  /// An exception from Program.Run reaches the test and fails it, since only Program.Main catches
  /// them.
  /// </summary>
  protected void Type (params string[] lines) {
    foreach (string line in lines)
      Program.Run(line);
  }

  protected string Output { get { return output.ToString(); } }

  /// <summary>
  /// Counts occurrences that don't overlap: "x death y death" splits into three pieces, so the
  /// count is 2.
  /// </summary>
  protected int Count (string text) {
    return Output.Split(text).Length - 1;
  }

  protected static Vector3 At (string name) {
    return GameObject.Find(name).transform.position;
  }

  // The level whose ground is on.
  protected static string LevelOn {
    // Build turns off the ground of every level but Level 1, and Find skips inactive objects, so
    // the first active Ground belongs to the level that is on.
    get { return GameObject.Find("Ground").transform.parent.gameObject.name; }
  }

  protected static PlatformWalker Mario {
    get { return GameObject.Find("Mario 0").GetComponent<PlatformWalker>(); }
  }

  protected static T Script<T> (string name) where T : Component {
    return GameObject.Find(name).GetComponent<T>();
  }
}

// One test a job of ../shared/jobs.md.
public class JobTests : SceneTest {

  [Fact]
  public void WalkAndRun () {
    // The first frame runs each script's Awake and Main before its Update, so SetControllable
    // comes after they have run.
    Type("1");
    Mario.SetControllable(false);
    Type("50 Right Run");
    Assert.Equal(0, At("Mario 0").x);
    Mario.SetControllable(true);
    Type("50 Right");
    Assert.InRange(Mario.marioMomentum, 0.3f, 0.7f);
    Type("50 Right Run");
    Assert.InRange(Mario.movement.momentum, 1.2f, 1.3f);  // eased toward 1.5 without the clamp
    // A turn of 90° about y has a quaternion y of sin 45° ≈ 0.707, so above 0.7 means forward (+z)
    // now points to +x, and below -0.7 to -x.
    Assert.True(GameObject.Find("Mario 0").transform.rotation.y > 0.7f);
    bool stopped = false;
    for (int i = 0; i < 300 && !stopped; i++) {
      Type("1 Left Run");
      stopped = Mario.marioMomentum == 0;  // at the platform's side
    }
    Assert.True(stopped);
    Assert.True(GameObject.Find("Mario 0").transform.rotation.y < -0.7f);
  }

  [Fact]
  public void Jump () {
    // Each "1 Jump" after a frame without Jump is a fresh press, since GetButtonDown needs the
    // name absent from the frame before.
    Type("1", "1 Jump");
    Assert.Contains("sound: 10 jump", Output);
    Assert.True(Script<ParticleEmitter>("Sparks").emit);
    float tapped = Peak("");
    Assert.False(Script<ParticleEmitter>("Sparks").emit);
    // With maxFallSpeed 3, Peak allows a drop of at most 3 × 0.02 + 0.001 = 0.061 a frame.
    Mario.movement.maxFallSpeed = 3;
    Type("1 Jump");
    float held = Peak("Jump");
    Type("30 Left Run", "1 Jump Left Run");
    float running = Peak("Jump Left Run");
    Assert.InRange(tapped, 1.4f, 1.6f);
    Assert.True(tapped + 0.8f < held && held + 0.5f < running);
  }

  // The highest the player gets in 60 frames holding those names, never falling faster than
  // maxFallSpeed.
  private float Peak (string held) {
    // 60 frames span 1.2 s; peak starts at 0 and ends as the highest y seen after any frame.
    float peak = 0;
    for (int i = 0; i < 60; i++) {
      float y = At("Mario 0").y;
      Type("1 " + held);
      Assert.True(y - At("Mario 0").y <= Mario.movement.maxFallSpeed * Time.deltaTime + 0.001f);
      peak = Math.Max(peak, At("Mario 0").y);
    }
    return peak;
  }

  [Fact]
  public void TouchDestroysBrickAndStopsTheRise () {
    Type("30 Right", "1 Jump Right", "20 Jump");
    Assert.Null(GameObject.Find("Brick"));
    Assert.Contains("sound: 03 brick", Output);
    Assert.Contains("sound: 04 bump", Output);
    Assert.True(Mario.movement.verticalSpeed <= 0);
  }

  [Fact]
  public void GoombaPatrolsAndIsStomped () {
    float min = 10, max = 0;
    for (int i = 0; i < 250; i++) {
      Type("1 Right Run");
      min = Math.Min(min, At("Goomba").x);
      max = Math.Max(max, At("Goomba").x);
    }
    // Build sets the patrol's limits at 6.5 and 8.5; the goomba may pass 6.5 by at most 0.02, and
    // must come within 0.1 of 8.5 without passing it by more than 0.02.
    Assert.InRange(min, 6.48f, 6.5f);
    Assert.InRange(max, 8.4f, 8.52f);
    Type("1 Jump Right Run", "60 Right Run");
    Assert.Null(GameObject.Find("Goomba"));
    Assert.Contains("sound: 19 stomp", Output);
    Assert.True(At("Mario 0").y > 0.6f);  // bounced
    Assert.False(Mario.marioDead);
  }

  [Fact]
  public void LavaKillsThenRespawn () {
    // Lava sits at x -5.5, past the moving platform; the 150 idle frames after the death are 3 s.
    Type("60 Left Run", "1 Jump Left Run", "200 Left Run");
    Assert.True(Mario.marioDead);
    Assert.False(Mario.canControl);
    Assert.Contains("sound: 13 death", Output);
    Type("150");
    Assert.False(Mario.marioDead);
    Assert.True(Mario.canControl);
    Assert.Equal(At("Spawn Point"), At("Mario 0"));
  }

  [Fact]
  public void SpawnerPutsAGoombaAtThePlayer () {
    // The clone comes from the stub's Instantiate, hence the name "Goomba(Clone)" and the tag
    // copied from the original.
    Type("100 Right Run", "1 Jump", "30");
    GameObject goomba = GameObject.Find("Goomba(Clone)");
    Assert.Equal("Goomba", goomba.tag);
    Assert.InRange(goomba.transform.position.x, 2, 3);
    Assert.True(goomba.transform.position.y > 1);
  }

  [Fact]
  public void GoalFreezesThenNextLevel () {
    // At 0.02 s a frame, the clear sound must come within 1 s of the end of the 20 frames, and the
    // level must still be 1 six seconds after that end and 2 by eight.
    Type("160 Right Run", "1 Jump", "20");
    Assert.Contains("sound: 08 goal", Output);
    Assert.DoesNotContain("sound: 22 clear", Output);
    Assert.False(Mario.canControl);
    Type("50");
    Assert.Contains("sound: 22 clear", Output);
    Type("250");
    Assert.Equal(1, levelChanger.levelNumber);
    Type("100");
    Assert.Equal(2, levelChanger.levelNumber);
    Assert.Equal("Level 2", LevelOn);
  }

  [Fact]
  public void LevelChangerSwitchesLevels () {
    // V is held one frame and released on the next; GetKeyUp is true only on that release frame.
    Type("1 V", "1");
    Assert.Equal(2, levelChanger.levelNumber);
    Assert.Equal("Level 2", LevelOn);
    // Removing "\r" lets the two printed lines match on either kind of line ending.
    Assert.Contains("Turned off level 1\nTurned on level 2", Output.Replace("\r", ""));
    Type("1 C", "1");
    Assert.Equal(1, levelChanger.levelNumber);
    Assert.Equal("Level 1", LevelOn);
  }

  [Fact]
  public void SecondPartSwitchesLevelsWithinOneToFive () {
    // Build clears the engine first, so this scene replaces the one the constructor made.
    Program.Build(true);
    Type("1 C", "1");
    Assert.Equal(1, Script<NewBehaviourScript>("Level Changer").levelNumber);
    Assert.Equal("Level 1", LevelOn);
    for (int i = 0; i < 6; i++)
      Type("1 V", "1");
    Assert.Equal(5, Script<NewBehaviourScript>("Level Changer").levelNumber);
    Assert.Equal("Level 5", LevelOn);
    Assert.DoesNotContain("Exception", Output);
  }

  [Fact]
  public void AnimationFollowsThePlayersState () {
    Material material = Script<Renderer>("Sprite").material;
    Type("1");
    // A scale of (0.125, 0.25) shows one cell of an 8 by 4 grid, and each offset is that cell's
    // corner: x 0.625 is the sixth column, 0.75 the seventh.
    Assert.Equal(new Vector2(0, 0.75f), material.offsets["_MainTex"]);
    Assert.Equal(new Vector2(0.125f, 0.25f), material.scales["_MainTex"]);
    Type("20 Left");
    Assert.Equal(0.5f, material.offsets["_MainTex"].y);  // facing left
    Type("50 Right Run", "1 Left");
    Assert.Equal(new Vector2(0.625f, 0.75f), material.offsets["_MainTex"]);  // skidding
    Type("2 Jump");
    Assert.Equal(0.75f, material.offsets["_MainTex"].x);
    Mario.marioDead = true;
    Type("1");
    Assert.Equal(0.875f, material.offsets["_MainTex"].x);
  }

  [Fact]
  public void CamFollowKeepsWithinItsLimits () {
    Type("40 Left");
    Assert.Equal(new Vector3(0, 2, -10), At("Camera Follow"));
    Type("100 Right Run");
    Assert.Equal(At("Mario 0").x, At("Camera Follow").x);
    // Parsed as object "Camera Follow", component camFollow, field xLimitMax, and "1" converted to
    // the field's type.
    Type("set Camera Follow camFollow xLimitMax 1", "1");
    Assert.Equal(1, At("Camera Follow").x);
  }

  [Fact]
  public void CamNearFollowsXAndY () {
    Type("50 Right", "1 Jump", "5");
    Assert.Equal(new Vector3(At("Mario 0").x, At("Mario 0").y, -5), At("Camera Near"));
  }

  [Fact]
  public void CamNearSquishFollowsXOnly () {
    Type("50 Right", "1 Jump", "5");
    Assert.Equal(new Vector3(At("Mario 0").x, 2, -5), At("Camera Squish"));
  }

  [Fact]
  public void CamFollow2NeverLeftOfItsEdge () {
    Type("40 Left");
    Assert.Equal(0, At("Camera Follow 2").x);
    Type("100 Right");
    Assert.Equal(At("Second Person Controller").x, At("Camera Follow 2").x);
  }

  [Fact]
  public void CamDrunkTurnsWhileMoving () {
    Type("40 Left");
    Assert.Equal(0, At("Camera Drunk").x);
    float turned = GameObject.Find("Camera Drunk").transform.rotation.y;
    Assert.True(turned < -0.1f);  // back, while the camera stands
    Type("100 Right Run");
    Assert.Equal(At("First Person Controller").x, At("Camera Drunk").x);
    Assert.True(GameObject.Find("Camera Drunk").transform.rotation.y > turned + 0.1f);
  }

  [Fact]
  public void PartFollowKeepsToThePlayer () {
    Type("50 Right", "1 Jump", "5");
    Assert.Equal(At("Mario 0"), At("Sprite"));
  }

  [Fact]
  public void TimeScaleHalvesTheStep () {
    Type("1");
    float x = At("Goomba").x;
    Type("1");
    float step = x - At("Goomba").x;
    // At timeScale 0.5 each frame's deltaTime is 0.01 s, not 0.02 s, so one step must be half the
    // earlier one to 4 decimal places; two frames pass before it is measured.
    Type("set Time Changer timeChanger v 0.5", "2");
    x = At("Goomba").x;
    Type("1");
    Assert.Equal(0.5f, Time.timeScale);
    Assert.Equal(step / 2, x - At("Goomba").x, 4);
  }

  [Fact]
  public void InvisibleChangerHidesTheLevel () {
    Type("set Invisible Changer invisibleChanger invisiLevel true", "1");
    Assert.False(Script<Renderer>("Level").enabled);
    Type("set Invisible Changer invisibleChanger invisiLevel false", "1");
    Assert.True(Script<Renderer>("Level").enabled);
  }

  [Fact]
  public void TimedObjectDestructorKeepsDetachedChildren () {
    // 49 frames are 0.98 s and 3 more reach 1.04 s; the object must go in that span while its
    // detached child stays.
    Type("49");
    Assert.NotNull(GameObject.Find("Timed"));
    Type("3");
    Assert.Null(GameObject.Find("Timed"));
    Assert.NotNull(GameObject.Find("Timed Child"));
  }

  [Fact]
  public void HitBrickShiftsAtLoad () {
    Type("1");
    // Build places the brick at x 2; it must be at x 1 after the first frame and stay there.
    Assert.Equal(1, At("Brick").x);
    Type("10");
    Assert.Equal(1, At("Brick").x);
  }

  [Fact]
  public void MovingPlatformCarriesThePlayer () {
    Type("60 Left Run", "1 Jump Left Run", "150");
    // The platform's top is at 0.25 + 0.5 / 2 = 0.5, so the unit-high player standing on it has
    // its centre at 1.
    Assert.Equal(1, At("Mario 0").y, 3);
    float player = At("Mario 0").x, platform = At("Platform").x;
    Type("50");
    // Over 50 frames the player's x must change as the platform's does, to 2 decimal places, and
    // the platform must really have moved.
    Assert.Equal(At("Platform").x - platform, At("Mario 0").x - player, 2);
    Assert.NotEqual(platform, At("Platform").x);
  }
}

// The rules the jobs rest on.
public class RuleTests : SceneTest {

  [Fact]
  public void TouchingAGoombaOnTheGroundKills () {
    Type("300 Right Run");
    Assert.True(Mario.marioDead);
    Assert.NotNull(GameObject.Find("Goomba"));
    Assert.DoesNotContain("sound: 19 stomp", Output);
  }

  [Fact]
  public void AJumpPressedJustBeforeLandingIsKept () {
    Type("1 Jump", "15", "1 Jump", "25");
    Assert.False(Mario.IsJumping());  // pressed too early
    Type("1 Jump", "25", "1 Jump", "8");
    Assert.True(Mario.IsJumping());  // landed and jumped again
  }

  [Fact]
  public void LevelChangerStaysWithinOneTo23 () {
    Type("1 C", "1");
    Assert.Equal(1, levelChanger.levelNumber);
    Assert.DoesNotContain("Turned off", Output);
    // From Level 1, 23 V presses make 22 switches to reach 23; the last press must not go past it.
    for (int i = 0; i < 23; i++)
      Type("1 V", "1");
    Assert.Equal(23, levelChanger.levelNumber);
    Assert.Equal(22, Count("Turned off"));
  }

  [Fact]
  public void IdleDeathComesOncePerDeathRate () {
    // The words give the name "Mario 0", component PlatformWalker, field deathTimer and value
    // true; the 125 frames are 2.5 s and must give exactly two death sounds.
    Type("set Mario 0 PlatformWalker deathTimer true", "125");
    Assert.Equal(2, Count("sound: 13 death"));
  }
}
