/*
 * Static helpers that treat Unity's x and z axes as a flat ground plane, plus 2D segment, line and
 * rectangle tests and a text-to-vector parser. Angles go in and come out in degrees and are
 * converted with a literal pi.
 */
using System;
using UnityEngine;
 
public class NkArithmetic
{
    public NkArithmetic()
    {
    }
 
    public static Vector2 ParseVec2FromVec3(Vector3 vec)
    {
        return new Vector2(vec.x, vec.z);
    }
 
    /// <summary>
    /// Example: (0,5,0) and (3,9,-4) give 3 + 4 = 7; y never counts.
    /// </summary>
    public static double Distance2DFromVec3_Manhattan(Vector3 v1, Vector3 v2)
    {
        return System.Math.Abs(v1.x - v2.x) + System.Math.Abs(v1.z - v2.z);
    }

    public static double Distance2DFromVec3(Vector3 v1, Vector3 v2)
    {
        Vector3 delta = v1 - v2;
        return System.Math.Sqrt((double)(delta.x * delta.x + delta.z * delta.z));
    }

    /// <summary>
    /// Bearing from pos1 to pos2, measured from +z toward +x and shifted into 0..360. A target
    /// along -x gives -90, which is returned as 270.
    /// </summary>
    public static double GetAngle(Vector3 pos1, Vector3 pos2)
    {
        double radian = System.Math.Atan2(pos2.x - pos1.x, pos2.z - pos1.z);
        double angle = radian * 180.0 / 3.141592653589793;
        if (angle < 0.0)
            angle += 360.0;
        return angle;
    }

    /// <summary>
    /// Unsigned angle at pivot, 0..180, from the dot product in the x-z plane; a point equal to the
    /// pivot makes it 0/0 and the result is NaN.
    /// </summary>
    public static double GetAngle(Vector3 pivot, Vector3 outA, Vector3 outB)
    {
        double xA = outA.x;
        double xP = pivot.x;
        double xB = outB.x;
        double yA = outA.z;
        double yP = pivot.z;
        double yB = outB.z;
        double xPA = xA - xP;
        double xPB = xB - xP;
        double yPA = yA - yP;
        double yPB = yB - yP;
        double fInnerPrd = xPA * xPB + yPA * yPB;
        double lenPA = System.Math.Sqrt((xA - xP) * (xA - xP) + (yA - yP) * (yA - yP));
        double lenPB = System.Math.Sqrt((xB - xP) * (xB - xP) + (yB - yP) * (yB - yP));
        double fTheta = System.Math.Acos(fInnerPrd / (lenPA * lenPB));
        double angle = fTheta * 180.0 / 3.141592653589793;
        return angle;
    }
 
    /// <summary>
    /// Rotates about the origin from +x toward +z, and y comes out 0. Example: (1,0,0) at 90 gives
    /// about (0,0,1).
    /// </summary>
    public static Vector3 RotateAngle(Vector3 pt, double angle)
    {
        double rotateAngle = angle * 3.141592653589793 / 180.0;
        Vector3 rotated = Vector3.zero;
        rotated.x = (float)((double)pt.x * System.Math.Cos(rotateAngle) - (double)pt.z * System.Math.Sin(rotateAngle));
        rotated.z = (float)((double)pt.x * System.Math.Sin(rotateAngle) + (double)pt.z * System.Math.Cos(rotateAngle));
        return rotated;
    }
 
    /// <summary>
    /// Returns target when it is within maxDegDelta degrees; otherwise turns cur by exactly that
    /// much in the x-z plane and keeps cur.y.
    /// </summary>
    public static Vector3 RotateTowards(Vector3 cur, Vector3 target, double maxDegDelta)
    {
        if (cur == target)
        {
            return cur;
        }
        double fAngle = (double)Vector3.Angle(cur, target);
        if (maxDegDelta > fAngle)
        {
            return target;
        }
        // The sign of the 2D cross product picks the turn: positive means target lies
        // counterclockwise from cur, so the angle stays positive.
        double theta = (double)(-(double)target.x) * (double)cur.z + (double)target.z * (double)cur.x;
        if (theta < 0.0)
            fAngle = -maxDegDelta;
        else
            fAngle = maxDegDelta;
 
        double rotateAngle = fAngle * 3.141592653589793 / 180.0;
        Vector3 pt = cur;
        pt.x = (float)((double)cur.x * System.Math.Cos(rotateAngle) - (double)cur.z * System.Math.Sin(rotateAngle));
        pt.z = (float)((double)cur.x * System.Math.Sin(rotateAngle) + (double)cur.z * System.Math.Cos(rotateAngle));
        return pt;
    }

