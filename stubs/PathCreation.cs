// Stand-in for the PathCreation package, which is not on this machine: a path of straight
// segments through its points.
using System;
using UnityEngine;

namespace PathCreation;

public class PathCreator : MonoBehaviour
{
    public VertexPath path;
}

public class VertexPath
{
    public readonly float length;
    Vector3[] points;
    float[] distances;

    public VertexPath(params Vector3[] points)
    {
        this.points = points;
        distances = new float[points.Length];
        for (int i = 1; i < points.Length; i++)
        {
            distances[i] = distances[i - 1] + Vector3.Distance(points[i - 1], points[i]);
        }
        length = distances[points.Length - 1];
    }

    // The index of the point that ends the segment holding this distance.
    int Segment(float distance)
    {
        int i = 1;
        while (i < points.Length - 1 && distances[i] < distance) i++;
        return i;
    }

    public Vector3 GetPointAtDistance(float distance)
    {
        int i = Segment(distance);
        return points[i - 1] + (points[i] - points[i - 1]) * ((distance - distances[i - 1]) / (distances[i] - distances[i - 1]));
    }

    // Faces along the path, turning around Y.
    public Quaternion GetRotationAtDistance(float distance)
    {
        int i = Segment(distance);
        Vector3 d = points[i] - points[i - 1];
        return Quaternion.Euler(new Vector3(0, (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0));
    }
}
