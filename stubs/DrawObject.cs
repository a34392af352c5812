// Stand-in of the CAD host (ScenseBase): the base of every object in a plan, the base of the
// editing tools, and the host's own select tool "Operator". Not the host's own code; see README.
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace ScenseBase
{
    public class DrawObject
    {
        private static long s_nextid = 1;

        protected Scene m_scene;
        protected string m_name;
        protected Graphics m_g;

        private long m_id;
        private Object_Type m_type = Object_Type.OT_NONE;
        private bool m_lock = false;
        internal DrawObject m_father = null;

        public string ClassName { get; set; }
        public string N_Cx2dName = "";

        public DrawObject(Scene sc, string name)
        {
            m_scene = sc;
            m_name = name;
            m_id = s_nextid++;
        }

        public long getObjectID()
        {
            return m_id;
        }

        public void setname(string name)
        {
            m_name = name;
        }

        public void settype(Object_Type type)
        {
            m_type = type;
        }

        public Object_Type gettype()
        {
            return m_type;
        }

        public bool isSelected()
        {
            return m_scene != null && m_scene.m_selectobject == this;
        }

        /// <summary>
        /// The property bar shows the lock of the selected object.
        /// </summary>
        public void SetLock(bool isLock)
        {
            m_lock = isLock;
            if (isSelected())
            {
                m_scene.New_ClickMessage.N_IsLock = isLock;
            }
        }

        public bool GetIsLock()
        {
            return m_lock;
        }

        /// <summary>
        /// Copies name, class, type and lock, and remembers this object as the copy's father.
        /// </summary>
        public void CopyBase(DrawObject copy)
        {
            copy.m_name = m_name;
            copy.ClassName = ClassName;
            copy.m_type = m_type;
            copy.m_lock = m_lock;
            copy.m_father = this;
        }

        public void LoadBaseXml(XmlElement el)
        {
            m_id = long.Parse(el.GetAttribute("id"));
            s_nextid = Math.Max(s_nextid, m_id + 1);
            m_name = el.GetAttribute("name");
            ClassName = el.GetAttribute("class");
            m_lock = bool.Parse(el.GetAttribute("lock"));
        }

        public void SavetBaseXml(XmlElement el)
        {
            el.SetAttribute("id", m_id.ToString());
            el.SetAttribute("name", m_name);
            el.SetAttribute("class", ClassName);
            el.SetAttribute("lock", m_lock.ToString());
        }

        public virtual DrawObject clone() { return null; }
        public virtual void ActCommand(string strcommand) { }
        public virtual bool loadfromxml(XmlNode Module) { return false; }
        public virtual XmlNode savetoxml(XmlDocument outdoc) { return null; }
        public virtual Hitinfo isHit(PointH p, float w = 10, bool bAddSelect = true) { return new Hitinfo(); }
        public virtual bool onhitrect(RectangleF selectrec) { return false; }
        public virtual void onProperty() { }
        public virtual float getNearverticalPoint(PointH inpoint, ref PointH nearPoint) { return 0; }
        public virtual void draw() { }
        public virtual void New_DrawSmallMap(Graphics smallgrap, PointH center) { }
        public virtual void DrawHouseImage(Graphics graph) { }
        public virtual RectangleF getRect() { return RectangleF.Empty; }
        public virtual void Move(PointH p) { }
        public virtual void Move(PointH center, PointH p) { }
        public virtual void rotate(PointH center, float angle) { }
        public virtual void rotate(float angle) { }
        public virtual void mirror(PointH center, Mirror_Type mirrortype = Mirror_Type.X_MIRROR) { }
        public virtual void scale(float scalex, float scaley) { }
        public virtual void scale(float scale) { }
        public virtual void Delete() { }
    }

    /// <summary>
    /// An editing tool. The scene sets m_scene when the tool is added and routes the mouse to the
    /// current tool in world units.
    /// </summary>
    public class BaseOperate
    {
        protected internal Scene m_scene;
        private string m_name;

        public BaseOperate(Scene sc, string name)
        {
            m_scene = sc;
            m_name = name;
        }

        public string getname()
        {
            return m_name;
        }

        public virtual void InitUI() { }
        public virtual void ActCommand(string strcommand) { }
        public virtual DrawObject instanceobject() { return null; }
        public virtual void OnBeginOp() { }
        public virtual void OnFinshOp() { }
        public virtual void mousemove(Object sender, Point e, MOUSE_TYPE tp) { }
        public virtual void mousemove(MOUSE_TYPE mousetype, int x, int y) { }
        public virtual void mousedown(MOUSE_TYPE mousetype, int x, int y) { }
        public virtual void mouseup(MOUSE_TYPE mousetype, int x, int y) { }
        public virtual void OnkeyDown(int e) { }
        public virtual void OnDragDrop(object sender, DragEventArgs e) { }
        public virtual void New_DeleteObj() { }
        public virtual void JinXiang() { }
        public virtual void AddLock(bool isadd) { }
        public virtual void New_UpObjValue(bool isClose) { }
        public virtual void New_DropObject(string info) { }
        public virtual void New_MouseUp_DropObj(PointH downPT) { }
    }

    /// <summary>
    /// The host's select tool. A left click hands the first hit object that has a tool to that
    /// tool; a locked object gets the press and its release at once, so it is selected but never
    /// dragged. A click on nothing clears the selection and the temporary layer.
    /// </summary>
    public class Operator : BaseOperate
    {
        public Operator(Scene sc)
            : base(sc, "Operator")
        {
        }

        public override void mousedown(MOUSE_TYPE mousetype, int x, int y)
        {
            if (mousetype != MOUSE_TYPE.MOUSE_LBUTTONDOWN)
            {
                return;
            }
            Hitinfo hit = m_scene.isHit(new PointH(x, y), 10, true);
            if (hit == null)
            {
                m_scene.m_selectobject = null;
                m_scene.ResetTempObject();
            }
            for (; hit != null; hit = hit.m_next)
            {
                BaseOperate op = m_scene.getoperatebyclass(hit.m_hitobject.ClassName);
                if (op != null)
                {
                    m_scene.setcuroperate(op.getname());
                    op.mousedown(mousetype, x, y);
                    if (hit.m_hitobject.GetIsLock())
                    {
                        op.mouseup(MOUSE_TYPE.MOUSE_LBUTTONUP, x, y);
                    }
                    return;
                }
            }
            m_scene.draw();
        }
    }
}