    /// <summary>
    /// y serves as scratch space and is then cleared: (x,z) becomes (z,-x), so (1,_,0) gives
    /// (0,0,-1).
    /// </summary>
    public static void RotateRight90(ref Vector3 pt)
    {
        pt.y = pt.x * -1f;
        pt.x = pt.z;
        pt.z = pt.y; 
        pt.y = 0f;
    }
    public static void RotateLeft90(ref Vector3 pt)
    {
        pt.y = pt.x;
        pt.x = pt.z * -1f;
        pt.z = pt.y; 
        pt.y = 0f;
    }
    /// <summary>
    /// Twice the signed triangle area in the x-z plane; it is positive when the three points turn
    /// counterclockwise, e.g. (0,0),(1,0),(0,1) gives 1.
    /// </summary>
    public static double CCW(Vector3 lineSrc, Vector3 lineDst, Vector3 target)
    {
        double result = lineSrc.x * lineDst.z + lineDst.x * target.z + target.x * lineSrc.z
                      - (lineSrc.x * target.z + lineDst.x * lineSrc.z + target.x * lineDst.z);
        return result;
     }
    /// <summary>
    /// width is the offset to each side of the start-end line. The corners are ordered so that an
    /// inside point scores non-negative on all four edges, and points on an edge count as inside.
    /// </summary>
    public static bool GetBoxInPoint(Vector3 start, Vector3 end, float width, Vector3 pt)
    {
        Vector3 normalized = (end - start).normalized;
        Vector3 boxRotateWidthVec = normalized * width;
        RotateLeft90(ref boxRotateWidthVec);
        Vector3 p1 = start + boxRotateWidthVec;
        Vector3 p2 = start - boxRotateWidthVec;
        Vector3 p3 = end - boxRotateWidthVec;
        Vector3 p4 = end + boxRotateWidthVec;
        if (CCW(p1, p2, pt) < 0.0 || CCW(p2, p3, pt) < 0.0 || CCW(p3, p4, pt) < 0.0 || CCW(p4, p1, pt) < 0.0)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// A hit needs both parameters r and s in 0..1, ends included. Parallel or collinear segments
    /// give false, as do segments sharing their first point, where both numerators are 0.
    /// </summary>
    public static bool IsIntersection(Vector2 AP1, Vector2 AP2, Vector2 BP1, Vector2 BP2)
    {
        //Denominator
        double Denominator = (BP2.y - BP1.y) * (AP2.x - AP1.x) - (BP2.x - BP1.x) * (AP2.y - AP1.y);
        if (Denominator == 0) return false;
        //Numerator.X
        double numeratorX = ((BP2.x - BP1.x) * (AP1.y - BP1.y)) - ((BP2.y - BP1.y) * (AP1.x - BP1.x));
        //Numerator.Y
        double numeratorY = ((AP2.x - AP1.x) * (AP1.y - BP1.y)) - ((AP2.y - AP1.y) * (AP1.x - BP1.x));
 
        double r = numeratorX / Denominator;
        double s = numeratorY / Denominator;
        if (r < 0 || r > 1 || s < 0 || s > 1) return false;
        if (numeratorX == 0 && numeratorY == 0) return false;
        return true;
    }
    /// <summary>
    /// Needs exactly three comma-separated parts, e.g. "1,2,3", and otherwise returns Vector3.zero.
    /// Convert.ToSingle uses the current culture and throws on parts it cannot parse.
    /// </summary>
    public static Vector3 stringToVector3(string str)
    {
        string[] temp = str.Split(',');
        if (temp.Length == 3)
        {
            return new Vector3
            {
                x = Convert.ToSingle(temp[0]),
                y = Convert.ToSingle(temp[1]),
                z = Convert.ToSingle(temp[2])
            };
        }
        else
        {
            return Vector3.zero;
        }
    }

    /// <summary>
    /// Intersects the infinite lines by slope and intercept, and handles vertical lines by x alone;
    /// two vertical lines give (-1,-1). Example: (0,0)-(2,2) and (0,2)-(2,0) give slopes 1 and -1
    /// and the point (1,1).
    /// </summary>
    public static Vector2 GetIntersectPoint2D(Vector2 x1, Vector2 x2, Vector2 x3, Vector2 x4)
    {
        float a = 0, b = 0, c = 0, d = 0, e = 0, f = 0;
        if (x1.x == x2.x)
        {
            c = x1.x;
        }
        else
        {
            a = ((x2.y - x1.y) / (x2.x - x1.x));
            b = x1.y - a * x1.x;
        }
        if (x3.x == x4.x)
        {
            f = x3.x;
        }
        else
        {
            d = ((x4.y - x3.y) / (x4.x - x3.x));
            e = x3.y - d * x3.x;
        }
        Vector2 ans = Vector2.zero;
        if (x1.x == x2.x && x3.x == x4.x)
        {
            return new Vector2(-1, -1);
        }
        if (x1.x == x2.x)
        {
            ans = new Vector2(c, d * c + e);
        }
        else if (x3.x == x4.x)
        {
            ans = new Vector2(f, a * f + b);
        }
        else
        {
            ans.x = -(b - e) / (a - d);
            ans.y = a * ans.x + b;
        }
        return ans; 
    }
    /// <summary>
    /// Each rectangle is given as min corner then max corner; shared edges count as overlap.
    /// </summary>
    public static bool IsIntersectRect(int x1, int y1, int x2, int y2, int x3, int y3, int x4, int y4)
    {
        if (x2 >= x3 && x1 <= x4 && y2 >= y3 && y1 <= y4)
            return true;
        else return false;
    }
}
