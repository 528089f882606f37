/*
 * Checks line, pline, circle and arc one by one through move, rotate, scale, mirror, clone, point
 * lists and bounds, plus DrawItem's static bounds helpers. AssertPoint, shared with BaseDrawTests,
 * and AssertRect compare to three decimals.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ScenseBase;
using TorriRen;
using Xunit;

public class DrawItemTests
{
    internal static void AssertPoint(float x, float y, PointH p)
    {
        Assert.Equal(x, p.X, 3);
        Assert.Equal(y, p.Y, 3);
    }

    static void AssertRect(float x, float y, float w, float h, RectangleF r)
    {
        AssertPoint(x, y, new PointH(r.X, r.Y));
        AssertPoint(w, h, new PointH(r.Width, r.Height));
    }

    [Fact]
    public void Line_MovesRotatesScalesMirrorsClonesAndReports()
    {
        line l = new line();
        l.Start = new PointH(0, 0);
        l.End = new PointH(4, 2);
        // (0,0)-(4,2) moves to (1,1)-(5,3); a quarter turn about (1,1) takes the end offset (4,2)
        // to (-2,4), and doubling gives (-3,9).
        l.move(new PointH(1, 1));
        AssertPoint(1, 1, l.Start);
        l.rotate(new PointH(1, 1), (float)Math.PI / 2);
        AssertPoint(-1, 5, l.End);
        l.scale(new PointH(1, 1), 2);
        AssertPoint(-3, 9, l.End);
        DrawItem copy = l.clone();
        // Mirrors in x=0 then y=3 take start (1,1) to (-1,5) and end to (3,-3).
        l.mirror(new PointH(0, 0), Mirror_Type.OnX);
        AssertPoint(3, 9, l.End);
        l.mirror(new PointH(0, 3), Mirror_Type.OnY);
        AssertPoint(3, -3, l.End);
        Assert.Equal(new RectangleF(-1, -3, 4, 8), l.getRect());
        AssertPoint(-3, 9, ((line)copy).End);
        List<PointH> points = new List<PointH>();
        copy.getPointList(ref points);
        Assert.Equal(2, points.Count);
    }

    [Fact]
    public void Pline_TransformsEveryPointAndCloneKeepsItsOwn()
    {
        pline p = new pline();
        p.Close = 1;
        p.addpoint(new PointH(0, 0));
        p.addpoint(new PointH(2, 0));
        p.addpoint(new PointH(2, 4));
        pline copy = (pline)p.clone();
        // The third point goes to (3,4), half a turn about (1,0) to (-1,-4), halved to (0,-2),
        // reflected to (0,2).
        p.move(new PointH(1, 0));
        p.rotate(new PointH(1, 0), (float)Math.PI);
        p.scale(new PointH(1, 0), 0.5f);
        p.mirror(new PointH(0, 0), Mirror_Type.OnY);
        AssertPoint(0, 2, p.points[2]);
        AssertRect(0, 0, 1, 2, p.getRect());
        Assert.Equal(1, copy.Close);
        AssertPoint(2, 4, copy.points[2]);
        List<PointH> points = new List<PointH>();
        copy.getPointList(ref points);
        // The list holds the item's own points, not copies.
        Assert.Same(copy.points[0], points[0]);
    }

    [Fact]
    public void Circle_ScalesRadiusAndReportsSquare()
    {
        circle c = new circle();
        c.Center = new PointH(5, 5);
        c.R = 2;
        Assert.Equal(new RectangleF(3, 3, 4, 4), c.getRect());
        // Doubling about the origin gives center (10,10) and R 4; the turn takes it to (-10,10),
        // the mirror back.
        c.scale(new PointH(0, 0), 2);
        c.rotate(new PointH(0, 0), (float)Math.PI / 2);
        c.mirror(new PointH(0, 0), Mirror_Type.OnX);
        Assert.Equal(new RectangleF(6, 6, 8, 8), c.getRect());
        circle copy = (circle)c.clone();
        c.move(new PointH(1, 1));
        AssertPoint(10, 10, copy.Center);
    }

    static arc QuarterArc()
    {
        arc a = new arc();
        a.Center = new PointH(0, 0);
        a.R = 2;
        a.StartAngle = 0;
        a.EndAngle = (float)Math.PI / 2;
        // getRect sets the end points, as the shape's load does.
        AssertRect(0, 0, 2, 2, a.getRect());
        return a;
    }

    [Fact]
    public void Arc_RotateKeepsEndPointsOnTheirAngles()
    {
        arc a = QuarterArc();
        // The center's offset (-1,0) from (1,0) turns to (0,-1), and the end angle gains the turn.
        a.rotate(new PointH(1, 0), (float)Math.PI / 2);
        AssertPoint(1, -1, a.Center);
        Assert.Equal(Math.PI, a.EndAngle, 5);
        AssertPoint(a.Center.X + 2 * (float)Math.Cos(a.EndAngle), a.Center.Y + 2 * (float)Math.Sin(a.EndAngle), a.m_endPt);
        a.scale(new PointH(1, -1), 2, 1);
        Assert.Equal(4f, a.R);
    }

    [Fact]
    public void Arc_MirrorMapsAnglesAndCloneKeepsItsOwn()
    {
        arc a = QuarterArc();
        arc copy = (arc)a.clone();
        // About x=1 the center goes to (2,0) and start angle 0 to PI, putting the start point at
        // (0,0).
        a.mirror(new PointH(1, 0), Mirror_Type.OnX);
        AssertPoint(2, 0, a.Center);
        Assert.Equal(Math.PI, a.StartAngle, 5);
        AssertPoint(0, 0, a.m_startPt);
        a.mirror(new PointH(0, 1), Mirror_Type.OnY);
        Assert.Equal(-Math.PI / 2, a.EndAngle, 5);
        a.move(new PointH(1, 0));
        // Center (2,2) moved to (3,2), with end angle -PI/2 and radius 2, gives (3,0).
        AssertPoint(3, 0, a.m_endPt);
        AssertPoint(0, 0, copy.Center);
        AssertPoint(2, 0, copy.m_startPt);
    }

    [Fact]
    public void TworectoOneAndCheck_GiveBounds()
    {
        Assert.Equal(new RectangleF(0, 0, 4, 4), DrawItem.tworectoOne(new RectangleF(0, 0, 2, 2), new RectangleF(1, 1, 3, 3)));
        // check spans x -1 to 3 and y 0 to 5.
        Assert.Equal(new RectangleF(-1, 0, 4, 5), DrawItem.check(new List<PointH> { new PointH(3, 0), new PointH(-1, 5), new PointH(0, 2) }));
        Assert.Equal(new RectangleF(0, 0, 0, 0), DrawItem.check(new List<PointH>()));
    }
}
