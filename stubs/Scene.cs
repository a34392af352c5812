// Stand-in of the CAD host (ScenseBase): the plan on a panel, its house, its tools and its
// drawing. Not the host's own code; see README.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using CYNENORTextLine;
using CYNENORWall;

namespace ScenseBase
{
    public class Scene
    {
        public Control m_drawpanel;
        public int m_WallDrawType = 0;
        public List<PointF> HoldPoint = null;
        public PointH Hold_StartPT = null;
        public PointH Hold_EndPT = null;
        public Hitinfo m_HItInfo_YYF = null;
        public Hitinfo m_HItInfo_VALLELIA = null;
        public OldObjData VALLELIA_OldObjData = new OldObjData();
        public ClickMessage New_ClickMessage = new ClickMessage();
        public PropertyGrid m_propertybar = null;
        public DrawObject m_selectobject = null;
        public List<DrawObject> m_exceptionobjects = new List<DrawObject>();
        public List<string> m_downloadinfos = new List<string>();

        // World millimetres to panel pixels: pixel = world * m_scale + m_offset.
        public float m_scale = 0.1f;
        public PointF m_offset = new PointF(60, 100);

        private House m_house = new House();
        private List<DrawObject> m_tempobjects = new List<DrawObject>();
        private Dictionary<string, BaseOperate> m_operates = new Dictionary<string, BaseOperate>();
        private Dictionary<string, string> m_operateclass = new Dictionary<string, string>();
        private BaseOperate m_curoperate;
        private systeminfo m_systeminfo;
        private Bitmap m_buffer;
        private Graphics m_bufferg;

        public Scene(Control panel)
        {
            m_drawpanel = panel;
            panel.MouseDown += (s, e) => mousedown(e.Button == MouseButtons.Right ? MOUSE_TYPE.MOUSE_RBUTTONDOWN : MOUSE_TYPE.MOUSE_LBUTTONDOWN, toworld(e.Location).X, toworld(e.Location).Y);
            panel.MouseMove += (s, e) => mousemove(MOUSE_TYPE.MOUSE_MOVE, toworld(e.Location).X, toworld(e.Location).Y);
            panel.MouseUp += (s, e) => mouseup(e.Button == MouseButtons.Right ? MOUSE_TYPE.MOUSE_RBUTTONUP : MOUSE_TYPE.MOUSE_LBUTTONUP, toworld(e.Location).X, toworld(e.Location).Y);
            panel.Paint += (s, e) =>
            {
                if (m_buffer != null)
                {
                    e.Graphics.DrawImage(m_buffer, 0, 0);
                }
            };
            panel.Resize += (s, e) => draw();
            addoperate(new Operator(this));
            setcuroperate("Operator");
        }

        public Point toworld(Point screen)
        {
            return new Point((int)Math.Round((screen.X - m_offset.X) / m_scale), (int)Math.Round((screen.Y - m_offset.Y) / m_scale));
        }

        public Point toscreen(PointH p)
        {
            return new Point((int)Math.Round(p.X * m_scale + m_offset.X), (int)Math.Round(p.Y * m_scale + m_offset.Y));
        }

        public void mousedown(MOUSE_TYPE mousetype, int x, int y)
        {
            m_curoperate.mousedown(mousetype, x, y);
        }

        public void mousemove(MOUSE_TYPE mousetype, int x, int y)
        {
            m_curoperate.mousemove(mousetype, x, y);
        }

        public void mouseup(MOUSE_TYPE mousetype, int x, int y)
        {
            m_curoperate.mouseup(mousetype, x, y);
        }

        public void addoperate(BaseOperate op)
        {
            op.m_scene = this;
            m_operates[op.getname()] = op;
            DrawObject obj = op.instanceobject();
            if (obj != null)
            {
                m_operateclass[obj.ClassName] = op.getname();
            }
            op.InitUI();
        }

        /// <summary>
        /// The tool whose instanceobject() has this class name, or null.
        /// </summary>
        public BaseOperate getoperatebyclass(string classname)
        {
            string name;
            return classname != null && m_operateclass.TryGetValue(classname, out name) ? m_operates[name] : null;
        }

        public BaseOperate getcuroperate()
        {
            return m_curoperate;
        }

        public void setcuroperate(string name)
        {
            if (m_curoperate != null)
            {
                m_curoperate.OnFinshOp();
            }
            m_curoperate = m_operates[name];
            m_curoperate.OnBeginOp();
        }

        public void ActCommand(string cmd)
        {
            m_curoperate.ActCommand(cmd);
        }

        public void finshEnd()
        {
            setcuroperate("Operator");
        }

        public House getcurhouse()
        {
            return m_house;
        }

        public void addObject(DrawObject obj, bool bSelect)
        {
            m_house.m_objects.Add(obj);
            if (bSelect)
            {
                m_selectobject = obj;
            }
        }

        public DrawObject GetObjectByID(long id)
        {
            return m_house.GetObjectByID(id);
        }

        /// <summary>
        /// The chain of hits, last added object first, or null. With bAddSelect the first hit
        /// becomes the selection.
        /// </summary>
        public Hitinfo isHit(PointH p, float w, bool bAddSelect)
        {
            Hitinfo first = null;
            Hitinfo last = null;
            for (int i = m_house.m_objects.Count - 1; i >= 0; i--)
            {
                Hitinfo hit = m_house.m_objects[i].isHit(p, w, bAddSelect);
                if (hit == null || hit.m_hitobject == null)
                {
                    continue;
                }
                if (first == null)
                {
                    first = hit;
                }
                else
                {
                    last.m_next = hit;
                }
                last = hit;
            }
            if (bAddSelect && first != null)
            {
                m_selectobject = first.m_hitobject;
            }
            return first;
        }

