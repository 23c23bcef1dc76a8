using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace RssGet.Tests
{
	public class ListTests
	{
		private static MainWindow open()
		{
			return new MainWindow(string.Format(MainWindow.OPML, "http://127.0.0.1:1/a.xml", "http://127.0.0.1:1/b.xml"), MainWindow.Header(
				"1|00000001|0|http://127.0.0.1/1|B記事",
				"1|00000002|1|http://127.0.0.1/2|A記事",
				"2|00000003|0|http://127.0.0.1/3|C記事"));
		}

		[Fact]
		public void SelectingNodesListsTheirHeadlinesAndBuildsTheDetailPage()
		{
			using (MainWindow window = open())
			{
				Assert.Equal("Feed1(1)", window.Node("1").Text);
				window.Select(window.Node("1"));
				Assert.Equal(2, window.List.Items.Count);
				Assert.Contains("<a name=\"00000002\">", window.Folder.Read("work/show.htm"));
				window.Select(window.Node("10"));
				Assert.Equal(3, window.List.Items.Count);

				window.Call("menuItemListItem", window.Get<MenuItem>("menuItemListItemMi"), EventArgs.Empty);
				window.Select(window.Node("2"));
				window.Select(window.Node("10"));
				Assert.Equal(new[] { "B記事", "C記事" }, new[] { window.List.Items[0].SubItems[1].Text, window.List.Items[1].SubItems[1].Text });
			}
		}
	}
}
