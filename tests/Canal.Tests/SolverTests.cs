using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace Canal.Tests
{
	/// <summary>Next step, solve all and the checks of NextSolution.</summary>
	public class SolverTests
	{
		// A 5x5 puzzle with one answer: digits are clues, W canal, L land.
		internal static readonly string[] Answer = { "L2WWW", "WWW1W", "1WLWW", "WW5W2", "LLLWL" };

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
				PlayTests.EnterPuzzle(d, Answer);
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
				PlayTests.EnterPuzzle(d, Answer);
				// The clock runs past the solver's time limit before the first step.
				Driver.Pump(10500);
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
		public void RulesStayOnTheBoardAndJoinTwoWaterBlocks()
		{
			Driver.Run(d =>
			{
				// A 3 at the left edge, with water in the bottom corner and land beside it.
				PlayTests.EnterPuzzle(d, new[] { "L1W1W", "3WWWW", "LWWWW", "WWWWW", "WWWWW" });
				var hide = d.Get<int[,]>("isHide");
				hide[0, 4] = 1;
				hide[1, 4] = 0;
				d.Call("IslandCloseToCanal", 0, 1, 3);
			});
			Driver.Run(d =>
			{
				// All the water but (4, 1), the one cell that joins its two blocks.
				PlayTests.EnterPuzzle(d, Answer);
				var hide = d.Get<int[,]>("isHide");
				for (int i = 0; i < 25; i++)
				{
					if (Answer[i / 5][i % 5] == 'W' && i != 9)
					{
						hide[i % 5, i / 5] = 1;
					}
				}
				d.Call("AdditionalSolution4");
				Assert.True(d.Get<bool>("canSolve"));
			});
		}

		[Fact]
		public void NextSolutionKeepsTheBoardReportsOpenCellsAndFlagsAContradiction()
		{
			Driver.Run(d =>
			{
				PlayTests.EnterPuzzle(d, Answer);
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
				d.Press(0);
				d.Press(2);
				d.Press(6);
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
