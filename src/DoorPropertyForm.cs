/*
 * Shows a modal dialog that edits one door's width, height, height above the ground, thickness,
 * sill and frame settings, and its position along its wall. The caller must call setdoor before
 * the form loads, because OnDoorLoad reads the door and its wall without any check. OnDoorLoad
 * fills the fields and the two distance spin boxes, then sets m_flag so that the spin-box and
 * radio handlers start reacting. Changing the active spin box moves the door along the wall at
 * once, updates the other spin box and redraws the scene. The OK button writes the text fields
 * back to the door only when every one of them parses.
 */
using System;
using System.Windows.Forms;
using ScenseBase;

namespace GARVILIO
{
	public class DoorPropertyForm : Form
	{
		private Label labeldoorwidth;
		private Label labeldoorheight;
		private Label labeldoorGNDheight;
		private TextBox textboxwidth;
		private TextBox textboxheight;
        private TextBox textboxGNDheight;
        private GroupBox Groupdoordistance;
        private GroupBox Groupthreshold;
        private CheckBox CHKboxthreshold;
        private TextBox textBoxthresholdheight;
        private Label labelthresholdheight;
        private GroupBox Groupdoorcap;
        private TextBox textBoxdoorcap;
        private Label labeldoorcap;
        private CheckBox checkBoxdoorcap;
        private Button btnOK;
        private NumericUpDown numericUpDownrightdim;
        private NumericUpDown numericUpDownleftdim;
        private RadioButton radioButtonrightdim;
        private RadioButton radioButtonleftdim;
        private TextBox textBoxthickness;
        private Label label1;
        private System.ComponentModel.IContainer components = null;
        private DOOR m_door = null;
        private Scene m_scence = null;
        /// <summary>
        /// Stays 0 until OnDoorLoad finishes. Setting Value there raises ValueChanged, and the
        /// handlers return early so that loading does not move the door.
        /// </summary>
        private int m_flag = 0;
        public DoorPropertyForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			StartPosition = FormStartPosition.CenterScreen;
			FormBorderStyle = FormBorderStyle.FixedSingle;
        }

        protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

