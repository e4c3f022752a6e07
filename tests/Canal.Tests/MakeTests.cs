using System.Linq;
using Xunit;

namespace Canal.Tests
{
	/// <summary>Auto puzzle and pattern puzzle.</summary>
	public class MakeTests
	{
		[Fact]
		public void GeneratedPuzzleIsReadyAndSolvable()
		{
			Driver.Run(d =>
			{
				// A random puzzle can take minutes to make or to solve.
				d.Click(0, 600);
				Assert.Equal(3, Form1.placeMode);
				Assert.Contains(d.Cells, c => c.Text != "");
				Assert.True(d.Button(4).Enabled && d.Button(5).Enabled);
				d.Click(5, 600);
				Assert.True((bool)d.Call("IsAllSolved", 0));
			});
		}

		[Fact]
		public void PaintedPatternGetsItsNumbersAndIsSolved()
		{
			Driver.Run(d =>
			{
				d.Form.ResizeGridDimension(5, 5);
				d.Click(2);
				for (int i = 0; i < 25; i++)
				{
					if (SolverTests.Answer[i / 5][i % 5] == 'W')
					{
						d.Press(i);
					}
				}
				d.Click(2);
				Assert.Equal(20, Form1.placeMode);
				// Each island gets one clue, so the clues add up to the land cells.
				Assert.Equal(11, d.Cells.Where(c => c.Text != "").Sum(c => int.Parse(c.Text)));
				Assert.Equal("パターン出題(&P)", d.Button(2).Text);
				d.Click(6);
				d.Click(5);
				Assert.True((bool)d.Call("IsAllSolved", 0));
			});
		}

		[Fact]
		public void PatternWithACanalBlockIsRefused()
		{
			Driver.Run(d =>
			{
				d.Form.ResizeGridDimension(5, 5);
				d.Click(2);
				foreach (int i in new[] { 0, 1, 5, 6 })
				{
					d.Press(i);
				}
				d.Click(2);
				Assert.Contains(d.Dialogs, t => t.StartsWith("水路マスのパターンが不適切です"));
				Assert.Equal("出題完了(&P)", d.Button(2).Text);
			});
		}
	}
}
