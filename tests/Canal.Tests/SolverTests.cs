using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace Canal.Tests
{
	/// <summary>Next step (job 6), solve all (job 7) and the checks of NextSolution.</summary>
	public class SolverTests
	{
		// A 5x5 puzzle with one answer: digits are clues, W canal, L land.
		static readonly string[] Answer = { "L2WWW", "WWW1W", "1WLWW", "WW5W2", "LLLWL" };

		/// <summary>Clicks grid cell i as the mouse does.</summary>
		static void Press(Driver d, int i)
		{
			var e = new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0);
			d.Call("textBox_MouseDown", d.Cells[i], e);
			d.Call("textBox_MouseUp", d.Cells[i], e);
		}

		/// <summary>Enters the clues with button 1 and the pad, and finishes the input.</summary>
		static void Enter(Driver d)
		{
			d.Form.ResizeGridDimension(5, 5);
			d.Click(1);
			for (int i = 0; i < 25; i++)
			{
				char c = Answer[i / 5][i % 5];
				if (char.IsDigit(c))
				{
					Press(d, i);
					d.Click(12 + (c - '0'));
				}
			}
			d.Click(1);
		}

		/// <summary>Every coloured cell shows its colour in the answer; with all set, no cell is blank.</summary>
		static void AssertAnswer(Driver d, bool all)
		{
			for (int i = 0; i < 25; i++)
			{
				Color c = d.Cells[i].BackColor;
				if (all || c != Color.Transparent)
				{
					Assert.Equal(Answer[i / 5][i % 5] == 'W' ? Form1.backColor : Form1.lineColor, c);
				}
			}
		}

		[Fact]
		public void SolveAllFinishesThePuzzle()
		{
			Driver.Run(d =>
			{
				Enter(d);
				d.Click(5);
				Assert.True((bool)d.Call("IsAllSolved", 0));
				AssertAnswer(d, true);
			});
		}

		[Fact]
		public void NextStepAddsOnlyCellsOfTheAnswer()
		{
			Driver.Run(d =>
			{
				Enter(d);
				int steps = 0;
				for (; d.Button(4).Enabled && steps < 25; steps++)
				{
					d.Click(4);
					AssertAnswer(d, false);
				}
				Assert.InRange(steps, 2, 24);
				Assert.True((bool)d.Call("IsAllSolved", 0));
				AssertAnswer(d, true);
			});
		}

		[Fact]
		public void PatternPuzzleGetsItsCluesAndIsSolved()
		{
			Driver.Run(d =>
			{
				d.Form.ResizeGridDimension(5, 5);
				d.Click(2);
				for (int i = 0; i < 25; i++)
				{
					if (Answer[i / 5][i % 5] == 'W')
					{
						Press(d, i);
					}
				}
				d.Click(2);
				Assert.Equal(20, Form1.placeMode);
				// Each island gets one clue, so the clues add up to the land cells.
				int sum = 0;
				foreach (Label cell in d.Cells)
				{
					sum += cell.Text == "" ? 0 : int.Parse(cell.Text);
				}
				Assert.Equal(11, sum);
				d.Click(6);
				d.Click(5);
				Assert.True((bool)d.Call("IsAllSolved", 0));
			});
		}

		[Fact]
		public void NextSolutionKeepsTheBoardReportsOpenCellsAndFlagsAContradiction()
		{
			Driver.Run(d =>
			{
				Enter(d);
				d.Click(4);
				// The simple rules are done here, so the open cells are tried both ways on the board.
				var hide = (int[,])d.Get<int[,]>("isHide").Clone();
				var org = (int[,])d.Get<int[,]>("orgHide").Clone();
				var land = d.Get<List<int[]>>("routeData");
				land.Clear();
				var water = (List<int[]>)d.Call("NextSolution");
				Assert.NotEmpty(water);
				Assert.NotEmpty(land);
				Assert.Equal(hide, d.Get<int[,]>("isHide"));
				Assert.Equal(org, d.Get<int[,]>("orgHide"));
				foreach (var cells in new[] { water, land })
				{
					foreach (int[] c in cells)
					{
						Assert.Equal(-1, hide[c[0], c[1]]);
						Assert.Equal(cells == water ? 'W' : 'L', Answer[c[1]][c[0]]);
					}
				}
				// Shading the three sides of the 2 shuts its island in.
				Press(d, 0);
				Press(d, 2);
				Press(d, 6);
				land.Clear();
				d.Set("addSolve", true);
				Assert.Empty((List<int[]>)d.Call("NextSolution"));
				d.Set("addSolve", false);
				Assert.Equal(new List<int[]> { new[] { -1, -1 } }, (List<int[]>)d.Call("NextSolution"));
				Assert.Empty(land);
				d.Click(4);
				Assert.Equal("解答に失敗しました", d.Get<ToolStripStatusLabel>("toolStripStatusLabel1").Text);
			});
		}
	}
}
