// Stand-in for Unity: the splines of UnityEngine.Splines, and SplineAnimate moving its object along one.
using System.Collections.Generic;
using Unity.Mathematics;

namespace UnityEngine.Splines
{
    public enum BezierTangent
    {
        In, Out
    }

    public enum TangentMode
    {
        AutoSmooth, Linear
    }

    public struct BezierKnot
    {
        public float3 Position;
        public Quaternion Rotation;
    }

    public class Spline
    {
        public List<BezierKnot> knots = new List<BezierKnot>();
        public TangentMode mode;

        public BezierKnot[] ToArray()
        {
            return knots.ToArray();
        }

        public void Add(BezierKnot knot)
        {
            knots.Add(knot);
        }

        public void SetKnot(int index, BezierKnot knot, BezierTangent main)
        {
            // The main argument is ignored here; in Unity it picks which tangent is kept when the
            // knot's tangent mode ties the two together.
            knots[index] = knot;
        }

        public void SetTangentMode(TangentMode mode)
        {
            this.mode = mode;
        }

        internal Spline Copy()
        {
            return new Spline { knots = new List<BezierKnot>(knots), mode = mode };
        }

        // The point at t (0..1), each segment taking an equal share: straight when Linear, else a
        // Catmull-Rom curve through the knots.
        internal float3 Evaluate(float t)
        {
            int last = knots.Count - 1;
            float u = t * last;
            int i = System.Math.Min((int)u, System.Math.Max(last - 1, 0));
            u -= i;
            float3 a = knots[System.Math.Max(i - 1, 0)].Position, b = knots[i].Position;
            float3 c = knots[System.Math.Min(i + 1, last)].Position, d = knots[System.Math.Min(i + 2, last)].Position;
            return new float3(Blend(a.x, b.x, c.x, d.x, u), Blend(a.y, b.y, c.y, d.y, u), Blend(a.z, b.z, c.z, d.z, u));
        }

        float Blend(float a, float b, float c, float d, float u)
        {
            if (mode == TangentMode.Linear)
            {
                return b + (c - b) * u;
            }
            return 0.5f * (2 * b + (c - a) * u + (2 * a - 5 * b + 4 * c - d) * u * u + (3 * b - a - 3 * c + d) * u * u * u);
        }
    }

    public class SplineContainer : Component
    {
        public Spline Spline = new Spline();
    }

    public class SplineAnimate : MonoBehaviour
    {
        public SplineContainer Container;
        public float Duration = 1;
        public bool IsPlaying;
        public int frames;

        public void Pause()
        {
            IsPlaying = false;
        }

        public void Restart(bool autoplay)
        {
            frames = 0;
            IsPlaying = autoplay;
        }

        // Each frame lasts 1/60 s; at t = 1 the animation stops.
        void Update()
        {
            if (IsPlaying)
            {
                // Progress comes from counted frames of a fixed 1/60 s, where Unity's
                // SplineAnimate uses elapsed time.
                float t = System.Math.Min(++frames / 60f / Duration, 1);
                transform.position = Container.transform.TransformPoint(Container.Spline.Evaluate(t));
                IsPlaying = t < 1;
            }
        }
    }
}
