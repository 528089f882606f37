/*
 * Defines a small family of 2D shapes (a straight segment, an open or closed polyline, a full
 * circle and a circular arc) that share one base type. The base type's virtual methods draw onto a
 * GDI+ Graphics, report a bounding RectangleF, list key points, and move, rotate, scale, mirror or
 * clone the shape. The base versions do nothing or return empty results, so a subclass only gains
 * a behaviour it overrides; of the shapes here only arc overrides the two-factor scale. Move,
 * rotate and scale pass each stored point through the Geometry helper and keep the result, while
 * mirror writes reflected coordinates straight into the point objects. The arc keeps its angles in
 * radians and caches its two end points, which getRect and move recompute from the center, radius
 * and angles.
 */
using System;
using System.Collections.Generic;
using ScenseBase;
using System.Drawing;
using System.Drawing.Drawing2D;


namespace TorriRen
{
    /// <summary>
    /// Every virtual here is a no-op, clone returns null and getRect returns an empty rectangle at
    /// the origin, so callers get these results from any subclass that does not override them.
    /// </summary>
    public class DrawItem
    {
        private string m_name = "";
        public string Name
        {
            set { m_name = value; }
            get { return m_name; }
        }
        /// <summary>
        /// Takes the lower of the two lefts and tops and the higher of the two rights and bottoms.
        /// For example, (0,0,2,2) and (1,-1,3,2) give left 0, top -1, right 4 and bottom 2, so
        /// (0,-1,4,3). An empty rectangle still counts as a point at its position, so merging with
        /// a default getRect result stretches the union to include the origin.
        /// </summary>
        public static RectangleF tworectoOne(RectangleF inr1, RectangleF inr2)
        {
            float fsleft = inr1.X;
            float fsRight = inr1.Right;
            float fsTop = inr1.Y;
            float fsBottom = inr1.Bottom;
            if (fsleft > inr2.Left)
            {
                fsleft = inr2.X;
            }
            if (fsTop > inr2.Top)
            {
                fsTop = inr2.Y;
            }
            if (fsRight < inr2.Right)
            {
                fsRight = inr2.Right;
            }
            if (fsBottom < inr2.Bottom)
            {
                fsBottom = inr2.Bottom;
            }
            RectangleF rtemp = new RectangleF(fsleft, fsTop, fsRight - fsleft, fsBottom - fsTop);
            return rtemp;
        }
        /// <summary>
        /// Appends to the caller's list rather than replacing it, so points from several shapes can
        /// be gathered into one list before passing it to check.
        /// </summary>
        public virtual void getPointList(ref List<ScenseBase.PointH> inpoints)
        {
        }
        public virtual void move(PointH cur)
        {

        }
        public virtual void rotate(ScenseBase.PointH center, float angle)
        {

        }
        public virtual DrawItem clone()
        {
            return null;
        }
        /// <summary>
        /// Of the shapes here only arc overrides this two-factor form, so for line, pline and
        /// circle the call leaves the shape unchanged.
        /// </summary>
        public virtual void scale(ScenseBase.PointH center, float scalex, float scaley)
        {

        }
        public virtual void scale(ScenseBase.PointH center, float fscale = 1.0f)
        {

        }
        public virtual void mirror(ScenseBase.PointH center, ScenseBase.Mirror_Type mirrortype = ScenseBase.Mirror_Type.OnX)
        {

        }
        /// <summary>
        /// Returns the bounding box of the points. An empty list gives an empty rectangle at the
        /// origin.
        /// </summary>
        public static RectangleF check(List<ScenseBase.PointH> inpoints)
        {
            float fsminx = 0.0f;
            float fsmaxx = 0.0f;
            float fsminy = 0.0f;
            float fsmaxy = 0.0f;
            bool bfirst = true;
            foreach (var temp in inpoints)
            {
                // The first point seeds all four extremes so the box is not pulled toward the zero
                // start values; a single point gives a zero-size rectangle at that point.
                if (bfirst)
                {
                    fsminx = temp.X;
                    fsmaxx = temp.X;
                    fsminy = temp.Y;
                    fsmaxy = temp.Y;
                    bfirst = false;
                    continue;
                }
                if (fsminx > temp.X)
                {
                    fsminx = temp.X;
                }
                if (fsmaxx < temp.X)
                {
                    fsmaxx = temp.X;
                }
                if (fsminy > temp.Y)
                {
                    fsminy = temp.Y;
                }
                if (fsmaxy < temp.Y)
                {
                    fsmaxy = temp.Y;
                }
            }
            // For example, points (1,5) and (4,2) give min (1,2) and max (4,5), so the rectangle
            // (1,2,3,3).
            RectangleF temprect = new RectangleF(fsminx,
                                                     fsminy,
                                                     fsmaxx - fsminx, fsmaxy - fsminy);

            return temprect;
        }
        public virtual void draw(Graphics g)
        {

        }
        public virtual RectangleF getRect()
        {
            RectangleF rtemp = new RectangleF(0, 0, 0, 0);
            return rtemp;
        }
    }
    public class line : DrawItem
    {
        private PointH m_start;
        private PointH m_end;
        public PointH Start
        {
            set { m_start = value; }
            get { return m_start; }
        }
        /// <summary>
        /// Start and End go through Clone rather than being assigned directly, which matters
        /// because mirror writes into the stored point objects themselves.
        /// </summary>
        public override DrawItem clone()
        {
            line ltemp = new line();
            ltemp.Name = Name;
            ltemp.m_linewith = m_linewith;
            ltemp.m_linecolor = this.m_linecolor;
            ltemp.Start = Start.Clone();
            ltemp.End = End.Clone();

            return ltemp;
        }
        public PointH End
        {
            set { m_end = value; }
            get { return m_end; }
        }
        /// <summary>
        /// Pen width and color are public fields, read by draw and copied by clone.
        /// </summary>
        public int m_linewith = 1;
        public System.Drawing.Color m_linecolor = System.Drawing.Color.Black;
        public line()
        {
            Name = "line";
        }
        public override void draw(System.Drawing.Graphics g)
        {
            Pen p = new Pen(m_linecolor, m_linewith);
            // The smoothing mode is set on the caller's Graphics and not restored, so shapes drawn
            // afterwards on the same Graphics also use high-quality smoothing.
            g.SmoothingMode = SmoothingMode.HighQuality;

            g.DrawLine(p, Start, End);
            p.Dispose();
        }
        public override RectangleF getRect()
        {
            List<ScenseBase.PointH> inpoints = new List<PointH>();
            inpoints.Add(Start);
            inpoints.Add(End);

            return check(inpoints);


        }
        /// <summary>
        /// Adds the stored point objects themselves, so a later mirror, which edits them in place,
        /// also changes what the caller's list holds.
        /// </summary>
        public override void getPointList(ref List<ScenseBase.PointH> inpoints)
        {
            inpoints.Add(this.Start);
            inpoints.Add(this.End);
        }
        public override void move(PointH cur)
        {
            m_start = Geometry.Translate(cur, m_start);
            m_end = Geometry.Translate(cur, m_end);

        }
        public override void rotate(ScenseBase.PointH center, float angle)
        {
            m_start = Geometry.Angle(center, angle, m_start);
            m_end = Geometry.Angle(center, angle, m_end);
        }
        public override void scale(ScenseBase.PointH center, float fscale = 1.0f)
        {
            m_start = Geometry.Scale(center, fscale, m_start);
            m_end = Geometry.Scale(center, fscale, m_end);
        }
        /// <summary>
        /// OnX reflects across the vertical line x = center.X and any other value reflects across y
        /// = center.Y, using 2c - v; with center.X 10, an end at X 4 moves to 16.
        /// </summary>
        public override void mirror(ScenseBase.PointH center, ScenseBase.Mirror_Type mirrortype = ScenseBase.Mirror_Type.OnX)
        {
            if (mirrortype == Mirror_Type.OnX)
            {
                m_start.X = 2 * center.X - m_start.X;
                m_end.X = 2 * center.X - m_end.X;

            }
            else
            {
                m_start.Y = 2 * center.Y - m_start.Y;
                m_end.Y = 2 * center.Y - m_end.Y;

            }
        }
    }
    public class pline : DrawItem
    {
        /// <summary>
        /// A value of exactly 1 adds a segment from the last point back to the first; any other
        /// value leaves the polyline open.
        /// </summary>
        int m_close = 0;
        int m_linewith = 1;
        System.Drawing.Color m_linecolor = System.Drawing.Color.Black;
        List<PointH> m_points = new List<PointH>();
        public pline()
        {
            Name = "pline";
        }
        public override DrawItem clone()
        {
            pline ltemp = new pline();
            ltemp.Name = Name;
            ltemp.m_linewith = m_linewith;
            ltemp.m_linecolor = m_linecolor;
            ltemp.Close = Close;
            foreach (var temp in this.m_points)
            {
                ltemp.points.Add(temp.Clone());
            }
            return ltemp;
        }
        public int Close
        {
            set { m_close = value; }
            get { return m_close; }
        }
        /// <summary>
        /// Both this property and getpoints hand out the live list, so edits the caller makes to it
        /// change this shape directly.
        /// </summary>
        public List<PointH> points
        {
            get { return m_points; }
            set { m_points = value; }
        }
        public List<PointH> getpoints()
        {
            return m_points;
        }
        public void addpoint(PointH point)
        {
            m_points.Add(point);
        }
        public override void draw(System.Drawing.Graphics g)
        {

            Pen p = new Pen(m_linecolor, m_linewith);

            // Draws Count - 1 segments between neighbouring points: four points give three
            // segments, or four when Close is 1.
            for (int i = 0; i < m_points.Count - 1; i++)
            {
                g.DrawLine(p, m_points[i], m_points[i + 1]);
            }
            if (Close == 1)
            {
                g.DrawLine(p, m_points[0], m_points[m_points.Count - 1]);
            }
            p.Dispose();
        }
        public override RectangleF getRect()
        {

            return check(m_points);


        }
        public override void getPointList(ref List<ScenseBase.PointH> inpoints)
        {
            // AddRange puts the same point objects into the caller's list rather than new ones.
            inpoints.AddRange(this.m_points);
        }
        public override void move(PointH cur)
        {
            for (int i = 0; i < m_points.Count; i++)
            {
                m_points[i] = Geometry.Translate(cur, m_points[i]);

            }
        }
        public override void rotate(ScenseBase.PointH center, float angle)
        {
            for (int i = 0; i < m_points.Count; i++)
            {
                m_points[i] = Geometry.Angle(center, angle, m_points[i]);

            }

        }
        public override void scale(ScenseBase.PointH center, float fscale = 1.0f)
        {
            for (int i = 0; i < m_points.Count; i++)
            {
                m_points[i] = Geometry.Scale(center, fscale, m_points[i]);

            }
        }
        /// <summary>
        /// Unlike move, rotate and scale, which store new results in the list, this writes the
        /// mirrored coordinate into each existing point object.
        /// </summary>
        public override void mirror(ScenseBase.PointH center, ScenseBase.Mirror_Type mirrortype = ScenseBase.Mirror_Type.OnX)
        {
            var lpoints = getpoints();
            if (mirrortype == Mirror_Type.OnX)
            {
                foreach (var temp in lpoints)
                {
                    temp.X = 2 * center.X - temp.X;
                }
            }
            else
            {
                foreach (var temp in lpoints)
                {
                    temp.Y = 2 * center.Y - temp.Y;
                }
            }
        }
    }
    public class circle : DrawItem
    {
        PointH m_center;
        float m_r;
        public int m_linewith = 1;
        public System.Drawing.Color m_linecolor = System.Drawing.Color.Black;
        public circle()
        {
            Name = "circle";
        }
        public override DrawItem clone()
        {
            circle ltemp = new circle();
            ltemp.Name = Name;
            ltemp.m_linewith = m_linewith;
            ltemp.m_linecolor = m_linecolor;
            ltemp.Center = Center.Clone();
            ltemp.R = R;
            return ltemp;
        }
        public PointH Center
        {
            set { m_center = value; }
            get { return m_center; }
        }
        public float R
        {
            set { m_r = value; }
            get { return m_r; }
        }

