/*
 * Each test builds a fresh Plan, adds walls, drives the door tool through its helpers or the
 * scene's mouse events, and then checks the doors that end up in the current house and in their
 * walls. Plan.Place switches to DoorOperate, picks a style, moves to (x, y) and clicks there, and
 * returns the last door in the house, or null if none. The tests share no state, and Plan's
 * assembly attribute runs them one at a time, since each one drives its own scene and tool.
 */
using System;
using System.IO;
using System.Drawing;
using System.Linq;
using ScenseBase;
using Xunit;

namespace GARVILIO.Tests
{
    public class PlaceDoorTests
    {
        // The unit direction the door faces (DoorAngle - π/2), in the host's convention.
        private static PointH Facing(DOOR door)
        {
            // The result is the point at length 1 from the origin at angle DoorAngle - π/2, so its
            // X and Y are the components of the facing direction.
            return CalTool.New_CalPoint_ByAngAndLenth(new PointH(), 1, door.DoorAngle - (float)(Math.PI / 2));
        }

        [Fact]
        public void SingleDoorSnapsIntoTheNearWall()
        {
            Plan plan = new Plan();
            var wall = plan.AddWall(0, 0, 4000, 0);
            wall.m_elev = 100;

            // The cursor is 300 from the axis of the wall on the y = 0 line, on its +y side.
            DOOR door = plan.Place("单开门", 2000, 300);

            Assert.Same(wall, door.getWall());
            Assert.Contains(door, wall.m_doors);
            Assert.Contains(door, plan.Doors);
            Assert.Equal(900, door.Doorwidth);
            // insertPt is the cursor's foot on the axis, while Center is the body's own middle.
            Assert.Equal(new PointH(2000, 0), door.insertPt);
            // Shifted towards the cursor's side by (900 - 240) / 2.
            Assert.Equal(new PointH(2000, 330), door.Center);
            // X of 0 to four decimals means the door faces along ±y, straight across this
            // horizontal wall.
            Assert.Equal(0, Facing(door).X, 4);
            Assert.Equal(100, door.elev);
        }

        [Fact]
        public void DoorLiesAlongAWallAt30Degrees()
        {
            Plan plan = new Plan();
            double a = Math.PI / 6;
            var wall = plan.AddWall(0, 0, (float)(4000 * Math.Cos(a)), (float)(4000 * Math.Sin(a)));
            // 400 off the axis at its middle, on side 2 (the (dy, -dx) side).
            PointH cursor = new PointH((float)(2000 * Math.Cos(a) + 400 * Math.Sin(a)), (float)(2000 * Math.Sin(a) - 400 * Math.Cos(a)));

            // For a = 30° the cursor is about (1932.05, 653.59), and the int cast truncates it to
            // (1932, 653), so the checks below use one to three decimals.
            DOOR door = plan.Place("单开门", (int)cursor.X, (int)cursor.Y);

            Assert.Same(wall, door.getWall());
            // The snapped door spans its full 900 width along the wall's angle, and insertPt lies
            // on the axis.
            Assert.Equal(900, CalTool.GetLineLength(door.startPt, door.endPt), 1);
            Assert.Equal(a, CalTool.GetLineAngle(door.startPt, door.endPt), 3);
            Assert.Equal(0, CalTool.GetLengthPtToLine(wall.getStartpoint(), wall.getEndpoint(), door.insertPt), 1);
            // The body lies along the wall.
            Assert.Equal(Math.Cos(a), Math.Abs(Math.Cos(door.Door.getAngle())), 3);
            // Body shifted 330 towards the cursor, facing straight across the wall.
            Assert.Equal(330 * Math.Sin(a), door.Center.X - door.insertPt.X, 1);
            // (sin a, -cos a) is the unit normal on the cursor's side, so 330 along it is about
            // (165, -285.8).
            Assert.Equal(-330 * Math.Cos(a), door.Center.Y - door.insertPt.Y, 1);
            PointH facing = Facing(door);
            // A zero dot product with the wall direction (cos a, sin a) means the door faces at
            // right angles to the wall.
            Assert.Equal(0, facing.X * Math.Cos(a) + facing.Y * Math.Sin(a), 3);
        }

