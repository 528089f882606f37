/*
 * Runs BaseDraw end to end on text written to fresh temp files: loading DWG text and XML, drawing
 * to a bitmap, and moving, resizing, turning, mirroring and cloning a loaded shape. Render draws
 * on a white 100 by 100 bitmap that Dark probes for ink. Loaded numbers are expected at a tenth of
 * their written value, so "200,100" becomes (20, 10).
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using ScenseBase;
using TorriRen;
using Xunit;
using static DrawItemTests;

public class BaseDrawTests
{
    // A pline in the middle and one as the last record, each written as the code's example writes it.
    const string Dwg = "pline;1;0,0;200,0;200,100;|line;0,0;200,100|circle;100,50;50|arc;100,50;50;0;1.5707964|pline;0;0,0;100,100;";

    static string Write(string name, string text)
    {
        // A fresh directory per call keeps same-named files, such as shape.xml, apart.
        string dir = Path.Combine(Path.GetTempPath(), "torriren-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        string path = Path.Combine(dir, name);
        File.WriteAllText(path, text);
        return path;
    }

    static BaseDraw Load(string dwg)
    {
        BaseDraw shape = new BaseDraw();
        Assert.True(shape.LoadDwg(Write("shape.dwg", dwg)));
        return shape;
    }

    [Fact]
    public void LoadDwg_ReadsEveryRecordAndBounds()
    {
        BaseDraw shape = Load(Dwg);
        Assert.Equal(new[] { "pline", "line", "circle", "arc", "pline" }, shape.Objects.ConvertAll(o => o.Name));
        pline first = (pline)shape.Objects[0];
        Assert.Equal(1, first.Close);
        Assert.Equal(3, first.points.Count);
        // 200 comes back as 20 and radius 50 as 5, while the arc's end angle stays in radians.
        Assert.Equal(20f, first.points[1].X);
        Assert.Equal(2, ((pline)shape.Objects[4]).points.Count);
        Assert.Equal(5f, ((circle)shape.Objects[2]).R);
        arc a = (arc)shape.Objects[3];
        Assert.Equal(5f, a.R);
        Assert.Equal(1.5707964f, a.EndAngle);
        // Together the records span (0,0) to (20,10), whose middle is the center.
        Assert.Equal(new RectangleF(0, 0, 20, 10), shape.DwgBodyRect);
        Assert.Equal(10f, shape.Center.X);
        Assert.Equal(5f, shape.Center.Y);
        // A file of more than 7000 bytes keeps its last record.
        shape = Load(string.Concat(Enumerable.Repeat("line;0,0;200,100|", 500)) + "circle;100,50;50");
        // 500 records of 17 characters plus 16 more make 8516 bytes.
        Assert.Equal(501, shape.Objects.Count);
        Assert.Equal("circle", shape.Objects[500].Name);
    }

    [Fact]
    public void LoadDwg_MissingFileGivesFalse()
    {
        Assert.False(new BaseDraw().LoadDwg(Path.Combine(Path.GetTempPath(), "no-such-shape.dwg")));
    }

    const string Xml = "<cxshapes length=\"300\" width=\"200\" height=\"50\">"
        + "<shape type=\"pline\"><vertex pos=\"0,0\"/><vertex pos=\"200,0\"/><vertex pos=\"200,100\"/></shape>"
        + "<shape type=\"line\"><vertex pos=\"0,0\"/><vertex pos=\"200,100\"/></shape>"
        + "<shape type=\"circle\" center=\"100,50\" radius=\"50\"/>"
        + "<shape type=\"arc\" center=\"100,50\" radius=\"50\" startangle=\"0\" endangle=\"90\"/>"
        + "</cxshapes>";

    [Fact]
    public void LoadXML_ReadsShapesAnglesInRadiansAndSize()
    {
        BaseDraw shape = new BaseDraw();
        Assert.True(shape.LoadXML(Write("shape.xml", Xml)));
        Assert.Equal(new[] { "pline", "line", "circle", "arc" }, shape.Objects.ConvertAll(o => o.Name));
        Assert.Equal(3, ((pline)shape.Objects[0]).points.Count);
        Assert.Equal(5f, ((circle)shape.Objects[2]).R);
        arc a = (arc)shape.Objects[3];
        Assert.Equal(5f, a.R);
        // endangle 90 comes back as PI/2, so XML angles are in degrees, unlike the DWG text.
        Assert.Equal(Math.PI / 2, a.EndAngle, 5);
        // The root's length, width and height attributes, joined by '*'.
        Assert.Equal("300*200*50", shape.XML_WHL);
        Assert.Equal(new RectangleF(0, 0, 20, 10), shape.DwgBodyRect);
        Assert.Equal(10f, shape.Center.X);
    }

    [Fact]
    public void LoadXML_RefusesMissingFileOtherNameAndOtherRoot()
    {
        Assert.False(new BaseDraw().LoadXML(Path.Combine(Path.GetTempPath(), "no-such-shape.xml")));
        // The same XML under a .txt name is refused, so the name counts too.
        Assert.False(new BaseDraw().LoadXML(Write("shape.txt", Xml)));
        BaseDraw other = new BaseDraw();
        Assert.False(other.LoadXML(Write("shape.xml", "<shapes><shape type=\"circle\" center=\"0,0\" radius=\"5\"/></shapes>")));
        Assert.Empty(other.Objects);
    }

    static bool Dark(Bitmap bmp, int x, int y)
    {
        // A 3 by 3 block and red under 160 tolerate anti-aliased or one-pixel-off strokes.
        for (int i = x - 1; i <= x + 1; i++)
            for (int j = y - 1; j <= y + 1; j++)
                if (bmp.GetPixel(i, j).R < 160)
                    return true;
        return false;
    }

    /// <summary>
    /// before runs after the white fill and ahead of Draw, after runs once Draw returns, both on
    /// the same Graphics.
    /// </summary>
    static Bitmap Render(BaseDraw shape, Action<Graphics> before = null, Action<Graphics> after = null)
    {
        Bitmap bmp = new Bitmap(100, 100);
        using (Graphics g = Graphics.FromImage(bmp))
        {
            g.Clear(Color.White);
            if (before != null) before(g);
            shape.Draw(g);
            if (after != null) after(g);
        }
        return bmp;
    }

    [Fact]
    public void Draw_DrawsEachItem()
    {
        // line y=50; closed pline (10,10) (90,10) (90,30); circle (50,50) r 20; quarter arc (50,50) r 30 from 0 to 90 degrees.
        Bitmap bmp = Render(Load("line;100,500;900,500|pline;1;100,100;900,100;900,300;|circle;500,500;200|arc;500,500;300;0;1.5707964"));
        // The closing segment from (90,30) to (10,10) crosses x=50 at y=20; (71,71) sits at 45
        // degrees, radius 30, from (50,50).
        Assert.True(Dark(bmp, 20, 50));
        Assert.True(Dark(bmp, 50, 10));
        Assert.True(Dark(bmp, 50, 20));  // the closing segment
        Assert.True(Dark(bmp, 50, 70));
        Assert.True(Dark(bmp, 71, 71));
        Assert.False(Dark(bmp, 29, 71)); // outside the arc's angles
        Assert.False(Dark(bmp, 10, 90));
    }

    [Fact]
    public void Draw_TurnsAndScalesAboutCenterAndGivesBackCallerTransform()
    {
        BaseDraw shape = Load("line;100,500;900,500");
        // The line (10,50)-(90,50) about center (50,50), turned a quarter and halved, stands from
        // (50,30) to (50,70); the caller's shift (3,4) moves it to x=53, y 34 to 74.
        shape.setAngle((float)Math.PI / 2);
        shape.setScale(0.5f, 0.5f);
        float[] elements = null;
        Bitmap bmp = Render(shape, g => g.TranslateTransform(3, 4), g => elements = g.Transform.Elements);
        // After Draw only the caller's translation is left.
        Assert.Equal(new float[] { 1, 0, 0, 1, 3, 4 }, elements);
        Assert.True(Dark(bmp, 53, 45));
        Assert.True(Dark(bmp, 53, 70));
        Assert.False(Dark(bmp, 53, 25));
        Assert.False(Dark(bmp, 20, 54));
    }

    [Fact]
    public void Move_ShiftsCenterAndItemsByOneOffset()
    {
        BaseDraw shape = Load("line;0,0;200,100");
        line l = (line)shape.Objects[0];
        // The center goes from (10,5) to (20,20), and each item point takes the same (10,15).
        shape.MoveTo(new PointH(20, 20));
        AssertPoint(20, 20, shape.Center);
        AssertPoint(10, 15, l.Start);
        shape.MoveFromTo(new PointH(20, 20), new PointH(25, 20));
        AssertPoint(25, 20, shape.Center);
        AssertPoint(15, 15, l.Start);
        // It shifts by first minus second and returns that offset.
        AssertPoint(0, 1, shape.VALLELIA_Move(new PointH(0, 1), new PointH(0, 0)));
        AssertPoint(25, 21, shape.Center);
        AssertPoint(35, 26, l.End);
        Assert.Equal(new RectangleF(15, 16, 20, 10), shape.DwgBodyRect);
    }

    [Fact]
    public void Resize_SetsScaleFromTargetSizeAndScaleCompounds()
    {
        BaseDraw shape = Load("line;0,0;200,100");
        // Target 40 by 5 over a 20 by 10 body sets scales 2 and 0.5; items only move to center on
        // (50,50), while BodyRect shows the scaled size.
        AssertPoint(40, 45, shape.VALLELIA_SetetBodyRect(40, 5, new PointH(50, 50)));
        AssertPoint(40, 45, ((line)shape.Objects[0]).Start);
        Assert.Equal(new RectangleF(30, 47.5f, 40, 5), shape.BodyRect);
        // Scale multiplies, and 0 and -1 are expected to change nothing: 2 and 0.5 doubled give 4
        // and 1, so 80 by 10.
        shape.Scale(2);
        shape.Scale(0);
        shape.Scale(-1);
        Assert.Equal(new RectangleF(10, 45, 80, 10), shape.BodyRect);
        shape.Scale(0.5f, 3);
        Assert.Equal(new RectangleF(30, 35, 40, 30), shape.BodyRect);
        shape.setScale(1, 1);
        Assert.Equal(new RectangleF(40, 45, 20, 10), shape.BodyRect);
    }

    [Fact]
    public void Rotate_TurnsCenterAboutPointAndSetsAngle()
    {
        BaseDraw shape = Load("line;0,0;200,100");
        // The center turns about (0,5) to (0,15); items aren't turned but shift by that offset
        // (-10,10), and the angle is stored.
        shape.angle(new PointH(0, 5), (float)Math.PI / 2);
        AssertPoint(0, 15, shape.Center);
        AssertPoint(-10, 10, ((line)shape.Objects[0]).Start);
        Assert.Equal(Math.PI / 2, shape.getAngle(), 5);
        Assert.Equal(90f, shape.m_angle, 3);
        // The angle is set to -PI/2, not summed to 0, and the center turns back to (10,5).
        shape.angle(new PointH(0, 5), -(float)Math.PI / 2);
        AssertPoint(10, 5, shape.Center);
        Assert.Equal(-Math.PI / 2, shape.getAngle(), 5);
        shape.angle(0.5f);
        Assert.Equal(0.5, shape.getAngle(), 5);
        shape.setAngle(-1);
        Assert.Equal(-1, shape.getAngle(), 5);
    }

    [Fact]
    public void Mirror_ReflectsItemsAndCenterAboutPoint()
    {
        BaseDraw shape = Load("line;0,0;200,100|circle;100,50;50");
        shape.setAngle(0.5f);
        // About x=30 start 0 goes to 60, end 20 to 40, both centers 10 to 50; the angle flips
        // sign.
        shape.mirror(new PointH(30, 0), Mirror_Type.OnX);
        line l = (line)shape.Objects[0];
        AssertPoint(60, 0, l.Start);
        AssertPoint(40, 10, l.End);
        AssertPoint(50, 5, ((circle)shape.Objects[1]).Center);
        AssertPoint(50, 5, shape.Center);
        Assert.Equal(-0.5, shape.getAngle(), 5);
        shape.mirror(new PointH(0, 20), Mirror_Type.OnY);
        AssertPoint(60, 40, l.Start);
        AssertPoint(50, 35, shape.Center);
        Assert.Equal(0.5, shape.getAngle(), 5);
    }

    [Fact]
    public void Clone_IsIndependentAndKeepsBodyRect()
    {
        BaseDraw shape = Load("line;0,0;200,100|pline;0;0,0;100,100;");
        shape.Scale(2);
        BaseDraw copy = shape.clone();
        Assert.Equal(shape.BodyRect, copy.BodyRect);
        copy.MoveTo(new PointH(100, 100));
        copy.mirror(new PointH(0, 0), Mirror_Type.OnX);
        // Moving and mirroring the copy leaves the original's center, line start and pline point
        // unchanged.
        AssertPoint(10, 5, shape.Center);
        AssertPoint(0, 0, ((line)shape.Objects[0]).Start);
        AssertPoint(10, 10, ((pline)shape.Objects[1]).points[1]);
        Assert.Equal(2, copy.Objects.Count);
    }
}
