using System;

namespace ScenseBase
{
    public static class CalTool
    {
        /// <summary>
        /// 两点距离
        /// </summary>
        public static double GetLineLength(PointH a, PointH b)
        {
            double dx = b.X - a.X;
            double dy = b.Y - a.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }
        /// <summary>
        /// 两直线夹角: the angle in radians, 0 to PI, between the line a1->a2 and the line b1->b2.
        /// </summary>
        public static float Get2LineAngle(PointH a1, PointH a2, PointH b1, PointH b2)
        {
            double ax = a2.X - a1.X;
            double ay = a2.Y - a1.Y;
            double bx = b2.X - b1.X;
            double by = b2.Y - b1.Y;
            return (float)Math.Abs(Math.Atan2(ax * by - ay * bx, ax * bx + ay * by));
        }
    }
}
