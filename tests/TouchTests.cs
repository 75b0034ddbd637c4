/*
 * Exercises the touch-driven scene scripts by pressing, moving and releasing the host pointer,
 * then checking the transforms, physics, animator parameters and audio they change. Press turns a
 * world point into a screen point through the main camera, so a tap lands on a box collider that
 * Box builds with a chosen layer and size. Each test's detection layers are masks of those layers.
 * Dial builds the lever rig that both the orbit test and the speed test use. Painted gives an
 * object a renderer whose material colour the shooting test reads back.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TouchTests : SceneTest
{
    /// <summary>
    /// Builds a cube collider with size on every axis, centred on the object, on the given layer so
    /// that detection masks can include or skip it.
    /// </summary>
    static GameObject Box(string name, float x, float y, float z, int layer, float size = 2)
    {
        var box = Obj(name, x, y, z, typeof(BoxCollider));
        box.layer = layer;
        box.GetComponent<BoxCollider>().size = new Vector3(size, size, size);
        return box;
    }

    static void Press(Vector3 world)
    {
        // The main camera sits at (0, 0, -10), so the press ray passes exactly through world.
        Vector3 p = Camera.main.WorldToScreenPoint(world);
        Host.Press(p.x, p.y);
    }

    static GameObject Painted(GameObject o)
    {
        // A fresh material whose colour reads as white, which the shooting test takes as the
        // unpainted state.
        o.AddComponent<MeshRenderer>().sharedMaterial = new Material((Material)null);
        return o;
    }

    [Fact]
    public void ColorShootSendsAColourBallThatPaintsTheTarget()
    {
        MainCamera();
        GameObject ground = Painted(Box("Ground", 0, 0, 0, 8)), thing = Painted(Box("Thing", 0, 3, 0, 0));
        GameObject bare = Box("Bare", 0, -3, 0, 0), ball = Painted(Obj("Ball", 0, 0, -50, typeof(BallHit)));
        var gun = Add<ColorShoot>("Shooter", 0, 0, -5);
        var sound = gun.gameObject.AddComponent<AudioSource>();
        gun.ray_dist = 100;
        // The mask covers layers 8 and 0: the ground is on 8 and both other boxes on 0, so every
        // box can be hit.
        gun.Detection_Layer = 1 << 8 | 1;
        gun.Shoot_Ball = ball;
        gun.Shoot_Mouth = gun.gameObject;
        gun.ColorChangingMaterial = new Material((Material)null);
        gun.ShootBallMaterial = ball.GetComponent<MeshRenderer>().sharedMaterial;
        // The ball appears 0.5 seconds after the press, which the test checks at 0.4 and 0.6
        // seconds.
        gun.WaitTimeForShoot = 0.5f;
        Color red = new Color(1, 0, 0), green = new Color(0, 1, 0), blue = new Color(0, 0, 1), black = new Color(0, 0, 0);
        gun.Ground_Colors = new[] { red, green };
        gun.Objects_Colors = new[] { blue, black };
        Color Shoot(GameObject target)
        {
            Press(target.transform.position);
            Host.Release();
            Host.Run(1);
            return target.GetComponent<Renderer>().material.color;
        }

        // Over UI the press paints nothing and the ground stays white.
        Host.PointerOverUI = true;
        Assert.Equal(new Color(1, 1, 1), Shoot(ground));
        Host.PointerOverUI = false;
        // The bare box has no renderer, so hitting it plays no sound and leaves the ball material
        // white.
        Press(bare.transform.position);
        Host.Release();
        Host.Run(1);
        Assert.False(sound.isPlaying);
        Assert.Equal(new Color(1, 1, 1), gun.ShootBallMaterial.color);

        // A ground hit plays the sound at once. The ball clone exists from 0.5 until about 1
        // second, carries the first ground colour, red, and has painted the ground by its end.
        Press(ground.transform.position);
        Assert.True(sound.isPlaying);
        Host.Run(0.4f);
        Assert.Null(GameObject.Find("Ball(Clone)"));
        Host.Run(0.2f);
        Assert.NotNull(GameObject.Find("Ball(Clone)"));
        Assert.Equal(red, gun.ShootBallMaterial.color);
        Host.Run(0.5f);
        Assert.Null(GameObject.Find("Ball(Clone)"));
        Assert.Equal(red, ground.GetComponent<Renderer>().material.color);
        // Later shots cycle each list: the ground goes green, then red again, while the thing
        // starts at blue and wraps blue, black, blue. The colour-changing material ends on the
        // last object colour.
        Assert.Equal(new[] { green, red, blue, black, blue }, new[] { Shoot(ground), Shoot(ground), Shoot(thing), Shoot(thing), Shoot(thing) });
        Assert.Equal(blue, gun.ColorChangingMaterial.color);
    }

    [Fact]
    public void LookToTouchTurnsTowardTheTappedPoint()
    {
        MainCamera();
        // The wall spans z 5 to 25 on layer 8, so the ray from (0, 0, -10) through (-3, 2, 5) hits
        // its near face at that very point.
        Box("Wall", 0, 0, 15, 8, 20);
        var look = Add<LookToTouch>("Robot");
        look.DetectionLayer = 1 << 8;
        Press(new Vector3(-3, 2, 5));
        // The robot at the origin faces the hit with the height dropped, along (-3, 0, 5)
        // normalized.
        Near(new Vector3(-3, 0, 5).normalized, look.transform.forward);
    }

    [Fact]
    public void MovementPushesTowardTheHeldPointAndEndsTheStartRunAtStartPoint()
    {
        MainCamera();
        Box("Wall", 0, 0, 15, 8, 20);
        var rig = Obj("Rig", 0, 0, 0, typeof(Animator));
        var robot = Obj("Robot", 0, 0, 0, typeof(Rigidbody), typeof(AudioSource));
        robot.transform.SetParent(rig.transform);
        var move = robot.AddComponent<Movement>();
        move.DetectionLayer = 1 << 8;
        move.StartPoint = Obj("Start", 2, 0, 0).transform;
        // Held on the wall at (3, 2, 5), the robot's velocity points along (3, 0, 5) and its audio
        // plays.
        Press(new Vector3(3, 2, 5));
        Near(new Vector3(3, 0, 5).normalized, robot.GetComponent<Rigidbody>().velocity.normalized);
        Assert.True(robot.GetComponent<AudioSource>().isPlaying);
        Host.Release();

        // The start run message moves the robot toward StartPoint at (2, 0, 0). Frames run until
        // isStartrun drops or 500 have passed; the robot then ends within 0.5, with the parent
        // animator disabled and the robot on layer 9.
        robot.SendMessage("StartScreenHandler_Run");
        for (int i = 0; i < 500 && move.isStartrun; i++)
            Host.Frame();
        Assert.InRange(Vector3.Distance(move.StartPoint.position, robot.transform.position), 0, 0.5f);
        Assert.False(rig.GetComponent<Animator>().enabled);
        Assert.Equal(9, robot.layer);
    }

    [Fact]
    public void HandShakesWhileThePointerIsHeldOffUI()
    {
        // The hand needs no camera or collider: a held press off UI sets ShakeHand, release clears
        // it, and a press over UI leaves it false.
        var hand = Obj("Hand", 0, 0, 0, typeof(Animator), typeof(HandAnimHandler)).GetComponent<Animator>();
        Host.Press(540, 960);
        Assert.True(hand.GetBool("ShakeHand"));
        Host.Release();
        Assert.False(hand.GetBool("ShakeHand"));
        Host.PointerOverUI = true;
        Host.Press(540, 960);
        Assert.False(hand.GetBool("ShakeHand"));
    }

    [Fact]
    public void HeadKeepsItsAnimator()
    {
        var head = Obj("Head", 0, 0, 0, typeof(Animator), typeof(HeadAnimHandler));
        Host.Frame();
        // HeadAnimator is private, so reflection reads what the handler kept after one frame,
        // which must be the object's own Animator.
        FieldInfo kept = typeof(HeadAnimHandler).GetField("HeadAnimator", BindingFlags.Instance | BindingFlags.NonPublic);
        Assert.Same(head.GetComponent<Animator>(), kept.GetValue(head.GetComponent<HeadAnimHandler>()));
    }

    [Fact]
    public void InsideViewTurnsWithTheDragWithinItsAngle()
    {
        var view = Add<InsideViewRotation>("Inside");
        // Moving 100 pixels right turns y to 350, that is -10 degrees. The move to 1080 would give
        // -54, but rot_angle caps it at -30 (330). Moving 100 back gives 340, so the cap holds the
        // accumulated angle rather than the pointer offset. After release, moves change nothing.
        view.xSpeed = 50;
        view.rot_angle = 30;
        Host.Press(540, 960);
        Host.Move(640, 960);
        Near(350, view.transform.eulerAngles.y);
        Host.Move(1080, 960);
        Near(330, view.transform.eulerAngles.y);
        Host.Move(980, 960);
        Near(340, view.transform.eulerAngles.y);
        Host.Release();
        Host.Move(540, 960);
        Near(340, view.transform.eulerAngles.y);
    }

    // The lever camera's screen centre is the arrow's pivot; meter500 covers the top half.
    static Speed Dial()
    {
        var cam = Add<Camera>("LeverCam", 0, 0, -10);
        cam.orthographic = true;
        // meter500 covers world y 0 to 5 and x -3 to 3, so a press above the screen centre, such
        // as (540, 1300), lands on it and one below, such as (540, 400), does not.
        Obj("meter500", 0, 2.5f, 0, typeof(BoxCollider2D)).GetComponent<BoxCollider2D>().size = new Vector2(6, 5);
        // The train's Run clip is also the lever's clip, and that state's speed is what the dial
        // sets.
        var clip = new AnimationClip { name = "Run" };
        var train = Obj("Train", 0, 0, 0, typeof(Animation));
        train.GetComponent<Animation>().AddClip(clip, clip.name);
        var speed = Obj("Lever", 0, 0, 0, typeof(Animation)).AddComponent<Speed>();
        speed.GetComponent<Animation>().clip = clip;
        speed.levercam = cam;
        speed.SpeedArrow = Obj("Arrow").transform;
        speed.Train = train;
        // Two wheels, so the speed test can leave one inactive and see that it is untouched.
        speed.Wheels = new[] { Add<HeliFansRotate>("Wheel"), Add<HeliFansRotate>("Spare") };
        return speed;
    }

    [Fact]
    public void MouseRotatingOrbitsTheTargetUnlessTheDialIsHeld()
    {
        var orbit = Add<MouseRotating>("Orbit");
        // The target is at (1, 0, 0), so the expected camera position is the distance-10 offset,
        // rotated by the drag, plus the target.
        orbit.target = Obj("Target", 1, 0, 0).transform;
        orbit.Train = Dial().gameObject;
        Host.Press(540, 400);
        Host.Move(640, 450);
        // Dragging 100 pixels right and 50 up yields yaw 50 and pitch -12 in the expected
        // position.
        Near(Quaternion.Euler(-12, 50, 0) * new Vector3(0, 0, -10) + new Vector3(1, 0, 0), orbit.transform.position);
        // Dragging on down to y 0, another 450 pixels, leaves the pitch reported as 80.
        Host.Move(640, 0);
        Near(80, orbit.transform.eulerAngles.x);
        Host.Release();
        Vector3 held = orbit.transform.position;
        // A press at (540, 1300) is on meter500, so this drag leaves the orbit where it was.
        Host.Press(540, 1300);
        Host.Move(340, 1300);
        Near(held, orbit.transform.position);
    }

    [Fact]
    public void SpeedDialSetsTrainAndWheelSpeedByTheArrowAngle()
    {
        Speed speed = Dial();
        AnimationState state = speed.Train.GetComponent<Animation>()["Run"];
        HeliFansRotate wheel = speed.Wheels[0], spare = speed.Wheels[1];
        wheel._rotSpeed.x = 9;
        spare._rotSpeed.x = 7;
        spare.gameObject.SetActive(false);
        // The first frame zeroes the train speed and the active wheel's speed but leaves the
        // inactive spare at 7.
        Host.Frame();
        Assert.Equal(0, state.speed);
        Assert.Equal(0, wheel._rotSpeed.x);
        // Pressing on meter500 clears canRotate until release, taking rotation away from the
        // orbit.
        Host.Press(540, 1300);
        Assert.False(speed.canRotate);
        // Pointer left of straight up from the pivot by 14, 45, 69 and 85 degrees: arrow z 346, 315, 291, 275.
        var bands = new (float x, float y, float train, float wheels)[] { (440, 1360, 1, 400), (240, 1260, 0.5f, 200), (140, 1110, 0.2f, 80), (140, 995, 0, 0) };
        // Each band is measured from the pivot (540, 960). For example, (440, 1360) is 100 left
        // and 400 up, atan(100/400) being about 14 degrees, which gives train speed 1 and wheels
        // 400. (140, 995) is 400 left and 35 up, about 85 degrees, which gives 0 and 0.
        foreach (var band in bands)
        {
            Host.Move(band.x, band.y);
            Host.Frame();
            Assert.Equal(band.train, state.speed);
            Assert.Equal(band.wheels, wheel._rotSpeed.x);
        }
        Host.Release();
        Assert.True(speed.canRotate);
        // The inactive spare keeps its own speed of 7 through every band.
        Assert.Equal(7, spare._rotSpeed.x);
    }

    [Fact]
    public void RobotTapShowsTheNextRobotAndWraps()
    {
        MainCamera();
        // The switch box sits on layer 9 at the origin, where the screen-centre ray from the
        // camera hits it.
        var pick = Box("Switch", 0, 0, 0, 9).AddComponent<RobotSelecter>();
        string[] names = { "Walker", "object_throw", "Roller" };
        pick.Robots = names.Select(n => Obj(n)).ToArray();
        pick.RobotsImages = names.Select(n => Sprite.Create(null, new Rect(), Vector2.zero)).ToArray();
        pick.RobotChangePallete = Add<Animator>("RobotPanel");
        pick.ObjectThrowBtn = Obj("ThrowBtn");
        pick.RollerColorPanel = Obj("ColorPanel");
        pick.RobotChangeBtn = Add<Image>("RobotBtn");
        // Checks that exactly robot n is active, that the button shows its sprite, that the throw
        // button shows only for robot 1 and the colour panel only for robot 2, and that ShowRobots
        // matches panel.
        void Shows(int n, bool panel)
        {
            Assert.Equal(names.Select((_, i) => i == n), pick.Robots.Select(r => r.activeSelf));
            Assert.Same(pick.RobotsImages[n], pick.RobotChangeBtn.sprite);
            Assert.Equal(n == 1, pick.ObjectThrowBtn.activeSelf);
            Assert.Equal(n == 2, pick.RollerColorPanel.activeSelf);
            Assert.Equal(panel, pick.RobotChangePallete.GetBool("ShowRobots"));
        }
        // Taps start from robot 0, so they show 1 and 2, then wrap to 0, each leaving the panel
        // closed. ChangeRobot(2) picks directly and sets ShowRobots.
        foreach (int n in new[] { 1, 2, 0 })
        {
            Host.Press(540, 960);
            Host.Release();
            Shows(n, false);
        }
        pick.ChangeRobot(2);
        Shows(2, true);
        pick.Toggle_RobotPanel();
        Assert.False(pick.RobotChangePallete.GetBool("ShowRobots"));
    }

    [Fact]
    public void ThrowSpawnsTheNextPrefabAndPushesItForward()
    {
        var toss = Add<ThrowObjects>("Thrower", 1, 2, 3);
        // Turned 90 degrees about y, the thrower's forward is +x, so the spawned ball starts at
        // the thrower's position with velocity (1, 0, 0).
        toss.transform.rotation = Quaternion.Euler(0, 90, 0);
        toss.gameObject.AddComponent<AudioSource>();
        toss.Throwing_Objects = new[] { Obj("Ball", 0, 0, 0, typeof(Rigidbody)), Obj("Cube", 0, 0, 0, typeof(Rigidbody)) };
        toss.Throw_Force = 50;
        Host.Frame();
        toss.Throw();
        var ball = GameObject.Find("Ball(Clone)");
        Near(new Vector3(1, 2, 3), ball.transform.position);
        Near(new Vector3(1, 0, 0), ball.GetComponent<Rigidbody>().velocity);
        Assert.True(toss.GetComponent<AudioSource>().isPlaying);
        // The second throw spawns the next prefab, Cube.
        toss.Throw();
        Assert.NotNull(GameObject.Find("Cube(Clone)"));
        // The old ball clone is destroyed and a frame run, so the next Find only sees a new Ball
        // clone from wrapping past the end of the two prefabs.
        Object.Destroy(ball);
        Host.Frame();
        toss.Throw();
        Assert.NotNull(GameObject.Find("Ball(Clone)"));
    }

    [Fact]
    public void ColorOptionsShowsTheChosenTrailInItsColour()
    {
        var trails = Obj("Trails");
        var list = new MeshTrail[3];
        for (int i = 0; i < 3; i++)
        {
            list[i] = Add<MeshTrail>("Trail" + i);
            list[i].transform.SetParent(trails.transform);
            list[i].renderDirection = Vector3.up;
            list[i].trailMaterial = new Material((Material)null);
        }
        var options = Add<ColorOptions>("Roller");
        options.TrailParent = trails.transform;
        Color[] colors = { new Color(1, 0, 0), new Color(0, 1, 0), new Color(0, 0, 1) };
        options.roller_part_color = colors;
        options.Roller_Part1 = Add<ParticleSystem>("Part1");
        options.Roller_Part2 = Add<ParticleSystem>("Part2");
        options.BodyMat = Add<MeshRenderer>("Body");
        options.ColorPalete = Add<Animator>("Palette");
        Host.Frame();
        // On the first frame, both particle systems take the first colour.
        Assert.Equal(new[] { colors[0], colors[0] }, new[] { options.Roller_Part1.startColor, options.Roller_Part2.startColor });

        options.ChangeColor(list[1]);
        // ChangeColor turns on only the chosen trail, setting its render direction y to 1. It also
        // sets both particle colours to the matching index, gives the body that trail's material
        // and shows the palette.
        Assert.Equal(new[] { 0f, 1, 0 }, list.Select(t => t.renderDirection.y));
        Assert.Equal(new[] { colors[1], colors[1] }, new[] { options.Roller_Part1.startColor, options.Roller_Part2.startColor });
        Assert.Same(list[1].trailMaterial, options.BodyMat.sharedMaterial);
        Assert.True(options.ColorPalete.GetBool("ShowColor"));
        // NoColor sets every trail's direction y to 0.
        options.NoColor();
        Assert.All(list, t => Assert.Equal(0, t.renderDirection.y));
        options.ToggleColorPalette();
        Assert.False(options.ColorPalete.GetBool("ShowColor"));
    }

    [Fact]
    public void AnimationControlSetsAndClearsItsParameters()
    {
        var anim = Add<AnimatonControlScript>("Ring");
        var dot = Add<AnimatonControlScript>("Dot");
        // Ring waits for loop messages before clearing Spin: it stays set after two and clears on
        // the third.
        Host.Set(anim, "parameterName", "Spin");
        Host.Set(anim, "numbOfLoops", 2);
        Host.Set(dot, "parameterName", "S");
        Animator animator = anim.GetComponent<Animator>();
        Host.Frame();
        Assert.True(animator.GetBool("Spin"));
        // The dot's parameter S is not set on start, unlike Ring's Spin.
        Assert.False(dot.GetComponent<Animator>().GetBool("S"));
        anim.gameObject.SendMessage("FinishedAnimLoop");
        anim.gameObject.SendMessage("FinishedAnimLoop");
        Assert.True(animator.GetBool("Spin"));
        anim.gameObject.SendMessage("FinishedAnimLoop");
        Assert.False(animator.GetBool("Spin"));
        // StartAnim sets each named bool, and FinishedSplRing clears both Scale and Descale.
        anim.StartAnim("Scale");
        anim.StartAnim("Descale");
        Assert.True(animator.GetBool("Scale") && animator.GetBool("Descale"));
        anim.gameObject.SendMessage("FinishedSplRing");
        Assert.False(animator.GetBool("Scale") || animator.GetBool("Descale"));
    }

    [Fact]
    public void ShowPlayBtnEventShowsTheButtonAndItsAnimator()
    {
        var button = Obj("PlayBtn", 0, 0, 0, typeof(Animator));
        button.GetComponent<Animator>().enabled = false;
        button.SetActive(false);
        var trigger = Add<PlayBtnAnimTrigger>("Intro");
        trigger.PlayBtn = button;
        // The button starts inactive with its animator off, and the message turns both on.
        trigger.gameObject.SendMessage("ShowPlayBtn");
        Assert.True(button.activeSelf && button.GetComponent<Animator>().enabled);
    }
}
