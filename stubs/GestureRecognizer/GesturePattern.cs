// Replacement for the Gesture Recognizer asset's pattern type and its recogniser: a pattern is an id
// and a template stroke. A drawn stroke and each template are resampled to the same number of
// points, scaled to a unit size and centred; the score falls with the mean distance between their
// points, 1 for a perfect match.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class GesturePattern
{
    const int Samples = 32;
    public string id;
    public Vector2[] points;

    public GesturePattern(string id, params Vector2[] points)
    {
        this.id = id;
        this.points = points;
    }

    public float Score(IList<Vector2> stroke)
    {
        Vector2[] a = Normalize(points), b = Normalize(stroke);
        float distance = 0;
        for (int i = 0; i < Samples; i++)
            distance += Vector2.Distance(a[i], b[i]);
        return 1 - distance / Samples;
    }

    // The best scoring pattern, or null when there are none.
    public static GesturePattern Recognize(IList<Vector2> stroke, GesturePattern[] patterns, out float score)
    {
        GesturePattern best = null;
        score = 0;
        foreach (GesturePattern pattern in patterns)
        {
            float s = pattern.Score(stroke);
            if (best == null || s > score)
            {
                best = pattern;
                score = s;
            }
        }
        return best;
    }

    static Vector2[] Normalize(IList<Vector2> stroke)
    {
        List<Vector2> path = stroke.ToList();
        float length = 0;
        for (int i = 1; i < path.Count; i++)
            length += Vector2.Distance(path[i - 1], path[i]);
        float step = length / (Samples - 1), walked = 0;
        List<Vector2> result = new List<Vector2> { path[0] };
        for (int i = 1; i < path.Count && step > 0; i++)
        {
            float d = Vector2.Distance(path[i - 1], path[i]);
            if (walked + d >= step && d > 0)
            {
                Vector2 q = path[i - 1] + (path[i] - path[i - 1]) * ((step - walked) / d);
                result.Add(q);
                path.Insert(i, q);
                walked = 0;
            }
            else
                walked += d;
        }
        while (result.Count < Samples)
            result.Add(path[path.Count - 1]);
        result = result.Take(Samples).ToList();
        float size = System.Math.Max(result.Max(p => p.x) - result.Min(p => p.x), result.Max(p => p.y) - result.Min(p => p.y));
        Vector2 centre = new Vector2(result.Average(p => p.x), result.Average(p => p.y));
        return result.Select(p => (p - centre) / (size > 0 ? size : 1)).ToArray();
    }
}
