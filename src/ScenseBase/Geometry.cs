using System;
using System.IO;

namespace ScenseBase
{
    public static class Geometry
    {
        /// <summary>
        /// 平移: a new point, p moved by offset.
        /// </summary>
        public static PointH Translate(PointH offset, PointH p)
        {
            return new PointH(p.X + offset.X, p.Y + offset.Y);
        }
        /// <summary>
        /// 旋转: a new point, p turned about center by angle radians, in the sense of
        /// Graphics.RotateTransform.
        /// </summary>
        public static PointH Angle(PointH center, float angle, PointH p)
        {
            double dx = p.X - center.X;
            double dy = p.Y - center.Y;
            double cos = Math.Cos(angle);
            double sin = Math.Sin(angle);
            return new PointH((float)(center.X + dx * cos - dy * sin), (float)(center.Y + dx * sin + dy * cos));
        }
        /// <summary>
        /// 缩放: a new point, center + (p - center) * f.
        /// </summary>
        public static PointH Scale(PointH center, float f, PointH p)
        {
            return Scale(center, f, f, p);
        }
        public static PointH Scale(PointH center, float sx, float sy, PointH p)
        {
            return new PointH(center.X + (p.X - center.X) * sx, center.Y + (p.Y - center.Y) * sy);
        }
        /// <summary>
        /// 镜像: changes p itself.
        /// </summary>
        public static void mirror(PointH center, PointH p, Mirror_Type t)
        {
            if (t == Mirror_Type.OnX)
            {
                p.X = 2 * center.X - p.X;
            }
            else
            {
                p.Y = 2 * center.Y - p.Y;
            }
        }
        /// <summary>
        /// Reads the file at path into buffer, as many bytes as fit. Returns 0 when it has read
        /// the file, -1 when the file can't be read.
        /// </summary>
        public static int get_dwgdata(string path, byte[] buffer)
        {
            try
            {
                byte[] data = File.ReadAllBytes(path);
                Array.Copy(data, buffer, Math.Min(data.Length, buffer.Length));
                return 0;
            }
            catch (Exception)
            {
                return -1;
            }
        }
    }
}
