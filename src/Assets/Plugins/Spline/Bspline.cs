/*
 * Turns a row of control points into a smooth polyline by joining uniform cubic B-spline segments,
 * one for each sliding window of four points, with the first and last points repeated so the curve
 * extends toward both ends. The public builders choose the windows, and the private generators
 * evaluate each segment's cubic in x and y only. For 3D input, CreateBSpline runs the same spline
 * a second time over the z values, which Zinterpolation packs into y, and then writes the result
 * back into z.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SPLINE
{
  public class BSpline
  {
        public BSpline()
        {

        }

        /// <summary>
        /// Uses 10 samples per segment and interpolates z.
        /// </summary>
        public Vector3[] CreateBSpline(ref Vector3[] pointList)
        {
            return CreateBSpline(ref pointList, 10, true);
        }

        /// <summary>
        /// Needs at least three points, or pointList[2] throws. n points give n-1 segments of
        /// stepsPerPoints samples each, so 5 points at 10 steps return 40 points.
        /// </summary>
        public Vector3[] CreateBSpline(ref Vector3[] pointList, int stepsPerPoints, bool interpolateZ)
        {

            List<Vector3> newPoints = new List<Vector3>(pointList.Length);

            // Repeating the first point as the leading control pulls the start toward it: with x
            // values 0 and 6 for the first two points, the first sample sits at x = (0+0+6)/6 = 1.
            newPoints.AddRange(GenerarBSpline(ref pointList[0], ref pointList[0], ref pointList[1], ref pointList[2], stepsPerPoints));
            for (int i = 0; i < pointList.Length - 3; i++)
            {
                newPoints.AddRange(GenerarBSpline(ref pointList[i], ref pointList[i + 1], ref pointList[i + 2], ref pointList[i + 3], stepsPerPoints));
            }
            // The same trick at the tail: the last point is repeated as the fourth control.
            newPoints.AddRange(GenerarBSpline(ref pointList[pointList.Length - 3], ref pointList[pointList.Length - 2], ref pointList[pointList.Length - 1], ref pointList[pointList.Length - 1], stepsPerPoints));

            // GenerarBSpline leaves z at 0, so without this step every returned point has z = 0.
            if (interpolateZ)
            {
                Vector3[] zValues = Zinterpolation(pointList, stepsPerPoints);
                // Both passes use the same point count and step count, so the lengths match here.
                if (zValues.Length == newPoints.Count)
                {
                    for (int i = 0; i < zValues.Length; i++)
                        newPoints[i] = new Vector3(newPoints[i].x, newPoints[i].y, zValues[i].y);
                }

            }

            return newPoints.ToArray();

        }

        /// <summary>
        /// Puts each input z into y, with x set to 0, and splines this copy with the same windows,
        /// so y of sample i is the smoothed z for sample i of the xy curve.
        /// </summary>
        public Vector3[] Zinterpolation(Vector3[] points, int stepsPerPoints)
        {
            Vector3[] pointList = new Vector3[points.Length];
            for (int i = 0; i < pointList.Length; i++)
                pointList[i] = new Vector3(0f, points[i].z, 0f);

            List<Vector3> newPoints = new List<Vector3>(pointList.Length);

            newPoints.AddRange(GenerarBSpline(ref pointList[0], ref pointList[0], ref pointList[1], ref pointList[2], stepsPerPoints));
            for (int i = 0; i < pointList.Length - 3; i++)
            {
                newPoints.AddRange(GenerarBSpline(ref pointList[i], ref pointList[i + 1], ref pointList[i + 2], ref pointList[i + 3], stepsPerPoints));
            }
            newPoints.AddRange(GenerarBSpline(ref pointList[pointList.Length - 3], ref pointList[pointList.Length - 2], ref pointList[pointList.Length - 1], ref pointList[pointList.Length - 1], stepsPerPoints));

            return newPoints.ToArray();

        }



        /// <summary>
        /// The h arrays hold one segment's cubic coefficients from t^3 down to the constant,
        /// divided by 6, and each sample is evaluated in Horner form. t runs from 0 to
        /// (divisions-1)/divisions and never reaches 1, because the value at t = 1, (p2+4p3+p4)/6,
        /// is where the next window starts, so no point is emitted twice. divisions must be at
        /// least 1, or points[0] throws.
        /// </summary>
        private Vector3[] GenerarBSpline(ref Vector3 p1,ref Vector3 p2, ref Vector3 p3, ref Vector3 p4,int divisions)
        {
            Vector3[] points = new Vector3[divisions];
            float[] h1 = new float[4], h2 = new float[4];
            float temp3 = 6.0f;
            temp3 = 1.0f / temp3;

            h1[0] = ((-1.0f * p1.x) + (3.0f * p2.x) + (-3.0f * p3.x) + p4.x) * temp3;
            h1[1] = ((3.0f * p1.x) + (-6.0f * p2.x) + (3.0f * p3.x)) * temp3;
            h1[2] = ((-3.0f * p1.x) + (3.0f * p3.x)) * temp3;
            h1[3] = (p1.x + (4 * p2.x) + p3.x) * temp3;
            h2[0] = ((-1.0f * p1.y) + (3.0f * p2.y) + (-3.0f * p3.y) + p4.y) * temp3;
            h2[1] = ((3.0f * p1.y) + (-6.0f * p2.y) + (3.0f * p3.y)) * temp3;
            h2[2] = ((-3.0f * p1.y) + (3.0f * p3.y)) * temp3;
            h2[3] = (p1.y + (4 * p2.y) + p3.y) * temp3;

            points[0].x = h1[3];
            points[0].y = h2[3];

            for (int i = 1; i < divisions; i++)
            {
                float t = (float)i / (float)(divisions);
                points[i].x = h1[3] + t * (h1[2] + t * (h1[1] + t * h1[0]));
                points[i].y = h2[3] + t * (h2[2] + t * (h2[1] + t * h2[0]));
            }

            return points;
          }


          /// <summary>
          /// Vector2 counterpart of CreateBSpline, with the same windows, the same three-point
          /// minimum and (n-1)*stepsPerPoints samples.
          /// </summary>
          public Vector2[] CreateBSpline2D(ref Vector2[] pointList, int stepsPerPoints)
          {

            List<Vector2> newPoints = new List<Vector2>(pointList.Length);

            newPoints.AddRange(GenerarBSpline2D(ref pointList[0], ref pointList[0], ref pointList[1], ref pointList[2], stepsPerPoints));
            for (int i = 0; i < pointList.Length - 3; i++)
            {
                newPoints.AddRange(GenerarBSpline2D(ref pointList[i], ref pointList[i + 1], ref pointList[i + 2], ref pointList[i + 3], stepsPerPoints));
            }
            newPoints.AddRange(GenerarBSpline2D(ref pointList[pointList.Length - 3], ref pointList[pointList.Length - 2], ref pointList[pointList.Length - 1], ref pointList[pointList.Length - 1], stepsPerPoints));

             return newPoints.ToArray();
          }

        private Vector2[] GenerarBSpline2D(ref Vector2 p1,ref Vector2 p2, ref Vector2 p3, ref Vector2 p4,int divisions)
        {
            Vector2[] points = new Vector2[divisions];
            float[] h1 = new float[4], h2 = new float[4];
            float temp3 = 6.0f;
            temp3 = 1.0f / temp3;
          // t is stepped as i*deltaT instead of i/divisions, so results can differ from
          // GenerarBSpline only by float rounding.
          float deltaT = 1.0f/(divisions);

            h1[0] = ((-1.0f * p1.x) + (3.0f * p2.x) + (-3.0f * p3.x) + p4.x) * temp3;
            h1[1] = ((3.0f * p1.x) + (-6.0f * p2.x) + (3.0f * p3.x)) * temp3;
            h1[2] = ((-3.0f * p1.x) + (3.0f * p3.x)) * temp3;
            h1[3] = (p1.x + (4 * p2.x) + p3.x) * temp3;
            h2[0] = ((-1.0f * p1.y) + (3.0f * p2.y) + (-3.0f * p3.y) + p4.y) * temp3;
            h2[1] = ((3.0f * p1.y) + (-6.0f * p2.y) + (3.0f * p3.y)) * temp3;
            h2[2] = ((-3.0f * p1.y) + (3.0f * p3.y)) * temp3;
            h2[3] = (p1.y + (4 * p2.y) + p3.y) * temp3;

            points[0].x = h1[3];
            points[0].y = h2[3];

          for (int i = 1; i < divisions; i++)
          {
            float t = i*deltaT;
            points[i].x = h1[3] + t * (h1[2] + t * (h1[1] + t * h1[0]));
            points[i].y = h2[3] + t * (h2[2] + t * (h2[1] + t * h2[0]));
          }

            return points;
          }
  }
}
