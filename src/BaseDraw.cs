/*
 * Holds a group of drawing items (pline, line, circle, arc) read from a '|'-separated command file
 * or a cxshapes XML file, and places them with a center point, separate X and Y scales and a
 * rotation angle. Loading fills the item list, then calRect takes the items' joint bounding
 * rectangle as the unscaled body and the loader puts the center at its middle. MoveTo, MoveFromTo
 * and VALLELIA_Move shift the center, the raw rectangle and every item by one offset. Scale and
 * angle live only in fields and are applied by Draw as a graphics transform about the center. The
 * angle is stored in degrees but passed in and out in radians.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ScenseBase;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using System.IO;

namespace TorriRen
{
   public class BaseDraw 
    {
       /// <summary>
       ///克隆此实例
       /// </summary>
       /// <returns></returns>
       public BaseDraw clone()
       {
           //创建新实例
           BaseDraw app = new BaseDraw();
           // The setter of BodyRect writes the raw rectangle, so the copy gets DwgBodyRect as it
           // is, not the scaled rectangle.
           app.Linewith = Linewith;
           app.LineColor = LineColor;
           app.BodyRect = DwgBodyRect;
           app.Center = Center.Clone();
           app.m_scaleX = m_scaleX;
           app.m_scaleY = m_scaleY;
           app.m_angle = m_angle;
           //添加图元集合
           foreach (DrawItem tmp in m_objes)
           {
               app.Objects.Add(tmp.clone());
           }
           // The copy's point list is rebuilt from its own items instead of being copied.
           app.getpoints();
           return app;
       }

        /// <summary>
       /// 图元
       /// </summary>
       public List<DrawItem> Objects
       {
           // This is the live list, so adding or removing items changes this drawing; calRect
           // recomputes the rectangle and point list afterwards.
           get { return m_objes; }
       }

        /// <summary>
        /// 线条颜色
        /// </summary>
        public Color LineColor
        {
            set { m_linecolor = value; }
            get { return m_linecolor; }
        }
        /// <summary>
        /// 线条宽度
        /// </summary>
        public int Linewith
        {
            set { m_linewith = value; }
            get { return m_linewith; }
        }
        /// <summary>
        /// 未缩放到设定长宽范围时外接的矩形，可以移动，不可变换大小
        /// </summary>
        public System.Drawing.RectangleF DwgBodyRect
        {
            get
            {
                return m_bodyrect;
            }
        }
        /// <summary>
        /// 矩中心的矩形，可以移动，可变换大小
        /// </summary>
        public System.Drawing.RectangleF BodyRect
        {
            set
            {
                m_bodyrect = value;
            }
            // Scales the raw size and centers it on m_center: a 40x20 raw rectangle with scales 2
            // and 1 and center (100,50) gives (60,40,80,20). The setter writes the raw rectangle
            // instead, so setting and then reading back only match with unit scales and a centered
            // rectangle.
            get
            {
                //中心移动到原点
                PointH pt = new PointH(m_center.X - m_bodyrect.Width / 2 * m_scaleX, m_center.Y - m_bodyrect.Height / 2 * m_scaleY);
                RectangleF bodyrect = new System.Drawing.RectangleF(pt.X, pt.Y, m_bodyrect.Width * m_scaleX, m_bodyrect.Height * m_scaleY);
                return bodyrect;
            }
        }
        /// <summary>
        /// 中心点，移动时修改其值
        /// </summary>
        public PointH Center
        {
            set { m_center = value; }
            get { return m_center; }
        }

        /// <summary>
        /// 枚举节点图元
        /// </summary>
        /// <returns></returns>
        public List<DrawItem> getObjs()
        {
            return m_objes;
        }
        public void Draw(System.Drawing.Graphics g)
        {
            // Points go through the transforms in reverse call order: first shifted so the center
            // is the origin, then scaled, then rotated by m_angle in degrees, then shifted back,
            // so scale and rotation pivot on m_center.
            GraphicsState state = g.Save();
            //移动旋转缩放
            g.TranslateTransform(m_center.X, m_center.Y);
            g.RotateTransform(m_angle);
            g.ScaleTransform(m_scaleX, m_scaleY);
            g.TranslateTransform(-m_center.X, -m_center.Y);
            foreach (DrawItem obj in m_objes)
            {
                obj.draw(g);
            }
            // Restore brings back the transform saved at the start, so the caller's own transform
            // on g survives the drawing.
            g.ResetTransform();
            g.Restore(state);
        }
        /// <summary>
        /// 按边界设设置长宽高，返回移动位置
        /// </summary>
        /// <param name="W"></param>
        /// <param name="H"></param>
        /// <param name="center"></param>
        public PointH VALLELIA_SetetBodyRect(float W, float H, PointH center)
        {
            // The new scale maps the raw size onto W by H: a raw width of 40 with W = 80 gives
            // m_scaleX = 2. A zero raw width gives an infinite or NaN scale.
            m_scaleX = W / m_bodyrect.Width;
            m_scaleY = H / m_bodyrect.Height;
            // The offset from the current center to the requested one is applied to the center and
            // to every item and is returned. DwgBodyRect keeps its location, while BodyRect
            // follows because it is built from the center.
            float disX = center.X - m_center.X;
            float disY = center.Y - m_center.Y;

            //修改中心
            Center = new PointH(m_center.X + disX, m_center.Y + disY);

            foreach (DrawItem obj in m_objes)
            {
                obj.move(new PointH(disX, disY));
            }
            return new PointH(disX, disY);
        }

        /// <summary>
        /// Clears the cached point list before the items refill it.
        /// </summary>
        public void getpoints()
        {
            m_points.Clear();
            getpoints(ref m_points);
        }
        /// <summary>
        /// Passes the same list to each item in turn, so each item's getPointList decides what goes
        /// into it.
        /// </summary>
        public void getpoints(ref List<PointH> inpoints)
        {
            foreach (DrawItem obj in m_objes)
            {
                obj.getPointList(ref inpoints);
            }
        }
        /// <summary>
        /// 按中心点移动
        /// </summary>
        /// <param name="center">鼠标按中心点</param>
        /// <param name="cur">点击点拖到的点</param>
        public void MoveFromTo(PointH center, PointH cur)
        {
            //移动偏移
            PointH disP = new PointH(cur.X - center.X, cur.Y - center.Y);
            // The offset is the drag vector from the grabbed point to the current point: grabbing
            // at (10,10) and reaching (15,12) gives (5,2).
            Center = Geometry.Translate(disP, m_center);
            // This runs after the center has moved and uses the scaled BodyRect size, so the raw
            // rectangle's corner is put half a scaled size away from cur.
            m_bodyrect.X = cur.X - BodyRect.Width / 2;
            m_bodyrect.Y = cur.Y - BodyRect.Height / 2;
            foreach (DrawItem obj in m_objes)
            {
                obj.move(disP);
            }
        }
        /// <summary>
        /// 移动到
        /// </summary>
        /// <param name="cur"></param>
        public void MoveTo(PointH cur)
        {
            //移动偏移
            PointH disP = new PointH(cur.X - Center.X, cur.Y - Center.Y);

            // The offset must be taken before Center is replaced, or it would always be zero.
            Center = cur;
            m_bodyrect.X = cur.X - BodyRect.Width / 2;
            m_bodyrect.Y = cur.Y - BodyRect.Height / 2;
            foreach (DrawItem obj in m_objes)
            {
                obj.move(disP);
            }
        }
        /// <summary>
        /// Moves everything by NewPT minus OldPT, so (30,40) from (10,10) shifts the raw rectangle,
        /// center and items by (20,30), and returns that offset.
        /// </summary>
        public PointH VALLELIA_Move(PointH NewPT, PointH OldPT)
        {
            float disX = NewPT.X - OldPT.X;
            float disY = NewPT.Y - OldPT.Y;

            //修改位置
            m_bodyrect.Location = new PointF(m_bodyrect.Location.X + disX, m_bodyrect.Location.Y + disY);
            //修改中心
            Center = new PointH(m_center.X + disX, m_center.Y + disY);

            foreach (DrawItem obj in m_objes)
            {
                obj.move(new PointH(disX, disY));
            }
            return new PointH(disX, disY);
        }
        /// <summary>
        /// 角度转换
        /// </summary>
        /// <param name="angle"></param>
        public void angle(float angle)
        {
            // Takes radians and stores degrees for Draw: PI/2 becomes 90.
            m_angle = angle * 180 / (float)Math.PI;
        }
        /// <summary>
        /// 按临时中心点围绕原点旋转
        /// </summary>
        /// <param name="center">临时点移动+++中心点标记</param>
        /// <param name="angle">旋转角度</param>
        public void angle(PointH center, float angle)
        {
            // The rotated position of the drawing's center comes from Geometry.Angle, and the
            // angle between the lines from center to the old and new positions is measured.
            PointH tmpOri = m_center.Clone();//临时圆心
            PointH clickpoint = Geometry.Angle(center, angle, m_center.Clone());
            float dis = CalTool.Get2LineAngle(center, tmpOri, center.Clone(), clickpoint);
            // The measured angle is negated for a negative request, so it carries the sign of
            // angle.
            if (angle < 0)
            {
                dis = -dis;
            }
            MoveTo(clickpoint);
            // The measured angle replaces the current rotation instead of adding to it.
            this.angle(dis);
        }
        /// <summary>
        /// X，Y缩放
        /// </summary>
        /// <param name="fscaleX"></param>
        /// <param name="fscaleY"></param>
        public void Scale(float fscaleX, float fscaleY)
        {
            // Multiplies the current scales: 2 followed by Scale(0.5, 0.5) gives 1.
            m_scaleX *= fscaleX;
            m_scaleY *= fscaleY;
        }

        /// <summary>
        /// X,Y缩放相同的倍数
        /// </summary>
        /// <param name="fscaleX"></param>
        /// <param name="fscaleY"></param>
        public void setScale(float fscaleX, float fscaleY)
        {
            // Replaces the scales outright, unlike Scale, which multiplies them.
            m_scaleX = fscaleX;
            m_scaleY = fscaleY;
        }
        public float getAngle()
        {
            // Returns the stored degrees as radians: 90 gives PI/2.
            return m_angle * (float)Math.PI / 180;
        }
        public void setAngle(float angle)
        {
            m_angle = angle * 180 / (float)Math.PI;
        }
        /// <summary>
        /// 缩放
        /// </summary>
        /// <param name="fscale"></param>
        public void Scale(float fscale)
        {
            // A zero or negative factor is ignored, leaving both scales unchanged.
            if (fscale <= 0)
            {
                return;
            }
            Scale(fscale, fscale);
        }

        /// <summary>
        /// 按中心对称缩放
        /// </summary>
        /// <param name="center"></param>
        public void mirror(PointH center, Mirror_Type mirrortype = default(Mirror_Type))
        {
            // Every item is mirrored first, then the drawing's center goes through Geometry.mirror
            // with the same type; mirrortype defaults to default(Mirror_Type).
            foreach (DrawItem obj in m_objes)
            {
                obj.mirror(center,mirrortype);
            }
            Geometry.mirror(center, m_center,mirrortype);
            // The raw rectangle is recentered on the center using the scaled BodyRect size.
            m_bodyrect.X = m_center.X - BodyRect.Width / 2;
            m_bodyrect.Y = m_center.Y - BodyRect.Height / 2;
            //中心垂直翻转，
            // A reflection across either axis turns the drawing's rotation the other way, so the
            // angle in degrees is negated for both mirror types.
            m_angle = -m_angle;
        }

       /// <summary>
       /// Turns one command into an item appended to the list. Fields are split on ';' and the
       /// first field picks the type; unknown types add nothing. Coordinates and radii are divided
       /// by factor, and a malformed number makes Parse throw.
       /// </summary>
       void genCommand(string strcommand)
        {
            string[] commargs = strcommand.Split(';');
            if (commargs == null)
            {
                return;
            }
            DrawItem tmp_dwg = null;
            //dwg显示大些
            float factor = 10;
            // "pline;1;100,100;200,200;" splits into five fields whose last is empty, so the loop
            // reads fields 2 and 3, giving points (10,10) and (20,20).
            if(commargs[0]=="pline")
            {

                pline tmp_pline = new pline();
                // Field 1 of a pline is its closed flag, and every later field but the one after
                // the last ';' is an "x,y" vertex.
                int close = int.Parse(commargs[1]);
                tmp_pline.Close = close;
                //例:pline;1;100,100;200,200;
                for (int i = 2; i < commargs.Length - 1; i++)
                {
                    string[] postr = commargs[i].Split(',');
                    PointH tmpPT = new PointH(float.Parse(postr[0])/factor, float.Parse(postr[1])/factor);
                    tmp_pline.addpoint(tmpPT);
                }
                tmp_dwg = tmp_pline;
            }
            else if (commargs[0] == "line")
            {
                // Format is "line;x1,y1;x2,y2", with both points divided by factor.
                line tmp_line = new line();
                string[] postr = commargs[1].Split(',');
                string[] postr2 = commargs[2].Split(',');
                PointH pt0 = new PointH(float.Parse(postr[0]) / factor, float.Parse(postr[1]) / factor);
                PointH pt1 = new PointH(float.Parse(postr2[0]) / factor, float.Parse(postr2[1]) / factor);
                tmp_line.Start = pt0;
                tmp_line.End = pt1;
                tmp_dwg = tmp_line;
            }
            else if (commargs[0] == "circle")
            {
                // Format is "circle;x,y;r"; the radius is divided by factor like the center.
                string[] postr = commargs[1].Split(',');
                PointH tmpPT = new PointH(float.Parse(postr[0])/factor, float.Parse(postr[1])/factor);
                float radus = float.Parse(commargs[2]);
                circle tmpcircle = new circle();
                tmpcircle.Center = tmpPT;
                tmpcircle.R = radus/factor;
                tmp_dwg = tmpcircle;

            }
            else if (commargs[0] == "arc")
            {
                // Format is "arc;x,y;r;start;end"; the two angles are stored as parsed, with no
                // unit conversion, unlike LoadXML.
                string[] postr = commargs[1].Split(',');
                PointH tmpPT = new PointH(float.Parse(postr[0])/factor, float.Parse(postr[1])/factor);
                float radus = float.Parse(commargs[2])/factor;
                float startangle = float.Parse(commargs[3]);
                float endangle = float.Parse(commargs[4]);
                arc tmparc = new arc();
                tmparc.Center = tmpPT;
                tmparc.R = radus;
                tmparc.StartAngle = startangle;
                tmparc.EndAngle = endangle;
                tmp_dwg = tmparc;

            }
            if (tmp_dwg !=null)
            {
                m_objes.Add(tmp_dwg);
            }

        }
       /// <summary>
       /// 计算外接矩形
       /// </summary>
       public void calRect()
       {
           // The first item's rectangle seeds m_bodyrect and each later one is merged in with
           // DrawItem.tworectoOne. With no items m_bodyrect keeps its previous value.
           bool first = true;
           foreach (DrawItem obj in m_objes)
           {
               RectangleF rfs = obj.getRect();
               if (first)
               {
                   m_bodyrect = rfs;
                   first = false;
               }
               else
               {
                   m_bodyrect = DrawItem.tworectoOne(m_bodyrect, rfs);
               }
           }
           //添加点列表
           m_points = new List<PointH>();
           // The point list is replaced by a fresh one filled from the items.
           getpoints(ref m_points);
       }
        /// <summary>
        /// Reads drawing commands separated by '|' and returns false if Geometry.get_dwgdata does
        /// not return 0. The buffer is sized to the file, or is empty if the file does not exist.
        /// </summary>
        public  bool LoadDwg(string strdwgpath)
        {

            //为了兼容dwg格式文件
            string strdwg = "";
            // File data is read into a buffer the size of the file and decoded as UTF-8.
            byte[] bytes = new byte[File.Exists(strdwgpath) ? new FileInfo(strdwgpath).Length : 0];
            if (Geometry.get_dwgdata(strdwgpath, bytes) == 0)
            {
                #region 仅可读dwga
                //解决乱码问题,能读取汉字，cad a格式的文件
                strdwg = Encoding.UTF8.GetString(bytes);
                #endregion gdwga
                // Each '|'-separated part is one command for genCommand, and empty parts are
                // skipped.
                string[] commands = strdwg.Split('|');
                if (commands == null || commands.Length == 0)
                {
                    return false;
                }

                // Items are appended to the existing list, which is not cleared first, so loading
                // twice keeps both sets.
                foreach (string strcommand in commands)
                {
                    if (strcommand == "")
                    {
                        continue;
                    }
                    genCommand(strcommand);

                }
                // The center is set to the middle of the new bounding rectangle; scales and angle
                // are left as they were.
                calRect();
                //移动到中心
                m_center.X = m_bodyrect.X + m_bodyrect.Width / 2;
                m_center.Y = m_bodyrect.Y + m_bodyrect.Height / 2;
                return true;
            }
            return false;
        }
       /// <summary>
       /// Reads a cxshapes root whose shape children carry a type attribute, returning false if the
       /// file is missing, its path lacks "xml", or the root is absent. Malformed XML makes Load
       /// throw.
       /// </summary>
       public bool LoadXML(string strpath)
       {
           if (!File.Exists(strpath) || !strpath.Contains("xml"))
           {
               return false;
           }
           XmlDocument xmlDoc = new XmlDocument();
           // With no resolver, external resources referenced by the document are not fetched.
           xmlDoc.XmlResolver = null;
           xmlDoc.Load(strpath);   //加载Xml文件
           XmlElement rootElem = (XmlElement)xmlDoc.SelectSingleNode("cxshapes");
           if (rootElem != null)
           {
               XmlNodeList dwgList = rootElem.SelectNodes("shape");	    //获取shape节点
               foreach (XmlNode dwgnode in dwgList)
               {
                   DrawItem tmp_dwg = null;
                   //dwg显示大些
                 float factor = 10;
                   XmlElement dwgelement = (XmlElement)dwgnode;
                   string typestr = dwgelement.GetAttribute("type");
                   if ("pline" == typestr)
                   {

                       pline tmp_pline = new pline();
                       // Each vertex child's pos attribute gives one point, divided by factor.
                       XmlNodeList vertexList = dwgelement.SelectNodes("vertex");
                       //例:pline;1;100,100;200,200;
                       foreach (XmlElement  postrEle in vertexList)
                       {
                           string postr = postrEle.GetAttribute("pos");
                           string[] postrs = postr.Split(',');
                           PointH tmpPT = new PointH(float.Parse(postrs[0])/factor, float.Parse(postrs[1])/factor);
                           tmp_pline.addpoint(tmpPT);
                       }
                       tmp_dwg = tmp_pline;
                   }
                   else if ("line" == typestr)
                   {
                       line tmp_line = new line();

                       // Only the first two vertex elements are read, so a line with fewer than
                       // two throws a NullReferenceException.
                       XmlNodeList vertexList = dwgelement.SelectNodes("vertex");
                       //例:pline;1;100,100;200,200;
                       //e.g.<vertex pos="-5.684,-29.2939" bulge="0" startwidth="0" endwidth="0" />
                       string[] postrXY0 = ((XmlElement)vertexList[0]).GetAttribute("pos").Split(',');
                       string[] postrXY1 = ((XmlElement)vertexList[1]).GetAttribute("pos").Split(',');
                       PointH pt0 = new PointH(float.Parse(postrXY0[0]) / factor, float.Parse(postrXY0[1]) / factor);
                       PointH pt1 = new PointH(float.Parse(postrXY1[0]) / factor, float.Parse(postrXY1[1]) / factor);
                       tmp_line.Start = pt0;
                       tmp_line.End = pt1;
                       tmp_dwg = tmp_line;
                   }
                   else if (typestr == "circle")
                   {

                       //e.g.<circle shuxing="None" center="-5.684,-29.2939" radius="0.75494" normal="0,0,1" />
                       string[] postXY = dwgelement.GetAttribute("center").Split(',');
                       PointH tmpPT = new PointH(float.Parse(postXY[0]) / factor, float.Parse(postXY[1]) / factor);
                       // Center and radius are both divided by factor so circles match the scale
                       // of the other items.
                       float radus = float.Parse(dwgelement.GetAttribute("radius")) / factor;

                       circle tmpcircle = new circle();
                       tmpcircle.Center = tmpPT;
                       tmpcircle.R = radus;
                       tmp_dwg = tmpcircle;

                   }
                   else if (typestr == "arc")
                   {

                       //e.g.<arc shuxing="None" center="-4.91615,-28.5146" radius="1.60673" normal="0,0,1" thickness="0" startangle="165.33" endangle="354.67" />
                       string[] postrs = dwgelement.GetAttribute("center").Split(',');
                       PointH tmpPT = new PointH(float.Parse(postrs[0])/factor, float.Parse(postrs[1])/factor);
                       float radus = float.Parse(dwgelement.GetAttribute("radius"))/factor;
                       // XML arc angles are in degrees; arc keeps them in radians.
                       float startangle = float.Parse(dwgelement.GetAttribute("startangle")) * (float)Math.PI / 180;
                       float endangle = float.Parse(dwgelement.GetAttribute("endangle")) * (float)Math.PI / 180;
                       arc tmparc = new arc();
                       tmparc.Center = tmpPT;
                       tmparc.R = radus;
                       tmparc.StartAngle = startangle;
                       tmparc.EndAngle = endangle;
                       tmp_dwg = tmparc;
                   }
                   if (tmp_dwg != null)
                   {
                       m_objes.Add(tmp_dwg);
                   }

               }
               // XML_WHL joins the sizes as length*width*height, each part kept only if the
               // earlier ones exist: length "100", width "50", no height gives "100*50*".
               string width = rootElem.GetAttribute("width");
               string length = rootElem.GetAttribute("length");
               string height = rootElem.GetAttribute("height");
               XML_WHL = "";
               if (length != "")
               {
                   XML_WHL = XML_WHL + length + "*";
                   if (width != "")
                   {
                       XML_WHL = XML_WHL + width + "*";
                       if (height != "")
                       {
                           XML_WHL += height;
                       }
                   }

               }

               // As in LoadDwg, the items are appended to the list and the center is put at the
               // middle of their bounding rectangle.
               calRect();
               //移动到中心
               m_center.X = m_bodyrect.X + m_bodyrect.Width / 2;
               m_center.Y = m_bodyrect.Y + m_bodyrect.Height / 2;
               return true;
           }
           return false;

       }
        int m_linewith = 1;
        Color m_linecolor = Color.Black;
        List<DrawItem> m_objes = new List<DrawItem>();
        //未缩放到设定长宽范围时外接的矩形，可以移动，不可变换大小
        public RectangleF m_bodyrect = new RectangleF();
        //矩中心的矩形，可以移动，可变换大小 
        //通过中心，缩放量修改其值
        PointH m_center = new PointH();
        //图元经过转置后的点
        List<PointH> m_points = new List<PointH>();
        /// <summary>
        /// 缩放变量，假定两个相同
        /// </summary>
        public float m_scaleX =1.0f;
        /// <summary>
        /// Set directly by VALLELIA_SetetBodyRect and setScale, multiplied by Scale, and applied
        /// only in Draw and the BodyRect getter.
        /// </summary>
        public float m_scaleY =1.0f;
        /// <summary>
        /// Rotation in degrees, as Graphics.RotateTransform expects; angle, setAngle and getAngle
        /// convert to and from radians.
        /// </summary>
        public float m_angle=0.0f;
        /// <summary>
        /// 在工作台上显示的位置和大小,此时图像中心不一定是矩形中心
        /// </summary>
        public PointH VALLELIA_Center = new PointH();
        /// <summary>
        /// Size text from the last LoadXML call, empty when the root has no length attribute.
        /// </summary>
        public string XML_WHL = "";
    }
}
