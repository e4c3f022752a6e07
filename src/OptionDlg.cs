/*
 * Shows a modal dialog for the board size, three colours and the save-settings flag, taking its
 * start values from Form1's static fields. The colour buttons and the default-colour button change
 * only the swatch labels. OK applies everything: a new size first offers to save unsaved data and
 * resizes the board, then the board's cells are recoloured and the swatch colours and the flag are
 * written back to Form1. Cancel closes through CancelButton and writes nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Canal
{
	public class OptionDlg : Form
	{
		private Form1 form;

		private GroupBox groupBox1;

		private Label label1;

		private Label label2;

		private NumericUpDown numericUpDown1;

		private NumericUpDown numericUpDown2;

		private GroupBox groupBox2;

		private Label[] label;

		private Label[] colorLabel;

		private Button[] colorButton;

		private Button button1;

		private CheckBox checkBox1;

		private Button button2;

		private Button button3;

		private ColorDialog colorDialog1;

		public OptionDlg(Form1 form)
		{
			this.form = form;
			InitializeComponent();
			// A loaded file may have left a size outside the range, which Value would refuse.
			numericUpDown1.Value = Math.Min(Math.Max(Form1.gridDimensionX, 5), 15);
			numericUpDown2.Value = Math.Min(Math.Max(Form1.gridDimensionY, 5), 15);
			colorLabel[0].BackColor = Form1.backColor;
			colorLabel[1].BackColor = Form1.lineColor;
			colorLabel[2].BackColor = Form1.highlightColor;
			checkBox1.Checked = Form1.saveParameter;
		}

		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
			this.numericUpDown2 = new System.Windows.Forms.NumericUpDown();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label = new System.Windows.Forms.Label[3];
			this.colorLabel = new System.Windows.Forms.Label[3];
			this.colorButton = new System.Windows.Forms.Button[3];
			this.button1 = new System.Windows.Forms.Button();
			this.checkBox1 = new System.Windows.Forms.CheckBox();
			this.button2 = new System.Windows.Forms.Button();
			this.button3 = new System.Windows.Forms.Button();
			this.colorDialog1 = new System.Windows.Forms.ColorDialog();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown2)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			//
			// groupBox1
			//
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.numericUpDown1);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.numericUpDown2);
			this.groupBox1.Location = new System.Drawing.Point(12, 12);
			this.groupBox1.Size = new System.Drawing.Size(260, 55);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.Text = "盤面の大きさ";
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(15, 24);
			this.label1.Text = "横";
			this.numericUpDown1.Location = new System.Drawing.Point(45, 22);
			this.numericUpDown1.Maximum = new decimal(new int[] { 15, 0, 0, 0 });
			this.numericUpDown1.Minimum = new decimal(new int[] { 5, 0, 0, 0 });
			this.numericUpDown1.Size = new System.Drawing.Size(60, 19);
			this.numericUpDown1.TabIndex = 0;
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(135, 24);
			this.label2.Text = "縦";
			this.numericUpDown2.Location = new System.Drawing.Point(165, 22);
			this.numericUpDown2.Maximum = new decimal(new int[] { 15, 0, 0, 0 });
			this.numericUpDown2.Minimum = new decimal(new int[] { 5, 0, 0, 0 });
			this.numericUpDown2.Size = new System.Drawing.Size(60, 19);
			this.numericUpDown2.TabIndex = 1;
			//
			// groupBox2
			//
			string[] labelText = { "水路の色", "陸地の印の色", "入力マスの色" };
			for (int i = 0; i < 3; i++)
			{
				this.label[i] = new System.Windows.Forms.Label();
				this.label[i].AutoSize = true;
				this.label[i].Location = new System.Drawing.Point(15, 26 + i * 32);
				this.label[i].Text = labelText[i];
				this.colorLabel[i] = new System.Windows.Forms.Label();
				this.colorLabel[i].BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
				this.colorLabel[i].Location = new System.Drawing.Point(110, 22 + i * 32);
				this.colorLabel[i].Size = new System.Drawing.Size(50, 23);
				this.colorButton[i] = new System.Windows.Forms.Button();
				this.colorButton[i].Location = new System.Drawing.Point(170, 22 + i * 32);
				this.colorButton[i].Size = new System.Drawing.Size(75, 23);
				this.colorButton[i].TabIndex = i;
				this.colorButton[i].Text = "変更...";
				this.colorButton[i].UseVisualStyleBackColor = true;
				this.colorButton[i].Click += new System.EventHandler(this.colorButton_Click);
				this.groupBox2.Controls.Add(this.label[i]);
				this.groupBox2.Controls.Add(this.colorLabel[i]);
				this.groupBox2.Controls.Add(this.colorButton[i]);
			}
			this.groupBox2.Controls.Add(this.button1);
			this.groupBox2.Location = new System.Drawing.Point(12, 78);
			this.groupBox2.Size = new System.Drawing.Size(260, 155);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.Text = "色";
			//
			// button1
			//
			this.button1.Location = new System.Drawing.Point(110, 120);
			this.button1.Size = new System.Drawing.Size(135, 23);
			this.button1.TabIndex = 3;
			this.button1.Text = "既定の色に戻す";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			//
			// checkBox1
			//
			this.checkBox1.AutoSize = true;
			this.checkBox1.Location = new System.Drawing.Point(18, 245);
			this.checkBox1.TabIndex = 2;
			this.checkBox1.Text = "終了時に設定を保存する";
			this.checkBox1.UseVisualStyleBackColor = true;
			//
			// button2
			//
			this.button2.Location = new System.Drawing.Point(116, 278);
			this.button2.Size = new System.Drawing.Size(75, 25);
			this.button2.TabIndex = 3;
			this.button2.Text = "OK";
			this.button2.UseVisualStyleBackColor = true;
			this.button2.Click += new System.EventHandler(this.button2_Click);
			//
			// button3
			//
			this.button3.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button3.Location = new System.Drawing.Point(197, 278);
			this.button3.Size = new System.Drawing.Size(75, 25);
			this.button3.TabIndex = 4;
			this.button3.Text = "キャンセル";
			this.button3.UseVisualStyleBackColor = true;
			//
			// OptionDlg
			//
			this.AcceptButton = this.button2;
			this.CancelButton = this.button3;
			this.ClientSize = new System.Drawing.Size(284, 315);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.checkBox1);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.button3);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OptionDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "オプション";
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown2)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void colorButton_Click(object sender, EventArgs e)
		{
			// Button i and swatch i share an index from InitializeComponent, so the sender's
			// position picks the swatch.
			int i = Array.IndexOf(colorButton, sender);
			colorDialog1.Color = colorLabel[i].BackColor;
			if (colorDialog1.ShowDialog() == DialogResult.OK)
			{
				colorLabel[i].BackColor = colorDialog1.Color;
			}
		}

		private void button1_Click(object sender, EventArgs e)
		{
			colorLabel[0].BackColor = Form1.backColor0;
			colorLabel[1].BackColor = Form1.lineColor0;
			colorLabel[2].BackColor = Form1.highlightColor0;
		}

		private void button2_Click(object sender, EventArgs e)
		{
			int x = (int)numericUpDown1.Value;
			int y = (int)numericUpDown2.Value;
			// A new size empties the board, so unsaved data is offered a save first as in
			// ImportData.
			if (x != Form1.gridDimensionX || y != Form1.gridDimensionY)
			{
				if (!Form1.saveData)
				{
					int answer = form.ConfirmSaveData(0);
					// With answer 0, a failed ExportData keeps the dialog open, and answer 2 keeps
					// it open too; any other answer goes on without saving.
					if (answer == 0 && !form.ExportData() || answer == 2)
					{
						return;
					}
				}
				form.canvas.Visible = false;
				form.ResizeGridDimension(x, y);
				// The new board is empty, so no mode is left running on it.
				Form1.placeMode = -1;
				// The window is centred again, as at the start, so a larger board stays on the
				// screen.
				Rectangle area = Screen.FromControl(form).WorkingArea;
				form.Location = new Point(area.X + (area.Width - form.Width) / 2, area.Y + (area.Height - form.Height) / 2);
			}
			// The board state is read back from the cell colours, so cells showing an old colour
			// take the new one.
			for (int i = 0; i < Form1.textBox.Length; i++)
			{
				// The else-if chain changes each cell at most once, so swapping two colours cannot
				// flip a cell back on a later test.
				if (Form1.textBox[i].BackColor.Equals(Form1.backColor))
				{
					Form1.textBox[i].BackColor = colorLabel[0].BackColor;
				}
				else if (Form1.textBox[i].BackColor.Equals(Form1.lineColor))
				{
					Form1.textBox[i].BackColor = colorLabel[1].BackColor;
				}
				else if (Form1.textBox[i].BackColor.Equals(Form1.highlightColor))
				{
					Form1.textBox[i].BackColor = colorLabel[2].BackColor;
				}
			}
			// Form1's colours are written only after the loop, because the loop matches cells
			// against the old values.
			Form1.backColor = colorLabel[0].BackColor;
			Form1.lineColor = colorLabel[1].BackColor;
			Form1.highlightColor = colorLabel[2].BackColor;
			Form1.saveParameter = checkBox1.Checked;
			form.canvas.Refresh();
			// Setting DialogResult closes the modal dialog with OK; the early return above leaves
			// it open.
			DialogResult = DialogResult.OK;
		}
	}
}
