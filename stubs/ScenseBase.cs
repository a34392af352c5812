// Stand-in of the CAD host (ScenseBase): the points, geometry helpers, enums and small data
// classes that the door module uses. Not the host's own code; see README.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Xml;

namespace ScenseBase
{
    public enum Object_Type
    {
        OT_NONE,
        OT_WALL,
        OT_DOOR
    }

    public enum HIT_STATE
    {
        HIT_NONE,
        HIT_EDGE,
        HIT_BODY
    }

    public enum MOUSE_TYPE
    {
        MOUSE_MOVE,
        MOUSE_LBUTTONDOWN,
        MOUSE_LBUTTONUP,
        MOUSE_RBUTTONDOWN,
        MOUSE_RBUTTONUP
    }

    public enum Mirror_Type
    {
        X_MIRROR
    }

    /// <summary>
    /// A point in world millimetres. It is a class, so assigning it shares the object.
    /// </summary>
    public class PointH
    {
        public float X;
        public float Y;
        public float Z;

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
            return new PointH(X, Y) { Z = Z };
        }

        public static bool operator ==(PointH a, PointH b)
        {
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
            {
                return ReferenceEquals(a, b);
            }
            return a.X == b.X && a.Y == b.Y;
        }

        public static bool operator !=(PointH a, PointH b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is PointH && this == (PointH)obj;
        }

        public override int GetHashCode()
        {
            return X.GetHashCode() ^ (Y.GetHashCode() * 31);
        }

