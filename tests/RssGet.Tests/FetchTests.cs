/*
 * Runs HttpThread against a LocalServer that serves fixed pages, then checks what the shared
 * WinForm statics end up holding: headlines in the HeaderControl new list, bodies under dat,
 * header.dat lines and node captions with unread counts. Channel builds a tree node whose Tag is a
 * TreeViewItem and registers it in WinForm.entryList, and each direct test first resets that table
 * and headerControl. The later tests drive a real MainWindow by reflection. They fetch all sites
 * or only the selected one, step through new headlines with window messages, and check that
 * reading header.dat drops old headlines by age and by count.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace RssGet.Tests
{
	public class FetchTests
	{
		/// <summary>
		/// Two items with distinct links; only the first has a date and only the second a category,
		/// which the fetch test reads back as Subject.
		/// </summary>
		public const string FEED = "<?xml version=\"1.0\" encoding=\"utf-8\"?><rss version=\"2.0\"><channel><title>Feed</title>"
			+ "<item><title>一つ目</title><link>http://127.0.0.1/1</link><description>本文1</description><pubDate>Sat, 01 Aug 2026 09:00:00 GMT</pubDate></item>"
			+ "<item><title>二つ目</title><link>http://127.0.0.1/2</link><description>本文2</description><category>news</category></item>"
			+ "</channel></rss>";

		/// <summary>
		/// Captions the node "Site" plus the entry and registers it in WinForm.entryList under that
		/// entry, the same table MainWindow.Node reads; a later call with the same entry replaces
		/// the earlier node.
		/// </summary>
		public static TreeNode Channel(string strType, string strEntry)
		{
			TreeViewItem item = new TreeViewItem();
			item.Type = strType;
			item.Text = "Site" + strEntry;
			item.Entry = strEntry;
			TreeNode node = new TreeNode(item.Text);
			node.Tag = item;
			WinForm.entryList[strEntry] = node;
			return node;
		}

		[Fact]
		public void FeedFetchStoresNewHeadlinesOnceAndCountsThem()
		{
			using (TestFolder folder = new TestFolder())
			using (LocalServer server = new LocalServer())
			{
				server.Add("/rss.xml", FEED, Encoding.UTF8);
				// entryList and headerControl are static and outlive a test, so each test replaces
				// them before fetching; tests run one at a time because SettingsTests.cs disables
				// parallelization for the assembly.
				WinForm.entryList = new Hashtable();
				WinForm.headerControl = new HeaderControl();
				TreeNode node = Channel("RSS", "1");
				((TreeViewItem)node.Tag).XmlUrl = server.Url("/rss.xml");
				HttpThread thread = new HttpThread();
				thread.Node = node;
				// Run fetches on the test thread itself, so everything it stores can be checked as
				// soon as it returns.
				thread.Run();

				// The caption is the item's Text followed by its unread count in parentheses:
				// "Site1" with two new headlines becomes "Site1(2)".
				Assert.Equal("Site1(2)", node.Text);
				ArrayList newList = WinForm.headerControl.getNewList();
				Assert.Equal(2, newList.Count);
				HeaderItem first = (HeaderItem)newList[0];
				Assert.Equal("一つ目", first.Title);
				// In a fresh folder the record counter starts at 00000001, eight digits
				// zero-padded, and each item's description is written to dat/<record>.dat.
				Assert.Equal("00000001", first.Record);
				Assert.Equal("本文1", folder.Read("dat/00000001.dat"));
				Assert.Equal("news", ((HeaderItem)newList[1]).Subject);
				string strReceived = first.ReceiveDate;
				// Waiting past a full second and reading ReceiveDate again shows that the value is
				// fixed when the headline is stored, not taken from the clock on each read.
				System.Threading.Thread.Sleep(1100);
				Assert.Equal(strReceived, first.ReceiveDate);

				// After the new list is cleared, a second fetch of the same feed adds nothing, so
				// stored headlines are not taken again and the caption stays at (2).
				WinForm.headerControl.initNewList();
				thread.Run();
				Assert.Empty(WinForm.headerControl.getNewList());
				Assert.Equal("Site1(2)", node.Text);

				// writeHeaderFile writes one tab-separated line per headline; the first starts
				// with entry 1, record 00000001 and two zero fields.
				WinForm.headerControl.writeHeaderFile();
				string[] lines = File.ReadAllLines(folder.PathOf("header.dat"));
				Assert.Equal(2, lines.Length);
				Assert.StartsWith("1\t00000001\t0\t0\t", lines[0]);

				// CDATA titles and bodies belong to their item, not to the channel.
				server.Add("/cdata.xml", "<?xml version=\"1.0\" encoding=\"utf-8\"?><rss version=\"2.0\"><channel><title>Feed</title><description><![CDATA[チャンネル]]></description>"
					+ "<item><title><![CDATA[題1]]></title><link>http://127.0.0.1/c1</link><description>本文1</description></item>"
					+ "<item><title>題2</title><link>http://127.0.0.1/c2</link><description><![CDATA[<b>本文2</b>]]></description></item></channel></rss>", Encoding.UTF8);
				// A second channel takes the next records from the same counter, so after records
				// 1 and 2 the CDATA items are stored as 00000003 and 00000004.
				thread.Node = Channel("RSS", "2");
				((TreeViewItem)thread.Node.Tag).XmlUrl = server.Url("/cdata.xml");
				thread.Run();
				Assert.Equal("題1", ((HeaderItem)WinForm.headerControl.getNewList()[0]).Title);
				Assert.Equal("本文1", folder.Read("dat/00000003.dat"));
				// CDATA content is stored as it stands, including any markup inside it.
				Assert.Equal("<b>本文2</b>", folder.Read("dat/00000004.dat"));
			}
		}

		/// <summary>
		/// Runs in a two-byte and a three-byte encoding for Japanese text, so the headline's first
		/// character lands across byte 512 in both.
		/// </summary>
		[Theory]
		[InlineData("shift_jis")]
		[InlineData("utf-8")]
		public void ExtendedChannelCutsHeadlinesOutOfAPage(string strCodec)
		{
			using (TestFolder folder = new TestFolder())
			using (LocalServer server = new LocalServer())
			{
				// The first headline starts at byte 511, so its first character spans byte 512, and a
				// line without a link is skipped.
				string strHead = "<html><body><p>メニュー<a href='/x'>無関係</a></p><!--";
				string strList = "--><ul class='news'><li><a href='http://127.0.0.1/a'>";
				while (Encoding.GetEncoding(strCodec).GetByteCount(strHead + strList) < 511) strHead += "x";
				string strPage = strHead + strList + "最初の記事</a></li><li>広告</li>"
					+ "<li><a href='http://127.0.0.1/b'>次の記事</a></li></ul></body></html>";
				server.Add("/page.htm", strPage, Encoding.GetEncoding(strCodec));
				WinForm.entryList = new Hashtable();
				WinForm.headerControl = new HeaderControl();
				// Type ESS makes HttpThread cut headlines out of HtmlUrl with the marker pairs
				// below instead of reading a feed.
				TreeNode node = Channel("ESS", "7");
				TreeViewItem item = (TreeViewItem)node.Tag;
				item.HtmlUrl = server.Url("/page.htm");
				// Marker pairs: the block lies between HeadLineStart and HeadLineEnd, each row
				// between LineStart and LineEnd, the link between LinkStart and LinkEnd, and the
				// title between NewsStart and NewsEnd, so "'>最初の記事</a>" yields 最初の記事.
				item.HeadLineStart = "<ul class='news'>";
				item.HeadLineEnd = "</ul>";
				item.LineStart = "<li>";
				item.LineEnd = "</li>";
				item.LinkStart = "href='";
				item.LinkEnd = "'";
				item.NewsStart = "'>";
				item.NewsEnd = "</a>";
				HttpThread thread = new HttpThread();
				thread.Node = node;
				thread.Run();

				ArrayList newList = WinForm.headerControl.getNewList();
				Assert.Equal(2, newList.Count);
				Assert.Equal("最初の記事", ((HeaderItem)newList[0]).Title);
				Assert.Equal("http://127.0.0.1/b", ((HeaderItem)newList[1]).Link);
				Assert.Equal("Site7(2)", node.Text);

				// A missing page makes Run throw WebException, and afterwards the thread still
				// reports itself free.
				item.HtmlUrl = server.Url("/gone.htm");
				Assert.Throws<System.Net.WebException>(() => thread.Run());
				Assert.True(thread.isFree());
			}
		}

		/// <summary>
		/// The b copy inserts b after the host in every link, so its headlines differ from a's. No
		/// header.dat is given, so the window starts with no headlines.
		/// </summary>
		private static MainWindow openWithFeeds(LocalServer server)
		{
			server.Add("/a.xml", FEED, Encoding.UTF8);
			server.Add("/b.xml", FEED.Replace("127.0.0.1/", "127.0.0.1/b"), Encoding.UTF8);
			return new MainWindow(string.Format(MainWindow.OPML, server.Url("/a.xml"), server.Url("/b.xml")), null);
		}

		[Fact]
		public void FetchingAllSitesStoresAndCountsTheirNewHeadlines()
		{
			using (LocalServer server = new LocalServer())
			using (MainWindow window = openWithFeeds(server))
			{
				StatusBar statusBar = window.Get<StatusBar>("statusBar");
				// Fetch-all runs off the UI thread; WaitFor pumps messages until the second status
				// panel shows the closing count message.
				window.Call("menuAllExporer_Click", null, EventArgs.Empty);
				Assert.True(window.WaitFor(() => statusBar.Panels[1].Text.EndsWith("件の新着があります。")));
				// Two new headlines from each of the two feeds give 4, with one header.dat line
				// and one dat file for each.
				Assert.Equal("4件の新着があります。", statusBar.Panels[1].Text);
				Assert.Equal("Feed1(2)", window.Node("1").Text);
				Assert.Equal("Feed2(2)", window.Node("2").Text);
				Assert.Equal(4, File.ReadAllLines(window.Folder.PathOf("header.dat")).Length);
				Assert.Equal(4, Directory.GetFiles(window.Folder.PathOf("dat")).Length);

				// Selecting another node first makes selecting the root a real change, and the
				// root then lists all four headlines.
				window.Select(window.Node("1"));
				window.Select(window.Tree.Nodes[0]);
				Assert.Equal(4, window.List.Items.Count);

				// A second fetch-all finds nothing new and leaves Feed1's count unchanged.
				window.Call("menuAllExporer_Click", null, EventArgs.Empty);
				Assert.True(window.WaitFor(() => statusBar.Panels[1].Text == "新着はありません"));
				Assert.Equal("Feed1(2)", window.Node("1").Text);

				TreeViewItem channel = (TreeViewItem)window.Node("2").Tag;
				channel.Type = "ESS";
				channel.HtmlUrl = server.Url("/gone.htm");
				// The panel already shows the no-news text, so it is cleared first to let WaitFor
				// see the third run finish.
				statusBar.Panels[1].Text = "";
				window.Call("menuAllExporer_Click", null, EventArgs.Empty);
				Assert.True(window.WaitFor(() => statusBar.Panels[1].Text == "新着はありません"));
				// Feed2 now points at a missing ESS page; the run still ends normally and the 404
				// error is shown in the first panel.
				Assert.Contains("404", statusBar.Panels[0].Text);
			}
		}

		[Fact]
		public void FetchingTheSelectedChannelRebuildsItsList()
		{
			using (LocalServer server = new LocalServer())
			using (MainWindow window = openWithFeeds(server))
			{
				window.Select(window.Node("2"));
				Assert.Empty(window.List.Items);
				// Double-clicking fetches only the selected channel: the server log shows only
				// /b.xml was requested, and Feed1's caption is not rebuilt.
				window.Call("treeView_DoubleClick", null, EventArgs.Empty);
				Assert.True(window.WaitFor(() => window.List.Items.Count == 2));
				Assert.Equal("2件の新着があります。", window.Get<StatusBar>("statusBar").Panels[0].Text);
				Assert.Equal("Feed1", window.Node("1").Text.Substring(0, 5));
				Assert.Equal(new[] { "/b.xml" }, server.Requests.ConvertAll(r => r.Split(' ')[1]).ToArray());
			}
		}

		[Fact]
		public void HotKeysStepThroughTheNewHeadlinesInBalloons()
		{
			using (LocalServer server = new LocalServer())
			using (MainWindow window = openWithFeeds(server))
			{
				window.Select(window.Node("1"));
				window.Call("treeView_DoubleClick", null, EventArgs.Empty);
				Assert.True(window.WaitFor(() => window.List.Items.Count == 2));
				// A 0x0312 message with id 101 shows a balloon for the first new headline and
				// marks it read.
				object[] message = { Message.Create(window.Form.Handle, 0x0312, (IntPtr)101, IntPtr.Zero) };
				window.Call("WndProc", message);
				HeaderItem first = (HeaderItem)WinForm.newList[0];
				Assert.Equal(first.Link, window.Form.balloon.Link);
				Assert.Equal("1", first.Status);
				// Id 103 moves the balloon to the next new headline, and after the last one it
				// wraps back to the first.
				message[0] = Message.Create(window.Form.Handle, 0x0312, (IntPtr)103, IntPtr.Zero);
				window.Call("WndProc", message);
				Assert.Equal(((HeaderItem)WinForm.newList[1]).Link, window.Form.balloon.Link);
				message[0] = Message.Create(window.Form.Handle, 0x0312, (IntPtr)103, IntPtr.Zero);
				window.Call("WndProc", message);
				Assert.Equal(first.Link, window.Form.balloon.Link);

				// With a list row selected, id 106 moves the selection to the next row and shows
				// that row's link.
				window.List.Items[0].Selected = true;
				message[0] = Message.Create(window.Form.Handle, 0x0312, (IntPtr)106, IntPtr.Zero);
				window.Call("WndProc", message);
				Assert.True(window.List.Items[1].Selected);
				Assert.Equal(((HeaderItem)window.List.Items[1].Tag).Link, window.Form.balloon.Link);
			}
		}

		[Fact]
		public void OldHeadlinesAreDroppedAtStartByAgeAndCount()
		{
			using (TestFolder folder = new TestFolder())
			{
				// Dates in the format that header.dat uses; the old one is 30 days back, past the
				// 10-day limit set below.
				string strOld = DateTime.Now.AddDays(-30).ToString("yyyy/MM/dd HH:mm:ss");
				string strNew = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
				// A short line and a second line with the same link are passed over.
				folder.Write("header.dat", "1\t00000009\n" + "1\t00000001\t1\t0\t\t" + strOld + "\thttp://127.0.0.1/1\t古い既読\t\n"
					+ "1\t00000002\t0\t0\t\t" + strOld + "\thttp://127.0.0.1/2\t古い未読\t\n"
					+ "1\t00000003\t1\t0\t\t" + strNew + "\thttp://127.0.0.1/3\t新しい既読\t\n"
					+ "1\t00000005\t1\t0\t\t" + strNew + "\thttp://127.0.0.1/3\t重複\t\n"
					+ "1\t00000004\t1\t0\t\t" + strNew + "\thttp://127.0.0.1/4\t件数超え\t\n");
				folder.Write("dat/00000001.dat", "本文");
				// With limits of 10 days and 2 headlines: record 1 is old and read, so it is
				// flagged and its dat file removed. Record 2 is old but unread and is kept while
				// DelNewsMidoku is false. Record 3 is kept, and record 4 is flagged as over the
				// count.
				WinForm.appInfo.DelNewsKikan = 10;
				WinForm.appInfo.DelNewsKensu = 2;
				WinForm.entryList = new Hashtable();
				WinForm.headerControl = new HeaderControl();
				TreeNode node = Channel("RSS", "1");
				WinForm.headerControl.readHeaderList();

				Assert.Equal("1", WinForm.headerControl.getItem("http://127.0.0.1/1").DeleteFlg);
				Assert.False(File.Exists(folder.PathOf("dat/00000001.dat")));
				Assert.Equal("0", WinForm.headerControl.getItem("http://127.0.0.1/2").DeleteFlg);
				Assert.Equal("0", WinForm.headerControl.getItem("http://127.0.0.1/3").DeleteFlg);
				Assert.Equal("1", WinForm.headerControl.getItem("http://127.0.0.1/4").DeleteFlg);
				// Only record 2 is left unread, giving Site1(1).
				Assert.Equal("Site1(1)", node.Text);

				// Once DelNewsMidoku is set, reading the same file again also flags the old unread
				// record.
				WinForm.appInfo.DelNewsMidoku = true;
				WinForm.headerControl = new HeaderControl();
				WinForm.headerControl.readHeaderList();
				Assert.Equal("1", WinForm.headerControl.getItem("http://127.0.0.1/2").DeleteFlg);
			}
		}
	}
}
