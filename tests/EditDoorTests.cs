/*
 * Exercises the door edit tool through scene mouse events, the gap boxes of its two dimension
 * lines, its mirror, delete and lock commands, and the property bar held in
 * Scene.New_ClickMessage. Most tests use a 4000-long wall along y = 0. There a 900-wide single
 * door placed from y = 300 has its insert point on the wall axis and its body centre 330 off the
 * axis. Plan.Drag with equal start and end points just clicks, and tests use it to select a door
 * before acting on it.
 */
using System.Linq;
using ScenseBase;
using Xunit;

namespace GARVILIO.Tests
{
    public class EditDoorTests
    {
        [Fact]
        public void DraggedDoorSlidesAlongItsWallWithinItsEnds()
        {
            Plan plan = new Plan();
            plan.AddWall(0, 0, 4000, 0);
            DOOR door = plan.Place("单开门", 1000, 300);

            // Pressing on the body centre (1000, 330) picks the door and fills the bar, whose
            // width reads 900.
            plan.Scene.mousedown(MOUSE_TYPE.MOUSE_LBUTTONDOWN, 1000, 330);
            Assert.Equal(900, plan.Scene.New_ClickMessage.Y_N_Kuan);
            plan.Scene.mousemove(MOUSE_TYPE.MOUSE_MOVE, 2500, 300);
            // The pointer at (2500, 300) is projected onto the wall, so the insert point slides to
            // (2500, 0) while the body stays 330 off the axis.
            Assert.Equal(new PointH(2500, 0), door.insertPt);
            Assert.Equal(new PointH(2500, 330), door.Center);
            // The gaps to the wall's ends show while dragging.
            Assert.Equal("2050", plan.Tool.m_leftdim.showtxt.Text);
            // Left gap 2500 - 450 = 2050; right gap 4000 - (2500 + 450) = 1050.
            Assert.Equal("1050", plan.Tool.m_rightdim.showtxt.Text);
            plan.Scene.mousemove(MOUSE_TYPE.MOUSE_MOVE, 5000, 300);
            plan.Scene.mouseup(MOUSE_TYPE.MOUSE_LBUTTONUP, 5000, 300);

            // Moving past the wall end is clamped: insert x 5000 becomes 4000 - 450 = 3550, and
            // endPt lands on 4000.
            Assert.Equal(new PointH(3550, 0), door.insertPt);
            Assert.Equal(new PointH(4000, 0), door.endPt);
            // After the button is released, the current operator is the one named Operator.
            Assert.Equal("Operator", plan.Scene.getcuroperate().getname());
        }

        [Fact]
        public void DraggedEndResizesTheDoorDownToTheSmallestWidth()
        {
            Plan plan = new Plan();
            plan.AddWall(0, 0, 4000, 0);
            DOOR door = plan.Place("单开门", 2000, 300);

            // Grabbing the end at 2450 and releasing at (2650, 50) moves only that end, dropping
            // the 50 off the axis. The width becomes 2650 - 1550 = 1100 and the single door's
            // thickness follows it. The centre moves to x (1550 + 2650) / 2 = 2100 and to y 430,
            // 100 further out than 330 because the thickness grew by 200.
            plan.Drag(2450, 0, 2650, 50);
            Assert.Equal(new PointH(1550, 0), door.startPt);
            Assert.Equal(new PointH(2650, 0), door.endPt);
            Assert.Equal(1100, door.Doorwidth, 1);
            Assert.Equal(1100, door.DoorThickness, 1);
            Assert.Equal(new PointH(2100, 430), door.Center);

            // Narrower than 250 is refused.
            plan.Drag(2650, 0, 1700, 50);
            // A drag to 1700 would leave 1700 - 1550 = 150, so the width stays 1100; 1850 leaves
            // 300, which is taken.
            Assert.Equal(1100, door.Doorwidth, 1);
            plan.Drag(2650, 0, 1850, 50);
            Assert.Equal(300, door.Doorwidth, 1);
        }

