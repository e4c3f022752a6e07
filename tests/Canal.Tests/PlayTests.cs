/*
 * Plays whole puzzles through a Driver-wrapped Form1 on a 5x5 grid, checking cell texts, cell
 * colours, button states and the texts of dialogs the Driver answered. EnterPuzzle builds the
 * shared starting state: button 1 is clicked before and after the clues, and in between each clue
 * cell is pressed and a digit button clicked. Tests then shade cells with Press and use Click,
 * which waits for any worker thread, for the solve, stop, clear, undo and redo buttons.
 */
using System.Drawing;
using System.Linq;
using Xunit;

namespace Canal.Tests
{
	/// <summary>Input, play, clear/undo/redo and save/load.</summary>
	public class PlayTests
	{
		// A 5x5 puzzle and its answer: digits are clues, W canal, L land.
		internal static readonly string[] Answer = { "2LWWW", "WWWL2", "WLWWW", "W3W1W", "WLWWW" };

		/// <summary>Enters the clues of a 5x5 answer (Answer by default) through input mode and finishes it.</summary>
		internal static void EnterPuzzle(Driver d, string[] answer = null)
		{
			d.Form.ResizeGridDimension(5, 5);
			d.Click(1);
			for (int i = 0; i < 25; i++)
			{
				char c = (answer ?? Answer)[i / 5][i % 5];
				if (char.IsDigit(c))
				{
					d.Press(i);
					// Digit buttons start at 12, so a 3 clicks button 15; in Answer that is cell
					// 16 (row 3, column 1), which the first test reads back as "3".
					d.Click(12 + (c - '0'));
				}
			}
			d.Click(1);
		}

		[Fact]
		public void EnteredPuzzleIsSolvedByShadingItsCanal()
		{
			Driver.Run(d =>
			{
				EnterPuzzle(d);
				// Cancel on the offer to reuse the puzzle leaves it in solving mode.
				d.Answer = System.Windows.Forms.DialogResult.Cancel;
				d.Click(1);
				d.Answer = System.Windows.Forms.DialogResult.OK;
				Assert.Contains("現在のパズルを利用しますか？", d.Dialogs);
				Assert.Equal(3, Form1.placeMode);
				Assert.Equal("3", d.Cells[16].Text);
				Assert.True(d.Button(4).Enabled);
				// Ctrl marks a cell in lineColor; a plain press on the same cell then clears it
				// back to Transparent.
				d.Press(1, ctrl: true);
				Assert.Equal(Form1.lineColor, d.Cells[1].BackColor);
				d.Press(1);
				Assert.Equal(Color.Transparent, d.Cells[1].BackColor);
				for (int i = 0; i < 25; i++)
				{
					if (Answer[i / 5][i % 5] == 'W')
					{
						d.Press(i);
					}
				}
				Assert.Equal(Form1.backColor, d.Cells[2].BackColor);
				Assert.Contains("正解", d.Dialogs);
			});
		}

		[Fact]
		public void InputRefusesBadValuesUndoesEntriesAndChecksTheClues()
		{
			Driver.Run(d =>
			{
				d.Form.ResizeGridDimension(5, 5);
				d.Click(1);
				d.Press(0);
				d.Click(14);
				d.Click(7);
				Assert.Equal("", d.Cells[0].Text);
				d.Click(8);
				Assert.Equal("2", d.Cells[0].Text);
				d.Click(18);
				Assert.Contains(d.Dialogs, t => t.StartsWith("入力数値(26)は不適切です"));
				Assert.Equal("2", d.Cells[0].Text);
				d.Click(1);
				Assert.Contains(d.Dialogs, t => t.StartsWith("数値マスの値は"));
				Assert.Equal("出題完了(&M)", d.Button(1).Text);
				// Right arrow moves the selected cell from 0 to 1, so button 15 writes its 3
				// there.
				Assert.True((bool)d.Call("ProcessDialogKey", System.Windows.Forms.Keys.Right));
				d.Click(15);
				Assert.Equal("3", d.Cells[1].Text);
				d.Click(1);
				Assert.Contains(d.Dialogs, t => t.StartsWith("数値マスの配置が不適切です"));
				Assert.Equal(1, Form1.placeMode);
			});
		}

		[Fact]
		public void StopEndsTheGeneratorAndRollsBack()
		{
			Driver.Run(d =>
			{
				// PerformClick returns without waiting, so the generator is still running when
				// stop (button 9) is clicked.
				d.Button(0).PerformClick();
				d.Click(9);
				Assert.Equal("スレッドを中止しました", d.Get<System.Windows.Forms.ToolStripStatusLabel>("toolStripStatusLabel1").Text);
				Assert.All(d.Cells, c => Assert.Equal("", c.Text));
				Assert.True(d.Button(0).Enabled && !d.Button(9).Enabled);
			});
		}

		[Fact]
		public void ShadingIsClearedUndoneAndRedone()
		{
			Driver.Run(d =>
			{
				EnterPuzzle(d);
				d.Press(2);
				d.Press(3);
				// Button 7 undoes only the last press, and button 8 then redoes it.
				d.Click(7);
				Assert.Equal(Color.Transparent, d.Cells[3].BackColor);
				Assert.Equal(Form1.backColor, d.Cells[2].BackColor);
				d.Click(8);
				Assert.Equal(Form1.backColor, d.Cells[3].BackColor);
				d.Click(6);
				Assert.All(d.Cells, c => Assert.Equal(Color.Transparent, c.BackColor));
				// Undo after a clear brings back the last step, also when redo came before it.
				d.Click(7);
				Assert.Equal(Form1.backColor, d.Cells[3].BackColor);
			});
		}
	}
}
