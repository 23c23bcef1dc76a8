/*
 * Edits a folder's display name. Setting Item copies the item's Text into the field, and OK writes
 * the field back through setItem.
 */
using System;
using System.Windows.Forms;

namespace RssGet
{
	/// <summary>
	/// CreateFolder は、フォルダの作成・変更画面です。
	/// </summary>
	public class CreateFolder : FormDialog
	{
		private TreeViewItem item = null;
		private System.Windows.Forms.TextBox txtName;

		public CreateFolder()
		{
			txtName = addText("フォルダ名", "");
			addButtons("フォルダ");
		}

		/// <summary>
		/// 編集するフォルダ プロパティ
		/// </summary>
		public TreeViewItem Item
		{
			get
			{
				return item;
			}
			set
			{
				item = value;
				txtName.Text = item.Text;
			}
		}

		protected override void setItem()
		{
			item.Text = txtName.Text;
		}
	}
}
