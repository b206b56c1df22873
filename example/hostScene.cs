// The host's part, played here in Unity's place: builds the scene as the Unity scene held it, runs
// one frame a line of standard input ("x y [key ...]") and then prints what the scene holds.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Splines;
using UnityEngine.UI;

public static class hostScene
{
    public static void Build()
    {
        // Scene.Clear empties the objects, contacts and held keys first, so a second Build, as
        // each test runs, starts from an empty scene instead of adding to the last one.
        Scene.Clear();
        GameObject eye = new GameObject("Main Camera");
        eye.transform.position = new Vector3(0, 0, -10);
        Camera.main = eye.AddComponent<Camera>();
        // With size 5 over 1080 pixels, one world unit spans 108 pixels, and the camera at x = y =
        // 0 puts pixel (960, 540) at the world origin; pixel (1500, 300) maps to (5, -2.222).
        Camera.main.orthographicSize = 5;
        Camera.main.nearClipPlane = 0.3f;
        Camera.main.pixelWidth = 1920;
        Camera.main.pixelHeight = 1080;

        // The true argument keeps this object, like the next three, out of Scene.objects: Find
        // misses it and its behaviours get no messages until a copy enters the scene.
        GameObject knotTarget = new GameObject("knotTarget", true);
        knotTarget.AddComponent<moveToMouse>().objTransform = knotTarget.transform;

        GameObject edgePoint = new GameObject("edgePoint", true);
        edgePoint.transform.localScale = new Vector3(0.1f, 0.1f, 1);
        // World radius is radius times the larger scale, 1 × 0.1 = 0.1 units, about 11 pixels, the
        // same as the follower's 0.1 × 1 below.
        edgePoint.AddComponent<CircleCollider2D>().radius = 1;
        edgePoint.AddComponent<moveWithMouse>();
        edgePoint.AddComponent<makePositionZRotation>();

        GameObject splinePrefab = new GameObject("splinePrefab", true);
        splinePrefab.transform.position = new Vector3(-0.05f, -1.716201f, 0);
        // Knots live in this object's local space, so a local (1, 1, 0) lands at world (0.37,
        // -0.875, 0), and the single knot added next sits at (-0.05, -1.716, 0).
        splinePrefab.transform.localScale = new Vector3(0.42f, 0.840853f, 1);
        SplineContainer container = splinePrefab.AddComponent<SplineContainer>();
        container.Spline.Add(new BezierKnot());
        splinePrefab.AddComponent<MeshFilter>().mesh = new Mesh();
        splinePrefab.AddComponent<Text>().text = "time:2";
        editSpline editor = splinePrefab.AddComponent<editSpline>();
        editor.MySpline = container;
        editor.KnotTarget = knotTarget;
        editor.edgePrefab = edgePoint;

        GameObject follower = new GameObject("follower", true);
        follower.AddComponent<SplineAnimate>();
        follower.AddComponent<makeZPositionRotation>();
        follower.AddComponent<CircleCollider2D>().radius = 0.1f;
        follower.AddComponent<collisionDetection>();

        // Without the prefab flag this enters the scene at once, so each AddComponent on it sends
        // Awake before the field on the same line is set; Start, on the first frame, sees the
        // fields.
        GameObject controller = new GameObject("controller");
        controller.AddComponent<createBasePrefab>().splinePrefab = splinePrefab;
        followerController player = controller.AddComponent<followerController>();
        player.followerPrefab = follower;
        player.textFile = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "UploadAutoData.txt")));
    }

    // One frame: the mouse in pixels (origin bottom left) and the names of the keys held.
    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Floats parse in the current culture, key names must match KeyCode exactly, and a line of
        // fewer than two words throws.
        Scene.Frame(new Vector3(float.Parse(words[0]), float.Parse(words[1]), 0), words.Skip(2).Select(Enum.Parse<KeyCode>).ToArray());
    }

    static string Show(Vector3 v)
    {
        return $"({v.x:0.###}, {v.y:0.###}, {v.z:0.###})";
    }

    public static void Main()
    {
        Build();
        for (string line = Console.ReadLine(); line != null; line = Console.ReadLine())
        {
            if (line.Trim() != "")
            {
                Run(line);
            }
        }
        foreach (GameObject gameObject in Scene.objects)
        {
            Console.WriteLine(gameObject.name + " " + Show(gameObject.transform.position));
            SplineContainer container = gameObject.GetComponent<SplineContainer>();
            if (container)
            {
                foreach (BezierKnot knot in container.Spline.ToArray())
                {
                    Console.WriteLine("    knot " + Show(container.transform.TransformPoint(knot.Position)));
                }
            }
        }
        Console.WriteLine($"tangent {GameObject.Find("controller").GetComponent<followerController>().tangent:0.###}");
        Console.WriteLine("isColliding " + followerController.isColliding);
    }
}
