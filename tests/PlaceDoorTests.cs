using System;
using ScenseBase;
using Xunit;

namespace GARVILIO.Tests
{
    public class PlaceDoorTests
    {
        [Fact]
        public void SingleDoorSnapsIntoTheNearWall()
        {
            Plan plan = new Plan();
            var wall = plan.AddWall(0, 0, 4000, 0);
            wall.m_elev = 100;

            DOOR door = plan.Place("单开门", 2000, 300);

            Assert.Same(wall, door.getWall());
            Assert.Contains(door, wall.m_doors);
            Assert.Equal(900, door.Doorwidth);
            Assert.Equal(new PointH(2000, 0), door.insertPt);
            // Shifted towards the cursor's side by (900 - 240) / 2.
            Assert.Equal(new PointH(2000, 330), door.Center);
            PointH facing = CalTool.New_CalPoint_ByAngAndLenth(new PointH(), 1, door.DoorAngle - (float)(Math.PI / 2));
            Assert.Equal(0, facing.X, 4);
            Assert.Equal(100, door.elev);
            Assert.Same(plan.Scene.getoperatebyclass("door"), plan.Tool);
        }
    }
}
