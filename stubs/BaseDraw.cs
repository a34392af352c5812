// Stand-in of the CAD host (CYNENORBaseDWG): a block read from product\dwg\<style>.xml. The
// drawings are art this project doesn't have, so only the body's size is read and the block is
// drawn as its turned outline with one mark. Not the host's own code; see README.
using System;
using System.Drawing;
using System.Globalization;
using System.Xml;
using ScenseBase;

namespace CYNENORBaseDWG
{
    public class BaseDraw
    {
        private PointH m_center = new PointH();
        private float m_angle = 0;
        private float m_width = 0;
        private float m_height = 0;
        // Set when the block is mirrored: the hinge side is swapped.
        public bool m_mirror = false;

        /// <summary>
        /// The unturned body: Width along the door, Height across it.
        /// </summary>
        public RectangleF BodyRect
        {
            get { return new RectangleF(m_center.X - m_width / 2, m_center.Y - m_height / 2, m_width, m_height); }
        }

        public bool LoadXML(string path)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(path);
                XmlElement body = (XmlElement)doc.DocumentElement.SelectSingleNode("body");
                m_width = float.Parse(body.GetAttribute("width"), CultureInfo.InvariantCulture);
                m_height = float.Parse(body.GetAttribute("height"), CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void move(PointH p)
        {
            m_center = p.Clone();
        }

        public void setAngle(float angle)
        {
            m_angle = (float)(angle - Math.Floor(angle / (Math.PI * 2)) * Math.PI * 2);
        }

        public float getAngle()
        {
            return m_angle;
        }

        public void angle(float da)
        {
            setAngle(m_angle + da);
        }

        public void angle(PointH center, float da)
        {
            cal.Angle(center, da, m_center);
            setAngle(m_angle + da);
        }

        public void Scale(float sx, float sy)
        {
            m_width *= sx;
            m_height *= sy;
        }

        public void Scale(float s)
        {
            Scale(s, s);
        }

        /// <summary>
        /// Mirrors across the line through c along the block's own y axis.
        /// </summary>
        public void mirror(PointH c)
        {
            PointH u = CalTool.New_CalPoint_ByAngAndLenth(new PointH(), 1, m_angle);
            float t = (m_center.X - c.X) * u.X + (m_center.Y - c.Y) * u.Y;
            m_center = new PointH(m_center.X - 2 * t * u.X, m_center.Y - 2 * t * u.Y);
            m_mirror = !m_mirror;
        }

        public PointH YYF_Move(PointH newpt, PointH oldpt)
        {
            PointH offset = new PointH(newpt.X - oldpt.X, newpt.Y - oldpt.Y);
            m_center = new PointH(m_center.X + offset.X, m_center.Y + offset.Y);
            return offset;
        }

        public PointH YYF_SetetBodyRect(float w, float h, PointH center)
        {
            m_width = w;
            m_height = h;
            m_center = center.Clone();
            return m_center;
        }

        public BaseDraw clone()
        {
            BaseDraw copy = (BaseDraw)MemberwiseClone();
            copy.m_center = m_center.Clone();
            return copy;
        }

        // A point of the block's own frame (u along the door, v across) in the world.
        private PointF toworld(float u, float v)
        {
            PointH p = new PointH(m_center.X + u, m_center.Y + v);
            return cal.Angle(m_center, m_angle, p);
        }

        /// <summary>
        /// The turned outline, and a line from the hinge corner across the body that shows the
        /// turn and the mirror.
        /// </summary>
        public void Draw(Graphics g)
        {
            float w = m_width / 2;
            float h = m_height / 2;
            float hinge = m_mirror ? w : -w;
            Pen pen = new Pen(Color.Black, 0);
            g.DrawPolygon(pen, new PointF[] { toworld(-w, -h), toworld(w, -h), toworld(w, h), toworld(-w, h) });
            g.DrawLine(pen, toworld(hinge, -h), toworld(-hinge, h));
        }
    }
}
