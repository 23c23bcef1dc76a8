/*
 * Tests the headline list of a MainWindow opened over three stored headlines: Feed1 has B (unread)
 * and A (read), Feed2 has C (unread), and folder node 10 holds both feeds. Tests select tree
 * nodes, call the form's private handlers by reflection, and check list rows, captions, read
 * flags, work/show.htm and the two browser panes. Selecting a node builds the list on a thread, so
 * every selection goes through MainWindow.Select. Results that arrive later are awaited with
 * WaitFor.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace RssGet.Tests
{
	public class ListTests
	{
		/// <summary>
		/// strLink lets a test point headline B at a LocalServer page.
		/// </summary>
		private static MainWindow open(string strLink = "http://127.0.0.1/1")
		{
			return MainWindow.Open(
				"1|00000001|0|" + strLink + "|B記事",
				"1|00000002|1|http://127.0.0.1/2|A記事",
				"2|00000003|0|http://127.0.0.1/3|C記事");
		}

		[Fact]
		public void SelectingNodesListsTheirHeadlinesAndBuildsTheDetailPage()
		{
			using (MainWindow window = open())
			{
				// One of Feed1's two headlines is unread, hence (1).
				Assert.Equal("Feed1(1)", window.Node("1").Text);
				window.Folder.Write("dat/00000001.dat", "<b>本文</b><script>alert(1)</script>");
				window.Select(window.Node("1"));
				Assert.Equal(2, window.List.Items.Count);
				// The detail page has an anchor for each record and includes each record's dat
				// body with its markup.
				Assert.Contains("<a name=\"00000002\">", window.Folder.Read("work/show.htm"));
				Assert.Contains("<b>本文</b></div>", window.Folder.Read("work/show.htm"));
				// A folder node lists the headlines of every channel under it.
				window.Select(window.Node("10"));
				Assert.Equal(3, window.List.Items.Count);

				// After the menuItemListItemMi handler and a fresh selection, folder 10 lists only
				// B and C, the two with status 0.
				window.Call("menuItemListItem", window.Get<MenuItem>("menuItemListItemMi"), EventArgs.Empty);
				window.Select(window.Node("2"));
				window.Select(window.Node("10"));
				Assert.Equal(new[] { "B記事", "C記事" }, new[] { window.List.Items[0].SubItems[1].Text, window.List.Items[1].SubItems[1].Text });
			}
		}

		[Fact]
		public void SelectingAHeadlineMarksItReadAndMovesTheDetailPane()
		{
			using (MainWindow window = open())
			{
				window.Select(window.Node("1"));
				ListViewItem item = window.List.Items[0];
				HeaderItem headline = (HeaderItem)item.Tag;
				// Selecting a row marks it read right away, lowers Feed1's count to 0 and sets the
				// row's font to Regular.
				item.Selected = true;
				Assert.Equal("1", headline.Status);
				Assert.Equal("Feed1(0)", window.Node("1").Text);
				Assert.Equal(FontStyle.Regular, item.Font.Style);
				AxSHDocVw.AxWebBrowser detail = window.Get<AxSHDocVw.AxWebBrowser>("axWebBrowserDetail");
				// The detail pane goes to show.htm with the record as its fragment, which matches
				// the anchor written for that record.
				Assert.True(window.WaitFor(() => detail.LocationURL.EndsWith("show.htm#" + headline.Record)));
				// Selecting a row that is already read leaves the count at 0.
				item.Selected = false;
				window.List.Items[0].Selected = true;
				Assert.Equal("Feed1(0)", window.Node("1").Text);
			}
		}

		[Fact]
		public void OpeningALinkShowsThePageCutBetweenTheChannelMarkers()
		{
			using (LocalServer server = new LocalServer())
			using (MainWindow window = open(server.Url("/page.htm?q='a'")))
			{
				server.Add("/page.htm?q='a'", "<html><div>menu</div><div id='main'>記事の本文<script>alert(1)</script></div><div>foot</div></html>", System.Text.Encoding.UTF8);
				TreeViewItem channel = (TreeViewItem)window.Node("1").Tag;
				// Only the text between ClipStart and ClipEnd is shown, so the menu and footer
				// fall outside it.
				channel.ClipStart = "<div id='main'>";
				channel.ClipEnd = "<div>foot";
				window.Select(window.Node("1"));
				window.List.Items[0].Selected = true;
				window.Call("menuItemOpenLink_Click", null, EventArgs.Empty);
				AxSHDocVw.AxWebBrowser browser = window.Get<AxSHDocVw.AxWebBrowser>("axWebBrowser");
				Assert.True(window.WaitFor(() => browser.Text.Contains("記事の本文")));
				Assert.DoesNotContain("menu", browser.Text);
				Assert.DoesNotContain("foot", browser.Text);
				Assert.DoesNotContain("script", browser.Text);
				// In the BASE tag the quotes are written as &#39;, while txtUrl keeps the link as
				// it stands.
				Assert.Contains("<BASE href='" + server.Url("/page.htm?q=&#39;a&#39;") + "'>", browser.Text);
				Assert.Equal(server.Url("/page.htm?q='a'"), window.Get<TextBox>("txtUrl").Text);

				object o = null;
				// After the browser navigates elsewhere, the title-change handler copies the
				// browser's current URL into txtUrl.
				browser.Navigate(server.Url("/other.htm"), ref o, ref o, ref o, ref o);
				window.Call("axWebBrowser_TitleChange", null, new AxSHDocVw.DWebBrowserEvents2_TitleChangeEvent());
				Assert.Equal(server.Url("/other.htm"), window.Get<TextBox>("txtUrl").Text);
			}
		}

		[Fact]
		public void SelectedHeadlinesAreMarkedReadOrUnreadAndSelectedByState()
		{
			using (MainWindow window = open())
			{
				window.Select(window.Node("10"));
				window.List.Items[0].Selected = true;
				// Ctrl+A selects every row in the list.
				window.Call("rssListView_KeyDown", null, new KeyEventArgs(Keys.Control | Keys.A));
				Assert.Equal(3, window.List.SelectedItems.Count);
				// Marking all read zeroes both feeds. Marking all unread gives Feed1 (2) and 3
				// unread in total.
				window.Call("menuItemSetKi_Click", null, EventArgs.Empty);
				Assert.Equal("Feed1(0)", window.Node("1").Text);
				Assert.Equal("Feed2(0)", window.Node("2").Text);
				window.Call("menuItemSetMi_Click", null, EventArgs.Empty);
				Assert.Equal("Feed1(2)", window.Node("1").Text);
				Assert.Equal(3, WinForm.headerControl.NotReadCount);

				((HeaderItem)window.List.Items[1].Tag).Status = "1";
				window.Call("menuItemSelKi_Click", null, EventArgs.Empty);
				Assert.Single(window.List.SelectedItems);
				Assert.Equal("1", ((HeaderItem)window.List.SelectedItems[0].Tag).Status);
				window.Call("menuItemSelMi_Click", null, EventArgs.Empty);
				Assert.Equal(2, window.List.SelectedItems.Count);
			}
		}

		[Fact]
		public void DeletingHeadlinesAfterConfirmationRemovesThemAndTheirData()
		{
			using (MainWindow window = open())
			{
				window.Folder.Write("dat/00000001.dat", "本文");
				window.Select(window.Node("1"));
				HeaderItem unread = WinForm.headerControl.getItem("http://127.0.0.1/1");
				window.List.Items[0].Selected = true;
				window.List.Items[1].Selected = true;
				// Answer clicks OK on the confirmation, so the Delete key goes ahead.
				MainWindow.Answer(delegate { });
				window.Call("rssListView_KeyDown", null, new KeyEventArgs(Keys.Delete));
				Assert.Empty(window.List.Items);
				// The deleted headline stays in headerControl with DeleteFlg set, and its dat file
				// is removed.
				Assert.Equal("1", unread.DeleteFlg);
				Assert.False(File.Exists(window.Folder.PathOf("dat/00000001.dat")));
				Assert.Equal("Feed1(0)", window.Node("1").Text);
				// Only C is left under folder 10.
				window.Select(window.Node("10"));
				Assert.Single(window.List.Items);
			}
		}

		[Fact]
		public void ColumnClicksSortTheListAndToggleTheOrder()
		{
			using (MainWindow window = open())
			{
				window.Select(window.Node("10"));
				// A first click on column 1 sorts titles ascending. A second click on the same
				// column reverses the order, and the order and column are kept in appInfo. Feed1
				// is then listed B before A.
				window.Call("rssListView_ColumnClick", null, new ColumnClickEventArgs(1));
				Assert.Equal("A記事", window.List.Items[0].SubItems[1].Text);
				Assert.Equal(SortOrder.Ascending, WinForm.appInfo.Sorting);
				window.Call("rssListView_ColumnClick", null, new ColumnClickEventArgs(1));
				Assert.Equal("C記事", window.List.Items[0].SubItems[1].Text);
				Assert.Equal(SortOrder.Descending, WinForm.appInfo.Sorting);
				Assert.Equal(1, WinForm.appInfo.SortColumn);
				window.Select(window.Node("1"));
				Assert.Equal("B記事", window.List.Items[0].SubItems[1].Text);
			}
		}

		[Fact]
		public void SearchListsMatchingHeadlinesUnderTheSearchNode()
		{
			using (MainWindow window = open())
			{
				// The dialog gets the pattern [BC]記事 and the second option in cmbMiKi before OK is
				// clicked.
				MainWindow.Answer(delegate(Form dialog)
				{
					MainWindow.SetField(dialog, "txtKeyword", "[BC]記事");
					((ComboBox)dialog.GetType().GetField("cmbMiKi", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(dialog)).SelectedIndex = 1;
				});
				window.Call("menuItemSearch_Click", null, EventArgs.Empty);
				// The search selects the second root node and fills the search list on a thread;
				// selecting it again after another node lists the same two hits.
				Assert.Same(window.Tree.Nodes[1], window.Tree.SelectedNode);
				Assert.True(window.WaitFor(() => WinForm.thread == null || !WinForm.thread.IsAlive));
				Assert.Equal(2, WinForm.headerControl.getSearchList().Count);
				window.Select(window.Node("1"));
				window.Select(window.Tree.Nodes[1]);
				Assert.Equal(2, window.List.Items.Count);
			}
		}

		[Fact]
		public void HoveringARowShowsItsTitleLinkAndDate()
		{
			using (MainWindow window = open())
			{
				window.Select(window.Node("2"));
				System.Drawing.Rectangle bounds = window.List.Items[0].Bounds;
				// Hovering inside the first row sets the list's tooltip to the title, the link and
				// the first date field of its header.dat line, one per line.
				window.Call("rssListView_MouseMove", window.List, new MouseEventArgs(MouseButtons.None, 0, bounds.X + 5, bounds.Y + 2, 0));
				Assert.Equal("C記事\nhttp://127.0.0.1/3\n2026/08/01 09:00:00", window.Get<ToolTip>("toolTip").GetToolTip(window.List));
			}
		}
	}
}
