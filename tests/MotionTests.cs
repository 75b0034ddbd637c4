using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Xunit;

public class MotionTests : SceneTest
{
    [Fact]
    public void AnimalPingPongGoesBackAndForthAlongItsPoints()
    {
        // Four corners of a 2 by 2 square. The animal starts at (5,5,5), away from all of them.
        var points = new[] { Obj("P0"), Obj("P1", 2), Obj("P2", 2, 2), Obj("P3", 0, 2) };
        var animal = Add<AnimalPingPong>("Animal", 5, 5, 5);
        animal.PathPoints = points;
        // After the first frame the animal has already been placed on P0.
        Host.Frame();
        Near(Vector3.zero, animal.transform.position);
        // Each 0.2 s step should bring it exactly to the next point: out to P3, back to P0, then
        // out again to P1.
        foreach (int i in new[] { 1, 2, 3, 2, 1, 0, 1 })
        {
            Host.Run(0.2f);
            Near(points[i].transform.position, animal.transform.position);
        }
    }

    [Fact]
    public void MovePlanetMovesTowardItsTargetAndStopsOnIt()
    {
        var target = Obj("Target", 10, 0, 0);
        var planet = Add<MovePlanet>("Planet");
        planet.target = target.transform;
        // Halfway in the first second: from 0 to x 5 of the target's 10. The next two seconds end
        // on the target without passing it.
        Host.Run(1);
        Near(new Vector3(5, 0, 0), planet.transform.position);
        Host.Run(2);
        Near(new Vector3(10, 0, 0), planet.transform.position);
    }

    [Fact]
    public void RotAroundOrbitsAboutTheTargetsAxisReadAtStart()
    {
        var target = Obj("Sun", 1);
        target.transform.rotation = Quaternion.Euler(0, 0, 90);
        var planet = Add<RotAround>("Planet", 11);
        planet.target = target.transform;
        planet.rot_axis = RotAround.Axis.right;
        planet.rot_speed = 90;
        // The sun's right is world up; +90 about up turns +x toward -z.
        Host.Run(1);
        Near(new Vector3(1, 0, -10), planet.transform.position);
        // The planet started 10 units off the sun along +x, so the first quarter turn gives
        // (1,0,-10). Resetting the sun's rotation must not change the axis, so the next quarter
        // turn, still about up, carries -z on to -x: (1-10,0,0) = (-9,0,0).
        target.transform.rotation = Quaternion.identity;
        Host.Run(1);
        Near(new Vector3(-9, 0, 0), planet.transform.position);
    }

    [Fact]
    public void RotPlanetsSpinsAboutItsChosenAxis()
    {
        var planet = Add<RotPlanets>("Planet");
        planet.rot_axis = RotPlanets.Axis.right;
        planet.rot_speed = 90;
        Host.Run(1);
        // A 90° turn about x turns forward (0,0,1) to (0,-1,0).
        Near(new Vector3(0, -1, 0), planet.transform.forward);
    }

    [Fact]
    public void StarRotationTurnsItsLocalPositionAboutTheParent()
    {
        var parent = Obj("Sky", 5);
        var star = Add<StarRotation>("Star");
        star.transform.SetParent(parent.transform);
        star.transform.localPosition = new Vector3(0, 0, 10);
        star.move_axis_target = StarRotation.Axis.top;
        star.Speed = 90;
        Host.Run(1);
        // The local (0,0,10) turned 90° about top becomes (10,0,0). Adding the parent at x 5 gives
        // (15,0,0).
        Near(new Vector3(15, 0, 0), star.transform.position);
    }

    [Fact]
    public void HeliFansRotateSpinsAtItsSpeed()
    {
        var fan = Add<HeliFansRotate>("Fan");
        fan._rotSpeed = new Vector3(0, 0, 180);
        Host.Run(0.5f);
        // 180°/s for 0.5 s gives 90° about z.
        Near(new Vector3(0, 0, 90), fan.transform.eulerAngles);
    }

    [Fact]
    public void FollowerKeepsItsOffsetFromTheTarget()
    {
        var body = Obj("Body", 1, 2, 3);
        var follower = Add<Follower>("Follower");
        follower.body_to_follow = body.transform;
        follower.xOffset = 1;
        follower.yOffset = 1;
        follower.zOffset = -5;
        Host.Frame();
        // Body (1,2,3) plus offsets (1,1,-5) gives (2,3,-2). After the body moves to (4,0,0), the
        // follower is at (5,1,-5) one frame later.
        Near(new Vector3(2, 3, -2), follower.transform.position);
        body.transform.position = new Vector3(4, 0, 0);
        Host.Frame();
        Near(new Vector3(5, 1, -5), follower.transform.position);
    }

