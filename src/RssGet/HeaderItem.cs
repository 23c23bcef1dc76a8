/*
 * Holds one headline's fields as strings, shared by the feed reader, the header file and the list
 * view. Status and DeleteFlg start as "0", which the other code treats as unread and not deleted,
 * while "1" marks read and deleted. ListItemMiKi is read only from a selection object passed to
 * searchRecord, where it chooses the read-state filter.
 */
using System;
using System.Windows.Forms;

namespace RssGet
{
	/// <summary>
	/// HeaderItem は、ヘッダ情報を保持するクラスです。
	/// </summary>
	public class HeaderItem
	{
		//個別データ
		protected string strEntry = null;
		protected string strEntryName = null;
		/// <summary>
		/// Names the item's body file in the data folder.
		/// </summary>
		protected string strRecord = null;
		protected string strTitle = null;
		protected string strSubject = null;
		protected string strLink = null;
		protected string strDescription = null;
		/// <summary>
		/// Raw CDATA from the feed item; when set, it is written as the body instead of
		/// Description.
		/// </summary>
		protected string strCDATA = null;
		protected string strDate = null;
		protected string strReceiveDate = null;
		protected string strDeleteFlg = "0";
		protected string strStatus = "0";
		/// <summary>
		/// 0 by default, which searchRecord treats like 1: no read-state filter.
		/// </summary>
		protected int intListItemMiki = 0;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public HeaderItem()
		{
		}
		/// <summary>
		/// ListItem介入情報 ゲッター/セッター 
		/// </summary>
		public int ListItemMiKi
		{
			get
			{
				return this.intListItemMiki;
			}
			set
			{
				this.intListItemMiki = value;
			}
		}
		/// <summary>
		/// entry ゲッター/セッター 
		/// </summary>
		public string Entry
		{
			get
			{
				return this.strEntry;
			}
			set
			{
				this.strEntry = value;
			}
		}
		/// <summary>
		/// entryName ゲッター/セッター 
		/// </summary>
		public string EntryName
		{
			get
			{
				return this.strEntryName;
			}
			set
			{
				this.strEntryName = value;
			}
		}
		/// <summary>
		/// record ゲッター/セッター 
		/// </summary>
		public string Record
		{
			get
			{
				return this.strRecord;
			}
			set
			{
				this.strRecord = value;
			}
		}
		/// <summary>
		/// title ゲッター/セッター 
		/// </summary>
		public string Title
		{
			get
			{
				return this.strTitle;
			}
			set
			{
				this.strTitle = value;
			}
		}
		/// <summary>
		/// subject ゲッター/セッター 
		/// </summary>
		public string Subject
		{
			get
			{
				return this.strSubject;
			}
			set
			{
				this.strSubject = value;
			}
		}
		/// <summary>
		/// link ゲッター/セッター 
		/// </summary>
		public string Link
		{
			get
			{
				return this.strLink;
			}
			set
			{
				this.strLink = value;
			}
		}
		/// <summary>
		/// description ゲッター/セッター 
		/// </summary>
		public string Description
		{
			get
			{
				return this.strDescription;
			}
			set
			{
				this.strDescription = value;
			}
		}
		/// <summary>
		/// CDATA ゲッター/セッター 
		/// </summary>
		public string CDATA
		{
			get
			{
				return this.strCDATA;
			}
			set
			{
				this.strCDATA = value;
			}
		}
		/// <summary>
		/// 記事配信日 ゲッター/セッター 
		/// </summary>
		public string Date
		{
			get
			{
				// Any parseable date is reformatted into DATE_FORMAT on every read, so the stored
				// text stays as received; an unparseable value is returned unchanged, as are null
				// and empty.
				if(strDate != null && !strDate.Equals(""))
				{
					string returnValue = null;
					try
					{
						returnValue = String.Format(AppInfo.DATE_FORMAT, DateTime.Parse(strDate));
					}
					catch
					{
						returnValue = strDate;
					}
					return returnValue;
				}
				return strDate;
			}
			set
			{
				this.strDate = value;
			}
		}
		/// <summary>
		/// 記事受信日 ゲッター/セッター 
		/// </summary>
		public string ReceiveDate
		{
			get
			{
				//未設定なら今を受信日として残す
				if(this.strReceiveDate == null) this.strReceiveDate = String.Format(AppInfo.DATE_FORMAT, DateTime.Now);
				// The first read fixes the value, so an item never given a receive date takes the
				// time it was first read, for example by makeList or writeHeaderFile.
				return strReceiveDate;
			}
			set
			{
				this.strReceiveDate = value;
			}
		}
		/// <summary>
		/// 読了フラグ ゲッター/セッター 
		/// </summary>
		public string Status
		{
			get
			{
				return this.strStatus;
			}
			set
			{
				this.strStatus = value;
			}
		}
		/// <summary>
		/// 削除フラグ ゲッター/セッター 
		/// </summary>
		public string DeleteFlg
		{
			get
			{
				return this.strDeleteFlg;
			}
			set
			{
				this.strDeleteFlg = value;
			}
		}
	}
}
