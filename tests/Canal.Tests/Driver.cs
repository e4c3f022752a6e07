using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Canal.Tests
{
	/// <summary>
	/// Drives a real Form1 the way a user does: the form is shown, buttons are clicked, and the
	/// message loop is pumped while a worker thread runs. Message boxes and other dialogs that
	/// open meanwhile are answered by a timer and their texts kept in Dialogs.
	/// </summary>
	public sealed class Driver : IDisposable
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

		public readonly Form1 Form;
		public readonly List<string> Dialogs = new List<string>();
		public DialogResult Answer = DialogResult.OK;
		/// <summary>The file a file dialog is answered with; null cancels it.</summary>
		public string FileName;
		readonly HashSet<Form> answered = new HashSet<Form>();
		/// <summary>When set, called with each modal dialog before it is answered, so a test can fill it in.</summary>
		public Action<Form> OnDialog;
		readonly System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 100 };

		public Driver()
		{
			Settings.Reset();
			Form = new Form1();
			Form.Show();
			closer.Tick += (s, e) => CloseDialogs();
			closer.Start();
			Pump(200);
		}

		/// <summary>Runs the test body on an STA thread, as Program.Main runs the form.</summary>
		public static void Run(Action<Driver> body)
		{
			Exception error = null;
			var thread = new Thread(() =>
			{
				try
				{
					using (var d = new Driver())
					{
						body(d);
					}
				}
				catch (Exception e)
				{
					error = e;
				}
			});
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			thread.Join();
			if (error != null)
			{
				throw new Exception(error.Message, error);
			}
		}

		void CloseDialogs()
		{
			foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
			{
				if (f == Form || !f.Modal || answered.Contains(f))
				{
					continue;
				}
				if (f.GetType().GetField("owner", All)?.GetValue(f) is FileDialog fd && FileName != null)
				{
					((Control)typeof(FileDialog).GetField("fileNameComboBox", All).GetValue(fd)).Text = FileName;
					var save = (Button)typeof(FileDialog).GetField("openSaveButton", All).GetValue(fd);
					f.BeginInvoke((Action)save.PerformClick);
					answered.Add(f);
					Dialogs.Add(f.Text);
					continue;
				}
				FieldInfo text = f.GetType().GetField("msgbox_text", All);
				Dialogs.Add(text != null ? (string)text.GetValue(f) : f.Text);
				OnDialog?.Invoke(f);
				f.DialogResult = Answer;
				f.Close();
			}
		}

		/// <summary>The program's Properties.Settings.Default.</summary>
		public static System.Configuration.ApplicationSettingsBase Settings =>
			(System.Configuration.ApplicationSettingsBase)typeof(Form1).Assembly.GetType("Canal.Properties.Settings").GetProperty("Default", All).GetValue(null);

		public T Get<T>(string name) => (T)typeof(Form1).GetField(name, All).GetValue(Form);

		public void Set(string name, object value) => typeof(Form1).GetField(name, All).SetValue(Form, value);

		public object Call(string name, params object[] args) => typeof(Form1).GetMethod(name, All).Invoke(Form, args);

		public Button Button(int i) => Get<Button[]>("button")[i];

		public ToolStripButton ToolButton(int i) => Get<ToolStripButton[]>("toolStripButton")[i];

		public Label[] Cells => Form1.textBox;

		/// <summary>A mouse click on grid cell i, with Ctrl held down when ctrl is set.</summary>
		public void Press(int i, bool ctrl = false)
		{
			var key = new KeyEventArgs(Keys.ControlKey | Keys.Control);
			if (ctrl)
			{
				Raise(Form, "OnKeyDown", key);
			}
			var mouse = new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0);
			Raise(Cells[i], "OnMouseDown", mouse);
			Raise(Cells[i], "OnMouseUp", mouse);
			if (ctrl)
			{
				Raise(Form, "OnKeyUp", key);
			}
			Pump(20);
		}

		static void Raise(Control c, string name, EventArgs e) => typeof(Control).GetMethod(name, All).Invoke(c, new object[] { e });

		/// <summary>Clicks button i and waits until any worker thread it started has ended.</summary>
		public void Click(int i, int seconds = 120)
		{
			Assert.True(Button(i).Enabled, $"button {i} is disabled");
			Button(i).PerformClick();
			WaitWorker(seconds);
		}

		public void WaitWorker(int seconds = 120)
		{
			DateTime end = DateTime.Now.AddSeconds(seconds);
			while (Get<Thread>("currentThread") is Thread t && t.IsAlive)
			{
				Assert.True(DateTime.Now < end, "the worker thread did not end in time");
				Pump(20);
			}
			Pump(100);
		}

		public static void Pump(int ms)
		{
			DateTime end = DateTime.Now.AddMilliseconds(ms);
			do
			{
				Application.DoEvents();
				Thread.Sleep(5);
			}
			while (DateTime.Now < end);
		}

		public void Dispose()
		{
			Form1.saveData = true;
			Form1.saveParameter = false;
			Form.Close();
			Pump(100);
			closer.Dispose();
			Form.Dispose();
		}
	}
}