        [Fact]
        public void NothingIsAddedFarFromEveryWall()
        {
            Plan plan = new Plan();
            var wall = plan.AddWall(0, 0, 4000, 0);

            // The cursor is 1500 from the axis, so no door is added, Place gets null from
            // LastOrDefault, and the tool hands control back to "Operator".
            Assert.Null(plan.Place("单开门", 2000, 1500));
            Assert.Empty(wall.m_doors);
            Assert.Equal("Operator", plan.Scene.getcuroperate().getname());
        }

        [Fact]
        public void TooWideDoorShrinksThenGetsItsWidthBack()
        {
            Plan plan = new Plan();
            // This wall is only 1000 long, too short for a 1500 double door, while the one at y =
            // 3000 has room.
            plan.AddWall(0, 0, 1000, 0);
            var longwall = plan.AddWall(0, 3000, 4000, 3000);
            plan.Scene.setcuroperate("DoorOperate");
            plan.Tool.mousemove("双开门", System.Drawing.Point.Empty, MOUSE_TYPE.MOUSE_MOVE);

            // The hold points are the snapped door's corners end1, end2, start2, start1.
            plan.Scene.mousemove(MOUSE_TYPE.MOUSE_MOVE, 500, 200);
            // Hold points 0 and 3 are end1 and start1, so the distance between them is the shrunk
            // width over the short wall.
            Assert.Equal(666.7, CalTool.GetLineLength(new PointH(plan.Scene.HoldPoint[0].X, plan.Scene.HoldPoint[0].Y), new PointH(plan.Scene.HoldPoint[3].X, plan.Scene.HoldPoint[3].Y)), 1);
            plan.Scene.mousemove(MOUSE_TYPE.MOUSE_MOVE, 2000, 3200);
            // The door is created at the hover point over the long wall, where it takes its full
            // 1500 again.
            plan.Scene.mousedown(MOUSE_TYPE.MOUSE_LBUTTONDOWN, 2000, 3200);
            plan.Scene.mouseup(MOUSE_TYPE.MOUSE_LBUTTONUP, 2000, 3200);

            DOOR door = plan.Doors.Single();
            Assert.Same(longwall, door.getWall());
            Assert.Equal(1500, door.Doorwidth);
            Assert.Equal(1500, door.Door.BodyRect.Width, 1);

            // A door picked after a shrunk one starts with its own width.
            plan.Scene.setcuroperate("DoorOperate");
            plan.Tool.mousemove("双开门", System.Drawing.Point.Empty, MOUSE_TYPE.MOUSE_MOVE);
            // The double door is shrunk once more over the short wall just before a single door is
            // picked.
            plan.Scene.mousemove(MOUSE_TYPE.MOUSE_MOVE, 500, 200);
            Assert.Equal(900, plan.Place("单开门", 600, 3200).Doorwidth);
        }

        [Fact]
        public void OpeningsTakeTheWallThicknessAndSitOnTheAxis()
        {
            Plan plan = new Plan();
            plan.AddWall(0, 0, 4000, 0, 370);

            foreach (DOOR door in new[] { plan.Place("开口", 1000, 300), plan.Place("推拉门", 3000, 300) })
            {
                Assert.Equal(370, door.DoorThickness);
                Assert.Equal(370, door.Door.BodyRect.Height, 1);
                // Unlike the single door, these sit centered on the axis with no shift towards the
                // cursor.
                Assert.Equal(door.insertPt, door.Center);
            }
        }

        [Fact]
        public void SlidingDoorEndsFacingTheFlooredRoom()
        {
            Plan plan = new Plan();
            plan.AddWall(0, 0, 4000, 0);
            // The floor covers 0 ≤ y ≤ 3000, all on the +y side of the wall.
            plan.Scene.getcurhouse().m_grounds.Add(new[] { new PointF(0, 0), new PointF(4000, 0), new PointF(4000, 3000), new PointF(0, 3000) });

            // From the side with no floor, and from the floored side.
            foreach (DOOR door in new[] { plan.Place("推拉门", 1000, -300), plan.Place("推拉门", 3000, 300) })
            {
                // Whichever side the cursor is on, the door ends facing +y, towards the floor.
                Assert.Equal(1, Facing(door).Y, 3);
                Assert.Equal(door.DoorAngle, door.Door.getAngle(), 4);
            }
        }

