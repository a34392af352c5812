// Stand-in of the CAD host (CYNENORTextLine): a dimension line whose label can be an editable
// box on the panel. Not the host's own code; see README.
using System;
using System.Drawing;
using System.Windows.Forms;
using ScenseBase;

namespace CYNENORTextLine
{
    public class TextLine : DrawObject
    {
        public PointH startPt = new PointH();
        public PointH endPt = new PointH();
        public PointH positionPt = new PointH();
        public bool isShow_2D = true;
        // While true the label is showtxt, a box on the panel that holds the length.
        public bool m_IsAddTxtLine = false;
        public TextBox showtxt = new TextBox();

        private PointH m_dimstart = new PointH();
        private PointH m_dimend = new PointH();
        private PointH m_textpt = new PointH();
        private int m_length = 0;

        public TextLine(Scene sc, string name)
            : base(sc, name)
        {
            ClassName = "textline";
            showtxt.Visible = false;
            showtxt.Width = 60;
        }

        /// <summary>
        /// Works out the measured length in whole mm, the dimension line (parallel to start->end
        /// through positionPt) and the label's place in its middle.
        /// </summary>
        public void DimSetting()
        {
            PointH foot = CalTool.GetClosePt(startPt, endPt, positionPt, true);
            float ox = positionPt.X - foot.X;
            float oy = positionPt.Y - foot.Y;
            m_dimstart = new PointH(startPt.X + ox, startPt.Y + oy);
            m_dimend = new PointH(endPt.X + ox, endPt.Y + oy);
            m_textpt = new PointH((m_dimstart.X + m_dimend.X) / 2, (m_dimstart.Y + m_dimend.Y) / 2);
            m_length = (int)Math.Round(CalTool.GetLineLength(startPt, endPt));
            showtxt.Text = m_length.ToString();
        }

        public override void draw()
        {
            if (!isShow_2D)
            {
                showtxt.Visible = false;
                return;
            }
            Graphics g = m_scene.getGraphics();
            Pen pen = new Pen(Color.SteelBlue, 0);
            g.DrawLine(pen, startPt, m_dimstart);
            g.DrawLine(pen, endPt, m_dimend);
            g.DrawLine(pen, m_dimstart, m_dimend);
            if (m_IsAddTxtLine)
            {
                if (showtxt.Parent != m_scene.m_drawpanel)
                {
                    m_scene.m_drawpanel.Controls.Add(showtxt);
                }
                Point p = m_scene.toscreen(m_textpt);
                showtxt.Location = new Point(p.X - showtxt.Width / 2, p.Y - showtxt.Height / 2);
                showtxt.Visible = true;
            }
            else
            {
                showtxt.Visible = false;
                g.DrawString(m_length.ToString(), new Font(FontFamily.GenericSansSerif, 150, GraphicsUnit.Pixel), Brushes.SteelBlue, m_textpt);
            }
        }
    }
}