    [Fact]
    public void CameraScriptAndSmoothFollowFollowDampedBehindTheTarget()
    {
        var target = Obj("Car");
        target.transform.rotation = Quaternion.Euler(0, 90, 0);
        var cameras = new MonoBehaviour[] { Add<CameraScript>("Cam", 0, 0, -10), Add<SmoothFollow>("Follow", 0, 0, -10) };
        var idle = Add<CameraScript>("Idle", 1, 2, 3);
        foreach (var c in cameras)
        {
            Host.Set(c, "target", target.transform);
            Host.Set(c, "rotationDamping", 25f);
            Host.Set(c, "heightDamping", 25f);
        }
        // Damping 25 at 0.02 s closes half of each gap a frame: yaw 45, height 2.5.
        Host.Frame();
        foreach (var c in cameras)
        {
            Near(new Vector3(-7.071f, 2.5f, -7.071f), c.transform.position);
            Near(-c.transform.position.normalized, c.transform.forward);
        }
        Host.Run(1);
        // After a second the damped gaps have closed. A car yawed 90° faces +x, so behind it at
        // distance 10 is x -10, with a height of 5.
        foreach (var c in cameras)
            Near(new Vector3(-10, 5, 0), c.transform.position);
        // This camera never gets a target, so it must stay where it was placed.
        Near(new Vector3(1, 2, 3), idle.transform.position);
    }

    [Fact]
    public void NTPKeepsItsObjectAtTheRightScreenEdge()
    {
        Host.SetScreen(1920, 1080);
        var cam = MainCamera();
        var ntp = Add<NTP>("Button", 1, 2, 5);
        ntp.cam = cam;
        ntp.spritetexture = new Texture2D(256, 256);
        ntp.offset = 1;
        ntp.size = 2;
        var before = cam.WorldToScreenPoint(ntp.transform.position);
        Host.Frame();
        // Only the screen x should change: to 1792 of the 1920 width. Y and depth stay as they
        // were, within 0.05.
        Near(new Vector3(1792, before.y, before.z), cam.WorldToScreenPoint(ntp.transform.position), 0.05f);
    }

    [Fact]
    public void ObjectDestroyScriptRemovesItsObjectAfter20Seconds()
    {
        var rock = Add<ObjectDestroyScript>("Rock").gameObject;
        Host.Frame();
        // One frame plus 19.94 s stays short of 20 s, and the further 0.1 s passes it. The check
        // uses the overloaded ==, which treats a destroyed object as null.
        Host.Run(19.94f);
        Assert.False(rock == null);
        Host.Run(0.1f);
        Assert.True(rock == null);
    }

    [Fact]
    public void FPSScriptShowsFrameTimeAndRate()
    {
        var fps = Add<FPS_Script>("FPS");
        fps.fpsText = Add<Text>("Label");
        Host.Run(2.5f);
        // A 0.02 s frame is 20.0 ms, and 1 / 0.02 is 50 frames per second.
        Assert.Equal("20.0ms 50.00FPS", fps.fpsText.text);
    }

    [Fact]
    public void MeshTrailLaysPairsWhileMovingAndDropsOldOnes()
    {
        var trail = Add<MeshTrail>("Roller");
        trail.renderDirection = Vector3.up;
        var mesh = GameObject.Find("Trail").GetComponent<MeshFilter>().mesh;
        void Move(int frames, float dz)
        {
            for (int i = 0; i < frames; i++)
            {
                trail.transform.position += new Vector3(0, 0, dz);
                Host.Frame();
            }
        }
        Move(3, 0.5f);
        // Three pairs, newest first, plus the unused pair the script's arrays keep.
        Assert.Equal(8, mesh.vertices.Length);
        Near(new Vector3(-0.5f, 0, 1.5f), mesh.vertices[0]);
        Near(new Vector3(0.5f, 0, 1.5f), mesh.vertices[1]);
        // The first twelve indices are two quads, one between pairs 0–1 and 2–3 and one between
        // 2–3 and 4–5, each split into two triangles.
        Assert.Equal(new[] { 0, 1, 3, 0, 3, 2, 2, 3, 5, 2, 5, 4 }, mesh.triangles[..12]);
        Move(5, 0);
        // Five steps of 0.018 (0.09 in total) lay no new pair, while the sixth (0.108) adds one:
        // from 8 to 10 vertices.
        Move(5, 0.018f);
        Assert.Equal(8, mesh.vertices.Length);
        Move(1, 0.018f);
        Assert.Equal(10, mesh.vertices.Length);
        Move(100, 0.5f);
        // After 100 further moves the vertex count stays within 100 to 104, so old pairs are
        // dropped.
        Assert.InRange(mesh.vertices.Length, 100, 104);
        var held = mesh.vertices;
        // Both pausing and a zero renderDirection must leave the vertices exactly as they were.
        trail.pausing = true;
        Move(60, 0.5f);
        Assert.Equal(held, mesh.vertices);
        trail.pausing = false;
        trail.renderDirection = Vector3.zero;
        Move(60, 0.5f);
        Assert.Equal(held, mesh.vertices);
    }
}