        [Fact]
        public void TypedGapPlacesTheDoorsNearEdge()
        {
            Plan plan = new Plan();
            plan.AddWall(0, 0, 4000, 0);
            DOOR door = plan.Place("单开门", 2000, 300);
            // Clicking on the spot selects the door so that its gap boxes act on it.
            plan.Drag(2000, 330, 2000, 330);

            Plan.Type(plan.Tool.m_leftdim.showtxt, "500");
            Assert.Equal(new PointH(500, 0), door.startPt);
            // Left gap 500 sets startPt to 500 and the centre x to 500 + 450 = 950.
            Assert.Equal(new PointH(950, 330), door.Center);
            Plan.Type(plan.Tool.m_rightdim.showtxt, "700");
            // Right gap 700 sets endPt to 4000 - 700 = 3300.
            Assert.Equal(new PointH(3300, 0), door.endPt);
            // Capped at wall length - width.
            Plan.Type(plan.Tool.m_leftdim.showtxt, "5000");
            // 5000 is cut to 4000 - 900 = 3100.
            Assert.Equal(new PointH(3100, 0), door.startPt);
            using (ModalAnswer answer = new ModalAnswer("OK"))
            {
                // Text that is not a number brings the size-error message and leaves the door at
                // 3100.
                Plan.Type(plan.Tool.m_rightdim.showtxt, "abc");
                Assert.Equal("请输入正确的大小", answer.Message);
            }
            Assert.Equal(new PointH(3100, 0), door.startPt);
        }

        [Fact]
        public void MirrorSwapsTheHingeInPlace()
        {
            Plan plan = new Plan();
            plan.AddWall(0, 0, 4000, 0);
            DOOR door = plan.Place("双开门", 2000, 300);
            plan.Drag(2000, 300, 2000, 300);
            float angle = door.DoorAngle;
            // The tool is looked up by the selected object's ClassName, here the door picked at
            // (2000, 300).
            BaseOperate tool = plan.Scene.getoperatebyclass(plan.Scene.m_selectobject.ClassName);

            // JinXiang sets Mirror and the drawn door's m_mirror flag. It keeps the door angle and
            // keeps the body centred on x 2000; only the centre's distance from the axis changes,
            // to 255.
            tool.JinXiang();
            Assert.Equal(1, door.Mirror);
            Assert.True(door.Door.m_mirror);
            Assert.Equal(new PointH(2000, 255), door.Center);
            Assert.Equal(angle, door.DoorAngle, 4);
            Assert.Equal(2000, door.Door.BodyRect.X + door.Door.BodyRect.Width / 2, 1);
            // A second call sets Mirror back to 0 and m_mirror back to false.
            tool.JinXiang();
            Assert.Equal(0, door.Mirror);
            Assert.False(door.Door.m_mirror);
        }

        [Fact]
        public void DeleteAsksFirst()
        {
            Plan plan = new Plan();
            var wall = plan.AddWall(0, 0, 4000, 0);
            DOOR door = plan.Place("单开门", 2000, 300);
            plan.Drag(2000, 330, 2000, 330);

            // Cancelling the confirmation keeps the door in the plan and in its wall's door list;
            // OK removes it from both.
            using (new ModalAnswer("Cancel"))
            {
                plan.Tool.New_DeleteObj();
            }
            Assert.Contains(door, plan.Doors);
            Assert.Contains(door, wall.m_doors);
            using (ModalAnswer answer = new ModalAnswer("OK"))
            {
                plan.Tool.New_DeleteObj();
                Assert.True(answer.Answered);
            }
            Assert.Empty(plan.Doors);
            Assert.Empty(wall.m_doors);
        }

        [Fact]
        public void LockedDoorIsNotDragged()
        {
            Plan plan = new Plan();
            plan.AddWall(0, 0, 4000, 0);
            DOOR door = plan.Place("单开门", 2000, 300);
            plan.Drag(2000, 330, 2000, 330);

            // A second door is placed and the first is clicked again, so the first is the
            // selection when the lock is set.
            DOOR other = plan.Place("单开门", 800, 300);
            plan.Drag(2000, 330, 2000, 330);

            plan.Tool.AddLock(true);
            Assert.True(door.GetIsLock());
            Assert.True(plan.Scene.New_ClickMessage.N_IsLock);
            // While locked, neither a body drag nor an end-handle drag changes the door: the
            // insert point stays at 2000 and the width at 900.
            plan.Drag(2000, 330, 3000, 330);
            plan.Drag(2450, 0, 2650, 50);
            Assert.Equal(new PointH(2000, 0), door.insertPt);
            Assert.Equal(900, door.Doorwidth);

            // Clicked after another door, the locked door is the one selected and unlocked.
            plan.Drag(800, 330, 800, 330);
            plan.Drag(2000, 330, 2000, 330);
            // The bar's X of 2000 shows that the locked door is the selection after the click.
            Assert.Equal(2000, plan.Scene.New_ClickMessage.Y_N_X);
            plan.Tool.AddLock(false);
            Assert.False(door.GetIsLock());
            Assert.False(plan.Scene.New_ClickMessage.N_IsLock);
        }

