using System;
using System.Collections;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace RssGet.Tests
{
	/// <summary>
	/// The program's main window over a test folder. WinForm() reads its settings from the folder of
	/// the running executable (here the test host), so the window is built with an OPML whose
	/// outlines carry entries and then pointed at the test folder, whose header.dat is then read.
	/// </summary>
	public class MainWindow : IDisposable
	{
		public readonly TestFolder Folder;
		public readonly WinForm Form;

		public const string OPML = "<opml version=\"1.0\"><body><outline text=\"フォルダ\" entry=\"10\">"
			+ "<outline text=\"Feed1\" type=\"RSS\" xmlUrl=\"{0}\" entry=\"1\" />"
			+ "<outline text=\"Feed2\" type=\"RSS\" xmlUrl=\"{1}\" entry=\"2\" /></outline></body></opml>";

		public MainWindow(string strOpml, string strHeader)
		{
			Folder = new TestFolder();
			Folder.Write("RssGet.opml", strOpml);
			Form = new WinForm();
			Form.Show();
			WinForm.appInfo = new AppInfo(Folder.PathOf("RssGet.exe"));
			WinForm.appInfo.setSetting(WinForm.setting);
			WinForm.appInfo.getAllInfo();
			if (strHeader != null)
			{
				Folder.Write("header.dat", strHeader);
				WinForm.headerControl.readHeaderList();
			}
		}

		/// <summary>
		/// The window over the standard list (folder 10 holding Feed1 and Feed2) and these headlines.
		/// </summary>
		public static MainWindow Open(params string[] lines)
		{
			return new MainWindow(string.Format(OPML, "http://127.0.0.1:1/a.xml", "http://127.0.0.1:1/b.xml"), Header(lines));
		}

		/// <summary>
		/// header.dat lines "entry|record|status(0 unread)|link|title", received today a second apart.
		/// </summary>
		public static string Header(params string[] lines)
		{
			string strText = "";
			for (int i = 0; i < lines.Length; i++)
			{
				string[] f = lines[i].Split('|');
				strText += f[0] + "\t" + f[1] + "\t" + f[2] + "\t0\t2026/08/01 09:00:00\t" + DateTime.Now.ToString("yyyy/MM/dd 10:00:0") + i
					+ "\t" + f[3] + "\t" + f[4] + "\tnews\n";
			}
			return strText;
		}

		public T Get<T>(string strName)
		{
			return (T)typeof(WinForm).GetField(strName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
		}

		public object Call(string strName, params object[] args)
		{
			foreach (MethodInfo method in typeof(WinForm).GetMethods(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public))
			{
				if (method.Name == strName && method.GetParameters().Length == args.Length) return method.Invoke(Form, args);
			}
			throw new MissingMethodException(strName);
		}

		public TreeView Tree
		{
			get { return Get<TreeView>("treeView"); }
		}

		public ListView List
		{
			get { return Get<ListView>("rssListView"); }
		}

		public TreeNode Node(string strEntry)
		{
			return (TreeNode)WinForm.entryList[strEntry];
		}

		/// <summary>
		/// Selects a tree node as a click does and waits for the list to be built.
		/// </summary>
		public void Select(TreeNode node)
		{
			Tree.SelectedNode = node;
			WaitForList();
		}

		/// <summary>
		/// Waits for the list-building thread and runs the build it hands to the UI thread.
		/// </summary>
		public void WaitForList()
		{
			if (WinForm.thread != null) WinForm.thread.Join();
			Application.DoEvents();
		}

		/// <summary>
		/// Pumps the window's messages until the condition holds or ten seconds pass.
		/// </summary>
		public bool WaitFor(Func<bool> condition)
		{
			DateTime end = DateTime.Now.AddSeconds(10);
			while (!condition())
			{
				if (DateTime.Now > end) return false;
				Application.DoEvents();
				Thread.Sleep(20);
			}
			return true;
		}

		/// <summary>
		/// Answers the next modal dialog or message box: answer gets the dialog, then its OK (or the
		/// named) button is clicked.
		/// </summary>
		public static void Answer(Action<Form> answer, string strButton = "OK")
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					if (!form.Modal) continue;
					timer.Stop();
					answer(form);
					foreach (Control control in form.Controls)
					{
						if (control is Button && control.Text == strButton) ((Button)control).PerformClick();
					}
					return;
				}
			};
			timer.Start();
		}

		public static void SetField(Form form, string strName, object value)
		{
			object control = form.GetType().GetField(strName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
			control.GetType().GetProperty(control is CheckBox ? "Checked" : control is NumericUpDown ? "Value" : "Text").SetValue(control, value);
		}

		public void Dispose()
		{
			Form.Dispose();
			Folder.Dispose();
		}
	}
}