        private Matrix worldtransform()
        {
            return new Matrix(m_scale, 0, 0, m_scale, m_offset.X, m_offset.Y);
        }

        /// <summary>
        /// Draws walls, the other objects, the temporary layer, then the hold points and guide
        /// into the back buffer, and has the panel show it.
        /// </summary>
        public void draw()
        {
            int w = Math.Max(1, m_drawpanel.Width);
            int h = Math.Max(1, m_drawpanel.Height);
            if (m_buffer == null || m_buffer.Width != w || m_buffer.Height != h)
            {
                if (m_buffer != null)
                {
                    m_bufferg.Dispose();
                    m_buffer.Dispose();
                }
                m_buffer = new Bitmap(w, h);
                m_bufferg = Graphics.FromImage(m_buffer);
            }
            m_bufferg.ResetTransform();
            m_bufferg.Clear(Color.White);
            m_bufferg.Transform = worldtransform();
            m_house.m_objects.FindAll(o => o is Wall).ForEach(o => o.draw());
            m_house.m_objects.FindAll(o => !(o is Wall)).ForEach(o => o.draw());
            m_tempobjects.ForEach(o => o.draw());
            if (HoldPoint != null)
            {
                Pen pen = new Pen(Color.Red, 0);
                foreach (PointF p in HoldPoint)
                {
                    m_bufferg.DrawEllipse(pen, p.X - 40, p.Y - 40, 80, 80);
                }
                if (Hold_StartPT != null && Hold_EndPT != null)
                {
                    pen.DashStyle = DashStyle.Dash;
                    m_bufferg.DrawLine(pen, Hold_StartPT, Hold_EndPT);
                }
            }
            m_drawpanel.Invalidate();
        }

        public Graphics getGraphics()
        {
            return m_bufferg;
        }

        public Graphics getWinGraphics()
        {
            Graphics g = m_drawpanel.CreateGraphics();
            g.Transform = worldtransform();
            return g;
        }

        /// <summary>
        /// Empties the temporary layer; dimension boxes in it are hidden until drawn again.
        /// </summary>
        public void ResetTempObject()
        {
            foreach (DrawObject obj in m_tempobjects)
            {
                if (obj is TextLine)
                {
                    ((TextLine)obj).showtxt.Visible = false;
                }
            }
            m_tempobjects.Clear();
        }

        public void AddTempObject(DrawObject obj)
        {
            m_tempobjects.Add(obj);
        }

        public string getAppPath()
        {
            return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
        }

        public systeminfo getsysteminfo()
        {
            if (m_systeminfo == null)
            {
                m_systeminfo = new systeminfo(Path.Combine(getAppPath(), "product", "systeminfo.xml"));
            }
            return m_systeminfo;
        }

        public void New_ShowEleBar(PointH p)
        {
            New_ClickMessage.ShowElement = true;
            if (m_propertybar != null)
            {
                // The caller fills the values after this call, so the bar reads them afterwards.
                m_propertybar.BeginInvoke((MethodInvoker)delegate
                {
                    m_propertybar.SelectedObject = New_ClickMessage;
                    m_propertybar.Refresh();
                });
            }
        }

        public void New_AddExceptionObject(DrawObject obj)
        {
            m_exceptionobjects.Add(obj);
        }

        /// <summary>
        /// The host fetches missing textures from a server that is not here; this records the
        /// request.
        /// </summary>
        public void New_DownLoadNotFile_ForTieTu(string info)
        {
            m_downloadinfos.Add(info);
        }
    }

    /// <summary>
    /// The objects and floors of a plan.
    /// </summary>
    public class House
    {
        public List<DrawObject> m_objects = new List<DrawObject>();
        public List<PointF[]> m_grounds = new List<PointF[]>();

        /// <summary>
        /// The latest copy of obj, so a door copied after a wall's second copy goes into that copy.
        /// </summary>
        public DrawObject FindCloneByFater(DrawObject obj)
        {
            return m_objects.FindLast(o => o.m_father == obj);
        }

        public void delObject(DrawObject obj)
        {
            m_objects.Remove(obj);
        }

        public DrawObject GetObjectByID(long id)
        {
            return m_objects.Find(o => o.getObjectID() == id);
        }

        /// <summary>
        /// The nearest wall of that type within maxdist of p; pos is the nearest point on its axis.
        /// </summary>
        public DrawObject GetNearObject(PointH p, ref PointH pos, float maxdist, Object_Type type)
        {
            DrawObject near = null;
            double best = maxdist;
            foreach (DrawObject obj in m_objects)
            {
                Wall w = obj as Wall;
                if (w == null || obj.gettype() != type)
                {
                    continue;
                }
                PointH foot = CalTool.GetClosePt(w.getStartpoint(), w.getEndpoint(), p, false);
                double d = CalTool.GetLineLength(p, foot);
                if (d <= best)
                {
                    best = d;
                    near = obj;
                    pos = foot;
                }
            }
            return near;
        }

        public bool New_TestPointInGround(PointH p)
        {
            foreach (PointF[] ground in m_grounds)
            {
                using (GraphicsPath path = new GraphicsPath())
                {
                    path.AddPolygon(ground);
                    if (path.IsVisible(p))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
