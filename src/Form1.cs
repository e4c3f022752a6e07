/*
 * A Windows Forms window for a grid puzzle. It lays out a grid of label cells on a picture box,
 * sized from the screen and saved settings, and handles input by placeMode: typed numbers in mode
 * 1, coloured cells in modes 2 and 3. Edits are recorded in cvData for the undo and redo buttons,
 * and puzzle generation runs on a background thread. SetProperties loads settings into fields
 * before the controls exist, Form1_Load builds the grid through ResizeGridDimension, and closing
 * writes the settings back when saveParameter is set. Many handlers do nothing while currentThread
 * is alive.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Threading;
using System.Windows.Forms;
using Canal.Properties;

namespace Canal
{
	public partial class Form1 : Form
	{
		private int currentIndex;

		private int cvMode;

		private int undoCount;

		private int timeCount1;

		private int timeCount2;

		private int redoCount;

		private int cvCount;

		private int cCount;

		private int oCount;

		private int turnOver;

		private int hideSize;

		private int maxCycle;

		private int leftMargin;

		private int rightMargin;

		private int topMargin;

		private int bottomMargin;

		private int gridDimensionX0;

		private int gridDimensionY0;

		private int maxDim;

		public static int placeMode;

		public static int gridDimensionX;

		public static int gridDimensionY;

		private double cellSize;

		private double formWidth;

		private double formHeight;

		private double fontSize;

		private List<int> buttonEnabled;

		private List<int> skipSolve;

		private List<int[]> cvData;

		private List<int[]> routeData;

		private List<int[]> nxtSol;

		private bool mouseMove;

		private bool ctrlDown;

		private bool quitProcess;

		private bool quitSolve;

		private bool addSolve;

		private bool canSolve;

		private bool foreRotate;

		private bool backRotate;

		private bool doubleRotate;

		private bool skipNext;

		private bool autoMake;

		private bool isNext;

		private bool tryUndo;

		private bool tryRedo;

		private bool textChanged;

		private bool halfClosed;

		private bool landScape;

		public static bool saveData;

		public static bool saveParameter;

		private int[] orgData;

		private int[,] isHide;

		private int[,] orgHide;

		private int[,] orgHide0;

		private int[,] orgHide00;

		private string prevData;

		private string lastFile;

		private string currentDirectory;

		private string[,] currentData;

		public static Color backColor;

		public static Color lineColor;

		public static Color highlightColor;

		public static Color backColor0;

		public static Color backColor1;

		public static Color lineColor0;

		public static Color highlightColor0;

		private Graphics gr;

		private Point orgPoint;

		private Point destPoint;

		private List<Point> routePath;

		private Random rand;

		private PrintPreviewDialog previewDlg;

		private PrintDialog printDlg;

		private PaperSize paperSize;

		private Thread currentThread;

		private FollowPlaceNumberDelegate followPlaceNumberDelegate;

		private FollowSolvePuzzleDelegate followSolvePuzzleDelegate;

		private SetStatusLabelDelegate setStatusLabelDelegate;

		private ShowMessageBoxDelegate showMessageBoxDelegate;

		private OptionDlg optionDlg;

		private HelpDlg helpDlg;

		private IContainer components;

		private ComponentResourceManager resources;

		private ToolStrip toolStrip1;

		private ToolStripButton[] toolStripButton;

		private ToolStripSeparator toolStripSeparator1;

		private ToolStripSeparator toolStripSeparator2;

		private ToolStripSeparator toolStripSeparator3;

		private ContextMenuStrip contextMenuStrip1;

		private ToolStripMenuItem 読込ToolStripMenuItem;

		private ToolStripMenuItem 保存ToolStripMenuItem;

		private ToolStripSeparator toolStripSeparator4;

		private ToolStripMenuItem ページ設定ToolStripMenuItem;

		private ToolStripMenuItem プレビューToolStripMenuItem;

		private ToolStripMenuItem 印刷ToolStripMenuItem;

		private ToolStripSeparator toolStripSeparator5;

		private ToolStripMenuItem 閉じるToolStripMenuItem;

		private Button[] button;

		public static Label[] textBox;

		public PictureBox canvas;

		private System.Windows.Forms.Timer timer1;

		private StatusStrip statusStrip1;

		private ToolStripStatusLabel toolStripStatusLabel1;

		private ToolStripStatusLabel toolStripStatusLabel2;

		public Form1()
		{
			// Saved settings, lists, dialogs and delegates are set up before the designer controls
			// are created. The grid itself is built later, in Form1_Load.
			SetProperties();
			InitializeComponent();
		}


		private void SetProperties()
		{
			// The 9x9 default holds only until the GridDimension setting overwrites it a few lines
			// below.
			gridDimensionX = (gridDimensionY = (gridDimensionX0 = (gridDimensionY0 = 9)));
			cvMode = -1;
			undoCount = (redoCount = (cvCount = 0));
			leftMargin = (rightMargin = (topMargin = (bottomMargin = 118)));
			// A chained assignment that clears every listed flag to false.
			mouseMove = (ctrlDown = (quitProcess = (skipNext = (backRotate = (tryUndo = (tryRedo = (autoMake = (foreRotate = (doubleRotate = (textChanged = (addSolve = (canSolve = (quitSolve = false)))))))))))));
			saveData = true;
			string[] commandLineArgs = Environment.GetCommandLineArgs();
			// Puzzle data is kept in a "data" folder beside the executable, whose path is the
			// first command-line argument.
			currentDirectory = System.IO.Path.GetDirectoryName(commandLineArgs[0]) + "\\data";
			// PaperSize takes hundredths of an inch, so 827 x 1169 is 8.27 x 11.69 inches.
			paperSize = new PaperSize("A4", 827, 1169);
			prevData = string.Empty;
			backColor0 = SystemColors.HotTrack;
			// The same colour as backColor0 at alpha 128 of 255, which is about half transparent.
			backColor1 = Color.FromArgb(128, backColor0.R, backColor0.G, backColor0.B);
			lineColor0 = Color.FromArgb(255, 160, 160, 160);
			highlightColor0 = SystemColors.GradientActiveCaption;
			// These unboxing casts throw if a setting is missing or holds a different type.
			saveParameter = (bool)Settings.Default["SaveParameter"];
			gridDimensionX = (gridDimensionX0 = ((Point)Settings.Default["GridDimension"]).X);
			gridDimensionY = (gridDimensionY0 = ((Point)Settings.Default["GridDimension"]).Y);
			backColor = (Color)Settings.Default["BackColor"];
			lineColor = (Color)Settings.Default["LineColor"];
			highlightColor = (Color)Settings.Default["HighlightColor"];
			buttonEnabled = new List<int>();
			skipSolve = new List<int>();
			cvData = new List<int[]>();
			routeData = new List<int[]>();
			nxtSol = new List<int[]>();
			routePath = new List<Point>();
			helpDlg = new HelpDlg();
			optionDlg = new OptionDlg(this);
			followPlaceNumberDelegate = FollowPlaceNumberOnTable;
			followSolvePuzzleDelegate = FollowSolvePuzzle;
			setStatusLabelDelegate = SetStatusLabel;
			showMessageBoxDelegate = ShowMessageBox;
		}

		private void Form1_Load(object sender, EventArgs e)
		{
			ResizeGridDimension(gridDimensionX, gridDimensionY);
		}

		private void Form1_SizeChanged(object sender, EventArgs e)
		{
		}

		private void Form1_FormClosing(object sender, FormClosingEventArgs e)
		{
			// If QuitProcess refuses, closing is cancelled. The settings below are still written
			// in that case.
			if (!QuitProcess(exit: true))
			{
				e.Cancel = true;
			}
			else if (helpDlg.Visible)
			{
				helpDlg.Close();
			}
			if (!saveParameter)
			{
				return;
			}
			// Any failure while saving settings is swallowed, so closing goes on without them.
			try
			{
				Settings.Default["SaveParameter"] = saveParameter;
				Settings.Default["GridDimension"] = new Point(gridDimensionX0, gridDimensionY0);
				Settings.Default["BackColor"] = backColor;
				Settings.Default["LineColor"] = lineColor;
				Settings.Default["HighlightColor"] = highlightColor;
				Settings.Default.Save();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Rebuilds the grid for x columns and y rows: the state arrays, new label cells, the
		/// window size, the button rows, the canvas and its first drawing. The stored dimensions
		/// and the cell values are reset.
		/// </summary>
		public void ResizeGridDimension(int x, int y)
		{
			EnableTimer1(action: false);
			SetStatusLabel(1, "");
			gridDimensionX = (gridDimensionX0 = x);
			gridDimensionY = (gridDimensionY0 = y);
			maxCycle = gridDimensionX * gridDimensionY;
			// The state arrays are square with the larger side, so an index in either axis stays
			// in bounds whichever side is longer.
			maxDim = ((x >= y) ? x : y);
			isHide = new int[maxDim, maxDim];
			orgHide = new int[maxDim, maxDim];
			orgHide0 = new int[maxDim, maxDim];
			orgHide00 = new int[maxDim, maxDim];
			orgData = new int[3] { -1, -1, -1 };
			currentData = new string[maxDim, maxDim];
			textBox = new Label[x * y];
			for (int i = 0; i < textBox.Length; i++)
			{
				textBox[i] = new Label();
				textBox[i].TextAlign = ContentAlignment.MiddleCenter;
				textBox[i].MouseDown += textBox_MouseDown;
				textBox[i].MouseUp += textBox_MouseUp;
				textBox[i].KeyDown += textBox_KeyDown;
				textBox[i].KeyUp += textBox_KeyUp;
				textBox[i].TextChanged += textBox_TextChanged;
			}
			int screenWidth = Screen.PrimaryScreen.Bounds.Width;
			// Integer arithmetic before widening. For 9 columns, 385*9/10 gives 346, and 570*9/10
			// gives 513 for 9 rows.
			double width = 385 * gridDimensionX / 10;
			double height = 570 * gridDimensionY / 10;
			formWidth = ((width < screenWidth) ? width : screenWidth);
			// The height is capped at the screen width scaled by the grid's aspect ratio, so the
			// window keeps its proportions when the width is capped.
			formHeight = ((height < screenWidth * height / width) ? height : (screenWidth * height / width));
			// cvMode is held at -1 during the rebuild and restored near the end, so code that
			// checks for cvMode 0 does not treat the layout as an edit.
			int savedMode = cvMode;
			if (cvMode >= 0)
			{
				cvMode = -1;
			}
			width = formWidth * 0.94;
			height = formHeight * 0.75;
			// The cell is the smaller of the per-column and per-row space. For 9x9: width
			// 346*0.94=325.2 and height 513*0.75=384.8, so cellSize = min(36.1, 42.8) = 36.1.
			cellSize = ((width / gridDimensionX < height / gridDimensionY) ? (width / gridDimensionX) : (height / gridDimensionY));
			formWidth = cellSize * gridDimensionX + 3.0 + 100.0;
			// Below 9 columns the window keeps the 9x9 width, so the toolbar and the pad row are
			// not cut off.
			formWidth = ((formWidth > 428.0) ? formWidth : 428.0);
			// The 181 extra pixels hold the toolbar, the two button rows above the grid, the two
			// below it and the status bar. For 9x9 this gives 325.2+181 ≈ 506.
			formHeight = cellSize * gridDimensionY + 3.0 + 178.0;
			// Cells larger than 36, or from 2.2 up to but not including 35, use cellSize/2.2.
			// Cells from 35 to 36 use cellSize/2, and smaller cells use 1. For 9x9, 36.1/2.2 ≈
			// 16.4.
			fontSize = ((cellSize > 36.0 || (cellSize < 35.0 && cellSize >= 2.2)) ? (cellSize / 2.2) : ((!(cellSize >= 35.0)) ? 1.0 : (cellSize / 2.0)));
			double buttonHeight = button[10].Height;
			double top = toolStrip1.Bottom + 10.0;
			// Every gap between buttons is 30% of button 11's width.
			double gap = 0.3 * button[11].Width;
			// Buttons 7 to 10 form the top row, centred across the window.
			double rowWidth = button[7].Width + button[8].Width + button[9].Width + button[10].Width + 3.0 * gap;
			button[7].Location = new Point((int)((formWidth - rowWidth) * 0.5), (int)top);
			for (int i = 8; i < 11; i++)
			{
				button[i].Location = new Point(button[i - 1].Right + (int)gap, (int)top);
			}
			// The second row is button 11 plus ten buttons of button 12's width (12 to 21), with
			// ten gaps, centred.
			rowWidth = button[11].Width + button[12].Width * 10.0 + 10.0 * gap;
			top += 1.3 * buttonHeight;
			button[11].Location = new Point((int)((formWidth - rowWidth) / 2.0), (int)top);
			for (int i = 12; i < 22; i++)
			{
				button[i].Location = new Point(button[i - 1].Right + (int)gap, (int)top);
			}
			top += 1.3 * buttonHeight;
			// A new picture box is made on each rebuild, and the labels for the new grid are added
			// to it.
			canvas = new PictureBox();
			canvas.ClientSize = new Size((int)(gridDimensionX * cellSize) + 2, (int)(gridDimensionY * cellSize) + 2);
			canvas.Location = new Point((int)((formWidth - canvas.Width) * 0.5), (int)top);
			for (int i = 0; i < textBox.Length; i++)
			{
				int column = i % gridDimensionX;
				int row = i / gridDimensionX;
				textBox[i].Width = (int)cellSize - 1;
				textBox[i].Height = (int)cellSize - 1;
				// Each cell starts one pixel past its left and upper neighbours, so the first row
				// and first column start at 2.
				top = ((row != 0) ? (textBox[i - gridDimensionX].Bottom + 1) : 2.0);
				double left = ((column != 0) ? (textBox[i - 1].Right + 1) : 2.0);
				textBox[i].Location = new Point((int)left, (int)top);
				textBox[i].BackColor = Color.Transparent;
				canvas.Controls.Add(textBox[i]);
			}
			Controls.Add(canvas);
			// Buttons 0 to 2 sit below the canvas, and buttons 4 to 6 sit one row lower.
			rowWidth = button[0].Width + button[1].Width + button[2].Width + 2.0 * gap;
			top = canvas.Bottom + gap;
			button[0].Location = new Point((int)((formWidth - rowWidth) / 2.0), (int)top);
			for (int i = 1; i < 3; i++)
			{
				button[i].Location = new Point(button[i - 1].Right + (int)gap, (int)top);
			}
			rowWidth = button[4].Width + button[5].Width + button[6].Width + 2.0 * gap;
			top += (int)(1.3f * buttonHeight);
			button[4].Location = new Point((int)((formWidth - rowWidth) / 2.0), (int)top);
			for (int i = 5; i < 7; i++)
			{
				button[i].Location = new Point(button[i - 1].Right + (int)gap, (int)top);
			}
			for (int i = 0; i < button.Length; i++)
			{
				// Button 3 is hidden and is not added to the form.
				if (i == 3)
				{
					button[i].Visible = false;
				}
				else
				{
					Controls.Add(button[i]);
				}
			}
			base.ClientSize = new Size((int)formWidth, (int)formHeight);
			cvMode = savedMode;
			Cursor = Cursors.Arrow;
			// The canvas drawing goes into an offscreen bitmap, which becomes the picture box
			// image once drawn.
			Bitmap image = new Bitmap(canvas.Width, canvas.Height);
			// DrawCanvas1 disposes gr once the canvas bitmap is drawn.
			gr = Graphics.FromImage(image);
			DrawCanvas1(gr, PointF.Empty);
			canvas.Image = image;
			ResetNumberTable();
			Text = $"水路パズル ({gridDimensionX}x{gridDimensionY})";
		}

		/// <summary>
		/// Like the other menu actions, this does nothing while the background thread runs.
		/// </summary>
		private void 読込ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (currentThread != null && currentThread.IsAlive)
			{
				return;
			}
			ImportData();
		}

		private void 保存ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (currentThread != null && currentThread.IsAlive)
			{
				return;
			}
			ExportData();
		}

		private void ページ設定ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (currentThread != null && currentThread.IsAlive)
			{
				return;
			}
			OnSetPage();
		}

		private void プレビューToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (currentThread != null && currentThread.IsAlive)
			{
				return;
			}
			OnPrint(0);
		}

		private void 印刷ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (currentThread != null && currentThread.IsAlive)
			{
				return;
			}
			OnPrint(1);
		}

		private void 閉じるToolStripMenuItem_Click(object sender, EventArgs e)
		{
			contextMenuStrip1.Hide();
		}

		private void toolStripButton5_Click(object sender, EventArgs e)
		{
			if (!optionDlg.Visible)
			{
				if (currentThread != null && currentThread.IsAlive)
				{
					return;
				}
				// The options dialog is recreated each time and shown modally, so it always starts
				// from the current values.
				optionDlg.Dispose();
				optionDlg = new OptionDlg(this);
				AddOwnedForm(optionDlg);
				optionDlg.ShowDialog();
			}
		}

		private void toolStripButton6_Click(object sender, EventArgs e)
		{
			QuitProcess(exit: false);
		}

		private void toolStripButton7_Click(object sender, EventArgs e)
		{
			if (!helpDlg.Visible)
			{
				// The help window is modeless and recreated only when not already visible.
				helpDlg = new HelpDlg();
				AddOwnedForm(helpDlg);
				helpDlg.Show();
			}
		}

		private void toolStripButton8_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Checks the text of the current cell. With flags 0 it only validates and sets the font.
		/// Any other value also records an undo entry in mode 1. It returns false when nothing is
		/// selected or the value is refused.
		/// </summary>
		private bool TextVerified(int flags)
		{
			if (currentIndex < 0)
			{
				return false;
			}
			string text = textBox[currentIndex].Text;
			if (!text.Equals(string.Empty))
			{
				if (placeMode == 1)
				{
					// In mode 1 the numbers in all other cells are subtracted from the cell count.
					// With 81 cells and others summing to 70, remaining is 11, so only 1 to 11 is
					// accepted.
					int remaining = gridDimensionX * gridDimensionY;
					for (int x = 0; x < gridDimensionX; x++)
					{
						for (int y = 0; y < gridDimensionY; y++)
						{
							int index = x + y * gridDimensionX;
							if (index != currentIndex && !textBox[index].Text.Equals(string.Empty))
							{
								remaining -= int.Parse(textBox[index].Text);
							}
						}
					}
					if (remaining <= 0)
					{
						MessageBox.Show("入力不可", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Hand);
						return false;
					}
					if (int.Parse(text) <= 0 || int.Parse(text) > remaining)
					{
						MessageBox.Show($"入力数値({text})は不適切です\n1～{remaining}の半角数字を入力して下さい", "警告", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						return false;
					}
				}
				// Values of 100 and up drop to a fixed 10-point font so they fit the cell.
				double emSize = ((int.Parse(text) < 100) ? fontSize : 10.0);
				textBox[currentIndex].Font = new Font("MS UI Gothic", (float)emSize, FontStyle.Bold, GraphicsUnit.Point, 128);
			}
			if (flags == 0)
			{
				return true;
			}
			if (placeMode == 1)
			{
				int x = currentIndex % gridDimensionX;
				int y = currentIndex / gridDimensionX;
				// An entry is recorded only in editing state 0 and only when the value differs
				// from the one held before the edit.
				if (cvMode == 0 && !prevData.Equals(currentData[x, y]))
				{
					// The mode-1 undo entry is [column, row, previous value], with -1 for a cell
					// that was empty. It enables button 7 and disables button 8.
					int previous = ((!prevData.Equals(string.Empty)) ? int.Parse(prevData) : (-1));
					cvData.Add(new int[3] { x, y, previous });
					cvCount = cvData.Count - 1;
					EnableButton(7, enable: true);
					EnableButton(8, enable: false);
				}
			}
			return true;
		}

		/// <summary>
		/// Reacts only in modes 1, 2 and 4. A refused value is written back from currentData. An
		/// accepted one is stored there, with the old value kept in prevData.
		/// </summary>
		private void textBox_TextChanged(object sender, EventArgs e)
		{
			if (placeMode != 1 && placeMode != 2 && placeMode != 4)
			{
				return;
			}
			// While textChanged is set, the nested call raised by the write-back skips validation.
			if (!textChanged)
			{
				if (!TextVerified(0))
				{
					textChanged = true;
					textBox[currentIndex].Focus();
				}
				// Buttons 7 and 8 are turned off while a value is being typed. Key handling turns
				// them on again from the undo and redo counts.
				if (cvMode == 0)
				{
					EnableButton(7, enable: false);
					EnableButton(8, enable: false);
				}
			}
			// Writing the stored value back raises TextChanged again at once. The flag is still
			// set, so that nested call comes straight here and the restored value is not verified
			// a second time. The flag is cleared on the way out.
			if (textChanged)
			{
				textBox[currentIndex].Text = currentData[currentIndex % gridDimensionX, currentIndex / gridDimensionX];
				textChanged = false;
				return;
			}
			// currentData is indexed [column, row] from the flat label index.
			prevData = currentData[currentIndex % gridDimensionX, currentIndex / gridDimensionX];
			textChanged = false;
			currentData[currentIndex % gridDimensionX, currentIndex / gridDimensionX] = textBox[currentIndex].Text;
			if (placeMode == 1)
			{
				if (cvMode == 0)
				{
					if (!TextVerified(1))
					{
						// When recording is refused, only currentData goes back to the earlier
						// value.
						currentData[currentIndex % gridDimensionX, currentIndex / gridDimensionX] = prevData;
					}
				}
				else
				{
					// The first edit after another state switches to state 0, so later edits are
					// recorded.
					cvMode = 0;
				}
			}
		}

		/// <summary>
		/// Selects the clicked cell. In mode 1 it remembers the cell's value for undo. In modes 2
		/// and 3 it toggles the cell's colour and its isHide state, and records the change.
		/// </summary>
		private void textBox_MouseDown(object sender, MouseEventArgs e)
		{
			if (currentThread != null && currentThread.IsAlive)
			{
				return;
			}
			int index = -1;
			// The clicked label is found by a linear search of the cell array, which gives its
			// flat index.
			for (int i = 0; i < textBox.Length; i++)
			{
				if (textBox[i].Equals(sender))
				{
					index = i;
					break;
				}
			}
			if (index < 0)
			{
				return;
			}
			int col = index % gridDimensionX;
			int row = index / gridDimensionX;
			SelectTextBox(currentIndex, selected: false);
			SelectTextBox(index, selected: true);
			if (placeMode == 1)
			{
				cvMode = 0;
				prevData = currentData[col, row];
			}
			else
			{
				if (placeMode != 2 && placeMode != 3)
				{
					return;
				}
				Point point = new Point(col, row);
				if (foreRotate || backRotate || doubleRotate)
				{
					// In a rotated view the clicked position is mapped first. isHide and
					// currentData use the mapped point, while textBox keeps the screen index.
					point = Transformation(col, row);
				}
				int x = point.X;
				int y = point.Y;
				int previous = isHide[x, y];
				// On a clear cell: if empty, it gets backColor (isHide 1), or lineColor with Ctrl
				// held (isHide 0); if it has a value, only Ctrl marks it lineColor (0). A coloured
				// cell clicked without Ctrl becomes clear again (-1).
				if (textBox[index].BackColor.Equals(Color.Transparent))
				{
					if (currentData[x, y].Equals(string.Empty))
					{
						textBox[index].BackColor = (ctrlDown ? lineColor : backColor);
						isHide[x, y] = ((!ctrlDown) ? 1 : 0);
					}
					else if (ctrlDown)
					{
						textBox[index].BackColor = lineColor;
						isHide[x, y] = 0;
					}
				}
				else if (!ctrlDown)
				{
					textBox[index].BackColor = Color.Transparent;
					isHide[x, y] = -1;
				}
				// Entries in modes 2 and 3 have five values: column, row, new state, old state and
				// a running sequence number. Mode-1 entries have three. An entry is added even
				// when no branch changed the cell.
				cvData.Add(new int[5]
				{
					x,
					y,
					isHide[x, y],
					previous,
					cvCount
				});
				cvCount++;
				undoCount = cvData.Count;
				if (undoCount > 0)
				{
					EnableButton(7, enable: true);
				}
				else
				{
					EnableButton(7, enable: false);
				}
			}
		}

		/// <summary>
		/// In mode 3 each click release checks whether the puzzle is solved, and updates the
		/// display for either result.
		/// </summary>
		private void textBox_MouseUp(object sender, MouseEventArgs e)
		{
			if (currentThread != null && currentThread.IsAlive || placeMode != 3)
			{
				return;
			}
			tryUndo = (tryRedo = false);
			if (IsAllSolved(0))
			{
				FollowSolvePuzzle(2, 3, -1, new List<int[]>());
				ShowMessageBox("正解");
			}
			else
			{
				FollowSolvePuzzle(0, 6, -1, new List<int[]>());
			}
		}

		/// <summary>
		/// Ctrl is tracked for the click handler. The arrow keys move the selection in mode 1,
		/// wrapping at the edges. Return ends a drag in modes 2 and 3, and Delete clears a cell in
		/// mode 1.
		/// </summary>
		private void textBox_KeyDown(object sender, KeyEventArgs e)
		{
			if (currentThread != null && currentThread.IsAlive)
			{
				return;
			}
			if (e.KeyCode.Equals(Keys.ControlKey))
			{
				ctrlDown = true;
				return;
			}
			if (e.KeyCode.Equals(Keys.Down) || e.KeyCode.Equals(Keys.Left) || e.KeyCode.Equals(Keys.Right) || e.KeyCode.Equals(Keys.Up))
			{
				e.Handled = true;
				int row = currentIndex / gridDimensionX;
				int next = currentIndex;
				// Right moves along the row, then to the start of the next row, and from the last
				// cell back to index 0.
				if (e.KeyCode.Equals(Keys.Right))
				{
					if (currentIndex % gridDimensionX < gridDimensionX - 1)
					{
						next++;
					}
					else if (row < gridDimensionY - 1)
					{
						next = (row + 1) * gridDimensionX;
					}
					else
					{
						next = 0;
					}
				}
				else if (e.KeyCode.Equals(Keys.Left))
				{
					// Left is the mirror: from the first cell it wraps to the last cell.
					if (currentIndex % gridDimensionX > 0)
					{
						next--;
					}
					else if (row > 0)
					{
						next = gridDimensionX - 1 + (row - 1) * gridDimensionX;
					}
					else
					{
						next = gridDimensionX - 1 + (gridDimensionY - 1) * gridDimensionX;
					}
				}
				else if (e.KeyCode.Equals(Keys.Up))
				{
					// Up at the top row goes to the bottom of the previous column. On a 9x9 grid,
					// index 3 goes to 2+8*9=74, and index 0 goes to the last cell.
					if (row > 0)
					{
						next = currentIndex % gridDimensionX + (row - 1) * gridDimensionX;
					}
					else if (currentIndex % gridDimensionX > 0)
					{
						next = currentIndex % gridDimensionX - 1 + (gridDimensionY - 1) * gridDimensionX;
					}
					else
					{
						next = gridDimensionX - 1 + (gridDimensionY - 1) * gridDimensionX;
					}
				}
				else if (e.KeyCode.Equals(Keys.Down))
				{
					// Down at the bottom row goes to the top of the next column, and the last cell
					// wraps to 0.
					if (row < gridDimensionY - 1)
					{
						next = currentIndex % gridDimensionX + (row + 1) * gridDimensionX;
					}
					else if (currentIndex % gridDimensionX < gridDimensionX - 1)
					{
						next = currentIndex % gridDimensionX + 1;
					}
					else
					{
						next = 0;
					}
				}
				if (placeMode == 1)
				{
					if (currentIndex >= 0)
					{
						// The current value is checked, and in state 0 recorded, before moving. If
						// it is refused, the selection stays on this cell, but the undo and redo
						// buttons are still refreshed.
						bool refused = false;
						if (cvMode == 0)
						{
							if (!TextVerified(1))
							{
								e.Handled = true;
								refused = true;
							}
						}
						else
						{
							cvMode = 0;
						}
						if (undoCount > 0)
						{
							EnableButton(7, enable: true);
						}
						else
						{
							EnableButton(7, enable: false);
						}
						if (redoCount > 0)
						{
							EnableButton(8, enable: true);
						}
						else
						{
							EnableButton(8, enable: false);
						}
						if (refused)
						{
							return;
						}
					}
					SelectTextBox(currentIndex, selected: false);
					SelectTextBox(next, selected: true);
					// prevData is read using currentIndex after the two selection calls.
					prevData = currentData[currentIndex % gridDimensionX, currentIndex / gridDimensionX];
					return;
				}
			}
			if (e.KeyCode.Equals(Keys.Return))
			{
				if ((placeMode == 2 || placeMode == 3) && mouseMove)
				{
					mouseMove = false;
					if (placeMode == 3)
					{
						EnableButton(7, enable: true);
					}
				}
			}
			else if (e.KeyCode.Equals(Keys.Delete) && placeMode == 1 && !textBox[currentIndex].Text.Equals(string.Empty))
			{
				textBox[currentIndex].Text = "";
			}
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			// The grid cells are labels and take no focus, so the arrow keys would only move the
			// focus between buttons. They go to textBox_KeyDown, which moves the input cell.
			KeyEventArgs e = new KeyEventArgs(keyData);
			// Left, Up, Right and Down are consecutive Keys values, so this range covers exactly
			// the four arrows.
			if (e.KeyCode >= Keys.Left && e.KeyCode <= Keys.Down)
			{
				textBox_KeyDown(this, e);
			}
			// The event is marked handled only for arrow keys in mode 1, which keeps the base
			// class from moving focus. Other keys go to the default handling.
			return e.Handled || base.ProcessDialogKey(keyData);
		}

		private void textBox_KeyUp(object sender, KeyEventArgs e)
		{
			if (currentThread != null && currentThread.IsAlive)
			{
				return;
			}
			if (e.KeyCode.Equals(Keys.ControlKey))
			{
				ctrlDown = false;
			}
		}

		/// <summary>
		/// Starts automatic puzzle generation. If the current puzzle is unsaved, the user is asked
		/// to confirm first. The tables are then cleared, placeMode is set to 0 and the worker
		/// thread is started.
		/// </summary>
		private void button0_Click(object sender, EventArgs e)
		{
			if (currentThread != null && currentThread.IsAlive)
			{
				return;
			}
			EnableTimer1(action: false);
			SetStatusLabel(1, "");
			if (!saveData && MessageBox.Show("現在のパズルは消去されます。よろしいですか？\n自動出題を実行しない場合は「キャンセル」をクリックしてください", "現パズルの破棄", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation).Equals(DialogResult.Cancel))
			{
				return;
			}
			ClearTableModification();
			ResetNumberTable();
			saveData = false;
			placeMode = 0;
			rand = new Random();
			SetCurrentCell();
			// Only button 9 is kept enabled for the run, and only toolbar buttons from index 6 on
			// stay usable.
			buttonEnabled.Clear();
			buttonEnabled.Add(9);
			EnableButtons();
			for (int i = 0; i < toolStripButton.Length; i++)
			{
				toolStripButton[i].Enabled = i >= 6;
			}
			autoMake = true;
			SetStatusLabel(2, "");
			EnableTimer1(action: true);
			Cursor = Cursors.WaitCursor;
			// The quit flag is cleared before the thread starts, so the new worker does not see a
			// stop request left from a previous run.
			quitProcess = false;
			currentThread = new Thread(PlaceNumberOnTable);
			currentThread.Start();
		}
	}
}
