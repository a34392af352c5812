// The host's part, and no more: a window with the plan, a room of four walls, a tool bar, the
// property bar and a product list, around the stand-in host in stubs/.
using System;
using System.Drawing;
using System.Windows.Forms;
using CYNENORWall;
using GARVILIO;
using ScenseBase;

namespace Example
{
    public static class Program
    {
        /// <summary>
        /// DoDragDrop below needs a single-threaded apartment; without this attribute WinForms
        /// throws when a drag starts.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new PlanForm());
        }
    }

    public class PlanForm : Form
    {
        /// <summary>
        /// AllowDrop lets the DragEnter, DragOver and DragDrop handlers below fire.
        /// </summary>
        private Panel m_panel = new Panel { Dock = DockStyle.Fill, BackColor = Color.White, AllowDrop = true };
        private Scene m_scene;
        private DoorOperate m_dooroperate = new DoorOperate();

        public PlanForm()
        {
            Text = "门和开口";
            ClientSize = new Size(1080, 600);
            PropertyGrid grid = new PropertyGrid { Dock = DockStyle.Right, Width = 240 };
            ListBox products = new ListBox { Dock = DockStyle.Left, Width = 150 };
            ToolStrip bar = new ToolStrip();
            // The fill panel is added first, so it is docked last and takes only the space left by
            // the grid, the list and the tool bar.
            Controls.Add(m_panel);
            Controls.Add(grid);
            Controls.Add(products);
            Controls.Add(bar);

            m_scene = new Scene(m_panel);
            m_scene.m_propertybar = grid;
            // addoperate maps the class name of the tool's instanceobject() to the tool, which
            // getoperatebyclass and SelectedTool rely on.
            m_scene.addoperate(m_dooroperate);
            House house = m_scene.getcurhouse();
            // A 6000 by 4000 room: wall i joins corner i to corner (i + 1) % 4, so the last wall
            // runs from (0, 4000) back to (0, 0).
            PointH[] corners = { new PointH(0, 0), new PointH(6000, 0), new PointH(6000, 4000), new PointH(0, 4000) };
            for (int i = 0; i < 4; i++)
            {
                // Each wall gets clones, so no two walls hold the same PointH object.
                m_scene.addObject(new Wall(m_scene, corners[i].Clone(), corners[(i + 1) % 4].Clone(), 240), false);
            }
            // The floor lies 120 in from each corner, half of the 240 given to each wall.
            house.m_grounds.Add(new PointF[] { new PointF(120, 120), new PointF(5880, 120), new PointF(5880, 3880), new PointF(120, 3880) });

            foreach (string style in new[] { "单开门", "双开门", "推拉门", "子母门", "开口" })
            {
                // Each pass of foreach has its own style variable, so each button sends its own
                // name to the door tool as the sender of a mouse move.
                bar.Items.Add(style, null, (s, e) =>
                {
                    m_scene.setcuroperate("DoorOperate");
                    m_dooroperate.mousemove(style, Point.Empty, MOUSE_TYPE.MOUSE_MOVE);
                });
            }
            bar.Items.Add("删除", null, (s, e) => SelectedTool()?.New_DeleteObj());
            bar.Items.Add("镜像", null, (s, e) => SelectedTool()?.JinXiang());
            bar.Items.Add("锁定", null, (s, e) =>
            {
                // When nothing is selected, ?. skips the argument too, so m_selectobject is not
                // read while null; Refresh makes the grid show the toggled lock.
                SelectedTool()?.AddLock(!m_scene.m_selectobject.GetIsLock());
                grid.Refresh();
            });
            bar.Items.Add("属性", null, (s, e) =>
            {
                m_scene.m_selectobject?.onProperty();
                m_scene.draw();
            });
            grid.PropertyValueChanged += (s, e) =>
            {
                m_scene.getoperatebyclass(m_scene.New_ClickMessage.optype)?.New_UpObjValue(false);
                m_scene.draw();
            };

            products.Items.Add("PSTypeName=平开门,PartsName=实木单开门,PartsNumber=MD-001");
            products.Items.Add("PSTypeName=推拉门,PartsName=玻璃推拉门,PartsNumber=TL-002");
            products.MouseDown += (s, e) =>
            {
                if (products.SelectedItem != null)
                {
                    // DoDragDrop returns only after the drop has ended or been cancelled.
                    products.DoDragDrop(products.SelectedItem.ToString(), DragDropEffects.Copy);
                }
            };
            m_panel.DragEnter += (s, e) =>
            {
                // Without Copy the panel refuses the drop and DragDrop never fires; the door tool
                // becomes current here, so the moves from DragOver reach it.
                e.Effect = DragDropEffects.Copy;
                m_scene.setcuroperate("DoorOperate");
                m_dooroperate.New_DropObject((string)e.Data.GetData(typeof(string)));
            };
            m_panel.DragOver += (s, e) =>
            {
                // Drag events give screen coordinates: PointToClient makes them panel pixels and
                // toworld makes them millimetres, so pixel (160, 200) gives (1000, 1000) at scale
                // 0.1 and offset (60, 100).
                Point p = m_scene.toworld(m_panel.PointToClient(new Point(e.X, e.Y)));
                m_scene.mousemove(MOUSE_TYPE.MOUSE_MOVE, p.X, p.Y);
            };
            m_panel.DragDrop += (s, e) =>
            {
                Point p = m_scene.toworld(m_panel.PointToClient(new Point(e.X, e.Y)));
                m_dooroperate.New_MouseUp_DropObj(new PointH(p.X, p.Y));
            };
            // The first draw waits for Shown, when the docked panel has its size.
            Shown += (s, e) => m_scene.draw();
        }

        // The tool of the selected object.
        private BaseOperate SelectedTool()
        {
            // Null when nothing is selected or no tool is registered for the object's class name.
            return m_scene.m_selectobject == null ? null : m_scene.getoperatebyclass(m_scene.m_selectobject.ClassName);
        }
    }
}
