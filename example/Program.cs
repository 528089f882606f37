/*
 * Loads a shape file, prints its item count, bounds and center, and draws it centered on a white
 * bitmap saved as PNG. Wrong arguments or a failed load end with exit code 1.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using ScenseBase;
using TorriRen;

namespace TorriRenExample
{
    /// <summary>
    /// 例: loads a cxshapes XML or DWG-text file and draws it to a PNG.
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: example INPUT OUTPUT.png");
                return 1;
            }
            BaseDraw shape = new BaseDraw();
            // A .xml ending in any case picks the XML reader; every other name goes to the
            // DWG-text reader.
            bool loaded = args[0].EndsWith(".xml", StringComparison.OrdinalIgnoreCase) ? shape.LoadXML(args[0]) : shape.LoadDwg(args[0]);
            if (!loaded)
            {
                Console.Error.WriteLine("could not load " + args[0]);
                return 1;
            }
            RectangleF rect = shape.DwgBodyRect;
            Console.WriteLine("{0} items, bounds {1}, center ({2}, {3})", shape.Objects.Count, rect, shape.Center.X, shape.Center.Y);
            // Bounds plus 40 leave 20 pixels per side: a 20 by 10 shape gives a 60 by 50 bitmap,
            // centered at (30, 25).
            int width = (int)Math.Ceiling(rect.Width) + 40;
            int height = (int)Math.Ceiling(rect.Height) + 40;
            shape.MoveTo(new PointH(width / 2f, height / 2f));
            using (Bitmap bmp = new Bitmap(width, height))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    shape.Draw(g);
                }
                bmp.Save(args[1], ImageFormat.Png);
            }
            return 0;
        }
    }
}
