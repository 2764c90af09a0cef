/*
 * Builds and samples a smooth Catmull-Rom curve through waypoints: PathControlPointGenerator adds
 * one guide point at each end, Interp evaluates the padded array at a position t from 0 to 1, and
 * BezierPathVectors and PathLength sample Interp at 20 steps per array element.
 */
using System;
using UnityEngine;

internal class Curve
{
  /// <summary>
  /// Splits t evenly over length-3 segments, so it needs four or more points: with length 6, t 0.5
  /// gives 1.5, which is segment 1 at local 0.5 over pts[1..4].
  /// </summary>
  public static Vector3 Interp(ref Vector3[] pts, int length, float t)
  {
    t = Mathf.Clamp01(t);

    int num = length - 3;
    // Min keeps t 1 on the last segment at local 1 rather than past the end.
    int index = Mathf.Min(Mathf.FloorToInt(t * num), num - 1);
    float num2 = t * num - index;
    Vector3 vector3_1 = pts[index];
    Vector3 vector3_2 = pts[index + 1];
    Vector3 vector3_3 = pts[index + 2];
    Vector3 vector3_4 = pts[index + 3];

    // Passes through vector3_2 at local 0 and vector3_3 at local 1.
    return 0.5f * (-vector3_1 + 3f * vector3_2 - 3f * vector3_3 + 1f * vector3_4) * (num2 * num2 * num2)
         + 0.5f * (2f * vector3_1 - 5f * vector3_2 + 4f * vector3_3 - 1f * vector3_4) * (num2 * num2)
         + 0.5f * (-1f * vector3_1 + 1f * vector3_3) * num2
         + 0.5f * (2f * vector3_2);
  }

  public static Vector3 Interp(ref Vector3[] pts, float t)
  {
    t = Mathf.Clamp01(t);

    int num = pts.Length - 3;
    int index = Mathf.Min(Mathf.FloorToInt(t * num), num - 1);
    float num2 = t * num - index;
    Vector3 vector3_1 = pts[index];
    Vector3 vector3_2 = pts[index + 1];
    Vector3 vector3_3 = pts[index + 2];
    Vector3 vector3_4 = pts[index + 3];

    return 0.5f * (-vector3_1 + 3f * vector3_2 - 3f * vector3_3 + 1f * vector3_4) * (num2 * num2 * num2)
         + 0.5f * (2f * vector3_1 - 5f * vector3_2 + 4f * vector3_3 - 1f * vector3_4) * (num2 * num2)
         + 0.5f * (-1f * vector3_1 + 1f * vector3_3) * num2
         + 0.5f * (2f * vector3_2);
  }

  public static Vector3[] PathControlPointGenerator(Vector3[] path)
  {
    Vector3[] path1 = path;
    Vector3[] sourceArray1;
    int length = 2;

    #region Extend Array


    sourceArray1 = new Vector3[path1.Length + length];
    Array.Copy((Array) path1, 0, (Array) sourceArray1, 1, path1.Length);

    // Mirrors the second point through the first, and likewise at the end, so the curve starts and
    // ends on the end waypoints.
    sourceArray1[0] = sourceArray1[1] + (sourceArray1[1] - sourceArray1[2]);
    sourceArray1[sourceArray1.Length - 1] = sourceArray1[sourceArray1.Length - 2] + (sourceArray1[sourceArray1.Length - 2] - sourceArray1[sourceArray1.Length - 3]);
    #endregion

    // Matching end waypoints form a loop: the guide points take the second-to-last and second
    // waypoints so the join stays smooth.
    if (sourceArray1[1] == sourceArray1[sourceArray1.Length - 2])
    {
      Vector3[] sourceArray2 = new Vector3[sourceArray1.Length];
      Array.Copy((Array) sourceArray1, (Array) sourceArray2, sourceArray1.Length);
      sourceArray2[0] = sourceArray2[sourceArray2.Length - 3];
      sourceArray2[sourceArray2.Length - 1] = sourceArray2[2];
      sourceArray1 = new Vector3[sourceArray2.Length];
      Array.Copy((Array) sourceArray2, (Array) sourceArray1, sourceArray2.Length);
    }

    return sourceArray1;
  }

  public static Vector3[] BezierPathVectors(Vector3[] sourcePathVectors)
  {
    if (sourcePathVectors == null || sourcePathVectors.Length == 0) return null;

    int resolution = 20;

    Vector3[] sourceArray = new Vector3[resolution * sourcePathVectors.Length];
    for (int index = resolution * sourcePathVectors.Length,
      j = 0; j < index; ++j)
    {
      // t stays below 1, so the last sample falls short of the curve end.
      float t = j / (float) index;
      Vector3 vector3 = Interp(ref sourcePathVectors, t);
      sourceArray[j] = vector3;
    }


    return sourceArray;
  }


  public static float PathLength(Vector3[] pathPoints)
  {
    float num1 = 0.0f;
    Vector3[] pts = pathPoints;
    Vector3 vector3_1 = Interp(ref pts, 0.0f);
    // Sums chords between samples, slightly underestimating the true curve length.
    int num2 = pathPoints.Length * 20;

    for (int index = 1; index <= num2; ++index)
    {
      float num3 = (float) index / (float) num2;
      Vector3 vector3_2 = Interp(ref pts, num3);
      num1 += Vector3.Distance(vector3_1, vector3_2);
      vector3_1 = vector3_2;
    }

    return num1;
  }
}
