/*
 * Edits an RSS channel's name, feed URL and clip start/end strings. Setting Item fills the four
 * fields from the TreeViewItem, and OK's setItem copies them back onto that same object.
 */
using System;
using System.Windows.Forms;

namespace RssGet
{
	/// <summary>
	/// FormChannel は、チャンネルの作成・変更画面です。
	/// </summary>
	public class FormChannel : FormDialog
	{
		private TreeViewItem item = null;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.TextBox txtXmlUrl;
		private System.Windows.Forms.TextBox txtClipStart;
		private System.Windows.Forms.TextBox txtClipEnd;

		public FormChannel()
		{
			txtName = addText("チャンネル名", "");
			txtXmlUrl = addText("RSS の URL", "");
			txtClipStart = addText("切り出し開始文字列", "");
			txtClipEnd = addText("切り出し終了文字列", "");
			addButtons("チャンネル");
		}

		/// <summary>
		/// 編集するチャンネル プロパティ
		/// </summary>
		public TreeViewItem Item
		{
			get
			{
				return item;
			}
			set
			{
				// Item must be set before the form is shown, because both this setter and setItem
				// dereference it.
				item = value;
				txtName.Text = item.Text;
				txtXmlUrl.Text = item.XmlUrl;
				txtClipStart.Text = item.ClipStart;
				txtClipEnd.Text = item.ClipEnd;
			}
		}

		protected override void setItem()
		{
			item.Text = txtName.Text;
			item.XmlUrl = txtXmlUrl.Text;
			item.ClipStart = txtClipStart.Text;
			item.ClipEnd = txtClipEnd.Text;
		}
	}
}
