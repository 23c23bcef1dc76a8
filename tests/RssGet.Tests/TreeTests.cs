/*
 * Drives the main window's tree through its menu, key and drag handlers, then checks the resulting
 * nodes, entry list and saved OPML. Each test opens a window over one or two headline lines. It
 * answers the dialog a handler shows by setting named fields, and finds nodes by entry number with
 * Node. Writing Entry=20 into the INI before items are made lets the test look the new items up as
 * 21, 22 and 23.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace RssGet.Tests
{
	public class TreeTests
	{
		[Fact]
		public void NewChannelExtendedChannelAndFolderAreMadeThroughTheirDialogs()
		{
			using (MainWindow window = MainWindow.Open("2|00000001|0|http://127.0.0.1/1|記事"))
			{
				window.Folder.Write("RssGet.ini", "[Property]\nEntry=20\n");
				window.Tree.SelectedNode = window.Node("10");
				MainWindow.Answer(delegate(Form dialog)
				{
					MainWindow.SetField(dialog, "txtName", "新しいチャンネル");
					MainWindow.SetField(dialog, "txtXmlUrl", "http://127.0.0.1/new.xml");
				});
				window.Call("menuChannel_Click", null, EventArgs.Empty);
				// The new channel gets entry 21, one past the Entry value written into the INI,
				// and lands under the selected folder 10.
				TreeViewItem channel = (TreeViewItem)window.Node("21").Tag;
				Assert.True(channel.IsChannel());
				Assert.Equal("http://127.0.0.1/new.xml", channel.XmlUrl);
				Assert.Same(window.Node("10"), window.Node("21").Parent);

				MainWindow.Answer(delegate(Form dialog)
				{
					MainWindow.SetField(dialog, "txtName", "拡張");
					MainWindow.SetField(dialog, "txtHtmlUrl", "http://127.0.0.1/page.htm");
					MainWindow.SetField(dialog, "txtLineStart", "<li>");
				});
				window.Call("menuExtChannel_Click", null, EventArgs.Empty);
				TreeViewItem page = (TreeViewItem)window.Node("22").Tag;
				Assert.True(page.IsExtChannel());
				Assert.Equal("<li>", page.LineStart);

				window.Tree.SelectedNode = window.Node("10");
				MainWindow.Answer(delegate(Form dialog) { MainWindow.SetField(dialog, "txtName", "下位"); });
				window.Call("menuMakeFolder_Click", null, EventArgs.Empty);
				Assert.True(((TreeViewItem)window.Node("23").Tag).IsFolder());
				Assert.Equal("下位", window.Node("23").Text);

				// Answered with キャンセル, the dialog makes no folder, so folder 10 keeps the five
				// children it had after the three additions.
				MainWindow.Answer(delegate(Form dialog) { MainWindow.SetField(dialog, "txtName", "やめる"); }, "キャンセル");
				window.Call("menuMakeFolder_Click", null, EventArgs.Empty);
				Assert.Equal(5, window.Node("10").Nodes.Count);
			}
		}

		[Fact]
		public void PropertiesChangeTheSelectedItem()
		{
			using (MainWindow window = MainWindow.Open("2|00000001|0|http://127.0.0.1/1|記事"))
			{
				window.Tree.SelectedNode = window.Node("2");
				MainWindow.Answer(delegate(Form dialog) { MainWindow.SetField(dialog, "txtName", "改名"); MainWindow.SetField(dialog, "txtClipStart", "<main>"); });
				window.Call("menuItemProperty_Click", null, EventArgs.Empty);
				// The node text is the new title followed by a count in parentheses; only the
				// title part changes.
				Assert.Equal("改名(1)", window.Node("2").Text);
				Assert.Equal("<main>", ((TreeViewItem)window.Node("2").Tag).ClipStart);
				Assert.Equal("改名", ((TreeViewItem)window.Node("2").Tag).Title);

				window.Tree.SelectedNode = window.Node("10");
				MainWindow.Answer(delegate(Form dialog) { MainWindow.SetField(dialog, "txtName", "フォルダ2"); });
				window.Call("menuItemProperty_Click", null, EventArgs.Empty);
				Assert.Equal("フォルダ2", window.Node("10").Text);
			}
		}

		[Fact]
		public void DeletingAFolderRemovesAllBelowItAndSavesTheList()
		{
			using (MainWindow window = MainWindow.Open("2|00000001|0|http://127.0.0.1/1|記事"))
			{
				window.Tree.SelectedNode = window.Node("10");
				// The dialog opened by the Delete key is answered without changing any field.
				MainWindow.Answer(delegate { });
				window.Call("treeView_KeyDown", null, new KeyEventArgs(Keys.Delete));
				// Only the two special top-level nodes remain, and every entry was removed with
				// the folder.
				Assert.Equal(2, window.Tree.Nodes.Count);
				Assert.Empty(WinForm.entryList);
				Assert.DoesNotContain("Feed1", window.Folder.Read("RssGet.opml"));
			}
		}

		[Fact]
		public void HeadlinesOfADeletedChannelDoNotHideTheOthersAtTheNextStart()
		{
			using (MainWindow window = MainWindow.Open("2|00000001|0|http://127.0.0.1/1|記事", "1|00000002|0|http://127.0.0.1/2|残る記事"))
			{
				window.Tree.SelectedNode = window.Node("2");
				MainWindow.Answer(delegate { });
				window.Call("menuItemDelete_Click", null, EventArgs.Empty);
				window.Call("saveData");
				((TreeViewItem)window.Node("1").Tag).ReadCount = 0;
				WinForm.headerControl = new HeaderControl();
				WinForm.headerControl.readHeaderList();
				Assert.NotNull(WinForm.headerControl.getItem("http://127.0.0.1/2"));
				Assert.Equal("Feed1(1)", window.Node("1").Text);
			}
		}

		[Fact]
		public void DraggingANodeMovesItIntoAFolderOrBesideANode()
		{
			using (MainWindow window = MainWindow.Open("2|00000001|0|http://127.0.0.1/1|記事"))
			{
				TreeView tree = window.Tree;
				TreeNode feed2 = window.Node("2");
				// Dropped at 0.9 of the folder row's height, Feed2 is placed after the folder as a
				// sibling, at index 3.
				window.Call("treeView_DragDrop", tree, drop(tree, feed2, tree.Nodes[2], 0.9));
				Assert.Equal("Feed2(1)", tree.Nodes[3].Text);
				Assert.Same(tree.Nodes[3], window.Node("2"));

				// At mid-height of the folder row the node goes into the folder, which then holds
				// two nodes, and the list is saved.
				window.Call("treeView_DragDrop", tree, drop(tree, window.Node("2"), window.Node("10"), 0.5));
				Assert.Same(window.Node("10"), window.Node("2").Parent);
				Assert.Equal(2, window.Node("10").Nodes.Count);
				Assert.Contains("entry=\"2\"", window.Folder.Read("RssGet.opml"));

				window.Folder.Write("RssGet.ini", "[Property]\nEntry=20\n");
				// A link drag carries text as URL, backslash, title, plus the URL under
				// UniformResourceLocator. The test expects the part after the backslash to become
				// the new node's name.
				DataObject link = new DataObject(DataFormats.Text, "http://127.0.0.1/new.xml\\新しいサイト");
				link.SetData("UniformResourceLocator", "http://127.0.0.1/new.xml");
				// Only the coordinates of this drag are reused: 0.1 of Feed1's row puts the new
				// site just above Feed1.
				DragEventArgs drag = drop(tree, window.Node("1"), window.Node("1"), 0.1);
				MainWindow.Answer(delegate { });
				window.Call("treeView_DragDrop", tree, new DragEventArgs(link, 0, drag.X, drag.Y, DragDropEffects.Link, DragDropEffects.Link));
				TreeNode created = window.Node("1").PrevNode;
				Assert.Equal("新しいサイト", created.Text);
				Assert.Equal("http://127.0.0.1/new.xml", ((TreeViewItem)created.Tag).XmlUrl);
				// The new node must also be registered in the entry list under its own entry.
				Assert.Same(created, WinForm.entryList[((TreeViewItem)created.Tag).Entry]);

				window.Tree.SelectedNode = window.Node("10");
				MainWindow.Answer(delegate(Form dialog) { MainWindow.SetField(dialog, "txtName", "下位"); });
				window.Call("menuMakeFolder_Click", null, EventArgs.Empty);
				TreeNode folder = window.Node("10").LastNode;
				// Mid-height over the new, empty subfolder puts the link inside it as its last
				// child.
				drag = drop(tree, window.Node("1"), folder, 0.5);
				MainWindow.Answer(delegate { });
				window.Call("treeView_DragDrop", tree, new DragEventArgs(link, 0, drag.X, drag.Y, DragDropEffects.Link, DragDropEffects.Link));
				Assert.Equal("新しいサイト", folder.LastNode.Text);

				// Twelve row heights below the folder's top, the point lies past that row, and
				// DragOver must refuse with None.
				drag = drop(tree, window.Node("1"), window.Node("10"), 12);
				window.Call("treeView_DragOver", tree, drag);
				Assert.Equal(DragDropEffects.None, drag.Effect);
			}
		}

		/// <summary>
		/// A drop of node on target at the given fraction of its row height.
		/// </summary>
		private static DragEventArgs drop(TreeView tree, TreeNode node, TreeNode target, double dblAt)
		{
			// x is 2 pixels into the row and y is the given fraction of its height; for example,
			// 0.5 of a 16-pixel row is 8 pixels down. PointToScreen turns this into the screen
			// coordinates that DragEventArgs carries.
			System.Drawing.Rectangle bounds = target.Bounds;
			System.Drawing.Point point = tree.PointToScreen(new System.Drawing.Point(bounds.X + 2, bounds.Y + (int)(bounds.Height * dblAt)));
			return new DragEventArgs(new DataObject(node), 0, point.X, point.Y, DragDropEffects.Move, DragDropEffects.Move);
		}
	}
}