        /// <summary>
        /// Only the center moves, because a translation changes neither the circle's radius nor its
        /// shape.
        /// </summary>
        public override void move(PointH cur)
        {
            m_center = Geometry.Translate(cur, m_center);
        }
        /// <summary>
        /// Rotating a circle about any point only relocates its center; the radius is unchanged.
        /// </summary>
        public override void rotate(ScenseBase.PointH center, float angle)
        {
            m_center = Geometry.Angle(center, angle, m_center);
        }
        /// <summary>
        /// Scales the center about the given point and multiplies the radius by the same factor, so
        /// a factor of 2 applied about the circle's own center doubles it.
        /// </summary>
        public override void scale(ScenseBase.PointH center, float fscale = 1.0f)
        {
            m_center = Geometry.Scale(center, fscale, m_center);
            m_r *= fscale;
        }
        public override void draw(System.Drawing.Graphics g)
        {
            Pen p = new Pen(m_linecolor, m_linewith);
            // Draws the ellipse inscribed in the square from getRect, which is the circle itself.
            g.DrawEllipse(p, this.getRect());
            p.Dispose();
        }
        public override RectangleF getRect()
        {
            // The bounding square spans center ± r on each axis; center (5,5) with r 2 gives
            // (3,3,4,4).
            RectangleF rtemp = new RectangleF(m_center.X - m_r, m_center.Y - m_r, 2 * m_r, 2 * m_r);
            return rtemp;
        }
        public override void getPointList(ref List<ScenseBase.PointH> inpoints)
        {
            // Only the center is reported, so a box built from these points with check collapses
            // the circle to a single point.
            inpoints.Add(m_center);
        }
        /// <summary>
        /// A circle is symmetric, so reflecting its center is enough.
        /// </summary>
        public override void mirror(ScenseBase.PointH center, ScenseBase.Mirror_Type mirrortype = ScenseBase.Mirror_Type.OnX)
        {
            if (mirrortype == Mirror_Type.OnX)
            {
                m_center.X = 2 * center.X - m_center.X;
            }
            else
            {
                m_center.Y = 2 * center.Y - m_center.Y;
            }
        }
    }
    public class arc : DrawItem
    {
        PointH m_center;
        /// <summary>
        /// Cached end points are recomputed by getRect and move from center, radius and angles, and
        /// are transformed together with the center by rotate, scale and mirror.
        /// </summary>
        public PointH m_startPt;
        public PointH m_endPt;
        /// <summary>
        /// Holds the rectangle that draw last used, written as a side effect of each draw.
        /// </summary>
        public RectangleF temprect;
        float m_r;
        public int m_linewith = 1;
        public System.Drawing.Color m_linecolor = System.Drawing.Color.Black;
        /// <summary>
        /// Start and end angles are in radians; draw converts them to degrees.
        /// </summary>
        float m_startAngle = 0.0f;
        float m_EndAngle = 0.0f;
        /// <summary>
        /// Holds the angle of the most recent rotate only, overwritten rather than summed.
        /// </summary>
        public float m_angle = 0.0f;
        public arc()
        {
            Name = "arc";
        }

