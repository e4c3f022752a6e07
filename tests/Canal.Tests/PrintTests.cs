/*
 * Checks page setup, print preview and printing on a 9x9 board that has two clues and one shaded
 * cell. Board enters the clues in input mode and then shades a cell. The preview test prints the
 * form's document to images and counts dark pixels inside cells. The print test waits for a new
 * PDF in $HOME/PDF and reads its text back with pdftotext.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Canal.Tests
{
	/// <summary>Page setup, preview and print, with the printer stand-in (stubs/printer.sh) running.</summary>
	public class PrintTests
	{
		/// <summary>Enters the clues 2 and 3 by input mode, finishes it and shades the last cell.</summary>
		static void Board(Driver d)
		{
			d.Click(1);
			foreach (var (cell, digit) in new[] { (0, 2), (40, 3) })
			{
				d.Press(cell);
				// Pad buttons start at 12, so digit 2 is button 14 and digit 3 is button 15.
				d.Click(12 + digit);
			}
			d.Click(1);
			// Cell 80 is the last cell, at row 8, column 8.
			d.Press(80);
		}

		[Fact]
		public void PageSetupKeepsTheMarginsAndPreviewDrawsTheBoardAtThem()
		{
			Driver.Run(d =>
			{
				Board(d);
				d.ToolButton(2).PerformClick();
				Assert.Equal(118, d.Get<int>("leftMargin"));
				d.ToolButton(3).PerformClick();
				// The preview's own path: the program's document printed through a preview controller.
				PrintDocument doc = d.Get<PrintPreviewDialog>("previewDlg").Document;
				var controller = new PreviewPrintController();
				doc.PrintController = controller;
				// With a PreviewPrintController the pages are drawn to images instead of going to
				// a printer.
				doc.Print();
				var page = (Bitmap)controller.GetPreviewPageInfo().Single().Image;
				int size = (int)d.Get<double>("cellSize");
				// Counts dark pixels inside one cell and skips a 3-pixel border so that grid lines
				// are not counted; a 40-pixel cell checks 34x34 pixels from offset 3.
				Func<int, int, int> ink = (col, row) => Enumerable.Range(3, size - 6).Sum(x => Enumerable.Range(3, size - 6)
					.Count(y => page.GetPixel(118 + col * size + x, 118 + row * size + y).GetBrightness() < 0.5f));
				Assert.True(ink(0, 0) > 0 && ink(4, 4) > 0, "the clues are not drawn");
				// Cell (1,0) has no clue, so it has no ink.
				Assert.Equal(0, ink(1, 0));
				// The centre of cell (8,8) takes the colour of the shaded cell.
				Assert.Equal(d.Cells[80].BackColor.ToArgb(), page.GetPixel(118 + 8 * size + size / 2, 118 + 8 * size + size / 2).ToArgb());
			});
		}

		[Fact]
		public void PrintLeavesThePageAtThePrinter()
		{
			string dir = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
			// Files from earlier runs are left out, so only the new PDF is read.
			var before = Directory.Exists(dir) ? Directory.GetFiles(dir) : new string[0];
			Driver.Run(d =>
			{
				Board(d);
				d.ToolButton(4).PerformClick();
			});
			string text = "";
			// Polls every 200 ms for up to 30 seconds until the extracted text holds the clue 3.
			for (DateTime end = DateTime.Now.AddSeconds(30); !text.Contains("3") && DateTime.Now < end; Thread.Sleep(200))
			{
				foreach (string pdf in Directory.Exists(dir) ? Directory.GetFiles(dir, "*.pdf").Except(before) : new string[0])
				{
					var p = Process.Start(new ProcessStartInfo("pdftotext", $"\"{pdf}\" -") { RedirectStandardOutput = true, UseShellExecute = false });
					text = p.StandardOutput.ReadToEnd();
					p.WaitForExit();
				}
			}
			// A null separator splits on whitespace, so the page must hold exactly the two clues.
			Assert.Equal(new[] { "2", "3" }, text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
		}
	}
}
