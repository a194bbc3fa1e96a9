/*
 * Tests 2D integer shapes for overlap. Polygons are vertex lists in order, closed from the last
 * vertex back to the first. OccurCollision checks whether any bullet point lies inside the fish
 * polygon or any fish vertex lies inside the bullet polygon, both through the ray-crossing count
 * in PtInRegion. PtInCircle tests each polygon edge against a circle, and TwoPolygonIntersect
 * tests every pair of edges with TwoLineIntersect. AlgorithmColl.GetLength gives the distance
 * between two points. Several steps divide in integer arithmetic.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


namespace Happy_BuYu.Game
{
    public class CollisionPoint
    {
        public int x;
        public int y;

        public CollisionPoint()
        {
            x = 0;
            y = 0;
        }

        public CollisionPoint(int iX, int iY)
        {
            x = iX;
            y = iY;
        }

        public override string ToString()
        {
            return ("x:" + x + "y:" + y);
        }
    }


    public class AlgorithmColl
    {
        private AlgorithmColl()
        {
        }

        //return the distance of the two Collision Point
        public static double GetLength(CollisionPoint ptStart, CollisionPoint ptEnd)
        {
            // For example, (0,0) to (3,4) gives sqrt(9 + 16) = 5.
            int iDx = ptStart.x - ptEnd.x;
            int iDy = ptStart.y - ptEnd.y;
            float fFirstPow = iDx * iDx;
            float fSecondPow = iDy * iDy;
            return Math.Sqrt(fFirstPow + fSecondPow);
        }
    }

    ////Fish Collision Algorithm, support collion detect between circle and circle, circle and polygon, polygon and polygon
    public class BY_FishCollision
    {
        public BY_FishCollision()
        {

        }

        public static bool OccurCollision(List<CollisionPoint> vPtFish, List<CollisionPoint> vPtBullet)
        { 
            int i;
            bool bBulletInFish = false;
            bool bFishInBullet = false;

            // A list needs at least three points to be tested as a polygon. If neither list has
            // three, the result is false.
            if (vPtFish.Count >= 3) //多边形
            {
                for (i = 0; i < vPtBullet.Count; i++) //子弹点是否在鱼内
                {
                    // Any positive result from PtInRegion counts as inside, so points on an edge
                    // or a vertex collide too.
                    if (PtInRegion(vPtFish, vPtBullet[i].x, vPtBullet[i].y) > 0)
                    {
                        bBulletInFish = true;
                        break;
                    }
                }
            }

            // Containment is checked both ways. Shapes whose edges cross while no vertex of either
            // lies inside the other are not reported.
            if (vPtBullet.Count >= 3) //多边形
            {
                for (i = 0; i < vPtFish.Count; i++) //鱼的顶点是否在子弹内
                {
                    if (PtInRegion(vPtBullet, vPtFish[i].x, vPtFish[i].y) > 0)
                    {
                        bFishInBullet = true;
                        break;
                    }
                }
            }

            if (bBulletInFish || bFishInBullet)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        //circle and polygon
        public static bool PtInCircle(List<CollisionPoint> vPtObject, CollisionPoint ptCircle, int iRound)
        {
            int iPolygonPtNum = vPtObject.Count;

            int idx1 = 0; //顶点i
            int idx2 = 0; //顶点i+1
            float dis1 = 0;
            float fSlop = 0;
            int k = 0;
            int fN = 0;
            int fA = 0;
            int fB = 0;
            float SQ = 0.0f;
            int x1 = 0;
            int x2 = 0;
            int y1 = 0;
            int y2 = 0;

            // An edge counts when the center lies within iRound of the edge's infinite line, and
            // the circle's crossings with that line are not both beyond the same end of the edge.
            for (int i = 0; i < iPolygonPtNum; i++)
            {
                idx1 = i;
                idx2 = (i + 1 == iPolygonPtNum) ? 0 : (i + 1);
                if (idx1 == iPolygonPtNum - 1)
                    idx2 = idx1 - iPolygonPtNum + 1;
                dis1 = FishDistance(vPtObject[idx1], vPtObject[idx2], ptCircle);
                if (dis1 > iRound)
                    continue;
                // A vertical edge has no slope, so it is solved for y: the circle meets the line x
                // = edge x at center y ± sqrt(r² - dx²).
                if (vPtObject[idx2].x - vPtObject[idx1].x == 0) //垂线
                {
                    SQ = iRound * iRound - ((vPtObject[idx1].x - ptCircle.x) * (vPtObject[idx1].x - ptCircle.x));
                    if (SQ >= 0)
                    {
                        y1 = ptCircle.y + (int)Math.Sqrt(SQ);
                        y2 = ptCircle.y - (int)Math.Sqrt(SQ);
                    }
                    else
                    {
                        // With no real root, both values are set very low, so the range test below
                        // skips the edge.
                        y1 = int.MinValue + 279;
                        y2 = int.MinValue + 279;
                    }

                    // The edge is skipped only when both endpoints lie above both crossings or
                    // below both; anything else is a hit.
                    if ((vPtObject[idx1].y > y1 && vPtObject[idx1].y > y2 && vPtObject[idx2].y > y1 && vPtObject[idx2].y > y2)
                        || (vPtObject[idx1].y < y1 && vPtObject[idx1].y < y2 && vPtObject[idx2].y < y1 && vPtObject[idx2].y < y2))
                    {
                        continue;
                    }
                    else
                        return true;

                }
                // Other edges use the line y = fSlop * x + k. Putting it into the circle equation
                // gives fN*x² - fB*x + fA = 0, which is solved with the quadratic formula.
                fSlop = (float)(vPtObject[idx2].y - vPtObject[idx1].y) / (vPtObject[idx2].x - vPtObject[idx1].x);
                k = vPtObject[idx2].y - (int)(fSlop * vPtObject[idx2].x);
                fA = (ptCircle.x * ptCircle.x) + (k - ptCircle.y) * (k - ptCircle.y) - iRound * iRound;
                fB = (int)(2 * ptCircle.x - 2 * fSlop * (k - ptCircle.y));
                fN = (int)(1 + fSlop * fSlop);
                // For example, center (0,0), r 5 and an edge from (-10,3) to (10,3) give fA -16,
                // fB 0, fN 1 and SQ 64. That yields crossings at x 4 and -4, which lie inside the
                // edge's span, so the result is true.
                SQ = fB * fB - 4 * fN * fA;
                if (SQ >= 0)
                {
                    dis1 = (float)Math.Sqrt(SQ);
                    x1 = (int)(fB + dis1) / (2 * fN);
                    x2 = (int)(fB - dis1) / (2 * fN);
                }
                else
                {
                    // With no real root, the crossings are set far left of any edge, so the range
                    // test skips it.
                    x1 = int.MinValue / 2;
                    x2 = int.MinValue / 2;
                }

                if ((vPtObject[idx1].x > x1 && vPtObject[idx1].x > x2 && vPtObject[idx2].x > x1 && vPtObject[idx2].x > x2)
                    || (vPtObject[idx1].x < x1 && vPtObject[idx1].x < x2 && vPtObject[idx2].x < x1 && vPtObject[idx2].x < x2))
                {
                    continue;
                }
                else
                    return true;
            }

            return false;
        }


        //polygon and polygon
        public static bool TwoPolygonIntersect(List<CollisionPoint> vPtPolygon1, List<CollisionPoint> vPtPolygon2)
        {
            // Each edge of the first polygon is tested against each edge of the second, and the
            // first crossing returns true. A polygon lying wholly inside the other crosses no edge
            // and gives false.
            for (int iPolygon1pt = 0; iPolygon1pt < vPtPolygon1.Count; iPolygon1pt++)
            {
                int p1_idx = iPolygon1pt;
                int p2_idx = iPolygon1pt + 1;
                if (p2_idx >= vPtPolygon1.Count)
                {
                    p2_idx = 0;
                }

                for (int iPolygon2pt = 0; iPolygon2pt < vPtPolygon2.Count; iPolygon2pt++)
                {
                    int p3_idx = iPolygon2pt;
                    int p4_idx = iPolygon2pt + 1;

                    if (p4_idx >= vPtPolygon2.Count)
                    {
                        p4_idx = 0;
                    }

                    bool bIntersect = TwoLineIntersect(vPtPolygon1[p1_idx], vPtPolygon1[p2_idx], vPtPolygon2[p3_idx], vPtPolygon2[p4_idx]);
                    if (bIntersect)
                        return bIntersect;
                }
            }

            return false;
        }


        //A rayline towards positive x direction is drawed from the point
        private static int PtInRegion(List<CollisionPoint> vPtObject, int iX, int iY)
        {
            // Returns the parity of edges crossed by a ray toward +x, as 0 or 1. Returns 2 when
            // the point is on a vertex and 3 when it lies on an edge.
            int idx1 = 0;
            int idx2 = 0;
            int xx = 0;
            int num = 0;
            int count1 = vPtObject.Count;
            // bRight, bLeft, bTop and bBottom record that some edge was skipped for lying left of,
            // right of, below or above the point. With all four set and an even count, the result
            // is forced to 2.
            bool bLeft = false;
            bool bRight = false;

            bool bTop = false;
            bool bBottom = false;

            for (int i = 0; i < count1; i++)
            {
                idx1 = i;
                if (i + 1 == count1)
                {
                    idx2 = 0;
                }
                else
                {
                    idx2 = i + 1;
                }

                // An edge wholly left of the point can't meet a ray going right.
                if (iX > Math.Max(vPtObject[idx1].x, vPtObject[idx2].x))
                {
                    bRight = true;
                    continue;
                }
                else if (iX < Math.Min(vPtObject[idx1].x, vPtObject[idx2].x)
                    && (iY > Math.Max(vPtObject[idx1].y, vPtObject[idx2].y) || iY < Math.Min(vPtObject[idx1].y, vPtObject[idx2].y)))
                {
                    // an edge wholly right of the point is skipped only when the ray passes above or
                    // below it; one the ray crosses is counted below
                    bLeft = true;
                    continue;
                }
                else if (iY > vPtObject[idx1].y && iY > vPtObject[idx2].y)
                {
                    // Edges wholly below or above the point's row are skipped, here and in the
                    // next branch.
                    bTop = true;
                    continue;
                }
                else if (iY < vPtObject[idx1].y && iY < vPtObject[idx2].y)
                {
                    bBottom = true;
                    continue;
                }

                if (iY == vPtObject[idx1].y && iX == vPtObject[idx1].x || iY == vPtObject[idx2].y && iX == vPtObject[idx2].x) //point is on vertex
                {
                    return 2;
                }
                else if (iY == vPtObject[idx1].y && iY == vPtObject[idx2].y) //manhatton direction
                {
                    // A horizontal edge on the point's row: a point strictly inside its span lies
                    // on the edge. Left of it, the vertices before and after the edge are checked
                    // to add a crossing, and i++ skips the following edge.
                    if (iX > Math.Max(vPtObject[idx1].x, vPtObject[idx2].x))
                    {
                        continue;
                    }
                    else if (iX < Math.Max(vPtObject[idx1].x, vPtObject[idx2].x) && iX > Math.Min(vPtObject[idx1].x, vPtObject[idx2].x))
                    {
                        return 3;
                    }
                    else
                    {
                        if (i - 1 < 0)
                        {
                            idx1 = count1 - 1;
                        }
                        else
                        {
                            idx1 = i - 1;
                        }

                        if (i + 2 >= count1)
                        {
                            idx2 = i + 2 - count1;
                        }
                        else
                        {
                            idx2 = i + 2;
                        }

                        i++;

                        if (iY < Math.Max(vPtObject[idx1].y, vPtObject[idx2].y) || iY > Math.Min(vPtObject[idx1].y, vPtObject[idx2].y))
                        {
                            num++;
                        }
                    }
                }
                else if (iY == vPtObject[idx1].y)
                {
                    // The ray passes through the edge's start vertex, which is counted only when
                    // it is right of the point.
                    if (iX < vPtObject[idx1].x)
                    {
                        num++;

                    }
                    else
                    {
                        continue;
                    }
                }
                else if (iY == vPtObject[idx2].y)
                {
                    // The ray hits the edge's end vertex. If both neighbours, vertices i and i+2,
                    // lie on the same side of the row, a crossing is counted here. The next edge's
                    // start vertex adds another, so a touch counts twice while a real crossing
                    // counts once.
                    if (iX > vPtObject[idx2].x)
                    {
                        continue;
                    }
                    else
                    {
                        idx1 = i;

                        if (i + 2 >= count1)
                        {
                            idx2 = i + 2 - count1;
                        }
                        else
                        {
                            idx2 = i + 2;
                        }
                        if (iY > Math.Max(vPtObject[idx1].y, vPtObject[idx2].y) || iY < Math.Min(vPtObject[idx1].y, vPtObject[idx2].y))
                        {
                            num++;
                        }
                    }
                }
                else if (iX <= Math.Min(vPtObject[idx1].x, vPtObject[idx2].x))
                {
                    // The edge spans the row and lies wholly right of the point, so the ray
                    // crosses it.
                    num++;
                }
                else
                {
                    //caculate whether the ray intersect with the edge
                    xx = vPtObject[idx1].x + (((vPtObject[idx2].x - vPtObject[idx1].x) * (iY - vPtObject[idx1].y)) / (vPtObject[idx2].y - vPtObject[idx1].y));

                    // xx is the edge's x at the point's row, found with integer division. Equal to
                    // iX means the point is on the edge; greater means the crossing is right of
                    // the point.
                    if (xx == iX)
                    {
                        return 3;
                    }
                    else if (xx > iX)
                    {
                        num++;
                    }
                    else
                    {
                        continue;
                    }
                }
            }

            if (num % 2 == 0 && bLeft && bRight && bTop && bBottom)
            {
                return 2;
            }

            else
            {
                // For example, square (0,0),(10,0),(10,10),(0,10) with point (5,5): only the right
                // edge is counted, so num is 1 and 1 is returned.
                return num % 2;
            }
        }

        private static float FishDistance(CollisionPoint ptA, CollisionPoint ptB, CollisionPoint ptCircle) //点到直线的距离，直线不一定是L2,直线是两点不同时
        {
            // Distance from the center to the infinite line through ptA and ptB, written as A*x +
            // B*y + C = 0. For example, (0,0), (10,0) and center (5,3) give |30| / 10 = 3. ptA and
            // ptB must differ, or the divisor is 0.
            int A = ptA.y - ptB.y;
            int B = ptB.x - ptA.x;
            int C = ptA.x * ptB.y - ptB.x * ptA.y;
            float dis = (float)Math.Sqrt(A * A + B * B);
            return Math.Abs(A * ptCircle.x + B * ptCircle.y + C) / dis;
        }

        private static double Mulpti(CollisionPoint ps, CollisionPoint pe, CollisionPoint p)
        {
            // Cross product of ps→pe and ps→p. It is positive when p is left of the direction
            // ps→pe, negative when right and 0 on the line; for example, (0,0), (1,0), (0,1) gives
            // 1.
            double mulpti = (pe.x - ps.x) * (p.y - ps.y) - (p.x - ps.x) * (pe.y - ps.y);
            return mulpti;
        }

        private static bool TwoLineIntersect(CollisionPoint p1, CollisionPoint p2, CollisionPoint p3, CollisionPoint p4)
        {
            // Bounding boxes must overlap, and each segment's endpoints must lie on opposite sides
            // of the other's line. Products of 0 let touching segments count as intersecting.
            if (Math.Max(p1.x, p2.x) >= Math.Min(p3.x, p4.x)
                && Math.Max(p3.x, p4.x) >= Math.Min(p1.x, p2.x)
                && Math.Max(p1.y, p2.y) >= Math.Min(p3.y, p4.y)
                && Math.Max(p3.y, p4.y) >= Math.Min(p1.y, p2.y)
                && Mulpti(p1, p2, p3) * Mulpti(p1, p2, p4) <= 0
                && Mulpti(p3, p4, p1) * Mulpti(p3, p4, p2) <= 0)
                return true;
            else
                return false;
        }
    }
}
