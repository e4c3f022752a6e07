/*
 * Declares four delegate signatures and starts the application by running one Form1 in a Windows
 * Forms message loop until it closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Canal
{
	public delegate void FollowPlaceNumberDelegate();

	public delegate void FollowSolvePuzzleDelegate(int mode, int flags, int id, List<int[]> list);

	public delegate void SetStatusLabelDelegate(int flags, string str);

	public delegate void ShowMessageBoxDelegate(string str);

	internal static class Program
	{
		/// <summary>
		/// Windows Forms needs a single-threaded apartment for dialogs and the clipboard.
		/// </summary>
		[STAThread]
		private static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new Form1());
		}
	}
}
