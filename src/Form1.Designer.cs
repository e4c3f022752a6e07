namespace Canal
{
	partial class Form1
	{
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.toolStripButton = new System.Windows.Forms.ToolStripButton[9];
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.読込ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.保存ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.ページ設定ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.プレビューToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.印刷ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.閉じるToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.button = new System.Windows.Forms.Button[22];
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStrip1.SuspendLayout();
			this.contextMenuStrip1.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			this.SuspendLayout();
			//
			// toolStripButton
			//
			string[] toolStripText = { "読込", "保存", "ページ設定", "プレビュー", "印刷", "オプション", "中止", "ヘルプ", "終了" };
			System.EventHandler[] toolStripClick = {
				this.読込ToolStripMenuItem_Click,
				this.保存ToolStripMenuItem_Click,
				this.ページ設定ToolStripMenuItem_Click,
				this.プレビューToolStripMenuItem_Click,
				this.印刷ToolStripMenuItem_Click,
				this.toolStripButton5_Click,
				this.toolStripButton6_Click,
				this.toolStripButton7_Click,
				this.toolStripButton8_Click };
			for (int i = 0; i < this.toolStripButton.Length; i++)
			{
				this.toolStripButton[i] = new System.Windows.Forms.ToolStripButton();
				this.toolStripButton[i].DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
				this.toolStripButton[i].Text = toolStripText[i];
				this.toolStripButton[i].Click += toolStripClick[i];
			}
			this.toolStripButton[1].Enabled = false;
			this.toolStripButton[6].Enabled = false;
			//
			// toolStrip1
			//
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.toolStripButton[0],
				this.toolStripButton[1],
				this.toolStripSeparator1,
				this.toolStripButton[2],
				this.toolStripButton[3],
				this.toolStripButton[4],
				this.toolStripSeparator2,
				this.toolStripButton[5],
				this.toolStripButton[6],
				this.toolStripSeparator3,
				this.toolStripButton[7],
				this.toolStripButton[8] });
			this.toolStrip1.Font = new System.Drawing.Font("MS UI Gothic", 7.5F);
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.TabIndex = 0;
			//
			// contextMenuStrip1
			//
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.読込ToolStripMenuItem,
				this.保存ToolStripMenuItem,
				this.toolStripSeparator4,
				this.ページ設定ToolStripMenuItem,
				this.プレビューToolStripMenuItem,
				this.印刷ToolStripMenuItem,
				this.toolStripSeparator5,
				this.閉じるToolStripMenuItem });
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.読込ToolStripMenuItem.Text = "読込";
			this.読込ToolStripMenuItem.Click += new System.EventHandler(this.読込ToolStripMenuItem_Click);
			this.保存ToolStripMenuItem.Text = "保存";
			this.保存ToolStripMenuItem.Click += new System.EventHandler(this.保存ToolStripMenuItem_Click);
			this.ページ設定ToolStripMenuItem.Text = "ページ設定";
			this.ページ設定ToolStripMenuItem.Click += new System.EventHandler(this.ページ設定ToolStripMenuItem_Click);
			this.プレビューToolStripMenuItem.Text = "プレビュー";
			this.プレビューToolStripMenuItem.Click += new System.EventHandler(this.プレビューToolStripMenuItem_Click);
			this.印刷ToolStripMenuItem.Text = "印刷";
			this.印刷ToolStripMenuItem.Click += new System.EventHandler(this.印刷ToolStripMenuItem_Click);
			this.閉じるToolStripMenuItem.Text = "閉じる";
			this.閉じるToolStripMenuItem.Click += new System.EventHandler(this.閉じるToolStripMenuItem_Click);
			//
			// button
			//
			string[] buttonText = { "自動出題", "入力出題(&M)", "パターン出題(&P)", "", "次の一手", "全解答", "解答クリア", "元に戻す", "やり直し", "中止", "その他", "C" };
			int[] buttonWidth = { 90, 110, 130, 75, 90, 90, 90, 75, 75, 75, 75, 28 };
			System.EventHandler[] buttonClick = {
				this.button0_Click,
				this.button1_Click,
				this.button2_Click,
				this.button3_Click,
				this.button4_Click,
				this.button5_Click,
				this.button6_Click,
				this.button7_Click,
				this.button8_Click,
				this.button9_Click,
				this.button10_Click };
			for (int i = 0; i < this.button.Length; i++)
			{
				this.button[i] = new System.Windows.Forms.Button();
				this.button[i].Name = "button" + i;
				this.button[i].Text = (i < 12) ? buttonText[i] : (i - 12).ToString();
				this.button[i].Size = new System.Drawing.Size((i < 12) ? buttonWidth[i] : 28, 23);
				this.button[i].UseVisualStyleBackColor = true;
				this.button[i].Click += (i < 11) ? buttonClick[i] : this.button_Click;
			}
			//
			// timer1
			//
			this.timer1.Interval = 250;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			//
			// statusStrip1
			//
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.toolStripStatusLabel1,
				this.toolStripStatusLabel2 });
			this.statusStrip1.Name = "statusStrip1";
			this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
			this.toolStripStatusLabel1.Spring = true;
			this.toolStripStatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
			//
			// Form1
			//
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(428, 506);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.toolStrip1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.Name = "Form1";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "水路パズル";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
			this.Load += new System.EventHandler(this.Form1_Load);
			this.SizeChanged += new System.EventHandler(this.Form1_SizeChanged);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_KeyDown);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBox_KeyUp);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.contextMenuStrip1.ResumeLayout(false);
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
