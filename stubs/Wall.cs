// Stand-in of the CAD host (CYNENORWall): a straight wall with a thickness. Not the host's own
// code; see README.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using ScenseBase;

namespace CYNENORWall
{
    public enum WallType
    {
        普通墙,
        嵌空心墙
    }

    public class Wall : DrawObject
    {
        private PointH m_start;
        private PointH m_end;
        public float wallwidth;
        public int DWType = 1;
        public float m_elev = 0;
        public WallType N_WallType = WallType.普通墙;
        public PointH VALLELIA_InStart = null;
        public PointH VALLELIA_InEnd = null;
        public List<DrawObject> m_doors = new List<DrawObject>();

        public Wall(Scene sc, PointH start, PointH end, float width)
            : base(sc, "墙")
        {
            ClassName = "wall";
            settype(Object_Type.OT_WALL);
            m_start = start;
            m_end = end;
            wallwidth = width;
        }

        public PointH getStartpoint()
        {
            return m_start;
        }

        public PointH getEndpoint()
        {
            return m_end;
        }

        // Side 1 is the (-dy, dx) side of start->end, side 2 the other; each half a thickness off
        // the axis.
        private PointH side(PointH p, int sign)
        {
            float k = sign * wallwidth / 2 / (float)CalTool.GetLineLength(m_start, m_end);
            return new PointH(p.X - (m_end.Y - m_start.Y) * k, p.Y + (m_end.X - m_start.X) * k);
        }

        public PointH getstart1point()
        {
            return side(m_start, 1);
        }

        public PointH getend1point()
        {
            return side(m_end, 1);
        }

        public PointH getstart2point()
        {
            return side(m_start, -1);
        }

        public PointH getend2point()
        {
            return side(m_end, -1);
        }

        public float getwallweight()
        {
            return wallwidth;
        }

        public void addDoor(DrawObject door)
        {
            if (!m_doors.Contains(door))
            {
                m_doors.Add(door);
            }
        }

        public void RemoveDoor(DrawObject door)
        {
            m_doors.Remove(door);
        }

        public void DoorToPts()
        {
            // The stand-in draws the wall as one band and each door paints its own gap over it,
            // so there is nothing to rebuild.
        }

        /// <summary>
        /// Sets VALLELIA_InStart and VALLELIA_InEnd to the ends of the shorter face.
        /// </summary>
        public void VALLELIA_CalWallMinLength()
        {
            bool first = CalTool.GetLineLength(getstart1point(), getend1point()) <= CalTool.GetLineLength(getstart2point(), getend2point());
            VALLELIA_InStart = first ? getstart1point() : getstart2point();
            VALLELIA_InEnd = first ? getend1point() : getend2point();
        }

        public PointH Get_VALLELIAInStart()
        {
            return VALLELIA_InStart;
        }

        public PointH Get_VALLELIAInEnd()
        {
            return VALLELIA_InEnd;
        }

        private PointF[] band()
        {
            return new PointF[] { getstart1point(), getend1point(), getend2point(), getstart2point() };
        }

        public override Hitinfo isHit(PointH p, float w = 10, bool bAddSelect = true)
        {
            Hitinfo hit = new Hitinfo();
            using (GraphicsPath path = new GraphicsPath())
            {
                path.AddPolygon(band());
                if (path.IsVisible(p))
                {
                    hit.m_hitstate = HIT_STATE.HIT_BODY;
                    hit.m_hitobject = this;
                }
            }
            return hit;
        }

        public override DrawObject clone()
        {
            Wall w = new Wall(m_scene, m_start.Clone(), m_end.Clone(), wallwidth);
            CopyBase(w);
            w.DWType = DWType;
            w.m_elev = m_elev;
            w.N_WallType = N_WallType;
            return w;
        }

        public override void draw()
        {
            Graphics g = m_scene.getGraphics();
            g.FillPolygon(Brushes.DimGray, band());
        }
    }
}
