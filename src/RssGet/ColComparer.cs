/*
 * Orders ListViewItems by the case-insensitive text of one subitem column, in the direction held
 * in Order.
 */
using System.Collections;
using System.Windows.Forms;

namespace RssGet
{
	/// <summary>
	/// ListViewの列でソートするための比較クラス
	/// </summary>
	public class ColComparer : IComparer
	{
		private int ColumnToSort;//ソートする列
		private SortOrder OrderOfSort;//ソート順
		private CaseInsensitiveComparer ObjectCompare;

		public ColComparer()
		{
			ColumnToSort = 0;
			OrderOfSort = SortOrder.None;
			ObjectCompare = new CaseInsensitiveComparer();
		}

		public int Compare(object x, object y)
		{
			int compareResult;
			ListViewItem listviewX = (ListViewItem)x;
			ListViewItem listviewY = (ListViewItem)y;

			// Compares text rather than numbers, so 10 sorts before 9. SortColumn must be a valid
			// subitem index on both items.
			compareResult = ObjectCompare.Compare(listviewX.SubItems[ColumnToSort].Text, listviewY.SubItems[ColumnToSort].Text);

			if (OrderOfSort == SortOrder.Ascending)
			{
				return compareResult;
			}
			else if (OrderOfSort == SortOrder.Descending)
			{
				return -compareResult;
			}
			else
			{
				// With Order set to None, every pair compares as equal.
				return 0;
			}
		}

		public int SortColumn
		{
			get
			{
				return ColumnToSort;
			}
			set
			{
				ColumnToSort = value;
			}
		}

		public SortOrder Order
		{
			get
			{
				return OrderOfSort;
			}
			set
			{
				OrderOfSort = value;
			}
		}
	}
}
