/*
 * Tests the options dialog, the help window and the saving of settings, each against a real Form1
 * run by Driver on an STA thread. Options sets OnDialog, and then the toolbar button opens the
 * modal dialog. Driver's timer hands that dialog to OnDialog, which fills it in and presses OK.
 * The handler clears itself first, so any later dialog gets Driver's plain answer.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Canal.Tests
{
	public class DialogTests
	{
		/// <summary>
		/// Reads a non-public instance field through reflection; a wrong name makes GetField return
		/// null and the call throw.
		/// </summary>
		static T F<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

		/// <summary>Opens the options dialog from the toolbar, fills it in and presses OK.</summary>
		static void Options(Driver d, Action<OptionDlg> fill)
		{
			d.OnDialog = f =>
			{
				// Cleared before filling in, so a dialog opened afterwards is not filled in again.
				d.OnDialog = null;
				fill((OptionDlg)f);
				F<Button>(f, "button2").PerformClick();
			};
			d.ToolButton(5).PerformClick();
			Driver.Pump(100);
		}

		[Fact]
		public void OptionsRecolourTheBoardAndResizeIt()
		{
			Driver.Run(d =>
			{
				// A canal cell and a land mark painted in pattern mode take the new colours.
				d.Click(2);
				d.Press(0);
				d.Press(1, ctrl: true);
				Options(d, o =>
				{
					F<Label[]>(o, "colorLabel")[0].BackColor = Color.Red;
					F<Label[]>(o, "colorLabel")[1].BackColor = Color.Green;
				});
				// Cell 0 was shaded as canal and cell 1 was Ctrl-pressed as land, so they take red
				// and green; the untouched cell 2 stays transparent.
				Assert.Equal(new[] { Color.Red, Color.Green, Color.Transparent }, d.Cells.Take(3).Select(c => c.BackColor));
				Assert.Equal(Color.Red, Form1.backColor);
				Options(d, o =>
				{
					F<NumericUpDown>(o, "numericUpDown1").Value = 7;
					F<NumericUpDown>(o, "numericUpDown2").Value = 5;
				});
				Assert.Equal("水路パズル (7x5)", d.Form.Text);
				// 7 columns times 5 rows gives 35 cells.
				Assert.Equal(35, d.Cells.Length);
				Assert.True(d.Button(11).Left >= 0 && d.Button(21).Right <= d.Form.ClientSize.Width, "the pad row is cut off");
				Assert.Same(d.Form.canvas, Assert.Single(d.Form.Controls.OfType<PictureBox>(), c => c.Visible));
				Assert.Equal(-1, Form1.placeMode);
			});
		}

		[Fact]
		public void HelpOpensOnceAndClosesWithTheForm()
		{
			HelpDlg help = null;
			Driver.Run(d =>
			{
				d.ToolButton(7).PerformClick();
				d.ToolButton(7).PerformClick();
				Driver.Pump(100);
				// Two presses still give a single help window.
				help = Assert.Single(Application.OpenForms.OfType<HelpDlg>());
				Assert.Equal("ヘルプ", help.Text);
			});
			// Closing the form in Driver's Dispose also disposed the help window.
			Assert.True(help.IsDisposed);
		}

		[Fact]
		public void SettingsSavedOnCloseStartTheNextForm()
		{
			Driver.Run(d =>
			{
				Color teal = Color.FromArgb(0, 128, 128);
				Form1.saveParameter = true;
				d.Form.ResizeGridDimension(7, 5);
				Form1.backColor = teal;
				Form1.lineColor = Color.Yellow;
				// Closing with saveParameter set writes the settings; Reload then rereads them
				// from the store.
				d.ToolButton(8).PerformClick();
				Driver.Settings.Reload();
				using (var next = new Form1())
				{
					next.Show();
					Driver.Pump(100);
					Assert.Equal("水路パズル (7x5)", next.Text);
					// Compared as ARGB because a named colour and the same colour from FromArgb
					// are not equal as Color values.
					Assert.Equal(new[] { teal, Color.Yellow, SystemColors.GradientActiveCaption }.Select(c => c.ToArgb()), new[] { Form1.backColor, Form1.lineColor, Form1.highlightColor }.Select(c => c.ToArgb()));
					// Cleared so that closing the second form does not write again; Reset then
					// restores the defaults for later tests.
					Form1.saveParameter = false;
					next.Close();
				}
				Driver.Settings.Reset();
			});
		}
	}
}
