using System.Drawing;

namespace ScenseBase
{
    /// <summary>
    /// 点。A class, not a struct: the items change X and Y of a point in place.
    /// </summary>
    public class PointH
    {
        public float X;
        public float Y;
        public PointH()
        {
        }
        public PointH(float x, float y)
        {
            X = x;
            Y = y;
        }
        public PointH Clone()
        {
            return new PointH(X, Y);
        }
        /// <summary>
        /// Lets a point be handed to Graphics.DrawLine.
        /// </summary>
        public static implicit operator PointF(PointH pt)
        {
            return new PointF(pt.X, pt.Y);
        }
    }
}
