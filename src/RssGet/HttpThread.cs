/*
 * Fetches one channel: it picks the scraping GetXmlAdin for external channels and the plain
 * downloader otherwise, shows a search icon, downloads, then reads the file and adds the new count
 * to the channel's unread total.
 */
using System.Windows.Forms;

namespace RssGet
{
	/// <summary>
	/// HttpThread は、RSS を取得するクラスです。
	/// </summary>
	public class HttpThread
	{
		private TreeNode node = null;
		private bool freeFlg = true;

		/// <summary>
		/// HttpThread のコンストラクタです。 
		/// </summary>
		public HttpThread()
		{
		}
		/// <summary>
		/// run関数であります。 
		/// </summary>
		public void Run()
		{
			int result = 0;
			this.freeFlg = false;
			GetXmlFile gxf = null;
			// Node must be set before Run, since its Tag supplies the channel.
			TreeViewItem item = (TreeViewItem)this.node.Tag;
			try
			{
				if(item.IsExtChannel()) gxf = new GetXmlAdin();
				else					gxf = new GetXmlFile();
				node.SelectedImageIndex = AppInfo.SEARCH_CHANNEL_ICON;
				node.ImageIndex = AppInfo.SEARCH_CHANNEL_ICON;
				gxf.setItem(item);
				gxf.getRss();
				// The error text from getRss is ignored; readRssFile still reads whatever file is
				// on disk.
				result = gxf.readRssFile();
				item.ReadCount += result;
				//変更があったチャンネルのみカウント変更
				if(result > 0) node.Text = item.Text + "(" + item.ReadCount + ")";
			}
			finally
			{
				node.SelectedImageIndex = AppInfo.DEFAULT_CHANNEL_ICON;
				node.ImageIndex = AppInfo.DEFAULT_CHANNEL_ICON;
				// isFree reports false from the start of Run until here, even after an exception.
				this.freeFlg = true;
			}
		}
		/// <summary>
		/// 処理中確認メソッド
		/// </summary>
		public bool isFree()
		{
			return freeFlg;
		}
		/// <summary>
		/// TreeNode プロパティ
		/// </summary>
		public TreeNode Node
		{
			get{ return node; }
			set{ this.node = value; }
		}
	}
}