        public override DrawItem clone()
        {
            arc ltemp = new arc();
            ltemp.Name = Name;
            ltemp.m_linewith = m_linewith;
            ltemp.m_linecolor = m_linecolor;
            ltemp.Center = Center.Clone();
            ltemp.m_startPt = m_startPt.Clone();
            ltemp.m_endPt = m_endPt.Clone();
            ltemp.temprect = temprect;
            ltemp.StartAngle = StartAngle;
            ltemp.EndAngle = EndAngle;
            ltemp.R = R;
            ltemp.m_angle = m_angle;
            return ltemp;
        }
        public PointH Center
        {
            set { m_center = value; }
            get { return m_center; }
        }
        public float R
        {
            set { m_r = value; }
            get { return m_r; }
        }
        public float StartAngle
        {
            set { m_startAngle = value; }
            get { return m_startAngle; }
        }
        public float EndAngle
        {
            set { m_EndAngle = value; }
            get { return m_EndAngle; }
        }

        public override void draw(System.Drawing.Graphics g)
        {
            Pen p = new Pen(m_linecolor, m_linewith);
            // The drawing radius comes from CalTool.GetLineLength between m_startPt and m_center,
            // not from m_r, so it depends on the cached start point being current.
            float fs = (float)CalTool.GetLineLength(m_startPt, m_center);
            float fsx = m_center.X - fs;
            float fsy = m_center.Y - fs;
            float fswidth = 2 * fs;
            float fsheight = 2 * fs;
            temprect = new RectangleF(fsx, fsy, fswidth, fsheight);
            // DrawArc takes degrees, measured clockwise from the x-axis, and a sweep rather than
            // an end angle. For example, start π/2 and end π give 90 with a sweep of 90; an end
            // angle below the start gives a negative sweep, which is drawn counterclockwise.
            float fsBeginAngle = m_startAngle * 180 / (float)Math.PI;
            float fsEndAngle = m_EndAngle * 180 / (float)Math.PI;
            g.DrawArc(p, temprect, fsBeginAngle, fsEndAngle - fsBeginAngle);
            p.Dispose();
        }
        /// <summary>
        /// Recomputes both end points from center, radius and angles, stores them in m_startPt and
        /// m_endPt, and returns the box spanned by those two points only, not by the curve between
        /// them.
        /// </summary>
        public override RectangleF getRect()
        {
            PointH startpt = new PointH(m_center.X + m_r * (float)Math.Cos(m_startAngle), m_center.Y + m_r * (float)Math.Sin(m_startAngle));
            PointH endpt = new PointH(m_center.X + m_r * (float)Math.Cos(m_EndAngle), m_center.Y + m_r * (float)Math.Sin(m_EndAngle));
            m_startPt = startpt;
            m_endPt = endpt;
            float fsx = startpt.X > endpt.X ? endpt.X : startpt.X;
            // The top is the larger Y minus the height, which is the smaller Y. For example,
            // center (0,0), r 10, angles 0 and π/2 give ends (10,0) and about (0,10), so about
            // (0,0,10,10).
            float fsy = startpt.Y > endpt.Y ? startpt.Y : endpt.Y;
            float fswidth = Math.Abs(startpt.X - endpt.X);
            float fsheight = Math.Abs(startpt.Y - endpt.Y);
            RectangleF rtemp = new RectangleF(fsx, fsy-fsheight, fswidth, fsheight);
            return rtemp;
        }
        public override void getPointList(ref List<ScenseBase.PointH> inpoints)
        {
            inpoints.Add(m_center);
        }

