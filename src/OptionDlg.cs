using System.Windows.Forms;

namespace Canal
{
	public class OptionDlg : Form
	{
		public OptionDlg(Form1 form)
		{
		}
	}
}
