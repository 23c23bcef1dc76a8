/*
 * Checks that XmlTreeView reads an OPML list into a TreeView, writes it out, and reads the result
 * back unchanged. It also checks that an OPML from elsewhere, without entry numbers, gets numbered
 * channels. Both tests expect the list to open with the 新着 and 検索 nodes first, and getEntryList to
 * map each entry number to its node.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Xunit;

namespace RssGet.Tests
{
	public class XmlTreeViewTests
	{
		[Fact]
		public void SavedTreeOpensAsTheSameTree()
		{
			using (TestFolder folder = new TestFolder())
			{
				folder.Write("RssGet.opml", "<opml version=\"1.0\"><body>"
					+ "<outline text=\"ニュース\" entry=\"3\">"
					+ "<outline text=\"Feed\" title=\"Feed\" type=\"RSS\" xmlUrl=\"http://127.0.0.1/rss.xml\" entry=\"4\" clipStart=\"&lt;p&gt;\" clipEnd=\"&lt;/p&gt;\" lastModified=\"2026/08/01 00:00:00\" />"
					+ "<outline text=\"Page\" type=\"ESS\" htmlUrl=\"http://127.0.0.1/page.htm\" entry=\"5\" headLineStart=\"&lt;ul&gt;\" headLineEnd=\"&lt;/ul&gt;\" lineStart=\"&lt;li&gt;\" lineEnd=\"&lt;/li&gt;\" linkStart=\"href='\" linkEnd=\"'\" newsStart=\"&gt;\" newsEnd=\"&lt;/a\" />"
					+ "</outline></body></opml>");
				TreeView tree = new TreeView();
				XmlTreeView xmlTreeView = new XmlTreeView(tree);
				xmlTreeView.setFileName("RssGet.opml");
				xmlTreeView.openXml();
				// The export must not write the 新着 node out; reopening the file below still brings
				// 新着 and 検索 back first.
				xmlTreeView.exportXmlFile(folder.PathOf("export.opml"));
				Assert.DoesNotContain("NEW", folder.Read("export.opml"));

				xmlTreeView.setFileName(folder.PathOf("export.opml"));
				xmlTreeView.openXml();
				Assert.Equal(new[] { "新着", "検索", "ニュース" }, new[] { tree.Nodes[0].Text, tree.Nodes[1].Text, tree.Nodes[2].Text });
				Assert.True(((TreeViewItem)tree.Nodes[0].Tag).IsNew());
				Assert.True(((TreeViewItem)tree.Nodes[1].Tag).IsSearch());
				TreeNode feed = tree.Nodes[2].Nodes[0];
				TreeViewItem channel = (TreeViewItem)feed.Tag;
				// The node text carries a count in parentheses, zero while no headline is known.
				Assert.Equal("Feed(0)", feed.Text);
				Assert.True(channel.IsChannel());
				Assert.Equal("http://127.0.0.1/rss.xml", channel.XmlUrl);
				Assert.Equal("<p>", channel.ClipStart);
				Assert.Equal("2026/08/01 00:00:00", channel.LastModified);
				TreeViewItem page = (TreeViewItem)tree.Nodes[2].Nodes[1].Tag;
				Assert.True(page.IsExtChannel());
				Assert.Equal("href='", page.LinkStart);
				Assert.Equal("</a", page.NewsEnd);
				Hashtable entryList = xmlTreeView.getEntryList();
				// The three entries are 3, 4 and 5 from the file; the two special nodes take none.
				Assert.Equal(3, entryList.Count);
				Assert.Same(feed, entryList["4"]);

				// setNodeText replaces the count and keeps the title.
				xmlTreeView.setNodeText(2, feed);
				Assert.Equal("Feed(2)", feed.Text);
				feed.Remove();
				// After the node is removed, a rebuilt list no longer has entry 4.
				Assert.False(xmlTreeView.rebuildEntryList().ContainsKey("4"));
			}
		}

		[Fact]
		public void ForeignOpmlGivesChannelsWithNewEntries()
		{
			using (TestFolder folder = new TestFolder())
			{
				folder.Write("other.opml", "<?xml version=\"1.0\"?><opml version=\"1.1\"><head><title>other</title></head><body>"
					+ "<outline text=\"Tech\"><outline text=\"A\" type=\"rss\" xmlUrl=\"http://127.0.0.1/a.xml\" /></outline>"
					+ "<outline text=\"B\" type=\"rss\" xmlUrl=\"http://127.0.0.1/b.xml\" /></body></opml>");
				TreeView tree = new TreeView();
				XmlTreeView xmlTreeView = new XmlTreeView(tree);
				xmlTreeView.setFileName(folder.PathOf("other.opml"));
				xmlTreeView.openXml();
				// Tech and B are the two top-level outlines, placed after 新着 and 検索.
				Assert.Equal(4, tree.Nodes.Count);
				Assert.Equal("検索", tree.Nodes[1].Text);
				TreeViewItem a = (TreeViewItem)tree.Nodes[2].Nodes[0].Tag;
				TreeViewItem b = (TreeViewItem)tree.Nodes[3].Tag;
				Assert.True(((TreeViewItem)tree.Nodes[2].Tag).IsFolder());
				Assert.True(a.IsChannel());
				Assert.Equal("http://127.0.0.1/a.xml", a.XmlUrl);
				// Without entry attributes, numbers are given in document order from 1: the folder
				// Tech, then A inside it, then B.
				Assert.Equal(new[] { "1", "2", "3" }, new[] { ((TreeViewItem)tree.Nodes[2].Tag).Entry, a.Entry, b.Entry });
				Assert.Equal(3, xmlTreeView.getEntryList().Count);
			}
		}
	}
}
