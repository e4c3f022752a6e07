using System.Windows.Forms;

namespace Canal
{
	public class HelpDlg : Form
	{
	}
}
