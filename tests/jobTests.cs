/*
 * Drives the scene through hostScene, one input line a frame, and checks the knots, endpoints and
 * copied follower left behind, the controller's tangent and collision flag, and the Java text
 * written under HOME. The constructor rebuilds the scene for each test, and tests take turns
 * because the scene, input and flag are static. Pixel, Knots and Distance put expected and actual
 * points in the same world units.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Splines;
using UnityEngine.UI;
using Xunit;

// The scene is static, as Unity's is, so the tests take turns on it.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class jobTests
{
    /// <summary>
    /// Build leaves the static followerController.isColliding as the last test left it, so it is
    /// cleared here and each test starts with false.
    /// </summary>
    public jobTests()
    {
        hostScene.Build();
        followerController.isColliding = false;
    }

    static void Frames(params string[] lines)
    {
        foreach (string line in lines)
        {
            hostScene.Run(line);
        }
    }

    // S at the first point, a left click at each middle one, Return at the last; straight after a
    // right click at the second.
    static void Draw(bool straight, params (int x, int y)[] points)
    {
        Frames($"{points[0].x} {points[0].y} S");
        for (int i = 1; i < points.Length; i++)
        {
            string at = $"{points[i].x} {points[i].y}";
            // Each later point takes four frames: arrive, again or with a right click, press, then
            // nothing held. GetKeyDown is true only for a key absent the frame before, so the bare
            // frames make each press count.
            Frames(at, straight && i == 1 ? at + " Mouse1" : at, at + (i < points.Length - 1 ? " Mouse0" : " Return"), at);
        }
    }

    static Vector3 Pixel(float x, float y)
    {
        // Same mapping as the camera, 108 pixels a unit about the centre (960, 540), so (600, 400)
        // becomes (-3.333, -1.296, 0).
        return new Vector3((x - 960) / 108, (y - 540) / 108, 0);
    }

    static float Distance(Vector3 a, Vector3 b)
    {
        return Math.Abs(a.x - b.x) + Math.Abs(a.y - b.y) + Math.Abs(a.z - b.z);
    }

    static Vector3[] Knots(string spline)
    {
        SplineContainer container = GameObject.Find(spline).GetComponent<SplineContainer>();
        return container.Spline.ToArray().Select(k => container.transform.TransformPoint(k.Position)).ToArray();
    }

    static Vector3 Position(string name)
    {
        return GameObject.Find(name).transform.position;
    }

    static followerController Controller => GameObject.Find("controller").GetComponent<followerController>();

    [Fact]
    public void DrawingPinsPointsAndEndsAtTheMouse()
    {
        Frames("300 300 S", "600 400", "600 400");
        Assert.True(Distance(Pixel(600, 400), Knots("spline0")[1]) < 1e-3);
        Frames("900 700", "900 700 Mouse0", "1500 300", "1500 300 Return");
        Vector3[] knots = Knots("spline0");
        Assert.Equal(3, knots.Length);
        Assert.True(Distance(Pixel(300, 300), knots[0]) + Distance(Pixel(900, 700), knots[1]) + Distance(Pixel(1500, 300), knots[2]) < 1e-3);
        Assert.True(Distance(Pixel(1500, 300), Position("endpoint0")) < 1e-3);
    }

    [Fact]
    public void RepeatedKeysMakeOnePathAndTheNextStartsAtTheEndpoint()
    {
        // Keys held over two frames count once each, so exactly one spline object must be in the
        // scene; the prefab is not in it.
        Frames("300 300 S", "300 300 S", "400 300", "400 300 S", "900 300", "900 300 Return", "900 300 Return", "900 300");
        Assert.Single(Scene.objects, o => o.GetComponent<SplineContainer>() != null);
        // The second path's S comes at (1200, 600), but its first knot is expected at the first
        // path's end, (900, 300).
        Frames("1200 600 S", "1200 600", "1200 600 Return");
        Assert.Null(GameObject.Find("spline2"));
        Assert.True(Distance(Pixel(900, 300), Knots("spline1")[0]) < 1e-3);
    }

    static bool PassesTheChordsMiddle(bool straight)
    {
        hostScene.Build();
        Draw(straight, (300, 300), (900, 700), (1500, 300));
        // (600, 500) is the midpoint of the chord from (300, 300) to (900, 700); Any stops on the
        // first frame the follower lies within 1e-3 of it.
        return Enumerable.Range(0, 130).Any(i =>
        {
            Frames("0 0");
            return Distance(Pixel(600, 500), Position("follower(Clone)")) < 1e-3;
        });
    }

    [Fact]
    public void RightClickMakesTheFollowerDriveStraight()
    {
        Assert.True(PassesTheChordsMiddle(true));
        Assert.False(PassesTheChordsMiddle(false));
    }

    [Fact]
    public void DraggingAnEdgePointMovesAndTurnsItsKnot()
    {
        Draw(false, (300, 300), (900, 700), (1500, 300));
        // Dragged over the first point, which does not take the drag.
        Frames("900 700", "900 700 Mouse0", "900 700 Mouse0", "600 500 Mouse0", "300 300 Mouse0", "200 200 Mouse0", "200 200");
        Vector3[] knots = Knots("spline0");
        Assert.True(Distance(Pixel(300, 300), knots[0]) + Distance(Pixel(200, 200), knots[1]) < 1e-3);
        Frames("1500 300", "1500 300 Mouse1", "1500 300 Mouse1", "1400 300 Mouse1", "1400 300");
        // Both values equal Atan2(-dx, dy) of the drag, as Transform.up uses: 100 pixels left
        // gives Atan2(100, 0) = PI/2, and 100 right gives -PI/2.
        Assert.Equal(Math.PI / 2, Knots("spline0")[2].z, 3);
        Frames("1500 300", "1500 300 Mouse1", "1500 300 Mouse1", "1600 300 Mouse1", "1600 300");
        Assert.Equal(-Math.PI / 2, Knots("spline0")[2].z, 3);
    }

    [Fact]
    public void FollowerDrivesThePathsInOrderForTheirSeconds()
    {
        Draw(false, (300, 300), (900, 700), (1500, 300));
        Draw(false, (1500, 300), (1200, 800));
        GameObject.Find("spline1").GetComponent<Text>().text = "time:1";
        // The shared point turned to the left: the follower shows that heading on arriving there.
        Frames("1500 300", "1500 300 Mouse1", "1500 300 Mouse1", "1400 300 Mouse1", "1400 300");
        List<int> atEnd0 = new List<int>(), atEnd1 = new List<int>();
        for (int frame = 0; frame < 600; frame++)
        {
            Frames("0 0");
            if (Distance(Position("endpoint0"), Position("follower(Clone)")) < 1e-3)
            {
                atEnd0.Add(frame);
                Assert.Equal(90, GameObject.Find("follower(Clone)").transform.rotation.eulerAngles.z, 1);
            }
            if (Distance(Position("endpoint1"), Position("follower(Clone)")) < 1e-3)
            {
                atEnd1.Add(frame);
            }
        }
        // The second path, set to "time:1", takes 60 frames. The lap check adds the first path's
        // 120, from the prefab's "time:2" copied into its clone, and one frame more: 181.
        Assert.Equal(atEnd0[0] + 60, atEnd1.First(f => f > atEnd0[0]));
        Assert.Equal(atEnd0[0] + 181, atEnd0[1]);
    }

    [Fact]
    public void TangentFollowsTheDirectionOfTravel()
    {
        Draw(true, (960, 540), (1500, 540), (1500, 900), (500, 900), (500, 300), (200, 100));
        List<double> tangents = new List<double>();
        for (int frame = 0; frame < 130; frame++)
        {
            Frames("0 0");
            tangents.Add(Controller.tangent);
        }
        // Each value is Atan2(-dx, dy) of one straight segment: right gives -PI/2, up 0, left PI/2
        // and down -PI (Atan2 of a negative zero and a negative); the last segment, 300 left and
        // 200 down, gives Atan2(300, -200).
        foreach (double expected in new[] { -Math.PI / 2, 0, Math.PI / 2, -Math.PI, Math.Atan2(300, -200) })
        {
            Assert.Contains(tangents, t => Math.Abs(t - expected) < 1e-3);
        }
        // The follower stands still for a frame when the lap ends.
        Assert.DoesNotContain(tangents, double.IsNaN);
    }

    [Fact]
    public void RecordingALapWritesTheJavaFile()
    {
        string home = Directory.CreateTempSubdirectory().FullName;
        string file = Path.Combine(Directory.CreateDirectory(Path.Combine(home, "Desktop")).FullName, "UploadAutoData.java");
        // HOME points at a fresh temporary folder, so the file the test waits for is looked for
        // there.
        Environment.SetEnvironmentVariable("HOME", home);
        // Decimal commas, Ctrl+W held over frames, and a second knot close to the start that is
        // reached while the follower still stands.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Draw(false, (300, 300), (330, 300), (1500, 300));
        Frames("0 0 LeftControl W", "0 0 LeftControl W", "0 0 LeftControl W");
        for (int frame = 0; frame < 100 && !File.Exists(file); frame++)
        {
            Frames("0 0");
        }
        // The culture is reset before any assertion, so later tests parse and print under the
        // invariant culture.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        string java = File.ReadAllText(file);
        // Straight to the right: x stays 0, y falls and the heading is -PI/2.
        Assert.Equal(2, Regex.Matches(java, @"\.splineToSplineHeading\(new Pose2d\(0, -\d{1,3}(\.\d+)?,0\),-1\.5707963267948966\)").Count);
        Assert.Contains("public class UploadAutoData extends LinearOpMode", java);
        Assert.Contains("Trajectory traj1 = drive.trajectoryBuilder(startPose)", java);
        Assert.Equal(2, java.Split(".splineToSplineHeading(").Length - 1);
        Assert.EndsWith("drive.followTrajectory(traj1);\n\t}\n\n\tpublic void action0(){\n\t\r\n\t}\n}\n", java);
    }

    [Fact]
    public void BuildFileStartsATrajectoryAtEachActionAndSwapsTheAxes()
    {
        string java = Controller.buildFile("ACTION\n1,1,0,0\n5,0,1,2\nACTION\n5,5,0.5,1\n", "A REPLACESTRING B");
        // The marker is replaced in place, so the template's "A " and " B" stay at the two ends.
        Assert.StartsWith("A \r\t\tSampleMecanumDrive", java);
        // By the expected strings, row (5, 0) becomes Pose2d(0, -72) and (5, 5) becomes (72, -72):
        // the row's y times 14.4 gives the pose's x, and its x times -14.4 the pose's y. The third
        // field becomes the heading and the fourth the last argument.
        Assert.Contains("traj1 = drive.trajectoryBuilder(startPose)\n\t\t\t.splineToSplineHeading(new Pose2d(0, -72,1),2)\n\t\t\t.build();", java);
        Assert.Contains("traj2 = drive.trajectoryBuilder(traj1.end())\n\t\t\t.splineToSplineHeading(new Pose2d(72, -72,0.5),1)\n\t\t\t.build();", java);
        Assert.EndsWith("drive.followTrajectory(traj2);\n\t}\n\n\tpublic void action0(){\n\t\r\n\t}\n\n\tpublic void action1(){\n\t\r\n\t} B", java);
    }

    [Fact]
    public void CollisionFlagIsSetOnTheFirstFrameOfContactOnly()
    {
        Draw(false, (300, 300), (900, 700), (1500, 300));
        Frames("0 0");
        followerController.isColliding = false;
        for (int frame = 0; frame < 130 && !followerController.isColliding; frame++)
        {
            Frames("0 0");
        }
        Assert.True(followerController.isColliding);
        // A frame later the stub sends OnCollisionStay2D, not Enter, for a pair still overlapping,
        // and the flag is expected to be false again.
        Frames("0 0");
        Assert.False(followerController.isColliding);
    }
}
