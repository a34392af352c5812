/*
 * A modal WinForms dialog that moves a door along its wall and sets the door's width and height.
 * setKK must run before the form loads, because Load reads the door's wall and insert point. Load
 * fills the spinners with the gaps from each wall end to the door's near edges, then sets m_flag
 * so the change handlers start acting. Editing the enabled spinner moves insertPt and Center
 * together, rebuilds the door and wall, updates the other spinner and redraws the scene at once.
 * OK writes the width and height back, optionally after maxKK recentres the door and takes the
 * whole opening as its width.
 */
namespace GARVILIO
{
    using ScenseBase;
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    public class KaiKouFrom : Form
    {
        private GroupBox Groupdoordistance;
        private RadioButton radioButtonrightdim;
        private RadioButton radioButtonleftdim;
        private NumericUpDown numericUpDownrightdim;
        private NumericUpDown numericUpDownleftdim;
        private TextBox textboxheight;
        private TextBox textboxwidth;
        private Label labeldoorheight;
        private Label labeldoorwidth;
        private Button btnOK;
        private CheckBox checkBoxmaxKK;

        /// <summary>
        /// Stores the door and scene that every handler uses. Call it before ShowDialog: Load
        /// dereferences m_door, and the spinner handlers call m_scence.draw().
        /// </summary>
        public void setKK(DOOR door, ScenseBase.Scene scene)
        {
            this.m_door = door;
            this.m_scence = scene;
        }
        private DOOR m_door = null;
        private ScenseBase.Scene m_scence = null;
        /// <summary>
        /// Stays 0 until Load ends, so the ValueChanged events raised while Load assigns Minimum,
        /// Maximum and Value do nothing and cannot move the door.
        /// </summary>
        private int m_flag = 0;
        private IContainer components = null;

        public KaiKouFrom()
        {
            this.InitializeComponent();
            base.StartPosition = FormStartPosition.CenterScreen;
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
        }

        private void KaiKouFrom_Load(object sender, EventArgs e)
        {
            // The free length is the wall length minus the door width, and it becomes both
            // spinners' Maximum. For example, a 3000 wall with a 900 door gives 2100.
            float freelength = ((float)CalTool.GetLineLength(this.m_door.getWall().getStartpoint(), this.m_door.getWall().getEndpoint())) - this.m_door.Doorwidth;
            this.numericUpDownleftdim.Maximum = (decimal)freelength;
            this.numericUpDownrightdim.Maximum = (decimal)freelength;
            this.textboxwidth.Text = this.m_door.Doorwidth.ToString();
            this.textboxheight.Text = this.m_door.DoorHeight.ToString();
            // Each gap is the distance from a wall end to insertPt minus half the width. With
            // insertPt 1200 from the start on that 3000 wall, left = 1200 − 450 = 750 and right =
            // 1800 − 450 = 1350, and the two add up to the 2100 free length.
            float leftdim = ((float)CalTool.GetLineLength(this.m_door.getWall().getStartpoint(), this.m_door.insertPt)) - (this.m_door.Doorwidth / 2f);
            float rightdim = ((float)CalTool.GetLineLength(this.m_door.getWall().getEndpoint(), this.m_door.insertPt)) - (this.m_door.Doorwidth / 2f);
            // Assigning a NumericUpDown Value outside [Minimum, Maximum] throws
            // ArgumentOutOfRangeException. The range is therefore widened first, which matters for
            // a negative gap where the door overhangs the end.
            if (((decimal)leftdim) < this.numericUpDownleftdim.Minimum)
            {
                this.numericUpDownleftdim.Minimum = (decimal)leftdim;
            }
            if (((decimal)leftdim) > this.numericUpDownleftdim.Maximum)
            {
                this.numericUpDownleftdim.Maximum = (decimal)leftdim;
            }
            if (((decimal)rightdim) < this.numericUpDownrightdim.Minimum)
            {
                this.numericUpDownrightdim.Minimum = (decimal)rightdim;
            }
            if (((decimal)rightdim) > this.numericUpDownrightdim.Maximum)
            {
                this.numericUpDownrightdim.Maximum = (decimal)rightdim;
            }
            this.numericUpDownleftdim.Value = (decimal)leftdim;
            this.numericUpDownrightdim.Value = (decimal)rightdim;
            // The left spinner starts as the driving one, and the right spinner stays disabled
            // until its radio button is clicked.
            this.radioButtonleftdim.Checked = true;
            this.numericUpDownrightdim.Enabled = false;
            this.m_flag = 1;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // float.Parse throws on empty or non-numeric text, so the boxes are checked before
            // anything moves: on a wrong one the dialog stays open. maxKK fills the width itself.
            // Only a full write closes it with OK, which the button leaves to this handler.
            float value;
            if ((!this.checkBoxmaxKK.Checked && !float.TryParse(this.textboxwidth.Text, out value)) || !float.TryParse(this.textboxheight.Text, out value))
            {
                MessageBox.Show("请输入正确的大小");
                return;
            }
            // maxKK runs before the parse below, so the width read is the computed opening, not
            // the typed one.
            if (this.checkBoxmaxKK.Checked)
            {
                this.maxKK();
            }
            this.m_door.Doorwidth = float.Parse(this.textboxwidth.Text);
            this.m_door.DoorHeight = float.Parse(this.textboxheight.Text);
            // Setting DialogResult on a modal form closes it and returns OK to the caller.
            this.DialogResult = DialogResult.OK;
        }

        private void numericUpDownleftdim_ValueChanged(object sender, EventArgs e)
        {
            if (this.m_flag != 1)
            {
                return;
            }
            // Only the checked side's spinner moves the door, so a Value set from code on the
            // other spinner does not start a second move.
            if (this.radioButtonleftdim.Checked)
            {
                // This is the unit direction from the wall start toward insertPt, scaled to the
                // new gap plus half the width. If insertPt is on the start point, length is 0 and
                // the division gives NaN or infinity.
                float length = (float)CalTool.GetLineLength(this.m_door.insertPt, this.m_door.getWall().getStartpoint());
                // Worked example: start (0,0), insertPt (1200,0), so length is 1200. A new gap of
                // 1000 with width 900 scales to 1450, and xdim = 1200·1450/1200 = 1450, which puts
                // moveto at (1450,0).
                float xdim = ((this.m_door.insertPt.X - this.m_door.getWall().getStartpoint().X) * (((float)this.numericUpDownleftdim.Value) + (this.m_door.Doorwidth / 2f))) / length;
                float ydim = ((this.m_door.insertPt.Y - this.m_door.getWall().getStartpoint().Y) * (((float)this.numericUpDownleftdim.Value) + (this.m_door.Doorwidth / 2f))) / length;
                PointH moveto = new PointH(this.m_door.getWall().getStartpoint().X + xdim, this.m_door.getWall().getStartpoint().Y + ydim);
                // baseto shifts Center by the same offset as insertPt, so the body keeps its place
                // relative to the insert point. It must be computed before insertPt is overwritten
                // on the next line.
                PointH baseto = new PointH(this.m_door.Center.X + (moveto.X - this.m_door.insertPt.X), this.m_door.Center.Y + (moveto.Y - this.m_door.insertPt.Y));
                this.m_door.insertPt = moveto;
                this.m_door.Move(baseto);
                // These calls run only after both insertPt and Center are updated, and the scene
                // is drawn last so it shows the rebuilt door and wall.
                this.m_door.lineToDoor();
                this.m_door.getWall().DoorToPts();
                // The right gap is read from insertPt after it moves, so it shows the new
                // position.
                float dim2 = ((float)CalTool.GetLineLength(this.m_door.getWall().getEndpoint(), this.m_door.insertPt)) - (this.m_door.Doorwidth / 2f);
                if (((decimal)dim2) < this.numericUpDownrightdim.Minimum)
                {
                    this.numericUpDownrightdim.Minimum = (decimal)dim2;
                }
                if (((decimal)dim2) > this.numericUpDownrightdim.Maximum)
                {
                    this.numericUpDownrightdim.Maximum = (decimal)dim2;
                }
                // Setting this Value raises the right spinner's ValueChanged. That handler returns
                // because its radio button is unchecked, so the two spinners don't move the door
                // back and forth.
                this.numericUpDownrightdim.Value = (decimal)dim2;
                this.m_scence.draw();
            }
        }

        private void numericUpDownrightdim_ValueChanged(object sender, EventArgs e)
        {
            if (this.m_flag != 1)
            {
                return;
            }
            if (this.radioButtonrightdim.Checked)
            {
                // If insertPt is on the end point, length is 0.
                float length = (float)CalTool.GetLineLength(this.m_door.insertPt, this.m_door.getWall().getEndpoint());
                // The mirror of the left case, measured from the end point. With end (3000,0),
                // insertPt (1800,0) and a new gap of 1000, xdim = −1200·1450/1200 = −1450, which
                // gives moveto (1550,0).
                float xdim = ((this.m_door.insertPt.X - this.m_door.getWall().getEndpoint().X) * (((float)this.numericUpDownrightdim.Value) + (this.m_door.Doorwidth / 2f))) / length;
                float ydim = ((this.m_door.insertPt.Y - this.m_door.getWall().getEndpoint().Y) * (((float)this.numericUpDownrightdim.Value) + (this.m_door.Doorwidth / 2f))) / length;
                PointH moveto = new PointH(this.m_door.getWall().getEndpoint().X + xdim, this.m_door.getWall().getEndpoint().Y + ydim);
                PointH baseto = new PointH(this.m_door.Center.X + (moveto.X - this.m_door.insertPt.X), this.m_door.Center.Y + (moveto.Y - this.m_door.insertPt.Y));
                this.m_door.insertPt = moveto;
                this.m_door.Move(baseto);
                this.m_door.lineToDoor();
                this.m_door.getWall().DoorToPts();
                // The left gap is read after the move, so it reflects the new position.
                float dim2 = ((float)CalTool.GetLineLength(this.m_door.getWall().getStartpoint(), this.m_door.insertPt)) - (this.m_door.Doorwidth / 2f);
                if (((decimal)dim2) < this.numericUpDownleftdim.Minimum)
                {
                    this.numericUpDownleftdim.Minimum = (decimal)dim2;
                }
                if (((decimal)dim2) > this.numericUpDownleftdim.Maximum)
                {
                    this.numericUpDownleftdim.Maximum = (decimal)dim2;
                }
                // This assignment reaches the left handler, which does nothing because the left
                // radio button is unchecked.
                this.numericUpDownleftdim.Value = (decimal)dim2;
                this.m_scence.draw();
            }
        }

        private void radioButtonleftdim_Click(object sender, EventArgs e)
        {
            if (this.m_flag != 1)
            {
                return;
            }
            // Exactly one spinner is enabled, and it matches the checked button, so its handler is
            // the one that moves the door.
            this.radioButtonleftdim.Checked = true;
            this.numericUpDownleftdim.Enabled = true;
            this.radioButtonrightdim.Checked = false;
            this.numericUpDownrightdim.Enabled = false;
        }

        private void radioButtonrightdim_Click(object sender, EventArgs e)
        {
            if (this.m_flag != 1)
            {
                return;
            }
            this.radioButtonrightdim.Checked = true;
            this.numericUpDownrightdim.Enabled = true;
            this.radioButtonleftdim.Checked = false;
            this.numericUpDownleftdim.Enabled = false;
        }

        /// <summary>
        /// Uses CalTool.GetClosePt to take each wall corner's point on the start–end line. On each
        /// end it keeps the point lying farther into the wall, so instart..inend is the span both
        /// faces share. For example, start points at x = 0 and 120 and end points at 2880 and 3000
        /// give a width of 2760 centred at 1500.
        /// </summary>
        private void maxKK()
        {
            // With no wall, nothing changes and the width text stays as it was.
            if (this.m_door.getWall() != null)
            {
                PointH center = new PointH();
                PointH instart = new PointH();
                PointH start2foot = CalTool.GetClosePt(this.m_door.getWall().getStartpoint(), this.m_door.getWall().getEndpoint(), this.m_door.getWall().getstart2point(), true);
                PointH start1foot = CalTool.GetClosePt(this.m_door.getWall().getStartpoint(), this.m_door.getWall().getEndpoint(), this.m_door.getWall().getstart1point(), true);
                if (CalTool.GetLineLength(start2foot, this.m_door.getWall().getEndpoint()) < CalTool.GetLineLength(start1foot, this.m_door.getWall().getEndpoint()))
                {
                    instart = start2foot;
                }
                else
                {
                    instart = start1foot;
                }
                PointH inend = new PointH();
                PointH end2foot = CalTool.GetClosePt(this.m_door.getWall().getStartpoint(), this.m_door.getWall().getEndpoint(), this.m_door.getWall().getend2point(), true);
                PointH end1foot = CalTool.GetClosePt(this.m_door.getWall().getStartpoint(), this.m_door.getWall().getEndpoint(), this.m_door.getWall().getend1point(), true);
                if (CalTool.GetLineLength(end2foot, this.m_door.getWall().getStartpoint()) < CalTool.GetLineLength(end1foot, this.m_door.getWall().getStartpoint()))
                {
                    inend = end2foot;
                }
                else
                {
                    inend = end1foot;
                }
                center = new PointH((instart.X + inend.X) / 2f, (instart.Y + inend.Y) / 2f);
                PointH face1foot = CalTool.GetClosePt(this.m_door.getWall().getstart1point(), this.m_door.getWall().getend1point(), center, true);
                PointH face2foot = CalTool.GetClosePt(this.m_door.getWall().getstart2point(), this.m_door.getWall().getend2point(), center, true);
                // The midpoint is sent to each face, and those two points are averaged so the door
                // sits midway between the faces.
                center = new PointH((face1foot.X + face2foot.X) / 2f, (face1foot.Y + face2foot.Y) / 2f);
                // Only insertPt is moved here, and Clone keeps the door from sharing this local
                // point.
                this.m_door.insertPt = center.Clone();
                // btnOK_Click reads this text back with float.Parse to set Doorwidth.
                this.textboxwidth.Text = CalTool.GetLineLength(instart, inend).ToString();
            }
        }

        private void checkBoxmaxKK_CheckedChanged(object sender, EventArgs e)
        {
            // The width box is locked while the checkbox is ticked, because OK replaces its text
            // with the value from maxKK.
            if (this.checkBoxmaxKK.Checked)
            {
                this.textboxwidth.Enabled = false;
            }
            else
            {
                this.textboxwidth.Enabled = true;
            }
        }

        // 释放所有正在使用的资源。
        protected override void Dispose(bool disposing)
        {
            // 若disposing为true，则表示托管资源和非托管资源均会被释放；
            // 若disposing为false，则表示仅非托管资源被释放。
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // 需要修改此方法的内容吗？请使用代码编辑器修改此方法的内容。
        private void InitializeComponent()
        {
            this.Groupdoordistance = new System.Windows.Forms.GroupBox();
            this.radioButtonrightdim = new System.Windows.Forms.RadioButton();
            this.radioButtonleftdim = new System.Windows.Forms.RadioButton();
            this.numericUpDownrightdim = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownleftdim = new System.Windows.Forms.NumericUpDown();
            this.textboxheight = new System.Windows.Forms.TextBox();
            this.textboxwidth = new System.Windows.Forms.TextBox();
            this.labeldoorheight = new System.Windows.Forms.Label();
            this.labeldoorwidth = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.checkBoxmaxKK = new System.Windows.Forms.CheckBox();
            this.Groupdoordistance.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownrightdim)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownleftdim)).BeginInit();
            this.SuspendLayout();
            // 
            // Groupdoordistance
            // 
            this.Groupdoordistance.Controls.Add(this.radioButtonrightdim);
            this.Groupdoordistance.Controls.Add(this.radioButtonleftdim);
            this.Groupdoordistance.Controls.Add(this.numericUpDownrightdim);
            this.Groupdoordistance.Controls.Add(this.numericUpDownleftdim);
            this.Groupdoordistance.Location = new System.Drawing.Point(16, 55);
            this.Groupdoordistance.Name = "Groupdoordistance";
            this.Groupdoordistance.Size = new System.Drawing.Size(138, 76);
            this.Groupdoordistance.TabIndex = 13;
            this.Groupdoordistance.TabStop = false;
            this.Groupdoordistance.Text = "离墙端距离";
            // 
            // radioButtonrightdim
            // 
            this.radioButtonrightdim.AutoSize = true;
            this.radioButtonrightdim.Location = new System.Drawing.Point(8, 47);
            this.radioButtonrightdim.Name = "radioButtonrightdim";
            this.radioButtonrightdim.Size = new System.Drawing.Size(47, 16);
            this.radioButtonrightdim.TabIndex = 12;
            this.radioButtonrightdim.TabStop = true;
            this.radioButtonrightdim.Text = "右端";
            this.radioButtonrightdim.UseVisualStyleBackColor = true;
            this.radioButtonrightdim.Click += new System.EventHandler(this.radioButtonrightdim_Click);
            // 
            // radioButtonleftdim
            // 
            this.radioButtonleftdim.AutoSize = true;
            this.radioButtonleftdim.Location = new System.Drawing.Point(7, 20);
            this.radioButtonleftdim.Name = "radioButtonleftdim";
            this.radioButtonleftdim.Size = new System.Drawing.Size(47, 16);
            this.radioButtonleftdim.TabIndex = 11;
            this.radioButtonleftdim.TabStop = true;
            this.radioButtonleftdim.Text = "左端";
            this.radioButtonleftdim.UseVisualStyleBackColor = true;
            this.radioButtonleftdim.Click += new System.EventHandler(this.radioButtonleftdim_Click);
            // 
            // numericUpDownrightdim
            // 
            this.numericUpDownrightdim.Location = new System.Drawing.Point(56, 45);
            this.numericUpDownrightdim.Name = "numericUpDownrightdim";
            this.numericUpDownrightdim.Size = new System.Drawing.Size(71, 21);
            this.numericUpDownrightdim.TabIndex = 10;
            this.numericUpDownrightdim.ValueChanged += new System.EventHandler(this.numericUpDownrightdim_ValueChanged);
            // 
            // numericUpDownleftdim
            // 
            this.numericUpDownleftdim.Location = new System.Drawing.Point(56, 18);
            this.numericUpDownleftdim.Name = "newLenght";
            this.numericUpDownleftdim.Size = new System.Drawing.Size(71, 21);
            this.numericUpDownleftdim.TabIndex = 9;
            this.numericUpDownleftdim.ValueChanged += new System.EventHandler(this.numericUpDownleftdim_ValueChanged);
            // 
            // textboxheight
            // 
            this.textboxheight.Location = new System.Drawing.Point(42, 28);
            this.textboxheight.Name = "textboxheight";
            this.textboxheight.Size = new System.Drawing.Size(40, 21);
            this.textboxheight.TabIndex = 11;
            // 
            // textboxwidth
            // 
            this.textboxwidth.Location = new System.Drawing.Point(42, 6);
            this.textboxwidth.Name = "textboxwidth";
            this.textboxwidth.Size = new System.Drawing.Size(40, 21);
            this.textboxwidth.TabIndex = 10;
            // 
            // labeldoorheight
            // 
            this.labeldoorheight.AutoSize = true;
            this.labeldoorheight.Location = new System.Drawing.Point(12, 31);
            this.labeldoorheight.Name = "labeldoorheight";
            this.labeldoorheight.Size = new System.Drawing.Size(29, 12);
            this.labeldoorheight.TabIndex = 8;
            this.labeldoorheight.Text = "高度";
            // 
            // labeldoorwidth
            // 
            this.labeldoorwidth.AutoSize = true;
            this.labeldoorwidth.Location = new System.Drawing.Point(12, 9);
            this.labeldoorwidth.Name = "labeldoorwidth";
            this.labeldoorwidth.Size = new System.Drawing.Size(29, 12);
            this.labeldoorwidth.TabIndex = 7;
            this.labeldoorwidth.Text = "宽度";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnOK.Location = new System.Drawing.Point(46, 133);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(70, 28);
            this.btnOK.TabIndex = 14;
            this.btnOK.Text = "确认";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // checkBoxmaxKK
            // 
            this.checkBoxmaxKK.AutoSize = true;
            this.checkBoxmaxKK.Location = new System.Drawing.Point(88, 8);
            this.checkBoxmaxKK.Name = "checkBoxmaxKK";
            this.checkBoxmaxKK.Size = new System.Drawing.Size(72, 16);
            this.checkBoxmaxKK.TabIndex = 15;
            this.checkBoxmaxKK.Text = "最大宽度";
            this.checkBoxmaxKK.UseVisualStyleBackColor = true;
            this.checkBoxmaxKK.CheckedChanged += new System.EventHandler(this.checkBoxmaxKK_CheckedChanged);
            // 
            // KaiKouFrom
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(168, 173);
            this.Controls.Add(this.checkBoxmaxKK);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.Groupdoordistance);
            this.Controls.Add(this.textboxheight);
            this.Controls.Add(this.textboxwidth);
            this.Controls.Add(this.labeldoorheight);
            this.Controls.Add(this.labeldoorwidth);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "KaiKouFrom";
            this.Text = "开口参数";
            this.Load += new System.EventHandler(this.KaiKouFrom_Load);
            this.Groupdoordistance.ResumeLayout(false);
            this.Groupdoordistance.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownrightdim)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownleftdim)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
