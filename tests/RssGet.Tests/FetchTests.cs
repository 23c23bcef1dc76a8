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
		public const string FEED = "<?xml version=\"1.0\" encoding=\"utf-8\"?><rss version=\"2.0\"><channel><title>Feed</title>"
			+ "<item><title>一つ目</title><link>http://127.0.0.1/1</link><description>本文1</description><pubDate>Sat, 01 Aug 2026 09:00:00 GMT</pubDate></item>"
			+ "<item><title>二つ目</title><link>http://127.0.0.1/2</link><description>本文2</description><category>news</category></item>"
			+ "</channel></rss>";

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
				WinForm.entryList = new Hashtable();
				WinForm.headerControl = new HeaderControl();
				TreeNode node = Channel("RSS", "1");
				((TreeViewItem)node.Tag).XmlUrl = server.Url("/rss.xml");
				HttpThread thread = new HttpThread();
				thread.Node = node;
				thread.Run();

				Assert.Equal("Site1(2)", node.Text);
				ArrayList newList = WinForm.headerControl.getNewList();
				Assert.Equal(2, newList.Count);
				HeaderItem first = (HeaderItem)newList[0];
				Assert.Equal("一つ目", first.Title);
				Assert.Equal("00000001", first.Record);
				Assert.Equal("本文1", folder.Read("dat/00000001.dat"));
				Assert.Equal("news", ((HeaderItem)newList[1]).Subject);

				WinForm.headerControl.initNewList();
				thread.Run();
				Assert.Empty(WinForm.headerControl.getNewList());
				Assert.Equal("Site1(2)", node.Text);

				WinForm.headerControl.writeHeaderFile();
				string[] lines = File.ReadAllLines(folder.PathOf("header.dat"));
				Assert.Equal(2, lines.Length);
				Assert.StartsWith("1\t00000001\t0\t0\t", lines[0]);
			}
		}

		[Theory]
		[InlineData("shift_jis")]
		[InlineData("utf-8")]
		public void ExtendedChannelCutsHeadlinesOutOfAPage(string strCodec)
		{
			using (TestFolder folder = new TestFolder())
			using (LocalServer server = new LocalServer())
			{
				string strPage = "<html><body><p>メニュー<a href='/x'>無関係</a></p><ul class='news'>"
					+ "<li><a href='http://127.0.0.1/a'>最初の記事</a></li>"
					+ "<li><a href='http://127.0.0.1/b'>次の記事</a></li></ul><p>" + new string('-', 600) + "</p></body></html>";
				server.Add("/page.htm", strPage, Encoding.GetEncoding(strCodec));
				WinForm.entryList = new Hashtable();
				WinForm.headerControl = new HeaderControl();
				TreeNode node = Channel("ESS", "7");
				TreeViewItem item = (TreeViewItem)node.Tag;
				item.HtmlUrl = server.Url("/page.htm");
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
			}
		}
	}
}
