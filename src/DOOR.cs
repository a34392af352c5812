/*
 * Models a door or wall opening set in a wall of a 2D plan. It holds the wall it sits in, its size
 * and angle, and a BaseDraw body that draws its symbol. Geometry starts from the insert point on
 * the wall axis: lineToDoor turns that point, the door width and the wall width into the gap ends,
 * the four gap corners and the four pts corners, which draw fills and isHit tests. loadfromxml
 * reads the saved attributes and loads the body from a per-type XML file, but the wall is only
 * resolved when ActCommand("init") runs afterwards, which also rebuilds the gap. Property dialogs
 * and mirroring rescale or move the body, call lineToDoor again and have the wall refresh through
 * DoorToPts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ScenseBase;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Xml;

using CYNENORWall;
using CXML_XMLHelper;
using CYNENORBaseDWG;
namespace GARVILIO
{
    // 门和开口
    public class DOOR : DrawObject
    {
        /// <summary>
        /// Movement state kept in m_movestate; in this class it is only read, written, cloned, and
        /// saved as the "movestate" attribute of object2dSelf.
        /// </summary>
        public int DoorMove
        {
            get { return m_movestate; }
            set { m_movestate = value; }
        }

        /// <summary>
        /// Centre of the door body. Setting it here does not move the body; Move(p) updates both
        /// the body and this field.
        /// </summary>
        public PointH Center
        {
            get { return m_center; }
            set { m_center = value; }
        }

        /// <summary>
        /// Door width along the wall; lineToDoor places the gap ends half of it either side of the
        /// insert point. Setting it changes no geometry until scale and lineToDoor run, as
        /// onProperty does.
        /// </summary>
        public float Doorwidth
        {
            get { return m_width; }
            set { m_width = value; }
        }

        public float DoorHeight
        {
            get { return m_height; }
            set { m_height = value; }
        }

        /// <summary>
        /// Depth of the door symbol across the wall; lineToDoor uses it as the depth of the pts
        /// rectangle, and savetoxml writes it as "length".
        /// </summary>
        public float DoorThickness
        {
            get { return m_thickness; }
            set { m_thickness = value; }
        }

        /// <summary>
        /// When 1, ActCommand("init") mirrors the body after the wall is found.
        /// </summary>
        public int Mirror
        {
            get { return m_mirror; }
            set { m_mirror = value; }
        }

        /// <summary>
        /// Elevation; savetoxml also writes it as the Z of "position", and loadfromxml prefers that
        /// Z when it is not 0.
        /// </summary>
        public float elev
        {
            get { return m_elev; }
            set { m_elev = value; }
        }

        /// <summary>
        /// Gap end set by lineToDoor at the insert point minus half the width along the wall; endPt
        /// is the other end.
        /// </summary>
        public PointH startPt
        {
            get { return m_start; }
        }

        public PointH endPt
        {
            get { return m_end; }
        }

        /// <summary>
        /// end1/end2 and start1/start2 are the gap ends pushed half the wall width to either side
        /// of the wall line (see lineToDoor); draw fills the quad they form.
        /// </summary>
        public PointH getend1point()
        {
            return m_end1;
        }

        public PointH getend2point()
        {
            return m_end2;
        }

        public PointH getstart1point()
        {
            return m_start1;
        }

        public PointH getstart2point()
        {
            return m_start2;
        }

        /// <summary>
        /// Only stores the reference; it neither registers the door with the wall nor rebuilds the
        /// gap, which clone does with addDoor, lineToDoor and DoorToPts.
        /// </summary>
        public void setWall(Wall w)
        {
            m_wall = w;
        }

        /// <summary>
        /// loadfromxml reads this from "pid3D" and builds the body file path from it; the value
        /// "开口" switches onProperty and New_GetDetailValue to the opening path.
        /// </summary>
        public string objCNname
        {
            get { return m_objname; }
            set { m_objname = value; }
        }

        public Wall getWall()
        {
            return m_wall;
        }

        /// <summary>
        /// Point on the wall axis that the gap is centred on; ActCommand init derives it from the
        /// centre with GetClosePt.
        /// </summary>
        public PointH insertPt
        {
            get { return m_insertpoint; }
            set { m_insertpoint = value; }
        }

        /// <summary>
        /// Setting this only writes the field; setAngle and rotate turn the body and then read the
        /// angle back from it.
        /// </summary>
        public float DoorAngle
        {
            get { return m_doorAngle; }
            set { m_doorAngle = value; }
        }

        /// <summary>
        /// Returns the live array, so changing its items changes the door's outline.
        /// </summary>
        public PointF[] DoorFourPts
        {
            get { return pts; }
        }

        public DOOR_TYPE DoorType
        {
            get { return m_doorType; }
            set { m_doorType = value; }
        }

        /// <summary>
        /// The body that draws the door symbol; scale, Move, rotation and mirroring all act on it.
        /// </summary>
        public BaseDraw Door
        {
            get { return m_door; }
            set { m_door = value; }
        }

        /// <summary>
        /// When false, draw(Graphics) draws nothing.
        /// </summary>
        public bool visible = true;

        private string m_objname = "";
        private PointH m_insertpoint = new PointH(0,0);

        private PointH m_center = new PointH(0,0);

        /// <summary>
        /// Wall the door sits in; null until setWall or ActCommand init sets it. lineToDoor and
        /// PointlineToDoor do nothing while it is null.
        /// </summary>
        private Wall m_wall = null;

        private float m_width = 0;
        protected float m_elev = 0;
        protected int m_pid3D = 26;

        /// <summary>
        /// m_offset, m_offsettype and m_openangle are only loaded, saved and cloned in this class;
        /// no geometry here reads them.
        /// </summary>
        protected int m_offset = 0;

        private float m_openangle = 0;

        private int m_offsettype =1;

       

        private int m_mirror = 0;

        private float m_thickness = 60;

        private float m_height = 1500;

        /// <summary>
        /// Wall ID as text: read from "assowallID", parsed into an object ID by ActCommand init,
        /// and replaced by the attached wall's ID whenever savetoxml runs with a wall set.
        /// </summary>
        private string m_wallid="";

        /// <summary>
        /// Gap ends and their two offset copies, rebuilt together by lineToDoor from the insert
        /// point.
        /// </summary>
        PointH m_start = new PointH();
        PointH m_start1 = new PointH();
        PointH m_start2 = new PointH();

        PointH m_end = new PointH();
        PointH m_end1 = new PointH();
        PointH m_end2 = new PointH();

        /// <summary>
        /// Extra door data keyed by group; loadfromxml fills the "base_object_door" group and
        /// savetoxml writes it back under that key.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> N_OtherInfos = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// Frame settings. The width, ZsLine and data3D values are only read from and written to
        /// XML when Frame_IsExists is 1.
        /// </summary>
        public int Frame_IsExists = 1;
        public float Frame_width = 240;
        public string Frame_ZSline_Sect = "1#门套线";
        public float Frame_ZSline_Height = 100;
        public float Frame_ZSline_Depth = 60;
        public string Frame_data3d = "";

        /// <summary>
        /// Sill settings. loadfromxml reads height, data3D and Info only when Sill_IsExists is 1,
        /// but savetoxml writes all of them either way.
        /// </summary>
        public int Sill_IsExists = 1;
        public float Sill_height = 10;
        public string Sill_data3d = "";
         public string Sill_Info = "";
        public string Data3D = "";

        private BaseDraw m_door = new BaseDraw();

        /// <summary>
        /// Four outline corners in draw order, used by isHit, getRect and savetoxml; lineToDoor
        /// overwrites them.
        /// </summary>
        public PointF[] pts = new PointF[4];

        private DOOR_TYPE m_doorType = DOOR_TYPE.ONE_DOOR;

        private float m_doorAngle = 0;

        private int m_movestate = 0;
        /// <summary>
        /// A nonzero value makes isHit ignore the door and draw(Graphics) skip it; savetoxml writes
        /// "wdoorid" only when nonzero.
        /// </summary>
        public long N_wdoorid = 0;
        public float N_thick = 120;
        /// <summary>
        /// Comma-separated key=value text; New_ReadInfo splits it into N_Info_Message.
        /// </summary>
        public string N_Info = "";
        public Dictionary<string, string> N_Info_Message = new Dictionary<string, string>();

        public Image N_Info_image = null;
        /// <summary>
        /// 构造方法生成实例
        /// </summary>
        /// <param name="sc">场景</param>
        /// <param name="name">参数名称</param>
        public DOOR(Scene sc, string name)
            : base(sc, name)
        {
            // ClassName "door" is what New_GetDetailValue reports as the click message's optype.
            ClassName = "door";
            settype(Object_Type.OT_DOOR);

        }

        /// <summary>
        /// The copy is attached to the wall that the current house maps as the clone of this door's
        /// wall. It is then registered there and the wall's door corners are refreshed. This fails
        /// if no such wall is found. The copy carries all that savetoxml writes, so it saves and
        /// loads as the same door.
        /// </summary>
        public override DrawObject clone()
        {
            DOOR obj = new DOOR(m_scene, m_name);
            this.CopyBase(obj);

            Wall copyWall = (Wall)m_scene.getcurhouse().FindCloneByFater(getWall());

            obj.setWall(copyWall);
            obj.Door = this.Door.clone();


            obj.m_doorType = m_doorType;
            obj.m_doorAngle = m_doorAngle;
            obj.m_center = m_center.Clone();
            obj.m_insertpoint = m_insertpoint.Clone();
            obj.m_offset = m_offset;
            obj.m_offsettype = m_offsettype;
            obj.m_movestate = m_movestate;

            obj.m_width = m_width;
            obj.m_thickness = m_thickness;
            obj.m_height = m_height;
            obj.m_openangle = m_openangle;
            obj.m_elev = m_elev;
            obj.m_pid3D = m_pid3D;
            obj.visible = visible;
            obj.N_thick = N_thick;
            // pts is first shared, then, when it has items, replaced by an element-wise copy, so
            // the copy owns its own corner array.
            obj.pts = this.pts;
            if (pts!=null && pts.Count()>0)
            {
                obj.pts = new PointF[pts.Count()];
                for (int i = 0; i <pts.Count(); i++)
                {
                    obj.pts[i] = this.pts[i];
                }
            }
            obj.m_wallid = m_wallid;
            obj.objCNname = this.objCNname;
            obj.m_mirror = m_mirror;
            obj.N_wdoorid = N_wdoorid;
            obj.N_Info = N_Info;
            // New dictionaries keep the two doors' key sets apart; the inner dictionaries of
            // N_OtherInfos remain the same objects in both.
            obj.N_Info_Message = new Dictionary<string, string>(N_Info_Message);
            obj.N_OtherInfos = new Dictionary<string, Dictionary<string, string>>(N_OtherInfos);
            obj.Frame_IsExists = Frame_IsExists;
            obj.Frame_width = Frame_width;
            obj.Frame_ZSline_Sect = Frame_ZSline_Sect;
            obj.Frame_ZSline_Height = Frame_ZSline_Height;
            obj.Frame_ZSline_Depth = Frame_ZSline_Depth;
            obj.Frame_data3d = Frame_data3d;
            obj.Sill_IsExists = Sill_IsExists;
            obj.Sill_height = Sill_height;
            obj.Sill_data3d = Sill_data3d;
            obj.Sill_Info = Sill_Info;
            obj.Data3D = Data3D;

            obj.DoorThickness = this.DoorThickness;
            // The corners are built before the copy is added to its wall and the wall refreshes
            // with DoorToPts.
            obj.lineToDoor();
            copyWall.addDoor(obj);

            copyWall.DoorToPts();
            return obj;
        }
        
        /// <summary>
        /// Only "init" is handled. It resolves the saved wall ID to the wall object, derives the
        /// insert point on the wall axis from the centre, and rebuilds the gap. It must follow
        /// loadfromxml, which sets m_wallid; long.Parse throws if that text is not a number. If the
        /// ID names no object, m_wall stays null and the door keeps only what was loaded.
        /// </summary>
        public override void ActCommand(string strcommand)
        {
            if (strcommand == "init")
            {
                long pid = long.Parse(m_wallid);

                m_wall = (Wall)m_scene.GetObjectByID(pid);
                if (m_wall == null)
                {

                    return;
                }

                PointH start = new PointH();
                PointH end = new PointH();


                // A wall with DWType 1 gives its own start and end as the axis; any other wall
                // uses the midpoints of its start1/start2 and end1/end2 pairs. lineToDoor,
                // PointlineToDoor and JinXiagMove pick the axis the same way.
                if (m_wall.DWType == 1)
                {
                    start = m_wall.getStartpoint();
                    end = m_wall.getEndpoint();

                }
                else
                {
                    start = new PointH((m_wall.getstart1point().X + m_wall.getstart2point().X) / 2, (m_wall.getstart1point().Y + m_wall.getstart2point().Y) / 2);
                    end = new PointH((m_wall.getend1point().X + m_wall.getend2point().X) / 2, (m_wall.getend1point().Y + m_wall.getend2point().Y) / 2);

                }

                // The insert point is what GetClosePt returns for the saved centre on the axis;
                // the gap is then rebuilt from it.
                m_insertpoint = CalTool.GetClosePt(start, end, m_center, false);
                lineToDoor();


                // The flip happens with the body turned back to angle 0 and is then undone by
                // turning again through the saved angle. With DoorAngle π/2, the body turns by
                // −π/2, is mirrored about m_center, then turns by π/2.
                if (Mirror == 1)
                {
                    float an = DoorAngle;
                    rotate(-DoorAngle);
                    mirror();
                    rotate(an);
                }
            }
        }

        /// <summary>
        /// Reads one door from an object node. A missing required node or attribute, or a value
        /// that int, float or bool.Parse cannot read, throws inside the try and returns false,
        /// leaving the fields read so far in place. The wall is not attached here;
        /// ActCommand("init") does that later from m_wallid.
        /// </summary>
        public override bool loadfromxml(XmlNode Module)
        {
            try
            {
                // Cleared first so groups from an earlier load do not remain.
                N_OtherInfos.Clear();

                LoadBaseXml((XmlElement)Module);
                XmlElement ObjelementDoor = (XmlElement)Module.SelectSingleNode("door");

                Dictionary<string, string> othInfo = XMLHelper.New_GetOtherData(ObjelementDoor, "");
                XMLHelper.New_GetOtherDatas(N_OtherInfos, "base_object_door", othInfo);


                m_doorType = (DOOR_TYPE)int.Parse(ObjelementDoor.GetAttribute("type"));
                XMLHelper.New_GetXmlAttract(ObjelementDoor, "wdoorid", ref N_wdoorid);
                XMLHelper.New_GetXmlAttract(ObjelementDoor, "thick", ref N_thick);
                m_offset = int.Parse(ObjelementDoor.GetAttribute("offset"));
                m_offsettype = int.Parse(ObjelementDoor.GetAttribute("offsettype"));
                m_doorAngle = float.Parse(ObjelementDoor.GetAttribute("angle"));
                m_mirror = int.Parse(ObjelementDoor.GetAttribute("mirror"));
                // position carries X, Y and the elevation as Z, as savetoxml writes it; a Z of 0
                // falls back to the separate elev attribute.
                m_center = PointTool.getPoint("position", ObjelementDoor, ',');
                if (m_center.Z != 0)
                {
                    m_elev = m_center.Z;
                }
                else
                {
                    m_elev = float.Parse(ObjelementDoor.GetAttribute("elev"));

                }
                // Info is optional; when present, it is kept whole in N_Info and also split into
                // N_Info_Message.
                string infostr = ObjelementDoor.GetAttribute("Info");
                if (infostr != "")
                {
                    N_Info = infostr;
                    New_ReadInfo(infostr);
                }
                m_width = float.Parse(ObjelementDoor.GetAttribute("width"));
                m_thickness = float.Parse(ObjelementDoor.GetAttribute("length"));
                m_height = float.Parse(ObjelementDoor.GetAttribute("height"));
                m_openangle = float.Parse(ObjelementDoor.GetAttribute("openangle"));

                objCNname = ObjelementDoor.GetAttribute("pid3D");
                m_wallid = ObjelementDoor.GetAttribute("assowallID");

                XmlElement ObjelementObject2dSelf = (XmlElement)Module.SelectSingleNode("object2dSelf");

                XmlElement ObjelementVisible = (XmlElement)ObjelementObject2dSelf.SelectSingleNode("visible");
                visible = bool.Parse(ObjelementVisible.GetAttribute("visible"));
                XmlElement ObjelementMovestate = (XmlElement)ObjelementObject2dSelf.SelectSingleNode("movestate");
                m_movestate = int.Parse(ObjelementMovestate.GetAttribute("movestate"));

                // The first four doorpt nodes become pts in order; lineToDoor may replace them
                // later, once ActCommand init finds the wall.
                XmlNodeList Objelementdoorpt = ObjelementObject2dSelf.SelectNodes("doorpt");

                pts[0] = PointTool.getPoint("pos", (XmlElement)Objelementdoorpt[0], ',');
                pts[1] = PointTool.getPoint("pos", (XmlElement)Objelementdoorpt[1], ',');
                pts[2] = PointTool.getPoint("pos", (XmlElement)Objelementdoorpt[2], ',');
                pts[3] = PointTool.getPoint("pos", (XmlElement)Objelementdoorpt[3], ',');

                XmlElement ObjelementFrame = (XmlElement)Module.SelectSingleNode("frame");
                Frame_IsExists = int.Parse(ObjelementFrame.GetAttribute("Exists"));

                // Frame details are read only when the frame exists; otherwise those fields keep
                // their current values.
                if (Frame_IsExists == 1)
                {
                    XMLHelper.New_GetXmlAttract(ObjelementFrame, "width", ref Frame_width);
                    XmlElement objFrameZline = (XmlElement)ObjelementFrame.SelectSingleNode("ZsLine");
                    XMLHelper.New_GetXmlAttract(objFrameZline, "height", ref Frame_ZSline_Height);
                    XMLHelper.New_GetXmlAttract(objFrameZline, "depth", ref Frame_ZSline_Depth);
                    XMLHelper.New_GetXmlAttract(objFrameZline, "Sect", ref Frame_ZSline_Sect);

                    XmlElement objDataInfo = (XmlElement)ObjelementFrame.SelectSingleNode("data3D");
                    Frame_data3d = objDataInfo.InnerText;

                }
                XmlElement ObjelementSill = (XmlElement)Module.SelectSingleNode("sill");
                Sill_IsExists = int.Parse(ObjelementSill.GetAttribute("Exists"));
                // Sill details are read only when the sill exists, and its Info is then passed to
                // the scene's New_DownLoadNotFile_ForTieTu.
                if (Sill_IsExists ==1)
                {
                    XMLHelper.New_GetXmlAttract(ObjelementSill, "height", ref Sill_height);
                    
                    XmlElement objHoleData = (XmlElement)ObjelementSill.SelectSingleNode("data3D");
                    Sill_data3d = objHoleData.InnerText;
                    XMLHelper.New_GetXmlAttract(ObjelementSill, "Info", ref Sill_Info);
                    m_scene.New_DownLoadNotFile_ForTieTu(Sill_Info);
                }

                // The top-level data3D node is optional.
                XmlElement Objelementdata3d = (XmlElement)Module.SelectSingleNode("data3D");
                if (Objelementdata3d!=null)
                {
                    Data3D = Objelementdata3d.InnerText;
                }
               
                // The body's drawing comes from product\dwg\<objCNname>.xml under the application
                // path.
                String filePath = m_scene.getAppPath() + "\\product\\dwg\\" + objCNname + ".xml";

                Door.LoadXML(filePath);
               // Scaling maps the loaded body rectangle to the saved size: a body 1000 wide loaded
               // for an 800 door gets a factor of 0.8 along X, and Y maps its height to
               // m_thickness the same way. The angle is then set and the body moved to the centre.
               scale(m_width / Door.BodyRect.Width, m_thickness / Door.BodyRect.Height);
   


                setAngle(m_doorAngle);
                Move(m_center);

                
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Splits text like "a=1,b=2" on commas and each piece on '='. Keys already present keep
        /// their first value. A piece with no '=', including the empty one after a trailing comma,
        /// stops the loop, so "a=1,x,b=2" yields only a. With "a=1=2", the value is "1".
        /// </summary>
        public void New_ReadInfo(string infostr)
        {
            string[] arrInfoStr = infostr.Split(',');
            foreach (var strpro in arrInfoStr)
            {
                string[] arrPerProperty = strpro.Split('=');
                if (arrPerProperty.Length <= 1)
                {
                    break;
                }
                if (!N_Info_Message.Keys.Contains(arrPerProperty[0]))
                {
                    N_Info_Message.Add(arrPerProperty[0], arrPerProperty[1]);
                }

            }
        }

        /// <summary>
        /// Writes the door as an object element with door, hole, direct, depth, face, object2dSelf,
        /// frame, sill and data3D children. The door attributes match what loadfromxml reads, and
        /// wdoorid and Info are written only when set. hole stores the insert point and gap
        /// corners; direct, depth and face carry fixed values.
        /// </summary>
        public override XmlNode savetoxml(XmlDocument outdoc)
        {
            XmlElement Objelement = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "object", "");
            SavetBaseXml(Objelement);

            XmlElement ObjelementDoor = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "door", "");
             XMLHelper.New_SetOtherData(ObjelementDoor, "base_object_door", N_OtherInfos);

            Objelement.AppendChild(ObjelementDoor);
            if (N_wdoorid != 0)
            {
                ObjelementDoor.SetAttribute("wdoorid", N_wdoorid.ToString());
            }
            ObjelementDoor.SetAttribute("type", ((int)m_doorType).ToString());
            ObjelementDoor.SetAttribute("offset", m_offset.ToString());
            ObjelementDoor.SetAttribute("offsettype", m_offsettype.ToString());
            ObjelementDoor.SetAttribute("angle", m_doorAngle.ToString());
            ObjelementDoor.SetAttribute("mirror", m_mirror.ToString());
            ObjelementDoor.SetAttribute("thick", N_thick.ToString());


            // A clone of the centre takes the elevation as Z, so m_center itself is left
            // unchanged.
            PointH pTemp = m_center.Clone();
            pTemp.Z = elev;
            ObjelementDoor.SetAttribute("position", PointTool.getPoint(pTemp, ','));

            if (N_Info != "")
            {
                ObjelementDoor.SetAttribute("Info", N_Info);
            }
            


            ObjelementDoor.SetAttribute("width", m_width.ToString());
            ObjelementDoor.SetAttribute("length", m_thickness.ToString());
            ObjelementDoor.SetAttribute("height", m_height.ToString());
            ObjelementDoor.SetAttribute("openangle", m_openangle.ToString());
            ObjelementDoor.SetAttribute("elev", m_elev.ToString());
            ObjelementDoor.SetAttribute("pid3D", objCNname);
            
            // A door with no wall keeps the ID it was loaded with, so saving keeps that link.
            if(m_wall != null)
                m_wallid = m_wall.getObjectID().ToString();
            
            ObjelementDoor.SetAttribute("assowallID", m_wallid);

            XmlElement Objelementhole = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "hole", "");
            Objelement.AppendChild(Objelementhole);
            Objelementhole.SetAttribute("center", PointTool.getPoint(m_insertpoint, ','));
            Objelementhole.SetAttribute("start1", PointTool.getPoint(m_start1, ','));
            Objelementhole.SetAttribute("end1", PointTool.getPoint(m_end1, ','));
            Objelementhole.SetAttribute("start2", PointTool.getPoint(m_start2, ','));
            Objelementhole.SetAttribute("end2", PointTool.getPoint(m_end2, ','));

            XmlElement Objelementdirect = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "direct", "");
            Objelement.AppendChild(Objelementdirect);
            Objelementdirect.SetAttribute("permit", "1");
            Objelementdirect.InnerText = "1";

            XmlElement Objelementdepth = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "depth", "");
            Objelement.AppendChild(Objelementdepth);
            Objelementdepth.SetAttribute("type", "0");
            Objelementdepth.InnerText = "100";

            XmlElement Objelementface = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "face", "");
            Objelement.AppendChild(Objelementface);
            Objelementface.SetAttribute("number", "1");
            Objelementface.SetAttribute("thickness", "40");

            XmlElement Objelementobject2dself = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "object2dSelf", "");
            Objelement.AppendChild(Objelementobject2dself);

            XmlElement Objelementvisible = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "visible", "");
            Objelementobject2dself.AppendChild(Objelementvisible);
            Objelementvisible.SetAttribute("visible", visible.ToString());

            XmlElement Objelementwallid = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "wallid", "");
            Objelementobject2dself.AppendChild(Objelementwallid);
            if (m_wall != null)
                Objelementwallid.SetAttribute("wallid", m_wall.getObjectID().ToString());
            XmlElement Objelementmovestate = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "movestate", "");
            Objelementobject2dself.AppendChild(Objelementmovestate);
            Objelementmovestate.SetAttribute("movestate", m_movestate.ToString());

            // One doorpt per pts item, in order; loadfromxml reads the first four back.
            foreach (var item in pts)
            {
                XmlElement Objelementdoorpt = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "doorpt", "");
                Objelementobject2dself.AppendChild(Objelementdoorpt);
                Objelementdoorpt.SetAttribute("pos", PointTool.getPoint(new PointH(item.X, item.Y), ','));
            }

            XmlElement ObjelementFrame = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "frame", "");
            Objelement.AppendChild(ObjelementFrame);
            ObjelementFrame.SetAttribute("Exists", Frame_IsExists.ToString());
            // Frame sizes and the ZsLine child are written only for an existing frame; ZsLine's
            // own Exists is always "1".
            if (Frame_IsExists == 1)
            {
                ObjelementFrame.SetAttribute("width", Frame_width.ToString());

                XmlElement objFrameZline = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "ZsLine", "");
                ObjelementFrame.AppendChild(objFrameZline);
                objFrameZline.SetAttribute("Exists", "1");
                objFrameZline.SetAttribute("Sect", Frame_ZSline_Sect);
                objFrameZline.SetAttribute("height", Frame_ZSline_Height.ToString());
                objFrameZline.SetAttribute("depth", Frame_ZSline_Depth.ToString());

                XmlElement objDataInfo = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "data3D", "");
                ObjelementFrame.AppendChild(objDataInfo);
                objDataInfo.InnerText = Frame_data3d;

            }

            XmlElement ObjelementSill = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "sill", "");
            Objelement.AppendChild(ObjelementSill);
            // Unlike the frame's, the sill's Info, height and data3D are written whether or not
            // the sill exists.
            ObjelementSill.SetAttribute("Exists", Sill_IsExists.ToString());
            ObjelementSill.SetAttribute("Info", Sill_Info);
            ObjelementSill.SetAttribute("height", Sill_height.ToString());

            XmlElement objHoleData = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "data3D", "");
            ObjelementSill.AppendChild(objHoleData);
            objHoleData.InnerText = Sill_data3d;

            XmlElement Objelementdata3d = (XmlElement)outdoc.CreateNode(XmlNodeType.Element, "data3D", "");
            Objelementdata3d.InnerText = Data3D;
            Objelement.AppendChild(Objelementdata3d);

            return Objelement;
        }

        /// <summary>
        /// 点击检测
        /// </summary>
        public override Hitinfo isHit(PointH p, float w = 10, bool bAddSelect = true)
        {

            // A point within 120 of either gap end is an edge hit at that end, with the start
            // tested first; otherwise a point inside the pts outline is a body hit. Each hit is
            // also stored on the scene as m_HItInfo_YYF; a miss returns an empty Hitinfo and
            // leaves that field alone.
            Hitinfo hit = new Hitinfo();
            if (N_wdoorid != 0)
            {
                //如果是配套门就返回没有点中
                return hit;
             }
            double d = CalTool.GetLineLength(p, m_start);

            double ed = CalTool.GetLineLength(p, m_end);
            if (d <= 120)
            {
                hit.m_hitstate = HIT_STATE.HIT_EDGE;
                hit.m_hitobject = this;
                hit.m_hitpoint = m_start;
                m_scene.m_HItInfo_YYF = hit;
                return hit;
            }
            else if (ed <= 120)
            {
                hit.m_hitstate = HIT_STATE.HIT_EDGE;
                hit.m_hitobject = this;
                hit.m_hitpoint = m_end;
                m_scene.m_HItInfo_YYF = hit;
                return hit;
            }
            else
            {
                  // The outline is the polygon through the four pts corners;
                  // GraphicsPath.IsVisible tests the point against its filled area.
                  GraphicsPath path = new GraphicsPath();
                path.AddLines(pts);
                if (path.IsVisible(p))
                {
                    hit.m_hitstate = HIT_STATE.HIT_BODY;
                    hit.m_hitobject = this;

                    m_scene.m_HItInfo_YYF = hit;
                }
                path.Dispose();
                return hit;
            }

        }

        /// <summary>
        /// Rectangle selection only checks whether the door's centre lies inside the rectangle.
        /// </summary>
        public override bool onhitrect(RectangleF selectrec)
        {
            GraphicsPath path = new GraphicsPath();
            path.AddRectangle(selectrec);
            bool bret = false;
            if (path.IsVisible(m_center))
                bret = true;
            path.Dispose();
            return bret;
        }

        /// <summary>
        /// Opens the door dialog, or the opening dialog for "开口". On OK, the body is rescaled to
        /// the new size and moved, the gap is rebuilt, and the wall refreshes before the scene
        /// redraws. Both paths need m_wall to be set.
        /// </summary>
        public override void onProperty()
        {

            if (objCNname != "开口")
            {
                DoorPropertyForm frm = new DoorPropertyForm();
                frm.setdoor(this,m_scene);
                if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Scaling is relative to the body's current rectangle, so a body now 800 wide
                    // with m_width 900 is scaled by 1.125.
                    scale(m_width / Door.BodyRect.Width, m_thickness / Door.BodyRect.Height);
                    // As in the property bar, the centre goes (thickness - wall thickness) / 2 off
                    // the insert point, on the side it was on.
                    Move(CalTool.Get_PointMovePoint(m_insertpoint, m_center, (m_thickness - m_wall.getwallweight()) / 2));
                    // lineToDoor uses the new width, then DoorToPts lets the wall refresh from the
                    // rebuilt corners.
                    lineToDoor();
                    m_wall.DoorToPts();
                    m_scene.draw();
                }

                
            }
            else
            {

                KaiKouFrom kmfmr = new KaiKouFrom();

                kmfmr.setKK(this,m_scene);
                if (kmfmr.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // 最大宽度 moves only the insert point, so the body is brought to it.
                    scale(m_width / Door.BodyRect.Width, m_thickness / Door.BodyRect.Height);
                    Move(m_insertpoint);
                    lineToDoor();
                    m_wall.DoorToPts();
                    m_scene.draw();
                }
                    
            }
        }
        public override float getNearverticalPoint(PointH inpoint, ref PointH nearPoint)
        {
            float retdis = 0;



            return retdis;
        }

        /// <summary>
        /// Draws onto the scene's window graphics and disposes that Graphics afterwards; draw()
        /// uses getGraphics() and leaves it open.
        /// </summary>
        public void DrawWin()
        {
            m_g = m_scene.getWinGraphics();
            inDraw();
            m_g.Dispose();
        }
        public override void draw()
        {
            m_g = m_scene.getGraphics();
            inDraw();
        }

        public override void New_DrawSmallMap(Graphics smallgrap, PointH center)
        {
        }

        /// <summary>
        /// Fills the wall gap through end1, end2, start2 and start1, using one colour for walls of
        /// type 嵌空心墙 and another for the rest, then draws the body. Hidden doors and those with
        /// N_wdoorid set draw nothing.
        /// </summary>
        public void draw(Graphics g)
        {
            if (!visible|| N_wdoorid!=0)
            {
                return;
            }
            List<PointF> ptslist = new List<PointF>();
            ptslist.Add(getend1point()); ptslist.Add(getend2point());
            ptslist.Add(getstart2point()); ptslist.Add(getstart1point());
            GraphicsPath path = new GraphicsPath();
            path.AddLines(ptslist.ToArray());
            if ((getWall() != null) && (getWall().N_WallType == WallType.嵌空心墙))
            {

                using (SolidBrush brush = new SolidBrush(Color.FromArgb(191, 239, 255))) g.FillPath(brush, path);
            }
            else
            {
                using (SolidBrush brush = new SolidBrush(Color.FromArgb(255, 255, 255))) g.FillPath(brush, path);
            }

            path.Dispose();
            m_door.Draw(g);
            // A selected door adds handles at both gap ends, drawn as 120-unit ellipses with a
            // 120-wide pen, and an arrow 300 long from the centre at DoorAngle − π/2.
            if (isSelected())
            {
                using (Pen pen = new Pen(Color.FromArgb(27, 122, 252), 120)) g.DrawEllipse(pen, m_start.X - 60, m_start.Y - 60, 120, 120);
                using (Pen pen = new Pen(Color.FromArgb(27, 122, 252), 120)) g.DrawEllipse(pen, m_end.X - 60, m_end.Y - 60, 120, 120);
                PointH en = CalTool.New_CalPoint_ByAngAndLenth(Center, 300, Convert.ToSingle(DoorAngle - (Math.PI / 2)));

                Pen linePen = new Pen(Color.FromArgb(27, 122, 252), 100);
                linePen.EndCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor;
                g.DrawLine(linePen, Center, en);
                linePen.Dispose();

            }


        }
        public override void DrawHouseImage(Graphics graph)
        {
            draw(graph);
        }
        private void inDraw()
        {
            draw(m_g);
        }

        /// <summary>
        /// Bounds come from cal.check over the pts corners, not from the gap corners.
        /// </summary>
        public override RectangleF getRect()
        {
            PointH[] tempPts = new PointH[pts.Length];
            for (int i = 0; i < pts.Length; i++)
            {
                tempPts[i] = new PointH(pts[i].X, pts[i].Y);
            }
            return cal.check(tempPts);
        }
        /// <summary>
        /// Shifts startPt by the vector from Vectstart to Vectend: with (0,0)→(10,5), the point
        /// (100,100) moves to (110,105).
        /// </summary>
        public PointH CalVectorPoint(PointH Vectstart, PointH Vectend, PointH startPt)
        {
            PointH movedPt = new PointH();//鼠标偏移量
            movedPt.X = startPt.X + Vectend.X - Vectstart.X;
            movedPt.Y = startPt.Y + Vectend.Y - Vectstart.Y;
            return movedPt;
        }
        /// <summary>
        /// Moves the body to p and sets the centre to a copy of p. The insert point and gap are
        /// left unchanged, so callers that need them updated call lineToDoor afterwards, as
        /// onProperty does.
        /// </summary>
        public override void Move(PointH p)
        {

            m_door.move(p);

            m_center = p.Clone();
        }

        /// <summary>
        /// m_door.YYF_Move returns the offset it applied, and that offset is added to the centre;
        /// YYF_Move_All adds it to the insert point as well, so the gap follows on the next
        /// lineToDoor.
        /// </summary>
        public void YYF_Move(PointH newpt, PointH olept)
        {
            PointH morept = m_door.YYF_Move(newpt, olept);
            m_center = new PointH(m_center.X + morept.X, m_center.Y + morept.Y);
        }

        public void YYF_Move_All(PointH newpt, PointH olept)
        {
            PointH morept = m_door.YYF_Move(newpt, olept);
            m_center = new PointH(m_center.X + morept.X, m_center.Y + morept.Y);
            m_insertpoint = new PointH(m_insertpoint.X + morept.X,m_insertpoint.Y +morept.Y);
        }
        /// <summary>
        /// Translates by p − center: the centre, insert point and gap ends all shift by that
        /// vector, and the body moves to the new centre. lineToDoor then recomputes the ends and
        /// corners from the moved insert point, so a move of (50,0) along a horizontal wall shifts
        /// the gap 50 along it.
        /// </summary>
        public override void Move(PointH center, PointH p)
        {

            PointH cur = new PointH(p.X - center.X, p.Y - center.Y);

            m_center = new PointH(m_center.X + cur.X, m_center.Y + cur.Y);

            m_door.move(m_center);

            m_insertpoint = CalVectorPoint(center, p, m_insertpoint);
            m_start = CalVectorPoint(center, p, m_start);
            m_end = CalVectorPoint(center, p, m_end);

            lineToDoor();

        }

        /// <summary>
        /// Passes the angle to the body's setAngle and stores what the body reports, so m_doorAngle
        /// matches the body afterwards.
        /// </summary>
        public void setAngle(float angle)
        {
            m_door.setAngle(angle);
            m_doorAngle = m_door.getAngle();
        }

        /// <summary>
        /// Turns the body through m_door.angle and reads the resulting angle back; unlike
        /// rotate(center, angle), it leaves the insert point, gap and pts unchanged.
        /// </summary>
        public override void rotate(float angle)
        {

            m_door.angle(angle);
            m_doorAngle = m_door.getAngle();
        }

        /// <summary>
        /// Each point is cloned before cal.mirror changes it, so a PointH shared with another
        /// object is not altered. JinXiagMove then re-aims the body toward the side of the wall the
        /// mirrored centre is on and rebuilds the gap.
        /// </summary>
        public override void mirror(PointH center, Mirror_Type mirrortype = Mirror_Type.X_MIRROR)
        {
            m_insertpoint = m_insertpoint.Clone();
            cal.mirror(center, m_insertpoint, mirrortype);

            m_center = m_center.Clone();
            cal.mirror(center, m_center, mirrortype);

            m_start = m_start.Clone();
            cal.mirror(center, m_start, mirrortype);

            m_end = m_end.Clone();
            cal.mirror(center, m_end, mirrortype);



            JinXiagMove(m_center);
        }

        /// <summary>
        /// Sets the body's angle from the wall axis angle and from which side of the wall cur is
        /// nearer, moves the body to cur, rebuilds the gap and refreshes the wall. A point nearer
        /// the start1–end1 line gets π minus the wall angle; otherwise it gets 2π minus the wall
        /// angle, so for a wall angle of 0 the two sides give π and 2π. It needs m_wall set, and it
        /// does not change m_center.
        /// </summary>
        public void JinXiagMove(PointH cur)
        {
            Wall w = m_wall;
            PointH start = new PointH();
            PointH end = new PointH();

            if (m_wall.DWType == 1)
            {
                start = w.getStartpoint().Clone();
                end = w.getEndpoint().Clone();
            }
            else
            {
                start = new PointH((w.getstart1point().X + w.getstart2point().X) / 2, (w.getstart1point().Y + w.getstart2point().Y) / 2);
                end = new PointH((w.getend1point().X + w.getend2point().X) / 2, (w.getend1point().Y + w.getend2point().Y) / 2);

            }


            float Wallangle = CalTool.GetLineAngle(start, end);

            int state = 0;
            if (CalTool.GetLengthPtToLine(w.getstart1point(), w.getend1point(), cur) < CalTool.GetLengthPtToLine(w.getstart2point(), w.getend2point(), cur))
            {
                state = 1;
            }
            else
            {
                state = 0;
            }

            if (state == 0)
            {
                setAngle((float)(Math.PI * 2 - Wallangle));
            }
            else
            {
                setAngle((float)(Math.PI - Wallangle));
            }

            m_door.move(cur);
            lineToDoor();
            w.DoorToPts();
        }

        /// <summary>
        /// pts, the ends and the gap's corners are rotated here as well, because lineToDoor is not
        /// called to rebuild them.
        /// </summary>
        public override void rotate(PointH center, float angle)
        {
            m_door.angle(center, angle);
            m_doorAngle = m_door.getAngle();
            m_insertpoint = cal.Angle(center, angle, m_insertpoint);
            m_center = cal.Angle(center, angle, m_center);
            m_start = cal.Angle(center, angle, m_start.Clone());
            m_end = cal.Angle(center, angle, m_end.Clone());
            m_start1 = cal.Angle(center, angle, m_start1.Clone());
            m_start2 = cal.Angle(center, angle, m_start2.Clone());
            m_end1 = cal.Angle(center, angle, m_end1.Clone());
            m_end2 = cal.Angle(center, angle, m_end2.Clone());

            if (pts != null)
            {
                for (int i = 0; i < pts.Length; i++)
                {
                    PointF p = pts[i];
                    PointH ph = new PointH(p.X, p.Y);
                    cal.Angle(center, angle, ph);
                    pts[i].X = ph.X;
                    pts[i].Y = ph.Y;
                }
            }
        }

        /// <summary>
        /// Rebuilds the gap and outline from the insert point. The gap ends lie width/2 either side
        /// of the insert point, along the line from the axis start through it: with start (0,0),
        /// insert (1000,0) and width 800, s is (600,0) and e is (1400,0). It returns without
        /// changes when there is no wall, or when the insert point is within 0.01 of the axis
        /// start, where no direction is defined.
        /// </summary>
        public void lineToDoor()
        {

            PointH start = new PointH();
            PointH end = new PointH();

            if (m_wall == null)
            {
                return;
            }

            if (m_wall.DWType == 1)
            {
                start = m_wall.getStartpoint().Clone();
                end = m_wall.getEndpoint().Clone();
            }
            else
            {
                start = new PointH((m_wall.getstart1point().X + m_wall.getstart2point().X) / 2, (m_wall.getstart1point().Y + m_wall.getstart2point().Y) / 2);
                end = new PointH((m_wall.getend1point().X + m_wall.getend2point().X) / 2, (m_wall.getend1point().Y + m_wall.getend2point().Y) / 2);

            }

            PointH s = new PointH();
            PointH e = new PointH();

            float length = (float)CalTool.GetLineLength(m_insertpoint, start);

            if (length <= 0.01)
            {
                return;
            }


            e.X = m_insertpoint.X + (m_insertpoint.X - start.X) * Doorwidth / 2 / length;
            e.Y = m_insertpoint.Y + (m_insertpoint.Y - start.Y) * Doorwidth / 2 / length;

            s.X = m_insertpoint.X - (m_insertpoint.X - start.X) * Doorwidth / 2 / length;
            s.Y = m_insertpoint.Y - (m_insertpoint.Y - start.Y) * Doorwidth / 2 / length;



            m_start = s.Clone();
            m_end = e.Clone();

            // (x, y) is the gap direction scaled by wallwidth/(2·width), giving a perpendicular
            // half the wall width long because |e − s| equals the width. In the example above with
            // wallwidth 240, y is −120, so start1/end1 land at Y 120 and start2/end2 at Y −120.
            float x = -(m_end.Y - m_start.Y) * m_wall.wallwidth / (2 * m_width);
            float y = -(m_end.X - m_start.X) * m_wall.wallwidth / (2 * m_width);

            m_start2.X = m_start.X - x;
            m_start2.Y = m_start.Y + y;
            m_end2.X = m_end.X - x;
            m_end2.Y = m_end.Y + y;

            m_start1.X = m_start.X + x;
            m_start1.Y = m_start.Y - y;


            m_end1.X = m_end.X + x;
            m_end1.Y = m_end.Y - y;

            PointF p = new PointF();

            // With the centre on the gap line, the outline is the wall-width gap rectangle itself.
            if (CalTool.GetLengthPtToLine(m_start, m_end, Center) == 0)
            {
                pts[0] = m_start1;
                pts[1] = m_end1;
                pts[2] = m_end2;
                pts[3] = m_start2;
                return;
            }

            // Otherwise the outline is a rectangle as long as the gap and DoorThickness deep,
            // centred across the wall on the centre's offset, with p taken as the foot of the
            // centre on the gap line. With s (600,0), e (1400,0), centre (1000,30) and thickness
            // 60: d = 30 and p = (1000,0), giving (600,60), (1400,60), (1400,0) and (600,0).
            float d = CalTool.GetLengthPtToLine(m_start, m_end, Center);
            p = CalTool.GetClosePt(m_start, m_end, Center, false);
            PointF p1 = new PointF(Center.X + ((Center.X - p.X) * DoorThickness / (d * 2)) + (m_start.X - p.X), Center.Y + ((Center.Y - p.Y) * DoorThickness / (d * 2)) + (m_start.Y - p.Y));
            PointF p2 = new PointF(Center.X + ((Center.X - p.X) * DoorThickness / (d * 2)) + (m_end.X - p.X), Center.Y + ((Center.Y - p.Y) * DoorThickness / (d * 2)) + (m_end.Y - p.Y));
            PointF p3 = new PointF(Center.X + ((p.X - Center.X) * DoorThickness / (d * 2)) + (m_start.X - p.X), Center.Y + ((p.Y - Center.Y) * DoorThickness / (d * 2)) + (m_start.Y - p.Y));
            PointF p4 = new PointF(Center.X + ((p.X - Center.X) * DoorThickness / (d * 2)) + (m_end.X - p.X), Center.Y + ((p.Y - Center.Y) * DoorThickness / (d * 2)) + (m_end.Y - p.Y));
            pts[0] = p1;
            pts[1] = p2;
            pts[2] = p4;
            pts[3] = p3;
        }

        /// <summary>
        /// Used to drag one end. m_start stays and p becomes m_end, stored as is, not copied. The
        /// insert point becomes the midpoint of m_start and the end lineToDoor would compute from
        /// the current insert point. The offset corners and pts are then rebuilt from m_start and p
        /// by the same formulas as lineToDoor.
        /// </summary>
        public void PointlineToDoor(PointH p)
        {

            PointH start = new PointH();
            PointH end = new PointH();

            if (m_wall == null)
            {
                return;
            }

            if (m_wall.DWType == 1)
            {
                start = m_wall.getStartpoint().Clone();
                end = m_wall.getEndpoint().Clone();
            }
            else
            {
                start = new PointH((m_wall.getstart1point().X + m_wall.getstart2point().X) / 2, (m_wall.getstart1point().Y + m_wall.getstart2point().Y) / 2);
                end = new PointH((m_wall.getend1point().X + m_wall.getend2point().X) / 2, (m_wall.getend1point().Y + m_wall.getend2point().Y) / 2);

            }

            PointH s = new PointH();
            PointH e = new PointH();

            float length = (float)CalTool.GetLineLength(m_insertpoint, start);
            if (length <= 0.01)
            {
                return;
            }


            s.X = m_insertpoint.X - (m_insertpoint.X - start.X) * Doorwidth / 2 / length;
            s.Y = m_insertpoint.Y - (m_insertpoint.Y - start.Y) * Doorwidth / 2 / length;

            e.X = m_insertpoint.X + (m_insertpoint.X - start.X) * Doorwidth / 2 / length;
            e.Y = m_insertpoint.Y + (m_insertpoint.Y - start.Y) * Doorwidth / 2 / length;



            s = m_start.Clone();

            m_end = p;
            m_insertpoint = new PointH((s.X + e.X) / 2, (s.Y + e.Y) / 2);

            float x = -(m_end.Y - m_start.Y) * m_wall.wallwidth / (2 * m_width);
            float y = -(m_end.X - m_start.X) * m_wall.wallwidth / (2 * m_width);

            m_start2.X = m_start.X - x;
            m_start2.Y = m_start.Y + y;
            m_end2.X = m_end.X - x;
            m_end2.Y = m_end.Y + y;

            m_start1.X = m_start.X + x;
            m_start1.Y = m_start.Y - y;


            m_end1.X = m_end.X + x;
            m_end1.Y = m_end.Y - y;
            PointF foot = new PointF();

            if (CalTool.GetLengthPtToLine(m_start, m_end, Center) == 0)
            {
                pts[0] = m_start1;
                pts[1] = m_end1;
                pts[2] = m_end2;
                pts[3] = m_start2;
                return;
            }

            float d = CalTool.GetLengthPtToLine(m_start, m_end, Center);
            foot = CalTool.GetClosePt(m_start, m_end, Center, false);
            PointF p1 = new PointF(Center.X + ((Center.X - foot.X) * DoorThickness / (d * 2)) + (m_start.X - foot.X), Center.Y + ((Center.Y - foot.Y) * DoorThickness / (d * 2)) + (m_start.Y - foot.Y));
            PointF p2 = new PointF(Center.X + ((Center.X - foot.X) * DoorThickness / (d * 2)) + (m_end.X - foot.X), Center.Y + ((Center.Y - foot.Y) * DoorThickness / (d * 2)) + (m_end.Y - foot.Y));
            PointF p3 = new PointF(Center.X + ((foot.X - Center.X) * DoorThickness / (d * 2)) + (m_start.X - foot.X), Center.Y + ((foot.Y - Center.Y) * DoorThickness / (d * 2)) + (m_start.Y - foot.Y));
            PointF p4 = new PointF(Center.X + ((foot.X - Center.X) * DoorThickness / (d * 2)) + (m_end.X - foot.X), Center.Y + ((foot.Y - Center.Y) * DoorThickness / (d * 2)) + (m_end.Y - foot.Y));
            pts[0] = p1;
            pts[1] = p2;
            pts[2] = p4;
            pts[3] = p3;
        }
        /// <summary>
        /// Scales only the body; m_width, m_thickness and the gap are unchanged.
        /// </summary>
        public override void scale(float scalex, float scaley)
        {
            m_door.Scale(scalex, scaley);
        }

        /// <summary>
        /// Sets the body's rectangle to W by H about center and records the same values as width,
        /// thickness and centre; the gap is not rebuilt here.
        /// </summary>
        public void YYF_Setscale(float W, float H, PointH center)
        {
            m_door.YYF_SetetBodyRect(W, H, center);

            Doorwidth = W;
            DoorThickness = H;
            Center = center;
        }
        /// <summary>
        /// Mirrors the body about the centre only; ActCommand init wraps this call in rotations.
        /// </summary>
        public void mirror()
        {
            m_door.mirror(m_center);
        }
        public override void scale(float scale)
        {
            m_door.Scale(scale);
        }
        public override void Delete()
        {
            // A door whose wall was not found at init is in no wall.
            if (getWall() != null)
                getWall().RemoveDoor(this);
        }
        /// <summary>
        /// Fills the scene's click message and shows its element bar at the top-left of getRect.
        /// Size and position come from the fields, and the Z angle is m_doorAngle in degrees, so
        /// π/2 shows as 90. When Info is set, its PartsName and PartsNumber entries replace the
        /// name and the object ID.
        /// </summary>
        internal void New_GetDetailValue()
        {
            m_scene.New_ClickMessage.optype = ClassName;
            m_scene.New_ClickMessage.N_IsLock = GetIsLock();
            RectangleF rect = getRect();
            m_scene.New_ShowEleBar(new PointH(rect.X, rect.Y));

            m_scene.New_ClickMessage.Y_N_Name = objCNname;
            m_scene.New_ClickMessage.Y_N_Pid3D = getObjectID().ToString();

            m_scene.New_ClickMessage.Y_N_Kuan = m_width;
            m_scene.New_ClickMessage.Y_N_Sheng = m_thickness;
            m_scene.New_ClickMessage.Y_N_Gao = m_height;

            m_scene.New_ClickMessage.Y_N_X = m_center.X;
            m_scene.New_ClickMessage.Y_N_Y = m_center.Y;
            m_scene.New_ClickMessage.Y_N_Z = m_elev;
            m_scene.New_ClickMessage.Y_N_XAng = 0;
            m_scene.New_ClickMessage.Y_N_YAng = 0;
            m_scene.New_ClickMessage.Y_N_ZAng = Convert.ToSingle(m_doorAngle / Math.PI * 180);

            if (N_Info !="")
            {
               if(N_Info_Message.Keys.Contains("PartsName"))
               {
                    m_scene.New_ClickMessage.Y_N_Name=N_Info_Message["PartsName"];
               }
                if (N_Info_Message.Keys.Contains("PartsNumber"))
                {
                    m_scene.New_ClickMessage.Y_N_Pid3D = N_Info_Message["PartsNumber"];
                }
            }
            m_scene.New_ClickMessage.Y_MenTao_Sect = Frame_ZSline_Sect;
            m_scene.New_ClickMessage.MenKan_Len = Sill_height;
            m_scene.New_ClickMessage.MenKan = Sill_IsExists;
            m_scene.New_ClickMessage.MenTao = Frame_IsExists;

            m_scene.New_ClickMessage.MenTao_Len = Frame_ZSline_Depth;
            if (objCNname=="开口")
            {
                m_scene.New_ClickMessage.Y_OptName = "开口";
            }else{
                m_scene.New_ClickMessage.Y_OptName = "门";
            
            }

        }
       


    }
}
