/*
 * Edits an extended channel that cuts headlines out of an HTML page. It has twelve text fields:
 * name, page URL, and start/end marker pairs for headline, line, link, news and clip. Setting
 * Channel copies each TreeViewItem property into its field, and OK's setItem writes them all back
 * to the same object.
 */
using System;
using System.Windows.Forms;

namespace RssGet
{
	/// <summary>
	/// FormExtChannel は、拡張チャンネル（HTML からヘッドラインを切り出す）の作成・変更画面です。
	/// </summary>
	public class FormExtChannel : FormDialog
	{
		private TreeViewItem channel = null;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.TextBox txtHtmlUrl;
		private System.Windows.Forms.TextBox txtHeadLineStart;
		private System.Windows.Forms.TextBox txtHeadLineEnd;
		private System.Windows.Forms.TextBox txtLineStart;
		private System.Windows.Forms.TextBox txtLineEnd;
		private System.Windows.Forms.TextBox txtLinkStart;
		private System.Windows.Forms.TextBox txtLinkEnd;
		private System.Windows.Forms.TextBox txtNewsStart;
		private System.Windows.Forms.TextBox txtNewsEnd;
		private System.Windows.Forms.TextBox txtClipStart;
		private System.Windows.Forms.TextBox txtClipEnd;

		/// <summary>
		/// Each addText row is 26 px, so the twelve rows end at 12 + 12 × 26 = 324, and the buttons
		/// go below that.
		/// </summary>
		public FormExtChannel()
		{
			txtName = addText("チャンネル名", "");
			txtHtmlUrl = addText("ページの URL", "");
			txtHeadLineStart = addText("ヘッドライン開始", "");
			txtHeadLineEnd = addText("ヘッドライン終了", "");
			txtLineStart = addText("行開始", "");
			txtLineEnd = addText("行終了", "");
			txtLinkStart = addText("リンク開始", "");
			txtLinkEnd = addText("リンク終了", "");
			txtNewsStart = addText("記事開始", "");
			txtNewsEnd = addText("記事終了", "");
			txtClipStart = addText("切り出し開始文字列", "");
			txtClipEnd = addText("切り出し終了文字列", "");
			addButtons("拡張チャンネル");
		}

		/// <summary>
		/// 編集する拡張チャンネル プロパティ
		/// </summary>
		public TreeViewItem Channel
		{
			get
			{
				return channel;
			}
			set
			{
				// Channel must be set before showing. Properties not edited here, such as XmlUrl,
				// keep their values, and edits reach the item only on OK.
				channel = value;
				txtName.Text = channel.Text;
				txtHtmlUrl.Text = channel.HtmlUrl;
				txtHeadLineStart.Text = channel.HeadLineStart;
				txtHeadLineEnd.Text = channel.HeadLineEnd;
				txtLineStart.Text = channel.LineStart;
				txtLineEnd.Text = channel.LineEnd;
				txtLinkStart.Text = channel.LinkStart;
				txtLinkEnd.Text = channel.LinkEnd;
				txtNewsStart.Text = channel.NewsStart;
				txtNewsEnd.Text = channel.NewsEnd;
				txtClipStart.Text = channel.ClipStart;
				txtClipEnd.Text = channel.ClipEnd;
			}
		}

		protected override void setItem()
		{
			channel.Text = txtName.Text;
			channel.HtmlUrl = txtHtmlUrl.Text;
			channel.HeadLineStart = txtHeadLineStart.Text;
			channel.HeadLineEnd = txtHeadLineEnd.Text;
			channel.LineStart = txtLineStart.Text;
			channel.LineEnd = txtLineEnd.Text;
			channel.LinkStart = txtLinkStart.Text;
			channel.LinkEnd = txtLinkEnd.Text;
			channel.NewsStart = txtNewsStart.Text;
			channel.NewsEnd = txtNewsEnd.Text;
			channel.ClipStart = txtClipStart.Text;
			channel.ClipEnd = txtClipEnd.Text;
		}
	}
}
