/*
 * Calls the door's host-facing members directly: XML save and load, clone, move, rotate, mirror,
 * hit tests, box selection and drawing into bitmaps. The geometry tests share UprightDoor, a door
 * in the vertical wall x = 1000, so each move, turn or mirror can be checked against hand-worked
 * points. Gap reads the four corners of the door's opening in the wall. The save and clone tests
 * compare objects by their XML after stripping the parts expected to differ.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Xml;
using CYNENORWall;
using ScenseBase;
using Xunit;

namespace GARVILIO.Tests
{
    public class HostCallTests
    {
        [Fact]
        public void SavedDoorLoadsBackTheSame()
        {
            Plan plan = new Plan();
            var wall = plan.AddWall(0, 0, 4000, 0);
            plan.Scene.setcuroperate("DoorOperate");
            plan.Tool.New_DropObject("PSTypeName=门,PartsName=实木门");
            plan.Scene.mousemove(MOUSE_TYPE.MOUSE_MOVE, 2000, 300);
            plan.Tool.New_MouseUp_DropObj(new PointH(2000, 300));
            DOOR door = plan.Doors.Single();
            plan.Drag(2000, 330, 2000, 330);
            plan.Tool.JinXiang();
            door.elev = 50;
            door.Frame_width = 200;
            door.Frame_ZSline_Sect = "2#门套线";
            door.Frame_data3d = "frame3d";
            door.Sill_height = 15;
            door.Sill_Info = "sill.png";
            door.Sill_data3d = "sill3d";
            door.Data3D = "door3d";
            XmlElement saved = (XmlElement)door.savetoxml(new XmlDocument());
            // An attribute the loader does not use is added to the door element, to check that it
            // survives a load and a second save.
            saved["door"].SetAttribute("maker", "newer"); // written by a newer version

            // instanceobject gives a new door, loadfromxml fills it, and ActCommand("init") then
            // finds its wall, as getWall shows.
            DOOR loaded = (DOOR)plan.Tool.instanceobject();
            Assert.True(loaded.loadfromxml(saved));
            loaded.ActCommand("init");

            Assert.Same(wall, loaded.getWall());
            Assert.Equal(new object[] { DOOR_TYPE.ONE_DOOR, "单开门", 900f, 900f, 2100f, 50f, 1 }, new object[] { loaded.DoorType, loaded.objCNname, loaded.Doorwidth, loaded.DoorThickness, loaded.DoorHeight, loaded.elev, loaded.Mirror });
            Assert.Equal(door.DoorAngle, loaded.DoorAngle, 4);
            Assert.True(loaded.Door.m_mirror);
            Assert.Equal(900, loaded.Door.BodyRect.Width, 1);
            Assert.Equal(new[] { door.Center, door.insertPt, door.startPt, door.endPt }, new[] { loaded.Center, loaded.insertPt, loaded.startPt, loaded.endPt });
            Assert.Equal(door.N_Info, loaded.N_Info);
            Assert.Equal("实木门", loaded.N_Info_Message["PartsName"]);
            Assert.Equal(new object[] { 1, 200f, "2#门套线", "frame3d", 1, 15f, "sill3d", "door3d" }, new object[] { loaded.Frame_IsExists, loaded.Frame_width, loaded.Frame_ZSline_Sect, loaded.Frame_data3d, loaded.Sill_IsExists, loaded.Sill_height, loaded.Sill_data3d, loaded.Data3D });
            // Loading puts the sill image name into the scene's download list.
            Assert.Contains("sill.png", plan.Scene.m_downloadinfos);
            Assert.Equal("newer", ((XmlElement)loaded.savetoxml(new XmlDocument()))["door"].GetAttribute("maker"));

            // A door whose wall is not in the plan stays out of any wall, and the host can delete it.
            saved["door"].SetAttribute("assowallID", "0");
            DOOR orphan = (DOOR)plan.Tool.instanceobject();
            Assert.True(orphan.loadfromxml(saved));
            orphan.ActCommand("init");
            Assert.Null(orphan.getWall());
            orphan.Delete();

            // Without its frame child the element is refused, and loadfromxml returns false.
            saved.RemoveChild(saved["frame"]);
            Assert.False(((DOOR)plan.Tool.instanceobject()).loadfromxml(saved));
        }

        [Fact]
        public void CopiedDoorSitsInTheCopiedWall()
        {
            Plan plan = new Plan();
            var wall = plan.AddWall(0, 0, 4000, 0);
            DOOR door = plan.Place("子母门", 2000, 300);
            plan.Drag(2000, 300, 2000, 300);
            plan.Tool.JinXiang();
            door.Frame_width = 200;
            door.N_Info = "PartsName=子母门A";
            door.N_Info_Message.Add("PartsName", "子母门A");
            // The corners are copied so they can still be compared after the clone is rotated.
            PointF[] corners = (PointF[])door.DoorFourPts.Clone();

            Wall wallcopy = (Wall)wall.clone();
            plan.Scene.addObject(wallcopy, false);
            // The wall is cloned and added before the door is cloned; the door copy ends up in
            // that wall copy and in its m_doors.
            DOOR copy = (DOOR)door.clone();

            Assert.Same(wallcopy, copy.getWall());
            Assert.Contains(copy, wallcopy.m_doors);
            Assert.Equal(corners, copy.DoorFourPts);
            Assert.Equal("子母门A", copy.N_Info_Message["PartsName"]);
            // Saved, the copy differs from the door only in its id and its wall.
            XmlElement[] saved = { (XmlElement)door.savetoxml(new XmlDocument()), (XmlElement)copy.savetoxml(new XmlDocument()) };
            foreach (XmlElement e in saved)
            {
                // Only the id, the door element's assowallID and the wallid child of object2dSelf
                // are removed before comparing.
                e.RemoveAttribute("id");
                e["door"].RemoveAttribute("assowallID");
                e["object2dSelf"].RemoveChild(e["object2dSelf"]["wallid"]);
            }
            Assert.Equal(saved[0].OuterXml, saved[1].OuterXml);
            // Rotating the copy a quarter turn about (2000, 0) leaves the original's corners
            // unchanged, so the two do not share one point array.
            copy.rotate(new PointH(2000, 0), (float)(Math.PI / 2));
            Assert.Equal(corners, door.DoorFourPts);
            Assert.NotEqual(corners, copy.DoorFourPts);

            // A second copy of the wall takes the second copy of the door.
            Wall wallcopy2 = (Wall)wall.clone();
            plan.Scene.addObject(wallcopy2, false);
            // After a newer wall copy is added, a fresh door clone goes into that newer copy.
            Assert.Same(wallcopy2, ((DOOR)door.clone()).getWall());
        }

        // A door in the upright wall x = 1000, placed from the +x side: insert (1000, 2000),
        // body centre (1330, 2000), ends (1000, 1550) and (1000, 2450).
        private static DOOR UprightDoor(Plan plan)
        {
            plan.AddWall(1000, 0, 1000, 4000);
            // Clicking at (1300, 2000) puts the insert point on the wall axis at (1000, 2000); the
            // body centre is 330 towards +x and the ends are 450 up and down.
            return plan.Place("单开门", 1300, 2000);
        }

        // The corners of the gap, start1, end1, end2, start2.
        private static PointH[] Gap(DOOR door)
        {
            return new[] { door.getstart1point(), door.getend1point(), door.getend2point(), door.getstart2point() };
        }

        [Fact]
        public void MovedDoorMovesWhole()
        {
            Plan plan = new Plan();
            DOOR door = UprightDoor(plan);

            // A move by (0, 500) shifts every point: the ends at 1550 and 2450 become 2050 and
            // 2950.
            door.Move(new PointH(1000, 2000), new PointH(1000, 2500));

            Assert.Equal(new[] { new PointH(1330, 2500), new PointH(1000, 2500), new PointH(1000, 2050), new PointH(1000, 2950) }, new[] { door.Center, door.insertPt, door.startPt, door.endPt });
            Assert.Equal(1330, door.Door.BodyRect.X + door.Door.BodyRect.Width / 2, 1);
            // The gap corners lie on the wall faces x = 1000 ± 120 at the door's two ends; start1
            // and end1 are on the 880 face.
            Assert.Equal(new[] { new PointH(880, 2050), new PointH(880, 2950), new PointH(1120, 2950), new PointH(1120, 2050) }, Gap(door));
            Assert.Equal(2050, door.getRect().Y, 1);
        }

        [Fact]
        public void TurnedDoorTurnsWhole()
        {
            Plan plan = new Plan();
            DOOR door = UprightDoor(plan);
            PointH c = new PointH(1000, 2000);
            float ang = (float)(Math.PI / 2);
            // The expected points come from turning the current points with the same centre and
            // angle.
            PointH[] gap = Gap(door).Select(p => cal.Angle(c, ang, p.Clone())).ToArray();
            PointF[] corners = door.DoorFourPts.Select(p => (PointF)cal.Angle(c, ang, new PointH(p.X, p.Y))).ToArray();

            // The quarter turn about the insert point maps an offset (dx, dy) to (dy, -dx). The
            // centre offset (330, 0) becomes (0, -330), giving y 1670, and the start offset (0,
            // -450) becomes (-450, 0), giving x 550.
            door.rotate(c, ang);

            Assert.Equal(new[] { new PointH(1000, 1670), new PointH(1000, 2000), new PointH(550, 2000), new PointH(1450, 2000) }, new[] { door.Center, door.insertPt, door.startPt, door.endPt });
            Assert.Equal(1000, door.Door.BodyRect.X + door.Door.BodyRect.Width / 2, 1);
            // A zero sine puts DoorAngle on a multiple of π, so the facing direction, DoorAngle -
            // π/2, now runs along y.
            Assert.Equal(0, Math.Sin(door.DoorAngle), 4);
            Assert.Equal(gap, Gap(door));
            Assert.Equal(corners, door.DoorFourPts);
        }

        [Fact]
        public void MirroredDoorGoesToTheOtherFace()
        {
            Plan plan = new Plan();
            DOOR door = UprightDoor(plan);

            // X_MIRROR about (1000, 2000) reflects across x = 1000. The centre at 1330 goes to
            // 670, and the ends lie on that line and stay where they are.
            door.mirror(new PointH(1000, 2000), Mirror_Type.X_MIRROR);

            Assert.Equal(new[] { new PointH(670, 2000), new PointH(1000, 2000), new PointH(1000, 1550), new PointH(1000, 2450) }, new[] { door.Center, door.insertPt, door.startPt, door.endPt });
            Assert.Equal(670, door.Door.BodyRect.X + door.Door.BodyRect.Width / 2, 1);
            // Facing (DoorAngle - π/2) now points from the wall towards +x, as a door placed from
            // the -x side does.
            Assert.Equal(1, CalTool.New_CalPoint_ByAngAndLenth(new PointH(), 1, door.DoorAngle - (float)(Math.PI / 2)).X, 4);
            // getRect's X is the centre x less half of 900: 670 - 450 = 220.
            Assert.Equal(670 - 450, door.getRect().X, 1);
        }

        [Fact]
        public void HitsAndBoxSelection()
        {
            Plan plan = new Plan();
            plan.AddWall(0, 0, 4000, 0);
            DOOR door = plan.Place("单开门", 2000, 300);

            // A point near an end gives HIT_EDGE, and Assert.Same checks that m_hitpoint is the
            // door's own startPt or endPt object. (1600, 50) is near the start at 1550, and (2500,
            // -50) is near the end at 2450.
            Assert.Equal(HIT_STATE.HIT_EDGE, door.isHit(new PointH(1600, 50)).m_hitstate);
            Assert.Same(door.startPt, door.isHit(new PointH(1600, 50)).m_hitpoint);
            Assert.Same(door.endPt, door.isHit(new PointH(2500, -50)).m_hitpoint);
            // The body spans y 330 ± 450, so (2000, 600) is on it and (2000, 900) misses.
            Assert.Equal(HIT_STATE.HIT_BODY, door.isHit(new PointH(2000, 600)).m_hitstate);
            Assert.Null(door.isHit(new PointH(2000, 900)).m_hitobject);
            // A box inside the body selects the door; a box from y 0 to 900 starting at x 1500
            // reaches past the body and does not.
            Assert.True(door.onhitrect(new RectangleF(1900, 300, 200, 100)));
            Assert.False(door.onhitrect(new RectangleF(1500, 0, 400, 900)));

            // With N_wdoorid set to 7, the body no longer answers the same hit.
            door.N_wdoorid = 7;
            Assert.Null(door.isHit(new PointH(2000, 600)).m_hitobject);

            // Large areas: a 双开门 in a wall at 38°, and a box 2000 square.
            plan.AddWall(0, 1000, 3152, 3463);
            DOOR wide = plan.Place("双开门", 1391, 2468);
            Assert.Equal(HIT_STATE.HIT_BODY, wide.isHit(wide.Center).m_hitstate);
            Assert.True(wide.onhitrect(new RectangleF(wide.Center.X - 1000, wide.Center.Y - 1000, 2000, 2000)));
        }

        private static Color Pixel(Bitmap image, Plan plan, float x, float y)
        {
            Point p = plan.Scene.toscreen(new PointH(x, y));
            return image.GetPixel(p.X, p.Y);
        }

        [Fact]
        public void DrawingPaintsTheGapAndTheSelection()
        {
            Plan plan = new Plan();
            var hollow = plan.AddWall(0, 0, 4000, 0);
            hollow.N_WallType = WallType.嵌空心墙;
            plan.AddWall(0, 3000, 4000, 3000);
            DOOR blue = plan.Place("单开门", 1000, 300);
            DOOR white = plan.Place("单开门", 1000, 3300);
            DOOR matching = plan.Place("单开门", 3000, 3300);
            matching.N_wdoorid = 7;
            plan.Drag(1000, 3330, 1000, 3330);
            Bitmap shown = new Bitmap(800, 600);

            plan.Scene.draw();
            // The scene is drawn and the panel is copied into a bitmap; Pixel maps plan points
            // through toscreen.
            plan.Scene.m_drawpanel.DrawToBitmap(shown, new Rectangle(0, 0, 800, 600));

            // The gap of the door in the 嵌空心墙 wall is filled with (191, 239, 255) and the one in
            // the ordinary wall with white. The wall at (3200, 3000), within the span of the
            // N_wdoorid 7 door, stays DimGray.
            Assert.Equal(Color.FromArgb(191, 239, 255).ToArgb(), Pixel(shown, plan, 800, 0).ToArgb());
            Assert.Equal(Color.White.ToArgb(), Pixel(shown, plan, 800, 3000).ToArgb());
            Assert.Equal(Color.DimGray.ToArgb(), Pixel(shown, plan, 3200, 3000).ToArgb());
            // The selected door's end handles and facing arrow.
            Assert.Equal(Color.FromArgb(27, 122, 252).ToArgb(), Pixel(shown, plan, 550, 3000).ToArgb());
            Assert.Equal(Color.FromArgb(27, 122, 252).ToArgb(), Pixel(shown, plan, 1000, 3200).ToArgb());
            Assert.NotEqual(Color.FromArgb(27, 122, 252).ToArgb(), Pixel(shown, plan, 550, 0).ToArgb());

            Bitmap image = new Bitmap(800, 600);
            using (Graphics g = Graphics.FromImage(image))
            {
                // A matrix built from the scene's scale and offset makes DrawHouseImage, drawing
                // in plan units, land on the same pixels that Pixel computes.
                g.Transform = new Matrix(plan.Scene.m_scale, 0, 0, plan.Scene.m_scale, plan.Scene.m_offset.X, plan.Scene.m_offset.Y);
                blue.DrawHouseImage(g);
            }
            Assert.Equal(Color.FromArgb(191, 239, 255).ToArgb(), Pixel(image, plan, 800, 0).ToArgb());
            white.DrawWin();
        }
    }
}