        public override void move(PointH cur)
        {
            // Refreshes the cached ends from the current center, radius and angles before
            // translating, so they follow values that may have been set through the properties; a
            // move leaves the angles unchanged.
            this.m_startPt = new PointH(m_center.X + m_r * (float)Math.Cos(m_startAngle), m_center.Y + m_r * (float)Math.Sin(m_startAngle));
            this.m_endPt = new PointH(m_center.X + m_r * (float)Math.Cos(m_EndAngle), m_center.Y + m_r * (float)Math.Sin(m_EndAngle));

            m_center = Geometry.Translate(cur, m_center);
            m_startPt = Geometry.Translate(cur, m_startPt);
            m_endPt = Geometry.Translate(cur, m_endPt);
        }
        /// <summary>
        /// Rotates the center and both cached ends with Geometry.Angle and adds the same angle to
        /// the start and end angles, which draw treats as radians.
        /// </summary>
        public override void rotate(ScenseBase.PointH center, float angle)
        {
            m_angle = angle;
            m_center = Geometry.Angle(center, angle, m_center);
            m_startPt = Geometry.Angle(center, angle, m_startPt);
            m_endPt = Geometry.Angle(center, angle, m_endPt);
            m_startAngle += angle;
            m_EndAngle += angle;
        }
        public override void scale(ScenseBase.PointH center, float fscale = 1.0f)
        {
            m_center = Geometry.Scale(center, fscale, m_center);
            m_startPt = Geometry.Scale(center, fscale, m_startPt);
            m_endPt = Geometry.Scale(center, fscale, m_endPt);
            m_r *= fscale;
        }
        /// <summary>
        /// The radius follows scalex only, so the arc stays circular while its center and ends are
        /// scaled by both factors. A call with a single float still binds to the uniform overload,
        /// because C# prefers the candidate that needs no default arguments.
        /// </summary>
        public override void scale(ScenseBase.PointH center, float scalex = 1.0f, float scaley = 1.0f)
        {
            m_center = Geometry.Scale(center, scalex, scaley, m_center);
            m_startPt = Geometry.Scale(center, scalex, scaley, m_startPt);
            m_endPt = Geometry.Scale(center, scalex, scaley, m_endPt);
            m_r *= scalex;
        }
        /// <summary>
        /// A reflection across a vertical line maps an angle θ to π − θ, and one across a
        /// horizontal line maps it to −θ. So start 0 and end π/2 become π and π/2 under OnX, and
        /// the sweep in draw turns from +90 to −90 degrees, tracing the mirrored curve the other
        /// way.
        /// </summary>
        public override void mirror(ScenseBase.PointH center, ScenseBase.Mirror_Type mirrortype = ScenseBase.Mirror_Type.OnX)
        {
            if (mirrortype == Mirror_Type.OnX)
            {
                m_center.X = 2 * center.X - m_center.X;
                m_startPt.X = 2 * center.X - m_startPt.X;
                m_endPt.X = 2 * center.X - m_endPt.X;
                m_startAngle = (float)Math.PI - m_startAngle;
                m_EndAngle = (float)Math.PI - m_EndAngle;
            }
            else
            {
                m_center.Y = 2 * center.Y - m_center.Y;
                m_startPt.Y = 2 * center.Y - m_startPt.Y;
                m_endPt.Y = 2 * center.Y - m_endPt.Y;
                m_startAngle = - m_startAngle;
                m_EndAngle = -m_EndAngle;

            }
        }
    }
}
