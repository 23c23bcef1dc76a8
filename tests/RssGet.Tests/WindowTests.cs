/*
 * Exercises the main window as a whole. It launches the built program for real, then calls menu,
 * dialog and button handlers on an opened window. It checks the form, the static appInfo and the
 * files written to the test folder. Dialogs are answered by setting named fields, and the proxy
 * test pairs this with a LocalServer acting as proxy so the fetch requests can be inspected.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace RssGet.Tests
{
	public class WindowTests
	{
		[Fact]
		public void ProgramStartsWithItsMainWindow()
		{
			using (TestFolder folder = new TestFolder())
			{
				string strBase = AppDomain.CurrentDomain.BaseDirectory;
				// The program runs from the temp folder, so the executable, its config, the native
				// library and every DLL beside the tests are copied in.
				foreach (string strName in new[] { "RssGet.exe", "RssGet.exe.config", "libwinapi.so" }) File.Copy(Path.Combine(strBase, strName), folder.PathOf(strName));
				foreach (string strPath in Directory.GetFiles(strBase, "*.dll")) File.Copy(strPath, folder.PathOf(Path.GetFileName(strPath)));
				// Both feeds point at port 1 on the loopback address, where the test starts no
				// server.
				folder.Write("RssGet.opml", string.Format(MainWindow.OPML, "http://127.0.0.1:1/a.xml", "http://127.0.0.1:1/b.xml"));
				ProcessStartInfo start = new ProcessStartInfo("mono", "RssGet.exe");
				start.WorkingDirectory = folder.Root;
				start.UseShellExecute = false;
				start.RedirectStandardError = true;
				using (Process program = Process.Start(start))
				{
					string strWindow = "";
					// Polls up to 100 times, 200 ms apart (about 20 seconds), for a window with
					// the program's title, and stops early if the process exits.
					for (int i = 0; i < 100 && strWindow == "" && !program.HasExited; i++)
					{
						System.Threading.Thread.Sleep(200);
						ProcessStartInfo search = new ProcessStartInfo("xdotool", "search --name \"RssGet ver0.29\"");
						search.UseShellExecute = false;
						search.RedirectStandardOutput = true;
						using (Process xdotool = Process.Start(search)) strWindow = xdotool.StandardOutput.ReadToEnd().Trim();
					}
					// Whether the process still runs is read before it is killed. If it had
					// already exited, its standard error becomes the failure message.
					bool bolRunning = !program.HasExited;
					if (bolRunning) program.Kill();
					Assert.True(bolRunning, program.StandardError.ReadToEnd());
					Assert.NotEqual("", strWindow);
				}
			}
		}

		[Fact]
		public void SaveWritesTheListTheHeadlinesAndTheSettings()
		{
			using (MainWindow window = MainWindow.Open("1|00000001|0|http://127.0.0.1/1|記事"))
			{
				// Removing header.dat first means the file found afterwards was written by this
				// save.
				File.Delete(window.Folder.PathOf("header.dat"));
				window.Form.Width = 900;
				window.Call("menuItemSave_Click", null, EventArgs.Empty);
				Assert.Contains("Width=900", window.Folder.Read("RssGet.ini"));
				Assert.Contains("entry=\"1\"", window.Folder.Read("RssGet.opml"));
				Assert.Contains("http://127.0.0.1/1", window.Folder.Read("header.dat"));
				Assert.Equal("保存しました。", window.Get<StatusBar>("statusBar").Panels[0].Text);
			}
		}

		[Fact]
		public void SettingsDialogAppliesAtOnceAndIsSaved()
		{
			using (MainWindow window = MainWindow.Open("1|00000001|0|http://127.0.0.1/1|記事"))
			{
				MainWindow.Answer(delegate(Form dialog)
				{
					// Opacity is a percentage and the interval is in minutes: 60 shows as 0.6 on
					// the form, and 20 becomes 20 × 60000 = 1,200,000 ms on the timer.
					MainWindow.SetField(dialog, "numOpacity", 60m);
					MainWindow.SetField(dialog, "chkReadInterval", true);
					MainWindow.SetField(dialog, "numInterval", 20m);
					MainWindow.SetField(dialog, "chkTopMost", true);
				});
				window.Call("menuSetting_Click", null, EventArgs.Empty);
				Timer timer = window.Get<Timer>("timer");
				Assert.True(timer.Enabled);
				Assert.Equal(20 * 60000, timer.Interval);
				Assert.Equal(0.6, window.Form.Opacity, 2);
				Assert.True(window.Form.TopMost);
				window.Call("saveData");
				// A fresh AppInfo read from the folder shows the values reached the INI, not just
				// memory.
				AppInfo loaded = new AppInfo(window.Folder.PathOf("RssGet.exe"));
				loaded.getAllInfo();
				Assert.Equal(60, loaded.Opacity);
				Assert.Equal(20, loaded.Interval);
				Assert.True(loaded.ReadInterval);

				// Cancelling must leave the earlier opacity of 60 in place.
				MainWindow.Answer(delegate(Form dialog) { MainWindow.SetField(dialog, "numOpacity", 30m); }, "キャンセル");
				window.Call("menuSetting_Click", null, EventArgs.Empty);
				Assert.Equal(60, WinForm.appInfo.Opacity);
			}
		}

		[Fact]
		public void ProxyChosenInTheDialogCarriesFetchesUntilNoneIsChosen()
		{
			using (LocalServer proxy = new LocalServer())
			using (MainWindow window = MainWindow.Open("1|00000001|0|http://127.0.0.1/1|記事"))
			{
				proxy.Add("/rss.xml", FetchTests.FEED, System.Text.Encoding.UTF8);
				// Proxy is host:port, split here into the two fields the dialog takes.
				string[] hostPort = proxy.Proxy.Split(':');
				MainWindow.Answer(delegate(Form dialog)
				{
					MainWindow.SetField(dialog, "txtHost", hostPort[0]);
					MainWindow.SetField(dialog, "txtPort", hostPort[1]);
					MainWindow.SetField(dialog, "txtUser", "user");
					// The 追加 button puts the host and port into the proxy list before the use box
					// is ticked.
					click(dialog, "追加");
					MainWindow.SetField(dialog, "chkUse", true);
				});
				window.Call("menuItemProxy_Click", null, EventArgs.Empty);
				Assert.True(WinForm.appInfo.UseProxy);
				Assert.Equal(proxy.Proxy, WinForm.appInfo.Proxy);
				Assert.Equal("user", WinForm.appInfo.User);

				TreeNode node = window.Node("1");
				((TreeViewItem)node.Tag).XmlUrl = "http://feeds.test/rss.xml";
				HttpThread thread = new HttpThread();
				thread.Node = node;
				thread.Run();
				Assert.Contains("GET http://feeds.test/rss.xml HTTP/1.1", proxy.Requests);
				// The served feed must yield exactly one new headline.
				Assert.Single(WinForm.headerControl.getNewList());

				MainWindow.Answer(delegate(Form dialog)
				{
					// Reopened, the dialog has the saved proxy selected at index 0.
					Assert.Equal(0, ((ListBox)dialog.GetType().GetField("lstProxy", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(dialog)).SelectedIndex);
					MainWindow.SetField(dialog, "chkUse", false);
				});
				window.Call("menuItemProxy_Click", null, EventArgs.Empty);
				Assert.False(WinForm.appInfo.UseProxy);
				// Turning the proxy off keeps its entry in proxy.xml.
				Assert.Contains("<host>127.0.0.1</host>", window.Folder.Read("proxy.xml"));
			}
		}

		/// <summary>
		/// Looks only one level down, among the children of the dialog's own controls, and clicks
		/// every button whose text matches.
		/// </summary>
		private static void click(Form dialog, string strText)
		{
			foreach (Control control in dialog.Controls)
			{
				foreach (Control button in control.Controls)
				{
					if (button is Button && button.Text == strText) ((Button)button).PerformClick();
				}
			}
		}

		[Fact]
		public void OpmlImportWithANodeSelectedReplacesTheListAndSaysSo()
		{
			using (MainWindow window = MainWindow.Open("1|00000001|0|http://127.0.0.1/1|記事"))
			{
				window.Folder.Write("other.opml", "<opml version=\"1.1\"><body><outline text=\"Tech\">"
					+ "<outline text=\"A\" type=\"rss\" xmlUrl=\"http://127.0.0.1:1/c.xml\" /></outline></body></opml>");
				// The import runs with a node selected, yet the loaded list still begins at the
				// top, with Tech at index 2 after the two special nodes.
				window.Select(window.Tree.Nodes[0]);
				window.Get<OpenFileDialog>("openFileDialog").InitialDirectory = window.Folder.Root;
				MainWindow.Answer(delegate(Form dialog)
				{
					// The empty ComboBox is taken as the file name box; the path is typed there
					// and the dialog is closed with Open.
					foreach (Control control in dialog.Controls)
					{
						if (control is ComboBox && control.Text == "") control.Text = window.Folder.PathOf("other.opml");
					}
				}, "Open");
				window.Call("menuOpmlImport_Click", null, EventArgs.Empty);
				window.WaitForList();
				Assert.Equal("インポートが完了しました。", window.Get<StatusBar>("statusBar").Panels[0].Text);
				Assert.Equal("Tech", window.Tree.Nodes[2].Text);
				Assert.Equal("http://127.0.0.1:1/c.xml", ((TreeViewItem)window.Tree.Nodes[2].Nodes[0].Tag).XmlUrl);
			}
		}

		[Fact]
		public void SiteListAndBrowserPaneCanBeHiddenAndShown()
		{
			using (MainWindow window = MainWindow.Open("1|00000001|0|http://127.0.0.1/1|記事"))
			{
				window.Call("menuShowSiteList_Click", null, EventArgs.Empty);
				Assert.False(window.Get<Panel>("panelTreeView").Visible);
				window.Call("menuShowExplorer_Click", null, EventArgs.Empty);
				Assert.False(window.Get<Panel>("panelBrowser").Visible);
				// With both side panes hidden, the detail pane fills the window.
				Assert.Equal(DockStyle.Fill, window.Get<Panel>("panelDetail").Dock);
				// Each menu item toggles its pane, so a second call shows the pane again.
				window.Call("menuShowSiteList_Click", null, EventArgs.Empty);
				window.Call("menuShowExplorer_Click", null, EventArgs.Empty);
				Assert.True(window.Get<Panel>("panelTreeView").Visible);
				Assert.True(window.Get<Panel>("panelBrowser").Visible);
			}
		}

		[Fact]
		public void BrowserPaneGoesToTheTypedAddressAndBack()
		{
			using (MainWindow window = MainWindow.Open("1|00000001|0|http://127.0.0.1/1|記事"))
			{
				window.Folder.Write("work/one.htm", "ページ一");
				window.Folder.Write("work/two.htm", "ページ二");
				AxSHDocVw.AxWebBrowser browser = window.Get<AxSHDocVw.AxWebBrowser>("axWebBrowser");
				TextBox txtUrl = window.Get<TextBox>("txtUrl");
				txtUrl.Text = window.Folder.PathOf("work/one.htm");
				// Enter in the address box and the Go button both navigate; WaitFor polls until
				// the page text appears.
				window.Call("txtUrl_KeyDown", null, new KeyEventArgs(Keys.Enter));
				Assert.True(window.WaitFor(() => browser.Text.Contains("ページ一")));
				txtUrl.Text = window.Folder.PathOf("work/two.htm");
				window.Call("btnGo_Click", null, EventArgs.Empty);
				Assert.True(window.WaitFor(() => browser.Text.Contains("ページ二")));
				ToolBar toolExp = window.Get<ToolBar>("toolExp");
				// Toolbar buttons 0 and 1 step back and forward between the two pages visited.
				window.Call("toolExp_ButtonClick", null, new ToolBarButtonClickEventArgs(toolExp.Buttons[0]));
				Assert.Contains("ページ一", browser.Text);
				window.Call("toolExp_ButtonClick", null, new ToolBarButtonClickEventArgs(toolExp.Buttons[1]));
				Assert.Contains("ページ二", browser.Text);

				// The popup-block check box writes straight to appInfo, so unticking it makes
				// PopUp false.
				window.Get<CheckBox>("chkBlock").Checked = false;
				Assert.False(WinForm.appInfo.PopUp);
			}
		}

		[Fact]
		public void TrayMenuShowsTheHiddenWindow()
		{
			using (MainWindow window = MainWindow.Open("1|00000001|0|http://127.0.0.1/1|記事"))
			{
				window.Form.Hide();
				// Showing the window from the tray must make the form visible and restore it to
				// the normal state.
				window.Call("menuItemShow_Click", null, EventArgs.Empty);
				Assert.True(window.Form.Visible);
				Assert.Equal(FormWindowState.Normal, window.Form.WindowState);
			}
		}
	}
}
