/*
 * Converts between an OPML site list and a TreeView. openXml rebuilds the tree from the file set
 * by setFileName, and saveXmlFile or exportXmlFile write it back. Each node's Tag holds a
 * TreeViewItem carrying the outline attributes. The two fixed nodes, new and search, are put first
 * on load and left out on save. entryList maps each item's Entry to its node and is rebuilt after
 * every load. setNodeText keeps each channel label showing its unread count.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace RssGet
{
	/// <summary>
	/// XmlTreeView は、サイトリスト（OPML）と TreeView を相互に変換するクラスです。
	/// </summary>
	public class XmlTreeView
	{
		private TreeView treeView = null;
		private string strFileName = null;
		/// <summary>
		/// If two items share an Entry, the later one in tree order replaces the earlier one.
		/// </summary>
		private Hashtable entryList = null;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public XmlTreeView(TreeView aTreeView)
		{
			treeView = aTreeView;
			entryList = new Hashtable();
		}

		/// <summary>
		/// OPML ファイル名の設定
		/// </summary>
		public void setFileName(string aStrFileName)
		{
			strFileName = aStrFileName;
		}

		/// <summary>
		/// OPML ファイルを読み込み、ツリーを作り直す
		/// 先頭には特殊ノード（新着・検索）を置く
		/// </summary>
		public void openXml()
		{
			treeView.BeginUpdate();
			try
			{
				treeView.SelectedNode = null;
				treeView.Nodes.Clear();
				// The fixed nodes are added before loading, so they remain even when the file
				// cannot be read.
				addSpecialNode("新着", "NEW");
				addSpecialNode("検索", "SEA");
				XmlDocument doc = new XmlDocument();
				try
				{
					// Any load failure, including malformed XML, leaves only the fixed nodes. The
					// return still passes through finally, so entryList is rebuilt and EndUpdate
					// runs.
					doc.Load(strFileName);
				}
				catch
				{
					//ファイルが無い場合は特殊ノードのみ
					return;
				}
				// A file without /opml/body loads as just the fixed nodes.
				XmlNode body = doc.SelectSingleNode("/opml/body");
				if (body != null) readOutline(body, treeView.Nodes);
			}
			finally
			{
				rebuildEntryList();
				treeView.EndUpdate();
			}
		}

		/// <summary>
		/// 特殊ノードの追加
		/// </summary>
		private void addSpecialNode(string strText, string strType)
		{
			TreeViewItem item = new TreeViewItem();
			item.Text = strText;
			item.Title = strText;
			item.Type = strType;
			TreeNode node = treeView.Nodes.Add(strText);
			node.ImageIndex = AppInfo.DEFAULT_FOLDER_ICON;
			node.SelectedImageIndex = AppInfo.DEFAULT_FOLDER_ICON;
			node.Tag = item;
		}

		/// <summary>
		/// outline 要素を再帰的にノードへ変換
		/// </summary>
		private void readOutline(XmlNode parent, TreeNodeCollection nodes)
		{
			foreach (XmlNode child in parent.ChildNodes)
			{
				// Comments, text and non-outline elements are skipped, and their children are not
				// searched either.
				if (child.NodeType != XmlNodeType.Element || !child.Name.Equals("outline")) continue;
				TreeViewItem item = new TreeViewItem();
				item.Text = getAttribute(child, "text");
				item.Title = getAttribute(child, "title");
				item.Type = getAttribute(child, "type");
				item.XmlUrl = getAttribute(child, "xmlUrl");
				item.HtmlUrl = getAttribute(child, "htmlUrl");
				item.Version = getAttribute(child, "version");
				item.Description = getAttribute(child, "description");
				item.Entry = getAttribute(child, "entry");
				item.LastModified = getAttribute(child, "lastModified");
				item.ClipStart = getAttribute(child, "clipStart");
				item.ClipEnd = getAttribute(child, "clipEnd");
				item.HeadLineStart = getAttribute(child, "headLineStart");
				item.HeadLineEnd = getAttribute(child, "headLineEnd");
				item.LineStart = getAttribute(child, "lineStart");
				item.LineEnd = getAttribute(child, "lineEnd");
				item.LinkStart = getAttribute(child, "linkStart");
				item.LinkEnd = getAttribute(child, "linkEnd");
				item.NewsStart = getAttribute(child, "newsStart");
				item.NewsEnd = getAttribute(child, "newsEnd");
				// An item without an entry attribute gets a new one. Because writeAttribute saves
				// it, the item keeps that entry across later loads.
				if (item.Entry == null || item.Entry.Equals("")) item.Entry = AppInfo.getNewEntry();

				TreeNode node = nodes.Add(item.Text);
				node.Tag = item;
				if (item.IsFolder())
				{
					node.ImageIndex = AppInfo.DEFAULT_FOLDER_ICON;
					node.SelectedImageIndex = AppInfo.DEFAULT_FOLDER_ICON;
				}
				else
				{
					node.ImageIndex = AppInfo.DEFAULT_CHANNEL_ICON;
					node.SelectedImageIndex = AppInfo.DEFAULT_CHANNEL_ICON;
				}
				// A count of 0 adds nothing and only sets the label; for example, a channel "News"
				// with ReadCount 3 shows "News(3)".
				setNodeText(0, node);
				readOutline(child, node.Nodes);
			}
		}

		private string getAttribute(XmlNode node, string strName)
		{
			XmlAttribute attr = node.Attributes[strName];
			// A missing attribute gives null rather than an empty string, and writeAttribute skips
			// nulls, so absent attributes stay absent on save.
			if (attr == null) return null;
			return attr.Value;
		}

		/// <summary>
		/// エントリー一覧 ゲッター
		/// </summary>
		public Hashtable getEntryList()
		{
			return entryList;
		}

		/// <summary>
		/// エントリー一覧をツリーから作り直す（ノードの移動・削除の後）
		/// </summary>
		public Hashtable rebuildEntryList()
		{
			// A new table is built each time, so a reference obtained earlier from getEntryList no
			// longer reflects the tree.
			entryList = new Hashtable();
			rebuildEntryListSub(treeView.Nodes);
			return entryList;
		}

		private void rebuildEntryListSub(TreeNodeCollection nodes)
		{
			foreach (TreeNode node in nodes)
			{
				TreeViewItem item = (TreeViewItem)node.Tag;
				// Items without an Entry, such as the fixed nodes, are left out. Untagged nodes
				// are skipped, but their children are still visited.
				if (item != null && item.Entry != null) entryList[item.Entry] = node;
				rebuildEntryListSub(node.Nodes);
			}
		}

		/// <summary>
		/// 未読数を加算し、ノードの表示を更新する
		/// </summary>
		public void setNodeText(int intCount, TreeNode node)
		{
			TreeViewItem item = (TreeViewItem)node.Tag;
			// ReadCount accumulates: pass the number of new unread items, a negative number to
			// subtract, or 0 to refresh the label only. The node must carry a TreeViewItem tag.
			item.ReadCount += intCount;
			if (item.IsChannel() || item.IsExtChannel()) node.Text = item.Text + "(" + item.ReadCount + ")";
			else										node.Text = item.Text;
		}

		/// <summary>
		/// 設定されたファイルへ OPML を保存
		/// </summary>
		public void saveXmlFile()
		{
			exportXmlFile(strFileName);
		}

		/// <summary>
		/// 指定されたファイルへ OPML を出力（特殊ノードは出力しない）
		/// </summary>
		public void exportXmlFile(string strFile)
		{
			// XmlTextWriter overwrites an existing file, and Encoding.UTF8 writes a byte order
			// mark. Close in finally releases the file even if writing fails partway.
			XmlTextWriter writer = new XmlTextWriter(strFile, Encoding.UTF8);
			try
			{
				writer.Formatting = Formatting.Indented;
				writer.WriteStartDocument();
				writer.WriteStartElement("opml");
				writer.WriteAttributeString("version", "1.0");
				writer.WriteStartElement("head");
				writer.WriteElementString("title", "RssGet");
				writer.WriteEndElement();
				writer.WriteStartElement("body");
				writeOutline(writer, treeView.Nodes);
				writer.WriteEndElement();
				writer.WriteEndElement();
				writer.WriteEndDocument();
			}
			finally
			{
				writer.Close();
			}
		}

		private void writeOutline(XmlTextWriter writer, TreeNodeCollection nodes)
		{
			foreach (TreeNode node in nodes)
			{
				TreeViewItem item = (TreeViewItem)node.Tag;
				// Fixed and untagged nodes are dropped along with their whole subtrees, since the
				// recursion below is skipped for them.
				if (item == null || item.IsSpecial()) continue;
				writer.WriteStartElement("outline");
				writeAttribute(writer, "text", item.Text);
				writeAttribute(writer, "title", item.Title);
				writeAttribute(writer, "type", item.Type);
				writeAttribute(writer, "xmlUrl", item.XmlUrl);
				writeAttribute(writer, "htmlUrl", item.HtmlUrl);
				writeAttribute(writer, "version", item.Version);
				writeAttribute(writer, "description", item.Description);
				writeAttribute(writer, "entry", item.Entry);
				writeAttribute(writer, "lastModified", item.LastModified);
				writeAttribute(writer, "clipStart", item.ClipStart);
				writeAttribute(writer, "clipEnd", item.ClipEnd);
				writeAttribute(writer, "headLineStart", item.HeadLineStart);
				writeAttribute(writer, "headLineEnd", item.HeadLineEnd);
				writeAttribute(writer, "lineStart", item.LineStart);
				writeAttribute(writer, "lineEnd", item.LineEnd);
				writeAttribute(writer, "linkStart", item.LinkStart);
				writeAttribute(writer, "linkEnd", item.LinkEnd);
				writeAttribute(writer, "newsStart", item.NewsStart);
				writeAttribute(writer, "newsEnd", item.NewsEnd);
				// Children are written before the element is closed, so the nesting in the file
				// matches the tree.
				writeOutline(writer, node.Nodes);
				writer.WriteEndElement();
			}
		}

		private void writeAttribute(XmlTextWriter writer, string strName, string strValue)
		{
			if (strValue != null) writer.WriteAttributeString(strName, strValue);
		}
	}
}
