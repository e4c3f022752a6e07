/*
 * Checks that a new form opens a 9x9 board with 81 cells, 22 buttons and its canvas.
 */
using Xunit;

namespace Canal.Tests
{
	public class StartTests
	{
		[Fact]
		public void StartOpensTheDefaultBoard()
		{
			Driver.Run(d =>
			{
				Assert.Equal("水路パズル (9x9)", d.Form.Text);
				Assert.Equal(81, d.Cells.Length);
				Assert.Equal(22, d.Get<System.Windows.Forms.Button[]>("button").Length);
				Assert.True(d.Form.Controls.Contains(d.Form.canvas));
			});
		}
	}
}