        [Fact]
        public void DroppedProductBecomesADoorWithItsInfo()
        {
            Plan plan = new Plan();
            plan.AddWall(0, 0, 6000, 0);
            // Each entry is a product string; the matching styles entry is the door kind it is
            // expected to become.
            string[] infos = { "PSTypeName=推拉门,PartsName=玻璃门", "PSTypeName=门,PartsName=推拉门B", "PSTypeName=门,PartsName=实木门" };
            string[] styles = { "推拉门", "推拉门", "单开门" };

            for (int i = 0; i < infos.Length; i++)
            {
                plan.Scene.setcuroperate("DoorOperate");
                plan.Tool.New_DropObject(infos[i]);
                // The drops land 2000 apart, at x of 1000, 3000 and 5000, each on its own part of
                // the 6000 wall.
                plan.Scene.mousemove(MOUSE_TYPE.MOUSE_MOVE, 1000 + 2000 * i, 300);
                plan.Tool.New_MouseUp_DropObj(new PointH(1000 + 2000 * i, 300));

                DOOR door = plan.Doors.Last();
                Assert.Equal(styles[i], door.objCNname);
                Assert.Equal(infos[i], door.N_Info);
            }
            Assert.Equal(3, plan.Doors.Length);
        }

        [Fact]
        public void MissingDrawingEndsTheCreation()
        {
            Plan plan = new Plan();
            plan.AddWall(0, 0, 4000, 0);
            DOOR placed = plan.Place("单开门", 1000, 300);

            // Picked while another door is being placed.
            plan.Scene.setcuroperate("DoorOperate");
            plan.Tool.mousemove("单开门", System.Drawing.Point.Empty, MOUSE_TYPE.MOUSE_MOVE);
            plan.Scene.mousemove(MOUSE_TYPE.MOUSE_MOVE, 3000, 300);
            // The message box raised while the tool handles the pick is answered with OK, and its
            // text is kept for the check below.
            using (ModalAnswer answer = new ModalAnswer("OK"))
            {
                plan.Tool.mousemove("弧形门", System.Drawing.Point.Empty, MOUSE_TYPE.MOUSE_MOVE);
                Assert.Contains(@"\product\dwg\弧形门.xml", answer.Message);
            }
            Assert.Equal("Operator", plan.Scene.getcuroperate().getname());
            // The creation has ended, so this hover adds nothing, and the house still holds only
            // the first door.
            plan.Scene.mousemove(MOUSE_TYPE.MOUSE_MOVE, 3000, 300);
            Assert.Single(plan.Doors);

            // The next click picks up the door placed before.
            plan.Scene.mousedown(MOUSE_TYPE.MOUSE_LBUTTONDOWN, 1000, 330);
            plan.Scene.mouseup(MOUSE_TYPE.MOUSE_LBUTTONUP, 1000, 330);
            Assert.Equal(900, plan.Scene.New_ClickMessage.Y_N_Kuan);
        }

        [Fact]
        public void OldFileDoorsNearAWallAreCreatedInIt()
        {
            Plan plan = new Plan();
            var wall = plan.AddWall(0, 0, 4000, 0);
            // This door lies 200 from the wall axis, so it is created in the wall, while the next
            // one, 5000 away, is left out.
            plan.Scene.VALLELIA_OldObjData.Doors.Add(new OldDoorDT { CenterPT = new PointF(2000, -200), DoorName = "平开门__", ClassName = "door2d", Width = 800, Length = 700, Height = 2000 });
            plan.Scene.VALLELIA_OldObjData.Doors.Add(new OldDoorDT { CenterPT = new PointF(2000, 5000), DoorName = "平开门", Width = 800, Length = 700, Height = 2000 });

            plan.Tool.ActCommand("readoldfile");

            DOOR door = plan.Doors.Single();
            Assert.Same(wall, door.getWall());
            Assert.Contains(door, wall.m_doors);
            Assert.Equal("单开门", door.objCNname);
            Assert.Equal("door2d", door.N_Cx2dName);
            // Width, Length and Height of the old record become the door's width, thickness and
            // height.
            Assert.Equal(new[] { 800f, 700f, 2000f }, new[] { door.Doorwidth, door.DoorThickness, door.DoorHeight });
            Assert.Equal(new PointH(2000, 0), door.insertPt);
        }
    }
}