        [Fact]
        public void PropertyBarShowsTheDoorWithNameAndNumberFromInfo()
        {
            Plan plan = new Plan();
            plan.AddWall(0, 0, 4000, 0);
            plan.Scene.setcuroperate("DoorOperate");
            // New_DropObject takes comma-separated key=value pairs; the door is placed when the
            // mouse is released at (2000, 300).
            plan.Tool.New_DropObject("PSTypeName=门,PartsName=实木门,PartsNumber=MD-7");
            plan.Scene.mousemove(MOUSE_TYPE.MOUSE_MOVE, 2000, 300);
            plan.Tool.New_MouseUp_DropObj(new PointH(2000, 300));

            plan.Drag(2000, 330, 2000, 330);

            ClickMessage bar = plan.Scene.New_ClickMessage;
            Assert.True(bar.ShowElement);
            // PSTypeName, PartsName and PartsNumber from the drop string appear in the bar as
            // Y_OptName, Y_N_Name and Y_N_Pid3D.
            Assert.Equal(new object[] { "door", "门", "实木门", "MD-7" }, new object[] { bar.optype, bar.Y_OptName, bar.Y_N_Name, bar.Y_N_Pid3D });
            // X and Y give the body centre (2000, 330), not the insert point, and Z is the
            // elevation, as the edit test below sets elev through Y_N_Z.
            Assert.Equal(new[] { 900f, 900f, 2100f, 2000f, 330f, 0f }, new[] { bar.Y_N_Kuan, bar.Y_N_Sheng, bar.Y_N_Gao, bar.Y_N_X, bar.Y_N_Y, bar.Y_N_Z });
            Assert.Equal(180, bar.Y_N_ZAng, 3);
            // MenTao and MenTao_Len map to Frame_IsExists and Frame_ZSline_Depth, and MenKan and
            // MenKan_Len map to Sill_IsExists and Sill_height, as the next test checks.
            Assert.Equal(new object[] { 1, 60f, 1, 10f }, new object[] { bar.MenTao, bar.MenTao_Len, bar.MenKan, bar.MenKan_Len });
        }

        [Fact]
        public void PropertyBarEditResizesAndReplacesTheDoor()
        {
            Plan plan = new Plan();
            plan.AddWall(0, 0, 6000, 0);
            DOOR twodoor = plan.Place("双开门", 1500, 300);
            DOOR onedoor = plan.Place("单开门", 4000, 300);
            ClickMessage bar = plan.Scene.New_ClickMessage;

            plan.Drag(1500, 300, 1500, 300);
            bar.Y_N_Kuan = 1600;
            bar.Y_N_Sheng = 840;
            bar.Y_N_Gao = 2200;
            bar.Y_N_Z = 50;
            bar.MenTao = 0;
            bar.MenTao_Len = 80;
            bar.MenKan = 0;
            bar.MenKan_Len = 20;
            // The tool is fetched by the bar's optype, and New_UpObjValue(false) applies the
            // edited bar values to the selected door.
            plan.Scene.getoperatebyclass(bar.optype).New_UpObjValue(false);

            Assert.Equal(new[] { 1600f, 840f, 2200f, 50f }, new[] { twodoor.Doorwidth, twodoor.DoorThickness, twodoor.DoorHeight, twodoor.elev });
            Assert.Equal(new object[] { 0, 80f, 0, 20f }, new object[] { twodoor.Frame_IsExists, twodoor.Frame_ZSline_Depth, twodoor.Sill_IsExists, twodoor.Sill_height });
            Assert.Equal(1600, twodoor.Door.BodyRect.Width, 1);
            Assert.Equal(840, twodoor.Door.BodyRect.Height, 1);
            // The width grows about the insert point, so the start is 1500 - 800 = 700; with
            // thickness 840 the centre sits at y 300.
            Assert.Equal(new PointH(1500, 300), twodoor.Center);
            Assert.Equal(new PointH(700, 0), twodoor.startPt);

            // A single door stays square: its thickness follows the width.
            plan.Drag(4000, 330, 4000, 330);
            bar.Y_N_Kuan = 1000;
            plan.Scene.getoperatebyclass(bar.optype).New_UpObjValue(false);
            Assert.Equal(1000, onedoor.DoorThickness);
            Assert.Equal(1000, onedoor.Door.BodyRect.Height, 1);
            // Thickness 1000 replaces 900, which moves the centre from 330 to 380, half of the
            // added 100.
            Assert.Equal(new PointH(4000, 380), onedoor.Center);
        }
    }
}