	    #region Windows Form Designer generated code
		private void InitializeComponent()
		{
            this.labeldoorwidth = new System.Windows.Forms.Label();
            this.labeldoorheight = new System.Windows.Forms.Label();
            this.labeldoorGNDheight = new System.Windows.Forms.Label();
            this.textboxwidth = new System.Windows.Forms.TextBox();
            this.textboxheight = new System.Windows.Forms.TextBox();
            this.textboxGNDheight = new System.Windows.Forms.TextBox();
            this.Groupdoordistance = new System.Windows.Forms.GroupBox();
            this.radioButtonrightdim = new System.Windows.Forms.RadioButton();
            this.radioButtonleftdim = new System.Windows.Forms.RadioButton();
            this.numericUpDownrightdim = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownleftdim = new System.Windows.Forms.NumericUpDown();
            this.Groupthreshold = new System.Windows.Forms.GroupBox();
            this.textBoxthresholdheight = new System.Windows.Forms.TextBox();
            this.labelthresholdheight = new System.Windows.Forms.Label();
            this.CHKboxthreshold = new System.Windows.Forms.CheckBox();
            this.Groupdoorcap = new System.Windows.Forms.GroupBox();
            this.textBoxdoorcap = new System.Windows.Forms.TextBox();
            this.labeldoorcap = new System.Windows.Forms.Label();
            this.checkBoxdoorcap = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.textBoxthickness = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.Groupdoordistance.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownrightdim)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownleftdim)).BeginInit();
            this.Groupthreshold.SuspendLayout();
            this.Groupdoorcap.SuspendLayout();
            this.SuspendLayout();
            // 
            // labeldoorwidth
            // 
            this.labeldoorwidth.AutoSize = true;
            this.labeldoorwidth.Location = new System.Drawing.Point(22, 13);
            this.labeldoorwidth.Name = "labeldoorwidth";
            this.labeldoorwidth.Size = new System.Drawing.Size(53, 12);
            this.labeldoorwidth.TabIndex = 0;
            this.labeldoorwidth.Text = "门窗宽度";
            // 
            // labeldoorheight
            // 
            this.labeldoorheight.AutoSize = true;
            this.labeldoorheight.Location = new System.Drawing.Point(146, 13);
            this.labeldoorheight.Name = "labeldoorheight";
            this.labeldoorheight.Size = new System.Drawing.Size(53, 12);
            this.labeldoorheight.TabIndex = 1;
            this.labeldoorheight.Text = "门窗高度";
            // 
            // labeldoorGNDheight
            // 
            this.labeldoorGNDheight.AutoSize = true;
            this.labeldoorGNDheight.Location = new System.Drawing.Point(147, 38);
            this.labeldoorGNDheight.Name = "labeldoorGNDheight";
            this.labeldoorGNDheight.Size = new System.Drawing.Size(53, 12);
            this.labeldoorGNDheight.TabIndex = 2;
            this.labeldoorGNDheight.Text = "离地高度";
            // 
            // textboxwidth
            // 
            this.textboxwidth.Location = new System.Drawing.Point(79, 10);
            this.textboxwidth.Name = "textboxwidth";
            this.textboxwidth.Size = new System.Drawing.Size(57, 21);
            this.textboxwidth.TabIndex = 3;
            // 
            // textboxheight
            // 
            this.textboxheight.Location = new System.Drawing.Point(205, 10);
            this.textboxheight.Name = "textboxheight";
            this.textboxheight.Size = new System.Drawing.Size(54, 21);
            this.textboxheight.TabIndex = 4;
            // 
            // textboxGNDheight
            // 
            this.textboxGNDheight.Location = new System.Drawing.Point(205, 35);
            this.textboxGNDheight.Name = "textboxGNDheight";
            this.textboxGNDheight.Size = new System.Drawing.Size(54, 21);
            this.textboxGNDheight.TabIndex = 5;
            // 
            // Groupdoordistance
            // 
            this.Groupdoordistance.Controls.Add(this.radioButtonrightdim);
            this.Groupdoordistance.Controls.Add(this.radioButtonleftdim);
            this.Groupdoordistance.Controls.Add(this.numericUpDownrightdim);
            this.Groupdoordistance.Controls.Add(this.numericUpDownleftdim);
            this.Groupdoordistance.Location = new System.Drawing.Point(12, 61);
            this.Groupdoordistance.Name = "Groupdoordistance";
            this.Groupdoordistance.Size = new System.Drawing.Size(259, 49);
            this.Groupdoordistance.TabIndex = 6;
            this.Groupdoordistance.TabStop = false;
            this.Groupdoordistance.Text = "离墙端距离";
            // 
            // radioButtonrightdim
            // 
            this.radioButtonrightdim.AutoSize = true;
            this.radioButtonrightdim.Location = new System.Drawing.Point(129, 20);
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
            this.numericUpDownrightdim.Location = new System.Drawing.Point(177, 18);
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
            // Groupthreshold
            // 
            this.Groupthreshold.Controls.Add(this.textBoxthresholdheight);
            this.Groupthreshold.Controls.Add(this.labelthresholdheight);
            this.Groupthreshold.Controls.Add(this.CHKboxthreshold);
            this.Groupthreshold.Location = new System.Drawing.Point(18, 116);
            this.Groupthreshold.Name = "Groupthreshold";
            this.Groupthreshold.Size = new System.Drawing.Size(103, 88);
            this.Groupthreshold.TabIndex = 7;
            this.Groupthreshold.TabStop = false;
            this.Groupthreshold.Text = "门槛/窗台";
            // 
            // textBoxthresholdheight
            // 
            this.textBoxthresholdheight.Location = new System.Drawing.Point(42, 42);
            this.textBoxthresholdheight.Name = "textBoxthresholdheight";
            this.textBoxthresholdheight.Size = new System.Drawing.Size(40, 21);
            this.textBoxthresholdheight.TabIndex = 9;
            // 
            // labelthresholdheight
            // 
            this.labelthresholdheight.AutoSize = true;
            this.labelthresholdheight.Location = new System.Drawing.Point(7, 45);
            this.labelthresholdheight.Name = "labelthresholdheight";
            this.labelthresholdheight.Size = new System.Drawing.Size(29, 12);
            this.labelthresholdheight.TabIndex = 8;
            this.labelthresholdheight.Text = "高度";
            // 
            // CHKboxthreshold
            // 
            this.CHKboxthreshold.AutoSize = true;
            this.CHKboxthreshold.Location = new System.Drawing.Point(6, 20);
            this.CHKboxthreshold.Name = "CHKboxthreshold";
            this.CHKboxthreshold.Size = new System.Drawing.Size(78, 16);
            this.CHKboxthreshold.TabIndex = 0;
            this.CHKboxthreshold.Text = "门槛/窗台";
            this.CHKboxthreshold.UseVisualStyleBackColor = true;
            // 
            // Groupdoorcap
            // 
            this.Groupdoorcap.Controls.Add(this.textBoxdoorcap);
            this.Groupdoorcap.Controls.Add(this.labeldoorcap);
            this.Groupdoorcap.Controls.Add(this.checkBoxdoorcap);
            this.Groupdoorcap.Location = new System.Drawing.Point(156, 116);
            this.Groupdoorcap.Name = "Groupdoorcap";
            this.Groupdoorcap.Size = new System.Drawing.Size(103, 88);
            this.Groupdoorcap.TabIndex = 8;
            this.Groupdoorcap.TabStop = false;
            this.Groupdoorcap.Text = "门套/窗套";
            // 
            // textBoxdoorcap
            // 
            this.textBoxdoorcap.Location = new System.Drawing.Point(42, 42);
            this.textBoxdoorcap.Name = "textBoxdoorcap";
            this.textBoxdoorcap.Size = new System.Drawing.Size(40, 21);
            this.textBoxdoorcap.TabIndex = 9;
            // 
            // labeldoorcap
            // 
            this.labeldoorcap.AutoSize = true;
            this.labeldoorcap.Location = new System.Drawing.Point(7, 45);
            this.labeldoorcap.Name = "labeldoorcap";
            this.labeldoorcap.Size = new System.Drawing.Size(29, 12);
            this.labeldoorcap.TabIndex = 8;
            this.labeldoorcap.Text = "宽度";
            // 
            // checkBoxdoorcap
            // 
            this.checkBoxdoorcap.AutoSize = true;
            this.checkBoxdoorcap.Location = new System.Drawing.Point(6, 20);
            this.checkBoxdoorcap.Name = "checkBoxdoorcap";
            this.checkBoxdoorcap.Size = new System.Drawing.Size(78, 16);
            this.checkBoxdoorcap.TabIndex = 0;
            this.checkBoxdoorcap.Text = "门套/窗套";
            this.checkBoxdoorcap.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnOK.Location = new System.Drawing.Point(93, 212);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(93, 28);
            this.btnOK.TabIndex = 9;
            this.btnOK.Text = "确认";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // textBoxthickness
            // 
            this.textBoxthickness.Location = new System.Drawing.Point(79, 35);
            this.textBoxthickness.Name = "textBoxthickness";
            this.textBoxthickness.Size = new System.Drawing.Size(57, 21);
            this.textBoxthickness.TabIndex = 11;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(22, 38);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 10;
            this.label1.Text = "门窗厚度";
            // 
            // DoorPropertyForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(283, 252);
            this.Controls.Add(this.textBoxthickness);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.Groupdoorcap);
            this.Controls.Add(this.Groupthreshold);
            this.Controls.Add(this.Groupdoordistance);
            this.Controls.Add(this.textboxGNDheight);
            this.Controls.Add(this.textboxheight);
            this.Controls.Add(this.textboxwidth);
            this.Controls.Add(this.labeldoorGNDheight);
            this.Controls.Add(this.labeldoorheight);
            this.Controls.Add(this.labeldoorwidth);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DoorPropertyForm";
            this.Text = "门窗参数";
            this.Load += new System.EventHandler(this.OnDoorLoad);
            this.Groupdoordistance.ResumeLayout(false);
            this.Groupdoordistance.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownrightdim)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownleftdim)).EndInit();
            this.Groupthreshold.ResumeLayout(false);
            this.Groupthreshold.PerformLayout();
            this.Groupdoorcap.ResumeLayout(false);
            this.Groupdoorcap.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Only stores the references, so it must come before the form is shown.
		/// </summary>
		public void setdoor(DOOR door, Scene scene)
		{
			m_door = door;
			m_scence = scene;
		}

		/// <summary>
		/// The range of each distance is the wall length minus the door width. For example, a 5000
		/// wall and a 900 door give a maximum of 4100 on either side.
		/// </summary>
		private void OnDoorLoad(object sender, EventArgs e)
		{
			//加入门窗信息
			float freelength = (float)CalTool.GetLineLength(m_door.getWall().getStartpoint(),m_door.getWall().getEndpoint())-m_door.Doorwidth;
			numericUpDownleftdim.Maximum = (decimal)freelength;
			numericUpDownrightdim.Maximum = (decimal)freelength;
			textboxwidth.Text = m_door.Doorwidth.ToString();
			textboxGNDheight.Text=m_door.elev.ToString();
			textboxheight.Text=m_door.DoorHeight.ToString();
			textBoxthickness.Text=m_door.DoorThickness.ToString();
			CHKboxthreshold.Checked = m_door.Sill_IsExists == 1;
			textBoxthresholdheight.Text = m_door.Sill_height.ToString();
			checkBoxdoorcap.Checked = m_door.Frame_IsExists == 1;
			textBoxdoorcap.Text = m_door.Frame_width.ToString();
			//加入门窗距离墙体端点的信息
			float leftdim = (float)CalTool.GetLineLength(m_door.getWall().getStartpoint(),m_door.insertPt)-m_door.Doorwidth/2.0f;
			float rightdim = (float)CalTool.GetLineLength(m_door.getWall().getEndpoint(),m_door.insertPt)-m_door.Doorwidth/2.0f;
			// NumericUpDown.Value throws when it is set outside Minimum..Maximum, so each range is
			// first widened to fit the current distance. A door that reaches past the wall end
			// gives a negative distance and lowers Minimum.
			if((decimal)leftdim<numericUpDownleftdim.Minimum)
				numericUpDownleftdim.Minimum = (decimal)leftdim;
			if((decimal)leftdim>numericUpDownleftdim.Maximum)
				numericUpDownleftdim.Maximum = (decimal)leftdim;
			if((decimal)rightdim<numericUpDownrightdim.Minimum)
				numericUpDownrightdim.Minimum = (decimal)rightdim;
			if((decimal)rightdim>numericUpDownrightdim.Maximum)
				numericUpDownrightdim.Maximum = (decimal)rightdim;
			numericUpDownleftdim.Value=(decimal)leftdim;
			numericUpDownrightdim.Value=(decimal)rightdim;
			// Starts in left mode. The right box is disabled, and its handler ignores changes
			// while its radio is unchecked.
			radioButtonleftdim.Checked=true;
			numericUpDownrightdim.Enabled = false;
			// Set last, so the Value assignments above are ignored by the handlers.
			m_flag = 1;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// float.Parse throws on empty or non-numeric text, so every box is checked first: on a
			// wrong one nothing is written and the dialog stays open. Only a full write closes it
			// with OK, which the button leaves to this handler.
			float value;
			foreach (TextBox box in new[] { textboxwidth, textboxGNDheight, textboxheight, textBoxthickness, textBoxthresholdheight, textBoxdoorcap })
			{
				if (!float.TryParse(box.Text, out value))
				{
					MessageBox.Show("请输入正确的大小");
					return;
				}
			}
			m_door.Doorwidth = float.Parse(textboxwidth.Text);
			m_door.elev = float.Parse(textboxGNDheight.Text);
			m_door.DoorHeight = float.Parse(textboxheight.Text);
			m_door.DoorThickness=float.Parse(textBoxthickness.Text);
			// The check boxes are stored as 1 or 0, matching the "== 1" tests in OnDoorLoad.
			m_door.Sill_IsExists = CHKboxthreshold.Checked ? 1 : 0;
			m_door.Sill_height = float.Parse(textBoxthresholdheight.Text);
			m_door.Frame_IsExists = checkBoxdoorcap.Checked ? 1 : 0;
			m_door.Frame_width = float.Parse(textBoxdoorcap.Text);
			// Setting DialogResult on a modal form closes it with OK.
			DialogResult = DialogResult.OK;
		}

        /// <summary>
        /// Moves the door so that its near edge lies the chosen distance from the wall start.
        /// Nothing happens until loading is done or while the right side is the active one.
        /// </summary>
        private void numericUpDownleftdim_ValueChanged(object sender, EventArgs e)
        {
            if (m_flag != 1)
                return;
            if (radioButtonleftdim.Checked == false)
                return;
            //计算插入点动态移动
            float length, xdim, ydim;
            length = (float)CalTool.GetLineLength(m_door.insertPt, m_door.getWall().getStartpoint());
            // This scales the start-to-insert vector to the new value plus half the width. With
            // start (0,0), insert (1450,0), width 900 and value 1200, the length is 1450 and xdim
            // is 1450*1650/1450 = 1650, so the new insert point is (1650,0).
            xdim = (m_door.insertPt.X - m_door.getWall().getStartpoint().X) * ((float)numericUpDownleftdim.Value + m_door.Doorwidth / 2.0f) / length;
            ydim = (m_door.insertPt.Y - m_door.getWall().getStartpoint().Y) * ((float)numericUpDownleftdim.Value + m_door.Doorwidth / 2.0f) / length;
            PointH moveto = new PointH(m_door.getWall().getStartpoint().X + xdim, m_door.getWall().getStartpoint().Y + ydim);
            // The door centre is shifted by the same offset as the insert point, so the two keep
            // their relative position.
            PointH baseto = new PointH(m_door.Center.X + (moveto.X - m_door.insertPt.X), m_door.Center.Y + (moveto.Y - m_door.insertPt.Y));
            m_door.insertPt = moveto;
            m_door.Move(baseto);
            m_door.lineToDoor();
            m_door.getWall().DoorToPts();
            float dim2;
            // Reads the door's new position, so the right box shows the distance from the end
            // point after this change.
            dim2 = (float)CalTool.GetLineLength(m_door.getWall().getEndpoint(), m_door.insertPt) - m_door.Doorwidth / 2.0f;
            if ((decimal)dim2 < numericUpDownrightdim.Minimum)
            {
                numericUpDownrightdim.Minimum = (decimal)dim2;
            }
            if ((decimal)dim2 > numericUpDownrightdim.Maximum)
            {
                numericUpDownrightdim.Maximum = (decimal)dim2;
            }
            // This raises the right box's ValueChanged, but that handler returns because its radio
            // is unchecked, which keeps the two boxes from updating each other in a loop.
            numericUpDownrightdim.Value = (decimal)dim2;
            m_scence.draw();

        }

        /// <summary>
        /// This mirrors the left handler, measuring from the wall end point instead of the start.
        /// </summary>
        private void numericUpDownrightdim_ValueChanged(object sender, EventArgs e)
        {
            if (m_flag != 1)
                return;
            if (radioButtonrightdim.Checked == false)
                return;
            //计算插入点动态移动
            float length, xdim, ydim;
            length = (float)CalTool.GetLineLength(m_door.insertPt, m_door.getWall().getEndpoint());
            xdim = (m_door.insertPt.X - m_door.getWall().getEndpoint().X) * ((float)numericUpDownrightdim.Value + m_door.Doorwidth / 2.0f) / length;
            ydim = (m_door.insertPt.Y - m_door.getWall().getEndpoint().Y) * ((float)numericUpDownrightdim.Value + m_door.Doorwidth / 2.0f) / length;
            PointH moveto = new PointH(m_door.getWall().getEndpoint().X + xdim, m_door.getWall().getEndpoint().Y + ydim);
            PointH baseto = new PointH(m_door.Center.X + (moveto.X - m_door.insertPt.X), m_door.Center.Y + (moveto.Y - m_door.insertPt.Y));
            m_door.insertPt = moveto;
            m_door.Move(baseto);
            m_door.lineToDoor();
            m_door.getWall().DoorToPts();
            float dim2;
            // Shows the distance from the start point after this move.
            dim2 = (float)CalTool.GetLineLength(m_door.getWall().getStartpoint(), m_door.insertPt) - m_door.Doorwidth / 2.0f;
            if ((decimal)dim2 < numericUpDownleftdim.Minimum)
            {
                numericUpDownleftdim.Minimum = (decimal)dim2;
            }
            if ((decimal)dim2 > numericUpDownleftdim.Maximum)
            {
                numericUpDownleftdim.Maximum = (decimal)dim2;
            }
            numericUpDownleftdim.Value = (decimal)dim2;
            m_scence.draw();

        }

        /// <summary>
        /// This keeps exactly one spin box enabled, matching the handler that acts. Clicks before
        /// loading is done are ignored.
        /// </summary>
        private void radioButtonleftdim_Click(object sender, EventArgs e)
        {
            if (m_flag != 1)
                return;
            radioButtonleftdim.Checked = true;
            numericUpDownleftdim.Enabled = true;
            radioButtonrightdim.Checked = false;
            numericUpDownrightdim.Enabled = false;
      
        }

        private void radioButtonrightdim_Click(object sender, EventArgs e)
        {
            if (m_flag != 1)
                return;
            radioButtonrightdim.Checked = true;
            numericUpDownrightdim.Enabled = true;
            radioButtonleftdim.Checked = false;
            numericUpDownleftdim.Enabled = false;
        }

    }
}
