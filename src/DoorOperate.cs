/*
 * Places doors on walls and edits them in a 2D plan scene. Choosing a door style creates a door
 * that follows the mouse: while drawing, each move snaps it onto the nearest wall through dwgmove,
 * and a left-button release commits it through CreateFinish. When idle, a click on an existing
 * door starts a drag. Dragging the body slides the door along its wall; dragging an edge point
 * resizes it. Two dimension lines then appear, and their editable text moves the door when Return
 * is pressed. The fields m_cur, m_state, m_flag and m_tempwidth carry the door, the mode, the snap
 * result and a pre-shrink width from one of these calls to the next. Old-format door records are
 * rebuilt through CreateDoor and New_MoveDoor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ScenseBase;
using CYNENORWall;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using CYNENORBaseDWG;
using CYNENORTextLine;
using CXML_XMLHelper;
using CYNENOR_ComposeGroup;

namespace GARVILIO
{
    /// <summary>
    /// Mouse operator for doors, run as a mode machine on m_state. DOOR_CREATE_OPERATE is idle and
    /// waits for a hit. DOOR_CREATE_DRAW moves a new, uncommitted door with the cursor.
    /// Door_Move_Body slides an existing door along its wall. Door_Move_Point drags one end of an
    /// existing door to change its width.
    /// </summary>
    public class DoorOperate : BaseOperate
    {
        /// <summary>
        /// Holds the point of the last press, or of the last drag move that was handled. A move at
        /// this same point is skipped, and mouseup compares the release point with it to tell a
        /// plain click from a drag.
        /// </summary>
        public PointH VALLELIA_Mouse_Down_Point = new PointH();
        /// <summary>
        /// The hit point recorded on an edge press. While dragging, it is compared with
        /// m_cur.startPt and m_cur.endPt to pick which end moves, then reset to that end so the
        /// next move still matches.
        /// </summary>
        public PointH VALLELIA_CurDoor_Point = new PointH();

        private PointH m_mouserightpos = new PointH(0,0);
        private ContextMenuStrip m_CtrcontextMenuwall;
        private ToolStripMenuItem m_CtrDelDoor;
        private ToolStripMenuItem m_CtrProperty;

        /// <summary>
        /// A door's width from before dwgmove or New_MoveDoor shrank it to fit a short wall; 0
        /// means no width is held. dwgmove restores it on the next wall (except during a body
        /// drag), so a door that passed over a short wall gets its own width back.
        /// </summary>
        private float m_tempwidth = 0;
        private ToolStripMenuItem m_CtrMirror;

        /// <summary>
        /// The door being drawn or edited. NewDoor, New_DropObject and a hit in mousedown set it,
        /// and CreateFinish clears it after a commit.
        /// </summary>
        private DOOR m_cur = null;

        /// <summary>
        /// Dimension lines shown while editing: the left one runs from the wall start to the door's
        /// startPt, and the right one from the door's endPt to the wall end (see VALLELIA_SetDim).
        /// </summary>
        internal TextLine m_leftdim = null;
        internal TextLine m_rightdim = null;
        
        /// <summary>
        /// Current mode. Placement and drags move it away from DOOR_CREATE_OPERATE, and
        /// FinishCreate, CreateFinish or a right-button release return it there.
        /// </summary>
        private DOOR_CREATE_STATE m_state = DOOR_CREATE_STATE.DOOR_CREATE_OPERATE;
        /// <summary>
        /// Set to 1 when the last placement snapped the door onto a wall, and to 0 when it was left
        /// free or the drag ended. CreateFinish commits the door only when this is 1.
        /// </summary>
        private int m_flag = 0;

        public DoorOperate()
            :base(null,"DoorOperate")
        {
        }

        public DoorOperate(Scene sc)
            : base(sc, "DoorOperate")
        {
        }

        public override void InitUI()
        {
        }

        /// <summary>
        /// Matches "readoldfile" anywhere in the command, ignoring case, and rebuilds every
        /// old-format door held in the scene's old data. An empty list does nothing.
        /// </summary>
        public override void ActCommand(string strcommand)
        {
            if (strcommand.ToLower().Contains("readoldfile"))
            {
                List<OldDoorDT> olddata = m_scene.VALLELIA_OldObjData.Doors;
                if (olddata.Count > 0)
                {
                    New_ReadOldFile(olddata);
                }
            }
            
        }

        private void DelDoor_Click(object sender,EventArgs e)
        {
            New_DeleteObj();
        }
        /// <summary>
        /// Asks for confirmation, then removes the door from the house and from its wall. It hides
        /// both dimension lines, so it relies on OnBeginOp or VALLELIA_SetDim having created them.
        /// FinishCreate then hands control back to the scene's move operator.
        /// </summary>
        public override void New_DeleteObj()
        {
            if (m_cur != null)
            {
                if (MessageBox.Show("确定删除门?", "提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
                {
                    m_scene.getcurhouse().delObject(m_cur);
                    m_state = DOOR_CREATE_STATE.DOOR_CREATE_OPERATE;
                    if (m_cur.getWall() != null)
                    {
                        m_cur.getWall().RemoveDoor(m_cur);
                        m_cur = null;
                    }
                    m_leftdim.m_IsAddTxtLine = false;
                    m_rightdim.m_IsAddTxtLine = false;
                    m_leftdim.showtxt.Visible = false;
                    m_rightdim.showtxt.Visible = false;
                    FinishCreate();
                    redraw();
                }
            }
        }

        private void Mirror_Click(object sender, EventArgs e)
        {
            JinXiang();
        }

        /// <summary>
        /// Mirrors the door in its own frame. The door is rotated back to angle zero, mirrored,
        /// then turned back to its saved angle, so the flip always runs across the door's own axis
        /// whatever the wall direction.
        /// </summary>
        public override void JinXiang()
        {
            if (m_cur == null) return;
            // Toggles the flag between 0 and 1: |0-1| = 1 and |1-1| = 0.
            m_cur.Mirror = Math.Abs(m_cur.Mirror - 1);
            float angle = m_cur.DoorAngle;
            m_cur.rotate(-m_cur.DoorAngle);
            m_cur.mirror();

            m_cur.rotate(angle);
            redraw();
        }

        public override DrawObject instanceobject()
        {
            return new DOOR(m_scene, "DOOR");
        }

        /// <summary>
        /// Creates fresh dimension lines each time the operation begins. The deletion, drag and
        /// mouseup paths use them without a null check.
        /// </summary>
        public override void OnBeginOp()
        {
            m_leftdim = new TextLine(m_scene, "尺寸");
            m_rightdim = new TextLine(m_scene, "尺寸");
        }

        public override void OnFinshOp()
        {
        }

        public void redraw()
        {
            if (m_scene != null)
            {
                m_scene.draw();
            }
        }

        /// <summary>
        /// Entry point for starting a new door. The sender carries the door style name, which
        /// NewDoor turns into a door. If its XML file is missing, the scene ends the operation;
        /// otherwise the operator enters drawing mode, and the next coordinate-based mousemove
        /// calls start snapping it.
        /// </summary>
        public override void mousemove(Object sender, System.Drawing.Point e, MOUSE_TYPE tp)
        {
            string doorstyle = (string)sender;

            m_cur = NewDoor(doorstyle);
            if (m_cur == null)
            {
                m_state = DOOR_CREATE_STATE.DOOR_CREATE_OPERATE;
                m_scene.finshEnd();
                return;
            }
            m_state = DOOR_CREATE_STATE.DOOR_CREATE_DRAW;
        }

        /// <summary>
        /// Snaps m_cur onto wall w near the cursor. It picks the wall axis and limits the door's
        /// centre so the whole width stays on the shorter face. It pushes the door toward the
        /// nearer face when its thickness differs from the wall's, then sets the side flag DoorMove
        /// and the angle. New_MoveDoor repeats these steps for a given door.
        /// </summary>
        public void dwgmove(Wall w, PointH cur)
        {
            try
            {
                //将m_cur和width设置为前一个墙的宽度
                if (m_tempwidth != 0 && m_state != DOOR_CREATE_STATE.Door_Move_Body)
                {
                    // Restores the width held from an earlier shrink and rescales by the ratio of
                    // the target width and thickness to the current body rectangle. The check
                    // below may shrink it again if this wall is short too.
                    m_cur.Doorwidth = m_tempwidth;
                    m_cur.scale(m_cur.Doorwidth / m_cur.Door.BodyRect.Width, m_cur.DoorThickness / m_cur.Door.BodyRect.Height);
                }

                //找到距离较小的那一堵墙
                double lenendshort = CalTool.GetLineLength(w.getstart1point(), w.getend1point());
                double lenstartshort = CalTool.GetLineLength(w.getstart2point(), w.getend2point());
                // lencheck is the shorter of the two face lengths (start1–end1 and start2–end2),
                // so the door is sized to the face with less room.
                float lencheck = (float)(lenendshort < lenstartshort ? lenendshort : lenstartshort);
                // A door wider than that face is cut to two thirds of it, and the old width is
                // kept for later. Example: faces of 600 and 620 give lencheck 600, so a 900 door
                // becomes 400 and m_tempwidth holds 900.
                if (m_cur.Doorwidth > lencheck)
                {
                    m_tempwidth = m_cur.Doorwidth;
                    m_cur.Doorwidth = lencheck * 2 / 3;
                    m_cur.scale(m_cur.Doorwidth / m_cur.Door.BodyRect.Width, m_cur.DoorThickness / m_cur.Door.BodyRect.Height);
                }

                // If the door is still wider than the shorter face, it is not attached: it just
                // follows the cursor at angle 0, and m_flag 0 keeps CreateFinish from committing
                // it.
                if (m_cur.Doorwidth > lencheck)
                {
                    //最长门边长大于墙较小一方距离
                    m_cur.Move(cur);
                    m_cur.setAngle(0);
                    m_flag = 0;
                }
                else
                {
                    //当前墙的距离长度
                    PointH temppt1 = new PointH();
                    PointH temppt2 = new PointH();
                    // The wall axis: DWType 1 uses the wall's start and end points; any other type
                    // uses the midpoints between the two faces' starts and between their ends.
                    if (w.DWType == 1)
                    {
                        //默认矩形墙
                        temppt1 = w.getStartpoint().Clone();
                        temppt2 = w.getEndpoint().Clone();
                    }
                    else
                    {
                        //异形墙
                        temppt1 = new PointH((w.getstart1point().X + w.getstart2point().X) / 2, (w.getstart1point().Y + w.getstart2point().Y) / 2);
                        temppt2 = new PointH((w.getend1point().X + w.getend2point().X) / 2, (w.getend1point().Y + w.getend2point().Y) / 2);
                    }

                    // Axis length, used below to turn the axis into a unit direction when shifting
                    // by half the door width.
                    float lenth = (float)CalTool.GetLineLength(temppt1, temppt2);

                    //内墙一边的中点
                    PointH ptmiddle = CalTool.GetClosePt(temppt1, temppt2, cur, false);

                    // ptmiddle, the cursor's closest point on the axis, is the default door centre
                    // unless it falls too near a usable end.
                    PointH insertPT = new PointH();
                    //获取墙的直线的角度
                    float rotateAngle = CalTool.GetLineAngle(temppt1, temppt2);

                    int moveFlag = 0;

                    //靠近start2
                    PointH ptmoveinlinefirst = CalTool.GetClosePt(w.getstart1point(), w.getend1point(), temppt1, true);
                    PointH ptmoveinlineend = CalTool.GetClosePt(w.getstart2point(), w.getend2point(), temppt1, true);
                    float movensedewidth = 0;
                    float movensedeheight = 0;

                    // Whichever face is nearer the cursor decides the offset and the angle. The
                    // offset is the axis-to-face vector at the wall start, scaled by (door
                    // thickness − wall width) / wall width, so a door as thick as the wall gets no
                    // offset.
                    if (CalTool.GetLengthPtToLine(w.getstart1point(), w.getend1point(), cur) < CalTool.GetLengthPtToLine(w.getstart2point(), w.getend2point(), cur))
                    {
                        // Example: wall width 240, door thickness 300, and an axis-to-face
                        // distance of 120 give 120 × 60 / 240 = 30 toward face 1.
                        movensedewidth = (ptmoveinlinefirst.X - temppt1.X) * (m_cur.DoorThickness - w.wallwidth) / w.wallwidth;
                        movensedeheight = (ptmoveinlinefirst.Y - temppt1.Y) * (m_cur.DoorThickness - w.wallwidth) / w.wallwidth;
                        moveFlag = 1;
                    }
                    else
                    {
                        movensedewidth = (ptmoveinlineend.X - temppt1.X) * (m_cur.DoorThickness - w.wallwidth) / w.wallwidth;
                        movensedeheight = (ptmoveinlineend.Y - temppt1.Y) * (m_cur.DoorThickness - w.wallwidth) / w.wallwidth;
                        moveFlag = 0;
                    }

                    //墙的角度
                    PointH ptmoveinfirstbegin = CalTool.GetClosePt(temppt1, temppt2, w.getend1point(), true);
                    PointH ptmoveinfirstend = CalTool.GetClosePt(temppt1, temppt2, w.getend2point(), true);
                    PointH ptmoveinlinebeginfirst = CalTool.GetClosePt(temppt1, temppt2, w.getstart1point(), true);
                    PointH ptmoveinlinebeginend = CalTool.GetClosePt(temppt1, temppt2, w.getstart2point(), true);
                    // tempptfirst and tempptbegin are the axis projections of the end and start
                    // face corners. Of each pair, the one nearer the opposite axis end is taken,
                    // which marks the end of the shorter face.
                    PointH tempptfirst = new PointH();      //靠近end的内墙一方的中点垂点
                    PointH tempptbegin = new PointH();      //靠近begin的内墙一方的中点垂点

                    if (CalTool.GetLineLength(temppt1, ptmoveinfirstbegin) < CalTool.GetLineLength(temppt1, ptmoveinfirstend))
                    {
                        tempptfirst = ptmoveinfirstbegin;
                    }
                    else
                    {
                        tempptfirst = ptmoveinfirstend;
                    }
                    if (CalTool.GetLineLength(temppt2, ptmoveinlinebeginfirst) < CalTool.GetLineLength(temppt2, ptmoveinlinebeginend))
                    {
                        tempptbegin = ptmoveinlinebeginfirst;
                    }
                    else
                    {
                        tempptbegin = ptmoveinlinebeginend;
                    }

                    //当鼠标点离出墙太远，判断门的插入点的位置
                    if ((float)CalTool.GetLineLength(ptmiddle, tempptfirst) <= m_cur.Doorwidth / 2)
                    {
                        // When the centre comes within half a door width of the end limit, it is
                        // placed half a width back toward the start. For example, an axis of 3000
                        // and a width of 900 give a step of 450 along the unit vector from temppt2
                        // to temppt1. The begin limit is handled the same way in the other
                        // direction.
                        insertPT.X = tempptfirst.X + (temppt1.X - temppt2.X) * m_cur.Doorwidth / (2 * lenth);
                        insertPT.Y = tempptfirst.Y + (temppt1.Y - temppt2.Y) * m_cur.Doorwidth / (2 * lenth);
                    }
                    else if ((float)CalTool.GetLineLength(ptmiddle, tempptbegin) <= m_cur.Doorwidth / 2)
                    {
                        insertPT.X = tempptbegin.X + (temppt2.X - temppt1.X) * m_cur.Doorwidth / (2 * lenth);
                        insertPT.Y = tempptbegin.Y + (temppt2.Y - temppt1.Y) * m_cur.Doorwidth / (2 * lenth);
                    }
                    else
                    {
                        insertPT = ptmiddle;
                    }

                    PointH insertpt = new PointH();

                    // The face offset is added to the body position only. insertPT stays on the
                    // axis and is stored as the door's insert point.
                    insertpt.X = insertPT.X + movensedewidth;
                    insertpt.Y = insertPT.Y + movensedeheight;
                    // Push doors (PUSH_DOOR, set for "推拉门" and "开口") keep their body on the axis
                    // with no face offset.
                    if (m_cur.DoorType == DOOR_TYPE.PUSH_DOOR)
                    {
                        insertpt = insertPT.Clone();
                    }
                    m_cur.insertPt = insertPT;
                    m_cur.setWall(w);
                    // The linked group is shifted by the centre's change before Move, because the
                    // delta is taken from the old m_cur.Center.
                    New_MoveTiHuanMen(insertpt.X - m_cur.Center.X, insertpt.Y - m_cur.Center.Y);
                    m_cur.Move(insertpt);
                    // DoorMove records the side of the axis where the body centre sits: 0 when the
                    // direction from its axis projection to the centre has an angle in [0, π), and
                    // 1 otherwise.
                    PointH tempptthree = CalTool.GetClosePt(temppt1, temppt2, insertpt, true);
                    //做镜像
                    if (CalTool.GetLineAngle(tempptthree, insertpt) >= 0 && CalTool.GetLineAngle(tempptthree, insertpt) < Math.PI)
                    {
                        m_cur.DoorMove = 0;
                    }
                    else
                    {
                        m_cur.DoorMove = 1;
                    }
                    // The angle follows the face chosen above: 2π − wall angle when face 2 is
                    // nearer, and π − wall angle when face 1 is nearer.
                    if (moveFlag == 0)
                    {
                        m_cur.setAngle((float)Math.PI * 2 - rotateAngle);
                    }
                    else
                    {
                        m_cur.setAngle((float)Math.PI - rotateAngle);
                    }
                    // Marks a successful snap, so CreateFinish may attach the door to the wall.
                    // The next two calls refresh the door outline and the wall's opening points.
                    m_flag = 1;
                    m_cur.lineToDoor();
                    w.DoorToPts();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Moves the group object whose ID is stored in the door's N_wdoorid by the same delta as
        /// the door; an ID of 0 means there is no linked group. The object found is cast to
        /// ComposeGroup.
        /// </summary>
        private void New_MoveTiHuanMen(float x, float y)
        {
            if (m_cur.N_wdoorid != 0)
            {
                DrawObject obj = m_scene.getcurhouse().GetObjectByID(m_cur.N_wdoorid);
                ComposeGroup cg = (ComposeGroup)obj;
                cg.ReSetPosition(x, y);
            }
        }

        /// <summary>
        /// Rebuilds the two dimension lines from the wall ends to the door ends and shows them as
        /// temporary scene objects. With isshowtext true, their text boxes accept typed distances;
        /// otherwise the text boxes are hidden and focus returns to the drawing panel. If the door
        /// has no wall, nothing changes.
        /// </summary>
        public void VALLELIA_SetDim(bool isshowtext=false)
        {
            try 
            {
                Wall wall = m_cur.getWall();
                if (wall == null)
                {
                    return;
                }
                if (m_leftdim == null)
                {
                    m_leftdim = Newdim();
                }
                if (m_rightdim == null)
                {
                    m_rightdim = Newdim();
                }
                PointH curleft = m_cur.startPt;
                PointH curright = m_cur.endPt;
                // Wall draw type 0 measures from the wall's own start and end points.
                if (m_scene.m_WallDrawType == 0)
                {
                    m_leftdim.startPt = wall.getStartpoint();
                    m_leftdim.endPt = curleft;
                    m_rightdim.startPt = curright;
                    m_rightdim.endPt = wall.getEndpoint();
                }
                else
                {
                    // Other draw types measure from the inner start and end.
                    // VALLELIA_CalWallMinLength runs before they are read, and they are projected
                    // onto the start–end line so both dimensions lie along it.
                    wall.VALLELIA_CalWallMinLength();
                    PointH wallbefore = wall.getStartpoint();
                    PointH wallend = wall.getEndpoint();
                    PointH wallbeforein = wall.VALLELIA_InStart.Clone();
                    PointH wallendin = wall.VALLELIA_InEnd.Clone();
                    PointH before = CalTool.GetClosePt(wallbefore, wallend, wallbeforein, true);
                    PointH end = CalTool.GetClosePt(wallbefore, wallend, wallendin, true);
                    m_leftdim.startPt = before;
                    m_leftdim.endPt = curleft;
                    m_rightdim.startPt = curright;
                    m_rightdim.endPt = end;
                }
                // Both labels sit 350 units to the right of and 350 units below the insert point
                // in scene coordinates.
                m_leftdim.positionPt = new PointH(m_cur.insertPt.X + 350, m_cur.insertPt.Y - 350);
                m_rightdim.positionPt = new PointH(m_cur.insertPt.X + 350, m_cur.insertPt.Y - 350);
                m_leftdim.DimSetting();
                m_rightdim.DimSetting();
                if (isshowtext)
                {
                    m_leftdim.m_IsAddTxtLine = true;
                    m_rightdim.m_IsAddTxtLine = true;
                    // Handlers are removed before they are added, so calling this again on each
                    // press never subscribes a key handler twice; removing one that is not
                    // subscribed does nothing.
                    m_leftdim.showtxt.KeyDown -= new KeyEventHandler(leftshowtxt_KeyDown);
                    m_rightdim.showtxt.KeyDown -= new KeyEventHandler(rightshowtxt_KeyDown);
                    m_leftdim.showtxt.KeyDown += new KeyEventHandler(leftshowtxt_KeyDown);
                    m_rightdim.showtxt.KeyDown += new KeyEventHandler(rightshowtxt_KeyDown);
                }
                else
                {
                    m_scene.m_drawpanel.Focus();
                    m_leftdim.m_IsAddTxtLine = false;
                    m_rightdim.m_IsAddTxtLine = false;
                    m_leftdim.showtxt.Visible = false;
                    m_rightdim.showtxt.Visible = false;
                }
                
                // Temporary objects are cleared first, so only these two dimension lines are drawn
                // as temporary overlays.
                m_scene.ResetTempObject();
                m_scene.AddTempObject(m_leftdim);
                m_scene.AddTempObject(m_rightdim);
            }
            catch (System.Exception)
            {
                m_scene.New_AddExceptionObject(m_cur);
                throw;
            }
        }

        /// <summary>
        /// Copies edited values from the property panel into the current door (frame, sill, size,
        /// height, elevation) when the panel is not closing. It then rescales the body by the ratio
        /// of new to old size and re-seats it against its wall.
        /// </summary>
        public override void New_UpObjValue(bool isClose)
        {
            if (isClose)
            {

            }
            else
            {
                if (m_cur != null && m_cur.ClassName == "door")
                {
                    m_cur.Frame_IsExists = m_scene.New_ClickMessage.MenTao;
                    m_cur.Frame_ZSline_Depth = m_scene.New_ClickMessage.MenTao_Len;
                    m_cur.Frame_ZSline_Sect = m_scene.New_ClickMessage.Y_MenTao_Sect;
                    m_cur.Sill_IsExists = m_scene.New_ClickMessage.MenKan;
                    m_cur.Sill_height = m_scene.New_ClickMessage.MenKan_Len;
                    float beforewidth=m_cur.Doorwidth;
                    float beforethickness = m_cur.DoorThickness;
                    
                    m_cur.Doorwidth = m_scene.New_ClickMessage.Y_N_Kuan;
                    m_cur.DoorThickness = m_scene.New_ClickMessage.Y_N_Sheng;
                    // For "单开门" the thickness takes the panel's width value rather than its
                    // thickness value.
                    if (m_cur.objCNname == "单开门")
                    {
                        m_cur.DoorThickness = m_scene.New_ClickMessage.Y_N_Kuan;
                    }
                    m_cur.DoorHeight = m_scene.New_ClickMessage.Y_N_Gao;
                    m_cur.elev = m_scene.New_ClickMessage.Y_N_Z;
                    // Scale factors are new/old. For example, a width going from 800 to 900 gives
                    // movescalex 1.125.
                    float movescaley=m_cur.DoorThickness/beforethickness;
                    float movescalex=m_cur.Doorwidth/beforewidth;
                    m_cur.scale(movescalex,movescaley);
                    float tempdistfirst = (float)CalTool.GetLineLength(m_cur.Center, m_cur.insertPt);
                    // The body centre is placed on the line from insertPt through the current
                    // centre, at (thickness − wall thickness) / 2 from insertPt. For example, 300
                    // and 240 give 30.
                    float tempdistsecond=(m_cur.DoorThickness-m_cur.getWall().getwallweight())/2;
                    // A centre already on insertPt gives no direction, so the move is skipped
                    // rather than dividing by zero.
                    if (tempdistfirst != 0)
                    {
                        PointH pttempsecond = new PointH(m_cur.insertPt.X + (m_cur.Center.X - m_cur.insertPt.X) * tempdistsecond / tempdistfirst, m_cur.insertPt.Y + (m_cur.Center.Y - m_cur.insertPt.Y) * tempdistsecond / tempdistfirst);
                        m_cur.Move(pttempsecond);
                    }
                    m_cur.lineToDoor();
                    m_cur.getWall().DoorToPts();
                }
            }
        }

        /// <summary>
        /// Mouse-move handler, split by mode. In drawing mode the new door snaps to a wall within
        /// 1000 units or floats at the cursor. Body and point drags edit the selected door and
        /// refresh its dimensions. Idle mode does nothing here.
        /// </summary>
        public override void mousemove(MOUSE_TYPE mousetype, int x, int y)
        {
            try
            {
                PointH curpos = new PointH(x, y);
                if (m_state == DOOR_CREATE_STATE.DOOR_CREATE_DRAW)
                {
                    if (m_cur == null)
                    {
                        return;
                    }
                    m_scene.ResetTempObject();
                    m_scene.AddTempObject(m_cur);
                    PointH pos = new PointH();
                    // Finds the nearest wall within 1000 units of the cursor. If none is found,
                    // the door is detached, placed upright at the cursor and marked unsnapped.
                    DrawObject obj = m_scene.getcurhouse().GetNearObject(curpos, ref pos, 1000, Object_Type.OT_WALL);
                    if (obj == null)
                    {
                        m_cur.Move(curpos);
                        m_cur.setAngle(0);
                        m_flag = 0;
                        m_scene.HoldPoint = null;
                        m_cur.setWall(null);
                    }
                    else
                    {
                        Wall wall = (Wall)obj;
                        dwgmove(wall, curpos);
                        m_cur.setWall(wall);

                        // Snap aids: the door's four corners, plus a 300-unit marker from the
                        // centre at DoorAngle − π/2, perpendicular to the door.
                        m_scene.HoldPoint = new List<PointF>();
                        m_scene.HoldPoint.Add(m_cur.getend1point());
                        m_scene.HoldPoint.Add(m_cur.getend2point());
                        m_scene.HoldPoint.Add(m_cur.getstart2point());
                        m_scene.HoldPoint.Add(m_cur.getstart1point());

                        PointH temppt = CalTool.New_CalPoint_ByAngAndLenth(m_cur.Center, 300,Convert.ToSingle(m_cur.DoorAngle-Math.PI/2));
                        m_scene.Hold_StartPT = m_cur.Center;
                        m_scene.Hold_EndPT = temppt;

                        // Openings, sliding and arc doors take the wall's thickness after snapping
                        // and are rescaled to it.
                        if (m_cur.objCNname == "开口" || m_cur.objCNname == "推拉门" ||m_cur.objCNname=="异形开口" || m_cur.objCNname == "弧形门")
                        {
                            //开口等墙厚度
                            m_cur.DoorThickness = wall.getwallweight();
                            m_cur.scale(m_cur.Doorwidth / m_cur.Door.BodyRect.Width, m_cur.DoorThickness / m_cur.Door.BodyRect.Height);
                        }
                    }
                    redraw();
                    return;
                }
                if (m_state == DOOR_CREATE_STATE.Door_Move_Body)
                {
                    // Ignores moves at the last handled point. Otherwise the element panel is
                    // hidden, and the door is re-snapped on its own wall with text entry off.
                    if (VALLELIA_Mouse_Down_Point == curpos)
                    {
                        return;
                    }
                    m_scene.New_ClickMessage.ShowElement = false;
                    Wall wall = m_cur.getWall();
                    m_leftdim.m_IsAddTxtLine = false;
                    m_rightdim.m_IsAddTxtLine = false;
                    // The body drag reuses dwgmove on the door's current wall, so the door only
                    // slides along that wall. In this state the restore of m_tempwidth is skipped.
                    dwgmove(wall, curpos);
                    VALLELIA_SetDim();
                    redraw();
                    VALLELIA_Mouse_Down_Point = curpos;
                    return;
                }
                if (m_state == DOOR_CREATE_STATE.Door_Move_Point)
                {
                    if (VALLELIA_Mouse_Down_Point == curpos)
                    {
                        return;
                    }
                    //修改size、插入位置
                    PointF[] pts = m_cur.pts;
                    // The door's pts array gives the corners. Dragging endPt keeps corner 3 fixed
                    // and moves along the 3–2 edge; dragging startPt keeps corner 2 fixed and
                    // moves along the 2–3 edge.
                    if (VALLELIA_CurDoor_Point == m_cur.endPt)
                    {
                        PointH pt2 = new PointH(pts[2].X, pts[2].Y);
                        PointH pt3 = new PointH(pts[3].X, pts[3].Y);
                        PointH pt0 = new PointH(pts[0].X, pts[0].Y);
                        VALLELIA_MoveOnePoint(curpos, pt2, pt3, pt0);
                        VALLELIA_CurDoor_Point = m_cur.endPt;
                    }
                    else if(VALLELIA_CurDoor_Point == m_cur.startPt)
                    {
                        PointH pt3 = new PointH(pts[3].X, pts[3].Y);
                        PointH pt2 = new PointH(pts[2].X, pts[2].Y);
                        PointH pt1 = new PointH(pts[1].X, pts[1].Y);
                        VALLELIA_MoveOnePoint(curpos, pt3, pt2, pt1);
                        VALLELIA_CurDoor_Point = m_cur.startPt;
                    }
                    VALLELIA_Mouse_Down_Point = curpos;
                    redraw();
                    return;
                }
            }
            catch (Exception)
            {
                m_scene.New_AddExceptionObject(m_cur);
                throw;
            }
        }

        /// <summary>
        /// Resizes the door by dragging one end. PT3 is the fixed corner, PT2 the dragged corner,
        /// and PT0 the corner across the thickness from PT3. The cursor is projected onto the
        /// PT3–PT2 line, and its distance from PT3 becomes the new width.
        /// </summary>
        private void VALLELIA_MoveOnePoint(PointH cur,PointH PT2, PointH PT3, PointH PT0)
        {
            //鼠标点在另外的墙边线上，PT3为另外端点
            PointH ptmiddle = CalTool.GetClosePt(PT3, PT2, cur, true);        //垂点
            double lenth = CalTool.GetLineLength(ptmiddle, PT3);
            // Widths under 250 are ignored, so the drag stops there.
            if (lenth < 250)
            {
                return;
            }
            Wall wall = m_cur.getWall();
            float dvalue = m_cur.DoorThickness;
            // Swinging door styles keep their proportions: thickness scales by new/old width. For
            // example, 800 → 1000 gives a scale of 1.25, so a thickness of 800 becomes 1000, and
            // PT0 is moved to that distance from PT3.
            if (m_cur.objCNname == "入户单开门" || m_cur.objCNname == "单开门" || m_cur.objCNname == "双开门" || m_cur.objCNname == "子母门")
            {
                double before = CalTool.GetLineLength(PT2, PT3);
                double scale = lenth / before;
                double thickness = CalTool.GetLineLength(PT3, PT0);
                dvalue = (float)(thickness * scale);
                PT0 = CalTool.Get_PointMovePoint(PT3, PT0, dvalue);
            }
            // The midpoint of the diagonal from PT0 to the new dragged end is the new body centre.
            // Its projection on the wall's start–end line becomes insertPt.
            PointH middlepoint = new PointH((PT0.X + ptmiddle.X) / 2, (PT0.Y + ptmiddle.Y) / 2);
            PointH orgmiddlePT = CalTool.GetClosePt(wall.getStartpoint(), wall.getEndpoint(), middlepoint, true);
            m_cur.YYF_Setscale((float)lenth, dvalue, middlepoint);

            m_cur.insertPt = orgmiddlePT;
            m_cur.lineToDoor();
            m_cur.getWall().DoorToPts();
            VALLELIA_SetDim();
        }

        /// <summary>
        /// On Return, reads the left text as the gap from the wall start to the door's start and
        /// moves the door there. A gap too large is capped so the door still fits. Text that fails
        /// to parse, or any failure in the move, shows a message instead.
        /// </summary>
        private void leftshowtxt_KeyDown(Object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                try
                {
                    double distance = Convert.ToDouble(m_leftdim.showtxt.Text);
                    Wall wall = m_cur.getWall();
                    PointH p1 = new PointH();
                    PointH p2 = new PointH();
                    if (m_scene.m_WallDrawType == 0)
                    {
                        p1 = wall.getStartpoint();
                        p2 = wall.getEndpoint();
                    }
                    else if (m_scene.m_WallDrawType == 1)
                    {
                        p1 = wall.Get_VALLELIAInStart();
                        p2 = wall.Get_VALLELIAInEnd();
                    }
                    // The largest gap is the wall length minus the door width. Example: a wall of
                    // 3000 and a door of 900 allow at most 2100.
                    double maxdis = CalTool.GetLineLength(p1, p2) - m_cur.Doorwidth;
                    if (distance >= maxdis)
                    {
                        distance = maxdis;
                    }
                    // Adding half the width turns the gap into the centre's distance from the
                    // start. For example, 500 becomes 950, and 2500 is first capped to 2100,
                    // giving 2550.
                    distance = distance + m_cur.Doorwidth / 2;
                    PointH newpt = CalTool.Get_PointMovePoint(p1, p2, distance);
                    PointH newbefore = m_cur.insertPt.Clone();
                    m_cur.YYF_Move(newpt, newbefore);
                    m_cur.insertPt = newpt;
                    New_MoveTiHuanMen(newpt.X - newbefore.X, newpt.Y - newbefore.Y);
                    m_cur.lineToDoor();
                    m_cur.getWall().DoorToPts();
                    VALLELIA_SetDim();
                    redraw();
                }
                catch (Exception)
                {
                    MessageBox.Show("请输入正确的大小");
                }
            }
        }
        /// <summary>
        /// Mirrors the left handler but measures from the wall end back toward its start.
        /// </summary>
        private void rightshowtxt_KeyDown(Object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                try
                {
                    double distance = Convert.ToDouble(m_rightdim.showtxt.Text);
                    Wall wall = m_cur.getWall();
                    PointH begin = new PointH();
                    PointH end = new PointH();
                    if (m_scene.m_WallDrawType == 0)
                    {
                        end = wall.getEndpoint();
                        begin = wall.getStartpoint();
                    }
                    else if (m_scene.m_WallDrawType == 1)
                    {
                        begin = wall.Get_VALLELIAInStart();
                        end = wall.Get_VALLELIAInEnd();
                    }
                    double maxdis = CalTool.GetLineLength(begin, end) - m_cur.Doorwidth;
                    if (distance >= maxdis)
                    {
                        distance = maxdis;
                    }
                    distance = distance + m_cur.Doorwidth / 2;
                    // The new centre is measured from end toward begin, so the typed value is the
                    // right-hand gap.
                    PointH newpt = CalTool.Get_PointMovePoint(end, begin, distance);
                    PointH newbefore = m_cur.insertPt.Clone();
                    m_cur.YYF_Move(newpt,newbefore);
                    m_cur.insertPt = newpt;
                    New_MoveTiHuanMen(newpt.X - newbefore.X, newpt.Y - newbefore.Y);
                    m_cur.lineToDoor();
                    m_cur.getWall().DoorToPts();
                    VALLELIA_SetDim();
                    redraw();
                }
                catch (Exception)
                {
                    MessageBox.Show("请输入正确的大小");
                }
            }
        }

        /// <summary>
        /// A right-button release just returns to idle. A left-button release clears the snap aids,
        /// then either commits a new door or ends a drag. After a drag, control returns to the move
        /// operator, and the dimension text is kept only when the release is at the last recorded
        /// point.
        /// </summary>
        public override void mouseup(MOUSE_TYPE mousetype, int x, int y)
        {
            PointH pos = new PointH(x, y);
            if (mousetype == MOUSE_TYPE.MOUSE_RBUTTONUP)
            {
                m_mouserightpos = pos;
                m_state = DOOR_CREATE_STATE.DOOR_CREATE_OPERATE;
               
            }
            if (mousetype == MOUSE_TYPE.MOUSE_LBUTTONUP)
            {
                m_scene.HoldPoint = null;
                if (m_state == DOOR_CREATE_STATE.DOOR_CREATE_DRAW)
                {
                    CreateFinish();
                }
                else if (m_state == DOOR_CREATE_STATE.Door_Move_Body || m_state == DOOR_CREATE_STATE.Door_Move_Point)
                {
                    m_state = DOOR_CREATE_STATE.DOOR_CREATE_OPERATE;
                    FinishCreate();
                    m_flag = 0;
                    // A release where the press or last drag move happened leaves the dimension
                    // text enabled, so the user can type a distance after a plain click.
                    if (VALLELIA_Mouse_Down_Point == pos)
                    {
                        return;
                    }
                    m_leftdim.isShow_2D = false;
                    m_leftdim.m_IsAddTxtLine = false;
                    m_rightdim.m_IsAddTxtLine = false;
                    redraw();
                }
            }
        }

        /// <summary>
        /// In idle mode, hit-tests a 10-unit radius. A miss ends the operation and hides the
        /// dimension text. A hit on a door edge starts a point drag, and a hit on its body starts a
        /// body drag; both show editable dimensions.
        /// </summary>
        public override void mousedown(MOUSE_TYPE mousetype, int x, int y)
        {
            try
            {
                m_scene.ResetTempObject();
                if (m_state == DOOR_CREATE_STATE.DOOR_CREATE_DRAW)
                {

                }
                else if (m_state == DOOR_CREATE_STATE.DOOR_CREATE_OPERATE)
                {

                    PointH pos = new PointH(x, y);
                    Hitinfo hitinfo = m_scene.isHit(pos, 10, true);
                    if (hitinfo == null)
                    {
                        m_state = DOOR_CREATE_STATE.DOOR_CREATE_OPERATE;
                        FinishCreate();
                        if (m_leftdim != null)
                        {
                            m_leftdim.showtxt.Visible = false;
                        }
                        if (m_rightdim != null)
                        {
                            m_rightdim.showtxt.Visible = false;
                        }
                        redraw();
                        return;
                    }
                    // Walks the hit chain to the first door and records the last non-door hit in
                    // m_HItInfo_VALLELIA. If the chain holds no door, the mode stays unchanged.
                    while (true)
                    {
                        if (hitinfo.m_hitobject.gettype() == Object_Type.OT_DOOR)
                        {
                            m_cur = (DOOR)hitinfo.m_hitobject;
                            break;
                        }
                        else
                        {
                            //记录碰撞对象
                            m_scene.m_HItInfo_VALLELIA = hitinfo;
                        }
                        hitinfo = hitinfo.m_next;
                        if (hitinfo==null)
                        {
                            return;
                        }
                    }
                    if (m_cur == null)
                    {
                        return;
                    }

                    // hitinfo now refers to the door's hit. Its state decides between resizing
                    // from the hit point and sliding the whole body.
                    if (hitinfo.m_hitstate == HIT_STATE.HIT_EDGE)
                    {
                        m_state = DOOR_CREATE_STATE.Door_Move_Point;
                        VALLELIA_CurDoor_Point = hitinfo.m_hitpoint;
                    }
                    else if (hitinfo.m_hitstate == HIT_STATE.HIT_BODY)
                    {
                        m_state = DOOR_CREATE_STATE.Door_Move_Body;
                        m_cur.New_GetDetailValue();

                    }
                    VALLELIA_SetDim(true);
                    VALLELIA_Mouse_Down_Point = pos;
                    redraw();
                }
            }
            catch (Exception)
            {
                m_scene.New_AddExceptionObject(m_cur);
                throw;
            }
        }
        public override void OnkeyDown(int e)
        {

        }


        public override void OnDragDrop(object sender, DragEventArgs e)
        {
        }



        public void addDoor(DOOR door)
        {
            m_scene.addObject(door,false);
        }

        /// <summary>
        /// Creates a door of the given style from its library XML, sized from the system defaults.
        /// If the file does not exist it returns null after showing a message. The width kept from a
        /// door shrunk to fit a short wall is dropped, so each new door starts with its own width.
        /// </summary>
        public DOOR NewDoor(string doorname)
        {
            m_tempwidth = 0;
            DOOR door = new DOOR(m_scene,"门");
            string name = "门" + door.getObjectID();
            door.setname(name);

            // Door definitions are read from product\dwg\<style>.xml under the application path.
            string doorfile = m_scene.getAppPath() + @"\product\dwg\" + doorname + ".xml";
            if (!File.Exists(doorfile))
            {
                
                MessageBox.Show(doorfile + "路径是否缺少文件");
                return null;
            }
            else
            {
                door.Door.LoadXML(doorfile);
                systeminfo sys = m_scene.getsysteminfo();
                // Default sizes come from the system's structure table for this style: width from
                // m_witdth, thickness from m_heigth and height from m_length.
                BuildStruoct struoct = sys.getStructSize(doorname);
                door.Doorwidth = struoct.m_witdth;
                door.DoorThickness = struoct.m_heigth;
                door.DoorHeight = struoct.m_length;
                door.objCNname = doorname;
                door.N_thick = struoct.n_doorleaf_thick;
                door.scale(struoct.m_witdth/door.Door.BodyRect.Width,struoct.m_heigth/door.Door.BodyRect.Height); 

                // Only these style names set DoorType; any other style keeps the DOOR default, so
                // dwgmove treats it as a non-push door.
                if (doorname == "单开门")
                {
                    door.DoorType = DOOR_TYPE.ONE_DOOR;
                }
                else if (doorname == "双开门")
                {
                    door.DoorType = DOOR_TYPE.TWO_DOOR;

                }
                else if (doorname == "推拉门"||doorname=="开口")
                {
                    door.DoorType = DOOR_TYPE.PUSH_DOOR;

                }
                else if (doorname == "子母门")
                {
                    door.DoorType = DOOR_TYPE.MATHERCHILD_DOOR;

                }
                
                return door;
            }
        }
        /// <summary>
        /// Creates a dimension line named "尺寸" followed by its object ID. VALLELIA_SetDim uses it
        /// when a dimension line is still null.
        /// </summary>
        public TextLine Newdim()
        {
            TextLine dim = new TextLine(m_scene, "尺寸");
            string name = "尺寸" + dim.getObjectID();
            dim.setname(name);
            return dim;
        }

        /// <summary>
        /// Returns to idle and hands the scene to its "Operator" with the "move" command, ending
        /// this door operation.
        /// </summary>
        private void FinishCreate()
        {
            m_state = DOOR_CREATE_STATE.DOOR_CREATE_OPERATE;
            m_scene.setcuroperate("Operator");
            m_scene.ActCommand("move");
        }

        /// <summary>
        /// 读取老数据创建
        /// </summary>
        /// <param name="olddata"></param>
        public void New_ReadOldFile(List<OldDoorDT> olddata)
        {
            foreach (var item in olddata)
            {
                CreateDoor(item);
            }
        }

        /// <summary>
        /// 读取老版本数据
        /// </summary>
        /// <param name="door"></param>
        public void CreateDoor(OldDoorDT door)
        {
            // Rebuilds one old-format door. It finds a wall within 1000 units of the stored
            // centre, maps the old name, creates the door at the stored size and places it on that
            // wall. A record with no wall in range is skipped.
            PointH temppt = CalTool.PointFToPointH(door.CenterPT);
            PointH movept = new PointH();
            DrawObject obj = m_scene.getcurhouse().GetNearObject(temppt, ref movept, 1000, Object_Type.OT_WALL);
            string doorname;
            if (obj != null)
            {
                // Trailing underscores are cut from the old name, and "平开门" is loaded as "单开门".
                doorname = door.DoorName.TrimEnd(new char[] { '_' });
                if (doorname=="平开门")
                {
                    doorname = "单开门";
                }
                DOOR opendoor = New_CreateDoor(doorname, door.Width, door.Length, door.Height);
                if (opendoor != null)
                {
                    opendoor.N_Cx2dName = door.ClassName;
                    Wall wall = (Wall)obj;
                    double len = CalTool.GetLineLength(temppt, movept);
                    // The point at twice the distance from the old centre to its nearest wall
                    // point lies the same distance on the other side. For example, a centre 100 in
                    // front of the wall becomes a point 100 behind it, and that point drives the
                    // placement.
                    PointH movelastpt = CalTool.Get_PointMovePoint(temppt, movept, len * 2);
                    New_MoveDoor(opendoor, wall, movelastpt);
                    // The door is registered with both its wall and the scene. If placement left
                    // it unsnapped, getWall may be null here.
                    opendoor.getWall().addDoor(opendoor);
                    addDoor(opendoor);
                }
            }
        }

        /// <summary>
        /// Like NewDoor, but width, thickness and height come from the arguments. Only the leaf
        /// thickness is taken from the system table, and m_tempwidth is not reset.
        /// </summary>
        public DOOR New_CreateDoor(string doorname,float width,float length,float height)
        {
            DOOR door = new DOOR(m_scene, "门");
            string name = "门" + door.getObjectID();
            door.setname(name);

            // An empty path means the style's XML file is missing; a message names the expected
            // path and null is returned.
            string doorfile = N_SelectDoorPath(doorname);
            if (string.IsNullOrWhiteSpace(doorfile))
            {
                MessageBox.Show(m_scene.getAppPath() + @"\product\dwg\" + doorname + ".xml" + "  目录下缺少门文件");
                return null;
            }
            else
            {
                door.Door.LoadXML(doorfile);
                systeminfo sys = m_scene.getsysteminfo();
                BuildStruoct struoct = sys.getStructSize(doorname);
                door.Doorwidth = width;
                door.DoorThickness = length;
                door.DoorHeight = height;
                door.objCNname = doorname;
                door.N_thick = struoct.n_doorleaf_thick;
                door.scale(width / door.Door.BodyRect.Width, length / door.Door.BodyRect.Height);

                if (doorname == "单开门")
                {
                    door.DoorType = DOOR_TYPE.ONE_DOOR;
                }
                else if (doorname == "双开门")
                {
                    door.DoorType = DOOR_TYPE.TWO_DOOR;

                }
                else if (doorname == "推拉门" || doorname == "开口")
                {
                    door.DoorType = DOOR_TYPE.PUSH_DOOR;

                }
                else if (doorname == "子母门")
                {
                    door.DoorType = DOOR_TYPE.MATHERCHILD_DOOR;

                }

                return door;
            }
        }

        /// <summary>
        /// Returns the style's XML path, or an empty string when the file does not exist.
        /// </summary>
        public string N_SelectDoorPath(string doorname)
        {
            string doorfile = m_scene.getAppPath() + @"\product\dwg\" + doorname + ".xml";
            if (!File.Exists(doorfile))
            {
                return "";
            }
            return doorfile;
        }

        /// <summary>
        /// 将更换过的门移动到指定点
        /// </summary>
        /// <param name="optObj"></param>
        /// <param name="OpeWall"></param>
        /// <param name="CurPt"></param>
        public void New_MoveDoor(DOOR optObj, Wall OpeWall, PointH CurPt)
        {
            //找到距离较小的那一堵墙
            float wlenendshort = (float)CalTool.GetLineLength(OpeWall.getstart1point(), OpeWall.getend1point());
            float wlenstartshort = (float)CalTool.GetLineLength(OpeWall.getstart2point(), OpeWall.getend2point());
            // New_MoveDoor applies the same placement as dwgmove to optObj. It skips restoring a
            // held width and does not move a linked group, but a shrink still stores the old width
            // in the shared m_tempwidth.
            float lencheck = wlenendshort < wlenstartshort ? wlenendshort : wlenstartshort;

            if (optObj.Doorwidth > lencheck)
            {
                //将m_cur和width设置为前一个墙的宽度
                m_tempwidth = optObj.Doorwidth;
                optObj.Doorwidth = lencheck * 2 / 3;
                optObj.scale(optObj.Doorwidth / optObj.Door.BodyRect.Width, optObj.DoorThickness / optObj.Door.BodyRect.Height);
            }

            if (optObj.Doorwidth > lencheck)
            {
                //最长门边长大于墙较小一方距离
                optObj.Move(CurPt);
                optObj.setAngle(0);
                m_flag = 0;
            }
            else
            {
                //当前墙的距离长度
                PointH temppt1 = new PointH();
                PointH temppt2 = new PointH();
                if (OpeWall.DWType == 1)
                {
                    //默认矩形墙
                    temppt1 = OpeWall.getStartpoint().Clone();
                    temppt2 = OpeWall.getEndpoint().Clone();
                }
                else
                {
                    //异形墙
                    temppt1 = new PointH((OpeWall.getstart1point().X + OpeWall.getstart2point().X) / 2, (OpeWall.getstart1point().Y + OpeWall.getstart2point().Y) / 2);
                    temppt2 = new PointH((OpeWall.getend1point().X + OpeWall.getend2point().X) / 2, (OpeWall.getend1point().Y + OpeWall.getend2point().Y) / 2);
                }
                float lenth = (float)CalTool.GetLineLength(temppt1, temppt2);

                //内墙一边的中点
                PointH ptmiddle = CalTool.GetClosePt(temppt1, temppt2, CurPt, false);

                PointH insertPT = new PointH();
                //获取墙的直线的角度
                float rotateAngle = CalTool.GetLineAngle(temppt1, temppt2);

                int moveFlag = 0;

                //靠近start2
                PointH ptmoveinlinefirst = CalTool.GetClosePt(OpeWall.getstart1point(), OpeWall.getend1point(), temppt1, true);
                PointH ptmoveinlineend = CalTool.GetClosePt(OpeWall.getstart2point(), OpeWall.getend2point(), temppt1, true);
                float movensedewidth = 0;
                float movensedeheight = 0;

                if (CalTool.GetLengthPtToLine(OpeWall.getstart1point(), OpeWall.getend1point(), CurPt) < CalTool.GetLengthPtToLine(OpeWall.getstart2point(), OpeWall.getend2point(), CurPt))
                {
                    movensedewidth = (ptmoveinlinefirst.X - temppt1.X) * (optObj.DoorThickness - OpeWall.wallwidth) / OpeWall.wallwidth;
                    movensedeheight = (ptmoveinlinefirst.Y - temppt1.Y) * (optObj.DoorThickness - OpeWall.wallwidth) / OpeWall.wallwidth;
                    moveFlag = 1;
                }
                else
                {
                    movensedewidth = (ptmoveinlineend.X - temppt1.X) * (optObj.DoorThickness - OpeWall.wallwidth) / OpeWall.wallwidth;
                    movensedeheight = (ptmoveinlineend.Y - temppt1.Y) * (optObj.DoorThickness - OpeWall.wallwidth) / OpeWall.wallwidth;
                    moveFlag = 0;
                }

                //墙的角度
                PointH ptmoveinfirstbegin = CalTool.GetClosePt(temppt1, temppt2, OpeWall.getend1point(), true);
                PointH ptmoveinfirstend = CalTool.GetClosePt(temppt1, temppt2, OpeWall.getend2point(), true);
                PointH ptmoveinlinebeginfirst = CalTool.GetClosePt(temppt1, temppt2, OpeWall.getstart1point(), true);
                PointH ptmoveinlinebeginend = CalTool.GetClosePt(temppt1, temppt2, OpeWall.getstart2point(), true);
                PointH tempptfirst = new PointH();      //靠近end的内墙一方的中点垂点
                PointH tempptbegin = new PointH();      //靠近begin的内墙一方的中点垂点

                if (CalTool.GetLineLength(temppt1, ptmoveinfirstbegin) < CalTool.GetLineLength(temppt1, ptmoveinfirstend))
                {
                    tempptfirst = ptmoveinfirstbegin;
                }
                else
                {
                    tempptfirst = ptmoveinfirstend;
                }
                if (CalTool.GetLineLength(temppt2, ptmoveinlinebeginfirst) < CalTool.GetLineLength(temppt2, ptmoveinlinebeginend))
                {
                    tempptbegin = ptmoveinlinebeginfirst;
                }
                else
                {
                    tempptbegin = ptmoveinlinebeginend;
                }

                //当鼠标点离出墙太远，判断门的插入点的位置
                if ((float)CalTool.GetLineLength(ptmiddle, tempptfirst) <= optObj.Doorwidth / 2)
                {
                    insertPT.X = tempptfirst.X + (temppt1.X - temppt2.X) * optObj.Doorwidth / (2 * lenth);
                    insertPT.Y = tempptfirst.Y + (temppt1.Y - temppt2.Y) * optObj.Doorwidth / (2 * lenth);
                }
                else if ((float)CalTool.GetLineLength(ptmiddle, tempptbegin) <= optObj.Doorwidth / 2)
                {
                    insertPT.X = tempptbegin.X + (temppt2.X - temppt1.X) * optObj.Doorwidth / (2 * lenth);
                    insertPT.Y = tempptbegin.Y + (temppt2.Y - temppt1.Y) * optObj.Doorwidth / (2 * lenth);
                }
                else
                {
                    insertPT = ptmiddle;
                }

                PointH insertpt = new PointH();

                insertpt.X = insertPT.X + movensedewidth;
                insertpt.Y = insertPT.Y + movensedeheight;
                if (optObj.DoorType == DOOR_TYPE.PUSH_DOOR)
                {
                    insertpt = insertPT.Clone();
                }
                optObj.insertPt = insertPT;
                optObj.setWall(OpeWall);
                // Unlike dwgmove, there is no group move before this Move.
                optObj.Move(insertpt);
                PointH tempptthree = CalTool.GetClosePt(temppt1, temppt2, insertpt, true);
                //做镜像
                if (CalTool.GetLineAngle(tempptthree, insertpt) >= 0 && CalTool.GetLineAngle(tempptthree, insertpt) < Math.PI)
                {
                    optObj.DoorMove = 0;
                }
                else
                {
                    optObj.DoorMove = 1;
                }
                if (moveFlag == 0)
                {
                    optObj.setAngle((float)Math.PI * 2 - rotateAngle);
                }
                else
                {
                    optObj.setAngle((float)Math.PI - rotateAngle);
                }
                m_flag = 1;
                optObj.lineToDoor();
                OpeWall.DoorToPts();
            }
        }

        /// <summary>
        /// Locks or unlocks the current door; without one it does nothing.
        /// </summary>
        public override void AddLock(bool isadd)
        {
            if (m_cur==null)
            {
                return;
            }
            m_cur.SetLock(isadd);
        }

        /// <summary>
        /// Starts a door from dropped item data. The data is a comma-separated key=value list; the
        /// style is "推拉门" when PSTypeName or PartsName contains it, and "单开门" otherwise. The raw
        /// info is stored on the door and parsed by it before drawing begins.
        /// </summary>
        public override void New_DropObject(string info)
        {
            string[] texts = info.Split(',');
            string pstypename = "";
            string partsname = "";
            XMLHelper.Get_SplicString(texts,"PSTypeName",'=',ref pstypename);
            XMLHelper.Get_SplicString(texts,"PartsName",'=',ref partsname);
            string doorstyle = "单开门";
            if (pstypename.Contains("推拉门")||partsname.Contains("推拉门"))
            {
                doorstyle = "推拉门";
            }
            
            m_cur = NewDoor(doorstyle);
            if (m_cur == null)
            {
                m_state = DOOR_CREATE_STATE.DOOR_CREATE_OPERATE;
                m_scene.finshEnd();
            }
            else
            {
                m_cur.N_Info = info;
                m_cur.New_ReadInfo(info);
                m_state = DOOR_CREATE_STATE.DOOR_CREATE_DRAW;
            }
        }

        /// <summary>
        /// A drop ends like a left release in drawing mode: the door is committed if it snapped.
        /// </summary>
        public override void New_MouseUp_DropObj(PointH downPT)
        {
            if (m_state == DOOR_CREATE_STATE.DOOR_CREATE_DRAW)
            {
                CreateFinish();
            }
        }

        /// <summary>
        /// Ends a placement. A snapped door with a wall is added to the wall and the scene, and its
        /// elevation is raised by the wall's. Sliding doors may be flipped to face the floor. Then
        /// the operator clears m_cur and hands control back, whether or not anything was added.
        /// </summary>
        public void CreateFinish()
        {
            m_scene.HoldPoint = null;
            m_tempwidth = 0;
            // m_flag 1 shows the last dwgmove attached the door; a door left free at the cursor is
            // dropped without being added.
            if (m_flag == 1 && m_cur.getWall()!=null)
            {
                m_cur.lineToDoor();
                m_cur.getWall().addDoor(m_cur);
                addDoor(m_cur);
                m_cur.getWall().DoorToPts();
                // The stored elevation is relative until commit; adding the wall's m_elev makes it
                // absolute.
                float wallelev = m_cur.getWall().m_elev;
                m_cur.elev = m_cur.elev + wallelev;
                if (m_cur.objCNname=="推拉门")
                {
                    //向前后两端延伸，判断是否有地板
                    PointH before = CalTool.New_CalPoint_ByAngAndLenth(m_cur.Center, 500, Convert.ToSingle(m_cur.DoorAngle - Math.PI / 2));
                    // Probes 500 units to each side of a sliding door, across its angle, to see
                    // which side has floor.
                    PointH end = CalTool.New_CalPoint_ByAngAndLenth(m_cur.Center, -500, Convert.ToSingle(m_cur.DoorAngle - Math.PI / 2));
                    bool isBefore = m_scene.getcurhouse().New_TestPointInGround(before);
                    bool isEnd= m_scene.getcurhouse().New_TestPointInGround(end);
                    // When only the far probe lands on floor, the door is turned by π so it faces
                    // the floored side.
                    if (!isBefore&&isEnd)
                    {
                        m_cur.setAngle(Convert.ToSingle(Math.PI+ m_cur.DoorAngle));
                        m_cur.lineToDoor();
                        m_cur.getWall().DoorToPts();
                    }
                }
            }
            m_scene.ResetTempObject();
            redraw();
            // m_cur is cleared, so the next press must hit a door again before any drag or edit.
            m_cur = null;
            m_state = DOOR_CREATE_STATE.DOOR_CREATE_OPERATE;
            FinishCreate();
        }
    }
}
