using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CYNENORWall;
using GARVILIO;
using ScenseBase;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GARVILIO.Tests
{
    /// <summary>
    /// A plan as the host sets it up: a scene on a panel that is never shown, with the door tool.
    /// </summary>
    internal class Plan
    {
        public Scene Scene = new Scene(new Panel { Width = 800, Height = 600 });
        public DoorOperate Tool = new DoorOperate();

        public Plan()
        {
            Scene.addoperate(Tool);
        }

        public Wall AddWall(float x1, float y1, float x2, float y2, float thickness = 240)
        {
            Wall wall = new Wall(Scene, new PointH(x1, y1), new PointH(x2, y2), thickness);
            Scene.addObject(wall, false);
            return wall;
        }

        public DOOR[] Doors
        {
            get { return Scene.getcurhouse().m_objects.OfType<DOOR>().ToArray(); }
        }

        /// <summary>
        /// A style picked from the tool bar, a mouse move to (x, y) and a left click there.
        /// </summary>
        public DOOR Place(string style, int x, int y)
        {
            Scene.setcuroperate("DoorOperate");
            Tool.mousemove(style, Point.Empty, MOUSE_TYPE.MOUSE_MOVE);
            Scene.mousemove(MOUSE_TYPE.MOUSE_MOVE, x, y);
            Scene.mousedown(MOUSE_TYPE.MOUSE_LBUTTONDOWN, x, y);
            Scene.mouseup(MOUSE_TYPE.MOUSE_LBUTTONUP, x, y);
            return Doors.LastOrDefault();
        }

        /// <summary>
        /// The left button pressed at (x0, y0), moved to (x1, y1) and released there.
        /// </summary>
        public void Drag(int x0, int y0, int x1, int y1)
        {
            Scene.mousedown(MOUSE_TYPE.MOUSE_LBUTTONDOWN, x0, y0);
            Scene.mousemove(MOUSE_TYPE.MOUSE_MOVE, x1, y1);
            Scene.mouseup(MOUSE_TYPE.MOUSE_LBUTTONUP, x1, y1);
        }

        /// <summary>
        /// Text typed into a dimension box, then Enter.
        /// </summary>
        public static void Type(TextBox box, string text)
        {
            box.Text = text;
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { new KeyEventArgs(Keys.Return) });
        }
    }
}
