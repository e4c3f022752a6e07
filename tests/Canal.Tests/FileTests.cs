/*
 * Tests saving and loading through the toolbar, the file dialogs and the menu of button 10. Driver
 * answers each file dialog with FileName, so a test chooses the file before it presses a button. A
 * saved file is a gzip stream of Shift_JIS text with a size header. Loading it restores that size
 * and the clues, and a file with another header is refused. Closing with unsaved work asks first,
 * and a failed write keeps the window and the puzzle.
 */
using System.IO;
using System.IO.Compression;
using System.Text;
using Xunit;

namespace Canal.Tests
{
	/// <summary>Save and load, through the toolbar, the menu of button 10 and the file dialogs.</summary>
	public class FileTests
	{
		[Fact]
		public void SavedPuzzleLoadsBackAtItsSize()
		{
			string file = Path.Combine(Path.GetTempPath(), "canal-test.dat");
			// Removed first so that a file left by an earlier run cannot pass the test.
			File.Delete(file);
			Driver.Run(d =>
			{
				PlayTests.EnterPuzzle(d);
				d.FileName = file;
				d.ToolButton(1).PerformClick();
				Driver.Pump(200);
				Assert.True(Form1.saveData);
				using (var gz = new GZipStream(File.OpenRead(file), CompressionMode.Decompress))
				{
					string text = new StreamReader(gz, Encoding.GetEncoding("Shift_JIS")).ReadToEnd();
					Assert.StartsWith("#MakeCanal Data(5x5)#\nDat1:2,,,,,,,,,2,", text);
				}
				d.Form.canvas.Visible = false;
				// The board is changed to 9x9 first, so a correct load must restore the 5x5 size
				// from the file.
				d.Form.ResizeGridDimension(9, 9);
				d.ToolButton(0).PerformClick();
				Driver.Pump(200);
				Assert.Equal("水路パズル (5x5)", d.Form.Text);
				// In a 5-wide grid, index 16 is row 3, column 1.
				Assert.Equal("3", d.Cells[16].Text);
				Assert.Equal(3, Form1.placeMode);
			});
		}

		[Fact]
		public void ClosingAnUnsavedPuzzleOffersASave()
		{
			Driver.Run(d =>
			{
				PlayTests.EnterPuzzle(d);
				// Cancelling the save question leaves the form open.
				d.Answer = System.Windows.Forms.DialogResult.Cancel;
				d.ToolButton(8).PerformClick();
				Driver.Pump(200);
				Assert.Contains("現在のパズルは破棄されます\nデータを保存しますか？", d.Dialogs);
				Assert.True(d.Form.Visible);
				// A save that cannot be written says so and keeps the window and the puzzle.
				d.Answer = System.Windows.Forms.DialogResult.Yes;
				// On Linux a regular file cannot be created under /proc, so this save fails.
				d.FileName = "/proc/canal.dat";
				d.ToolButton(8).PerformClick();
				Driver.Pump(500);
				Assert.Contains("書き込みに失敗しました", d.Dialogs);
				Assert.True(d.Form.Visible);
				Assert.False(Form1.saveData);
			});
		}

		[Fact]
		public void FileWithAnotherHeaderIsRefused()
		{
			string file = Path.Combine(Path.GetTempPath(), "canal-bad.dat");
			// The file is valid gzip, but its header names another format.
			using (var gz = new GZipStream(File.Create(file), CompressionMode.Compress))
			{
				byte[] text = Encoding.ASCII.GetBytes("#Other Data(5x5)#\nDat1:1");
				gz.Write(text, 0, text.Length);
			}
			Driver.Run(d =>
			{
				d.FileName = file;
				d.Click(10);
				var menu = d.Get<System.Windows.Forms.ContextMenuStrip>("contextMenuStrip1");
				Assert.True(menu.Visible);
				// The first item of button 10's menu loads a file.
				menu.Items[0].PerformClick();
				Driver.Pump(200);
				Assert.Contains("データを読み込めません", d.Dialogs);
				// The title still shows 9x9, so the refused file did not resize the board.
				Assert.Equal("水路パズル (9x9)", d.Form.Text);
			});
		}
	}
}