        public static implicit operator PointF(PointH p)
        {
            return new PointF(p.X, p.Y);
        }
    }

    public class Hitinfo
    {
        public HIT_STATE m_hitstate = HIT_STATE.HIT_NONE;
        public DrawObject m_hitobject = null;
        public PointH m_hitpoint = null;
        public Hitinfo m_next = null;
    }

    /// <summary>
    /// Line geometry. y grows downward; a direction at angle ang is (cos ang, -sin ang).
    /// </summary>
    public static class CalTool
    {
        public static double GetLineLength(PointH a, PointH b)
        {
            double dx = b.X - a.X;
            double dy = b.Y - a.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// The foot of p on line ab: on the infinite line when extend is true, else kept within
        /// the segment.
        /// </summary>
        public static PointH GetClosePt(PointH a, PointH b, PointH p, bool extend)
        {
            double dx = b.X - a.X;
            double dy = b.Y - a.Y;
            double len2 = dx * dx + dy * dy;
            if (len2 == 0)
            {
                return a.Clone();
            }
            double t = ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / len2;
            if (!extend)
            {
                t = Math.Max(0, Math.Min(1, t));
            }
            return new PointH((float)(a.X + t * dx), (float)(a.Y + t * dy));
        }

        /// <summary>
        /// Distance from p to the infinite line ab. Below a thousandth of a millimetre it is 0,
        /// so a point put on the line by float arithmetic counts as on it.
        /// </summary>
        public static float GetLengthPtToLine(PointH a, PointH b, PointH p)
        {
            double len = GetLineLength(a, b);
            double d = len == 0 ? GetLineLength(a, p) : Math.Abs((b.X - a.X) * (double)(p.Y - a.Y) - (b.Y - a.Y) * (double)(p.X - a.X)) / len;
            return d < 0.001 ? 0 : (float)d;
        }

        /// <summary>
        /// Atan2 of b - a, brought into [0, 2π).
        /// </summary>
        public static float GetLineAngle(PointH a, PointH b)
        {
            double ang = Math.Atan2(b.Y - a.Y, b.X - a.X);
            if (ang < 0)
            {
                ang += Math.PI * 2;
            }
            return (float)ang;
        }

        public static PointH New_CalPoint_ByAngAndLenth(PointH p, float len, float ang)
        {
            return new PointH((float)(p.X + len * Math.Cos(ang)), (float)(p.Y - len * Math.Sin(ang)));
        }

        /// <summary>
        /// The point dist from "from" towards "to", past it when dist is longer.
        /// </summary>
        public static PointH Get_PointMovePoint(PointH from, PointH to, double dist)
        {
            double len = GetLineLength(from, to);
            if (len == 0)
            {
                return from.Clone();
            }
            return new PointH((float)(from.X + (to.X - from.X) * dist / len), (float)(from.Y + (to.Y - from.Y) * dist / len));
        }

        public static PointH PointFToPointH(PointF p)
        {
            return new PointH(p.X, p.Y);
        }
    }

    public static class cal
    {
        public static RectangleF check(PointH[] pts)
        {
            float minx = float.MaxValue, miny = float.MaxValue, maxx = float.MinValue, maxy = float.MinValue;
            foreach (PointH p in pts)
            {
                minx = Math.Min(minx, p.X);
                miny = Math.Min(miny, p.Y);
                maxx = Math.Max(maxx, p.X);
                maxy = Math.Max(maxy, p.Y);
            }
            return new RectangleF(minx, miny, maxx - minx, maxy - miny);
        }

        /// <summary>
        /// Mirrors p in place; X_MIRROR mirrors across the vertical line through c.
        /// </summary>
        public static void mirror(PointH c, PointH p, Mirror_Type type)
        {
            p.X = 2 * c.X - p.X;
        }

        /// <summary>
        /// Turns p about c by ang in place and returns it.
        /// </summary>
        public static PointH Angle(PointH c, float ang, PointH p)
        {
            double dx = p.X - c.X;
            double dy = p.Y - c.Y;
            double cos = Math.Cos(ang);
            double sin = Math.Sin(ang);
            p.X = (float)(c.X + dx * cos + dy * sin);
            p.Y = (float)(c.Y - dx * sin + dy * cos);
            return p;
        }
    }

    public static class PointTool
    {
        /// <summary>
        /// Reads "x,y[,z]" from the attribute; a missing or malformed attribute throws.
        /// </summary>
        public static PointH getPoint(string attr, XmlElement el, char sep)
        {
            string[] parts = el.GetAttribute(attr).Split(sep);
            PointH p = new PointH(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture));
            if (parts.Length > 2)
            {
                p.Z = float.Parse(parts[2], CultureInfo.InvariantCulture);
            }
            return p;
        }

        public static string getPoint(PointH p, char sep)
        {
            CultureInfo ci = CultureInfo.InvariantCulture;
            return p.X.ToString("R", ci) + sep + p.Y.ToString("R", ci) + sep + p.Z.ToString("R", ci);
        }
    }

    public class OldDoorDT
    {
        public PointF CenterPT;
        public string DoorName = "";
        public string ClassName = "";
        public float Width;
        public float Length;
        public float Height;
    }

    /// <summary>
    /// What the host's old-file reader found.
    /// </summary>
    public class OldObjData
    {
        public List<OldDoorDT> Doors = new List<OldDoorDT>();
    }

    public class BuildStruoct
    {
        public float m_witdth;
        public float m_heigth;
        public float m_length;
        public float n_doorleaf_thick;
    }

    /// <summary>
    /// Default sizes of each style, read from product/systeminfo.xml.
    /// </summary>
    public class systeminfo
    {
        private XmlDocument m_doc = new XmlDocument();

        public systeminfo(string path)
        {
            m_doc.Load(path);
        }

        public BuildStruoct getStructSize(string style)
        {
            BuildStruoct st = new BuildStruoct();
            foreach (XmlElement el in m_doc.DocumentElement.SelectNodes("struct"))
            {
                if (el.GetAttribute("style") == style)
                {
                    st.m_witdth = float.Parse(el.GetAttribute("width"), CultureInfo.InvariantCulture);
                    st.m_heigth = float.Parse(el.GetAttribute("depth"), CultureInfo.InvariantCulture);
                    st.m_length = float.Parse(el.GetAttribute("height"), CultureInfo.InvariantCulture);
                    st.n_doorleaf_thick = float.Parse(el.GetAttribute("leafthick"), CultureInfo.InvariantCulture);
                }
            }
            return st;
        }
    }

    /// <summary>
    /// The values the property bar shows for the clicked object.
    /// </summary>
    public class ClickMessage
    {
        public string optype { get; set; }
        public bool N_IsLock { get; set; }
        public string Y_OptName { get; set; }
        public string Y_N_Name { get; set; }
        public string Y_N_Pid3D { get; set; }
        public float Y_N_Kuan { get; set; }
        public float Y_N_Sheng { get; set; }
        public float Y_N_Gao { get; set; }
        public float Y_N_X { get; set; }
        public float Y_N_Y { get; set; }
        public float Y_N_Z { get; set; }
        public float Y_N_XAng { get; set; }
        public float Y_N_YAng { get; set; }
        public float Y_N_ZAng { get; set; }
        public int MenTao { get; set; }
        public float MenTao_Len { get; set; }
        public string Y_MenTao_Sect { get; set; }
        public int MenKan { get; set; }
        public float MenKan_Len { get; set; }
        public bool ShowElement { get; set; }
    }
}
