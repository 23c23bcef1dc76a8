/*
 * Collects the conditions for a headline search: a keyword labelled as a regular expression, and
 * whether to search all, unread or read items. After OK these are stored on the HeaderItem
 * returned by Item.
 */
using System;
using System.Windows.Forms;

namespace RssGet
{
	/// <summary>
	/// FormSearch は、ヘッドライン検索の条件入力画面です。
	/// </summary>
	public class FormSearch : FormDialog
	{
		/// <summary>
		/// Created with the form, so if the dialog is cancelled Item still returns a HeaderItem
		/// holding its initial values.
		/// </summary>
		private HeaderItem item = new HeaderItem();
		private System.Windows.Forms.TextBox txtKeyword;
		private System.Windows.Forms.ComboBox cmbMiKi;

		public FormSearch()
		{
			txtKeyword = addText("キーワード（正規表現）", "");
			cmbMiKi = new System.Windows.Forms.ComboBox();
			cmbMiKi.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cmbMiKi.Items.AddRange(new object[] {"全て", "未読", "既読"});
			cmbMiKi.SelectedIndex = 0;
			addRow("対象", cmbMiKi);
			addButtons("ヘッドライン検索");
		}

		/// <summary>
		/// 検索条件 プロパティ（Title にキーワード、ListItemMiKi に 1:全て 2:未読 3:既読）
		/// </summary>
		public HeaderItem Item
		{
			get
			{
				return item;
			}
		}

		protected override void setItem()
		{
			item.Title = txtKeyword.Text;
			item.ListItemMiKi = cmbMiKi.SelectedIndex + 1;
		}
	}
}
