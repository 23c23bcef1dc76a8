/*
 * Keeps the in-memory list of all headlines and the views built from it. readHeaderList loads the
 * tab-separated header file, pruning old items by the retention settings, and writeHeaderFile
 * saves the list back; writeNewRecord adds items found in feeds and stores their bodies as .dat
 * files. To show headlines, makeHeaderListInit resets the buffers, then makeHeaderList,
 * makeNewHeaderList or makeSearchHeaderList fill a ListView and an HTML buffer, which
 * getRecordHtml or writeRecordHtml turn into a page. Each headline is identified by its Link:
 * headerListChecker maps it to its index in headerList, and showList maps it to its list row.
 */
using System;
using System.Text;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Threading;
using System.Drawing;
using System.Net;
using Ganss.Xss;

namespace RssGet
{
	/// <summary>
	/// HeaderControl は、ヘッダファイルを操作するクラスです
	/// </summary>
	public class HeaderControl
	{
		//ヘッダデータ管理
		private Hashtable headerListChecker = null;
		/// <summary>
		/// showList maps Link to the ListViewItem built for the current view and is replaced by
		/// makeHeaderListInit.
		/// </summary>
		private Hashtable showList = null;
		/// <summary>
		/// headerList holds every known item in load order, flagged deleted ones included;
		/// headerListChecker maps each Link to its index here.
		/// </summary>
		private ArrayList headerList = null;
		/// <summary>
		/// Items added by writeNewRecord since the last initNewList.
		/// </summary>
		private ArrayList newList = null;
		/// <summary>
		/// Items matched by makeHeaderList in mode 2.
		/// </summary>
		private ArrayList searchList = null;
		/// <summary>
		/// Article HTML for the current view; null until makeHeaderListInit runs.
		/// </summary>
		private StringBuilder showHtml = null;
		private int intNotReadCount = 0;
		private int intListCount = 0;
		/// <summary>
		/// Today's date at midnight, fixed when the instance is created; delHeaderFile measures an
		/// item's age against it.
		/// </summary>
		private DateTime now = DateTime.Parse(String.Format("{0:yyyy/MM/dd}", DateTime.Now));
		// 排他制御の手段 - 複数同時に読み出し可能、書き込みは一つ
		static private ReaderWriterLock rwl1 = new ReaderWriterLock();
		/// <summary>
		/// rwl1 serializes writeNewRecord and rwl2 serializes deleteRecord; both are static, so
		/// every instance shares them.
		/// </summary>
		static private ReaderWriterLock rwl2 = new ReaderWriterLock();
		/// <summary>
		/// writeRecordHtml assigns this shared writer and closes it again.
		/// </summary>
		static public StreamWriter writer = null;
		//記事のスクリプトと実行できるマークアップを取り除く
		static private HtmlSanitizer sanitizer = new HtmlSanitizer();

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public HeaderControl()
		{
			//ヘッダデータ管理配列 初期化
			headerListChecker = new Hashtable();
			headerList = new ArrayList();
			//記事データ同一チェック配列 初期化
			showList = new Hashtable();
			//新着記事データ配列 初期化
			newList = new ArrayList();
			//検索記事データ配列 初期化
			searchList = new ArrayList();
		}

		/// <summary>
		/// ヘッダデータ管理配列 ゲッター/セッター 
		/// </summary>
		public Hashtable getHeaderListChecker()
		{
			return headerListChecker;
		}
		/// <summary>
		/// ヘッダデータ管理配列 ゲッター/セッター 
		/// </summary>
		public ArrayList getHeaderList()
		{
			return headerList;
		}
		/// <summary>
		/// 新着記事データ配列 ゲッター/セッター 
		/// </summary>
		public ArrayList getNewList()
		{
			return newList;
		}
		/// <summary>
		/// 記事データ同一チェック配列 ゲッター/セッター 
		/// </summary>
		public Hashtable getShowList()
		{
			return showList;
		}
		/// <summary>
		/// 検索記事データ配列 ゲッター/セッター 
		/// </summary>
		public ArrayList getSearchList()
		{
			return searchList;
		}
		/// <summary>
		/// 未読記事数 プロパティ
		/// </summary>
		public int NotReadCount
		{
			get
			{
				return this.intNotReadCount;
			}
			set
			{
				this.intNotReadCount = value;
			}
		}
		/// <summary>
		/// 読み取りキー数 プロパティ
		/// </summary>
		public int ListCount
		{
			get
			{
				return this.intListCount;
			}
			set
			{
				this.intListCount = value;
			}
		}
		/// <summary>
		/// 新着記事 配列 初期化
		/// </summary>
		public void initNewList()
		{
			newList = new ArrayList();
		}
		/// <summary>
		/// 検索記事 配列 初期化
		/// </summary>
		public void initSearchList()
		{
			searchList = new ArrayList();
		}

		/// <summary>
		/// ヘッダーファイルデータ読み込みメソッド
		/// </summary>
		public void readHeaderList()
		{
			string strLine = null;
			StreamReader sr = null;
			HeaderItem headerItem = null;
			// Each line holds nine tab-separated fields in the order writeHeaderFile writes them;
			// a missing file or read error ends loading silently with whatever was read.
			try
			{
				sr = new StreamReader(WinForm.appInfo.getRootPath()+AppInfo.HEADER_FILE);
				while ((strLine=sr.ReadLine())!=null)
				{
					string[] wkStr = strLine.Split('\t');
					//項目の足りない行は読み飛ばす
					if(wkStr.Length < 9) continue;
					headerItem = new HeaderItem();
					headerItem.Entry = wkStr[0];
					headerItem.Record = wkStr[1];
					headerItem.Status = wkStr[2];
					headerItem.DeleteFlg = wkStr[3];
					headerItem.Date = wkStr[4];
					headerItem.ReceiveDate = wkStr[5];
					headerItem.Link = wkStr[6];
					headerItem.Title = wkStr[7];
					headerItem.Subject = wkStr[8];
					TreeNode node = ((TreeNode)WinForm.entryList[headerItem.Entry]);
					//削除済みチャンネルのヘッドラインと、読み込み済みのリンクは読み飛ばす
					if(node == null || headerListChecker.Contains(headerItem.Link)) continue;
					TreeViewItem channel = (TreeViewItem)node.Tag;
					// Items kept by delHeaderFile raise the channel's headline count, and its
					// unread count when unread, and update the node caption, e.g. "News(3)". Items
					// it rejects are still added through setItem, so the link stays known and
					// writeHeaderFile writes the line back.
					if(this.delHeaderFile(channel, headerItem))
					{
						//未読ならば未読カウントアップ
						if(headerItem.Status.Equals("0") && headerItem.DeleteFlg.Equals("0")) channel.ReadCount++;
						channel.HeadCount++;
						// チャンネル足すカウント
						node.Text = channel.Text + "(" + channel.ReadCount + ")";
					}
					this.setItem(headerItem);
				}
			}
			catch
			{
			}
			finally
			{
				if(sr!=null) sr.Close();
			}
		}

		/// <summary>
		/// HeaderListのバッファの取得
		/// </summary>
		public void makeHeaderListInit()
		{
			// Must run before the make*HeaderList methods: it gives a fresh showHtml to append to
			// and an empty showList, whose Add rejects a link already present.
			showList = new Hashtable();
			showHtml = new StringBuilder();
			NotReadCount = 0;
			ListCount = 0;
		}

		/// <summary>
		/// HeaderListのバッファの取得
		/// </summary>
		public void makeNewHeaderList(string template, ListView listView)
		{
			//検索用リストからListViewと記事画面を生成
			if(newList == null || newList.Count == 0) return;
			// Only items whose DeleteFlg is "0" are shown; each adds a list row and an article
			// block.
			for(int i = 0;i < newList.Count;i++)
			{
				HeaderItem headerItem = (HeaderItem)newList[i];
				//ListView のアイテムを生成
				if(headerItem.DeleteFlg.Equals("0"))
				{
					//ListView のアイテムを生成
					this.makeList(listView, headerItem);
					//記事画面を生成
					this.makeRecordHtml(template, showHtml, headerItem);
				}
			}
		}
		/// <summary>
		/// HeaderListのバッファの取得
		/// </summary>
		public void makeSearchHeaderList(string template, ListView listView)
		{
			//検索用リストからListViewと記事画面を生成
			if(searchList == null || searchList.Count == 0) return;
			// Rebuilds the view from saved search results without running searchRecord again.
			for(int i = 0;i < searchList.Count;i++)
			{
				HeaderItem headerItem = (HeaderItem)searchList[i];
				//ListView のアイテムを生成
				if(headerItem.DeleteFlg.Equals("0"))
				{
					//ListView のアイテムを生成
					this.makeList(listView, headerItem);
					//記事画面を生成
					this.makeRecordHtml(template, showHtml, headerItem);
				}
			}
		}
		/// <summary>
		/// HeaderListのバッファの取得 
		/// </summary>
		public void makeHeaderList(int mode, string template, ListView listView, HeaderItem selectInfo)
		{
			// lock(this) keeps two builds of the view from interleaving. An exception, such as an
			// invalid search pattern or a link already in showList, ends the loop and leaves the
			// items listed so far.
			lock(this)
			{
				//HeaderListから選択情報に従い ListViewと記事画面を生成
				IEnumerator e = headerList.GetEnumerator();
				try
				{
					while(e.MoveNext()) 
					{
						HeaderItem headerItem = (HeaderItem)e.Current;
						// In mode 2 each match is also saved to searchList, which
						// makeSearchHeaderList replays later.
						if(headerItem.DeleteFlg.Equals("0") && this.searchRecord(headerItem, selectInfo))
						{
							//検索記録を保存
							if(mode == 2) searchList.Add(headerItem);
							//ListView のアイテムを生成
							this.makeList(listView, headerItem);
							//記事画面を生成
							this.makeRecordHtml(template, showHtml, headerItem);
						}
					}
				}
				catch
				{
				}
			}
		}
		/// <summary>
		/// メイン ListView リストの生成 
		/// </summary>
		private void makeList(ListView listView, HeaderItem headerItem)
		{
			//ListViewに追加 情報
			string entryName = WinForm.getEntryName(headerItem.Entry);
			headerItem.EntryName = entryName;
			// Columns are receive date, title, published date, subject and channel name.
			ListViewItem lvi = listView.Items.Add(headerItem.ReceiveDate);
			lvi.SubItems.Add(headerItem.Title);
			lvi.SubItems.Add(headerItem.Date);
			lvi.SubItems.Add(headerItem.Subject);
			lvi.SubItems.Add(entryName);

			//未読ならば 未読フラグ
			if(headerItem.Status.Equals("0"))
			{
				// Unread items get icon 0 and bold text and raise NotReadCount; every listed item
				// raises ListCount.
				lvi.ImageIndex = 0;
				lvi.Font = new Font(lvi.Font.FontFamily, lvi.Font.Size, FontStyle.Bold);
				intNotReadCount++;
			}
			else
			{
				lvi.ImageIndex =  -1;
			}
			intListCount++;
			lvi.Tag = headerItem;
			// Keyed by Link so getListViewItem can find the row later.
			showList.Add(headerItem.Link, lvi);
		}

		/// <summary>
		/// サイト別・キーワード別 検索メソッド
		/// </summary>
		public bool searchRecord(HeaderItem headerItem, HeaderItem selectInfo)
		{
			// ListItemMiKi 2 keeps only unread items (Status "0"), 3 keeps only read ones, and 1
			// or any other value keeps both.
			switch(selectInfo.ListItemMiKi)
			{
				case 1:
					break;
				case 2:
					if(headerItem.Status.Equals("1")) return false;
					break;
				case 3:
					if(headerItem.Status.Equals("0")) return false;
					break;
			}
			// A set Entry decides alone: the item matches only if it belongs to that channel, and
			// the title is not checked.
			if(selectInfo.Entry != null)
			{
				if(selectInfo.Entry.Equals(headerItem.Entry))
				{
					return true;
				}
			}
			else if(selectInfo.Title != null && !selectInfo.Title.Equals(""))
			{
				// The title filter is a regular expression, so "RSS|XML" matches headlines
				// containing either word; with neither filter set, nothing matches.
				Regex re = new Regex(selectInfo.Title);
				//ヘッドラインと比較
				if(re.Match(headerItem.Title).Success)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// ヘッダーファイルデータ書き込みメソッド
		/// </summary>
		public int writeHeaderFile()
		{
			StreamWriter sw = null;
			try
			{
				IEnumerator e = headerList.GetEnumerator();
				// Rewrites the whole file in the nine-field format readHeaderList reads, flagged
				// deleted items included; returns 1 on success and 0 on any error.
				sw = new StreamWriter(WinForm.appInfo.getRootPath()+AppInfo.HEADER_FILE);
				while(e.MoveNext())
				{
					HeaderItem item = (HeaderItem)e.Current;
					sw.WriteLine(
						item.Entry + "\t" +
						item.Record + "\t" +
						item.Status + "\t" +
						item.DeleteFlg + "\t" +
						item.Date + "\t" + 
						item.ReceiveDate + "\t" + 
						item.Link + "\t" + 
						item.Title + "\t" + 
						item.Subject);
				}
				return 1;
			}
			catch
			{
				return 0;
			}
			finally
			{
				if(sw!=null) sw.Close();
			}
		}

		/// <summary>
		/// 古いデータを削除する
		/// </summary>
		public bool delHeaderFile(TreeViewItem entry, HeaderItem headerItem)
		{
			int delKikan = WinForm.appInfo.DelNewsKikan;
			int delKensu = WinForm.appInfo.DelNewsKensu;
			bool delMidoku = WinForm.appInfo.DelNewsMidoku;
			try
			{
				// Unread items are kept unless DelNewsMidoku allows deleting them.
				if(!delMidoku && headerItem.Status.Equals("0")) return true;
				if(delKikan > 0)
				{
					// Age is counted in whole days from the first ten characters of ReceiveDate:
					// with delKikan 7, an item received 10 days before today is deleted and one
					// received 7 days before is kept.
					DateTime before = DateTime.Parse(headerItem.ReceiveDate.Substring(0,10));
					if((int)now.Subtract(before).TotalDays > delKikan)
					{
						this.delDetail(headerItem);
						return false;
					}
				}
				if(delKensu > 0)
				{
					// HeadCount counts this channel's items already kept in file order, so with
					// delKensu 100, every line after the first 100 kept ones is deleted.
					if(entry.HeadCount >= delKensu)
					{
						this.delDetail(headerItem);
						return false;
					}
				}
			}
			catch
			{
				// A bad date or missing value rejects the item without flagging it or removing its
				// data file.
				return false;
			}
			return true;
		}

		/// <summary>
		/// データ削除
		/// </summary>
		public void delDetail(HeaderItem headerItem)
		{
			try
			{
				// Marks the item deleted and removes its body file, Record + ".dat" in
				// DATA_FOLDER; a failed delete is ignored.
				headerItem.DeleteFlg = "1";
				//生データの削除
				string fileName = WinForm.appInfo.getRootPath() + AppInfo.DATA_FOLDER + headerItem.Record + ".dat";
				File.Delete(fileName);
			}
			catch
			{
			}
		}

		/// <summary>
		/// 新規記事を書き込み
		/// </summary>
		public int writeNewRecord(HeaderItem headerItem)
		{
			try
			{
				// The writer lock lets only one caller at a time check and add a link.
				rwl1.AcquireWriterLock(Timeout.Infinite);
				//Title なし 不正記事のチェック
				if(headerItem.Link != null && !headerItem.Link.Equals("") && headerItem.Title != null)
				{
					if(!this.headerListChecker.Contains(headerItem.Link))
					{
						this.setItem(headerItem);
						//新着情報配列に追加処理
						newList.Add(headerItem);
						// A Record number is drawn only for new items; it names the body file.
						headerItem.Record = AppInfo.getNewRecored();

						//生データの蓄積
						if((headerItem.Description == null || headerItem.Description.Equals("")) && (headerItem.CDATA == null || headerItem.CDATA.Equals(""))) return 1;
						StreamWriter sw = null;
						try
						{
							sw = new StreamWriter(WinForm.appInfo.getRootPath() + AppInfo.DATA_FOLDER + headerItem.Record + ".dat");
							if(headerItem.CDATA == null) sw.Write(headerItem.Description);
							else								 sw.Write(headerItem.CDATA);
						}
						catch
						{}
						finally
						{
							if(sw != null) sw.Close();
						}
						return 1;
					}
					return 0;
				}
				return 0;
			}
			catch
			{
				return 0;
			}
			finally
			{
				rwl1.ReleaseWriterLock();
			}
		}

		/// <summary>
		/// 新規記事を書き込み
		/// </summary>
		public int deleteRecord(HeaderItem headerItem)
		{
			try
			{
				// Under its own lock, overwrites the body file of an item that has a title with
				// its Description and a line break; returns 1 then, even if the write failed, and
				// 0 otherwise.
				rwl2.AcquireWriterLock(Timeout.Infinite);
				//Title なし 不正記事のチェック
				if(headerItem.Title != null)
				{
					//生データの蓄積
					StreamWriter sw = null;
					try
					{
						sw = new StreamWriter(WinForm.appInfo.getRootPath() + AppInfo.DATA_FOLDER + headerItem.Record + ".dat");
						sw.WriteLine(headerItem.Description);
					}
					catch
					{}
					finally
					{
						if(sw != null) sw.Close();
					}
					return 1;
				}
				return 0;
			}
			catch
			{
				return 0;
			}
			finally
			{
				rwl2.ReleaseWriterLock();
			}
		}

		/// <summary>
		/// MainRecordHtml をセットする
		/// </summary>
		public void makeRecordHtml( string templateBody, StringBuilder showHtml, HeaderItem headerItem)
		{
			try
			{
				// All placeholders except the record number are HTML-encoded. The body comes from
				// the item's .dat file with line breaks dropped and passes through the sanitizer
				// before insertion; a missing file gives an empty body.
				templateBody = templateBody.Replace("<!--record-->", headerItem.Record);		//RENBAN
				templateBody = templateBody.Replace("<!--site-->"  , WebUtility.HtmlEncode(headerItem.EntryName));	//SITE
				templateBody = templateBody.Replace("<!--header-->", WebUtility.HtmlEncode(headerItem.Title));		//TITLE
				templateBody = templateBody.Replace("<!--link-->"  , WebUtility.HtmlEncode(headerItem.Link));		//LINK
				templateBody = templateBody.Replace("<!--date-->"  , WebUtility.HtmlEncode(headerItem.Date));		//DATE
				StreamReader reader = null;
				string line = null;
				StringBuilder sb = new StringBuilder();
				try
				{
					reader = new StreamReader(WinForm.appInfo.getRootPath()+AppInfo.DATA_FOLDER+headerItem.Record+".dat");
					while((line=reader.ReadLine())!=null)
					{
						sb.Append(line);
					}
				}
				catch
				{}
				finally
				{
					if(reader!=null) reader.Close();
				}
				templateBody = templateBody.Replace("<!--body-->"  , sanitizer.Sanitize(sb.ToString()));			//BODY
				showHtml.Append(templateBody);
			}
			catch
			{
			}
		}

		/// <summary>
		/// MainRecordHtml を取得する
		/// </summary>
		public string getRecordHtml(string templateHead)
		{
			// Wraps the accumulated article blocks in a body element after the given head.
			StringBuilder sb = new StringBuilder();
			sb.Append(templateHead);
			sb.Append("<body>");
			sb.Append(showHtml);
			sb.Append("</body>");

			return sb.ToString();
		}
		public bool writeRecordHtml(string templateHead)
		{
			lock(this)
			{
				try
				{
					// Writes the same page as getRecordHtml, with a base target of _blank added,
					// to SHOW_HTML in the system default encoding; returns false on failure.
					writer = new StreamWriter(WinForm.appInfo.getRootPath()+AppInfo.SHOW_HTML, false, System.Text.Encoding.Default);
					writer.Write(templateHead);
					writer.Write("<base target='_blank'>");
					writer.Write("<body>");
					writer.Write(showHtml);
					writer.Write("</body>");
				}
				catch
				{
					return false;
				}
				finally
				{
					if(writer != null) writer.Close();
					writer = null;
				}
			}
			return true;
		}

		/// <summary>
		/// HeaderItem ゲッター/セッター 
		/// </summary>
		public void setItem(HeaderItem headerItem)
		{
			// headerListChecker.Add throws for a link already present, so callers check Contains
			// first.
			int index = headerList.Add(headerItem);
			headerListChecker.Add(headerItem.Link, index);
		}

		/// <summary>
		/// ListViewItem ゲッター
		/// </summary>
		public ListViewItem getListViewItem(string strKey)
		{
			try
			{
				// The Hashtable indexer yields null for a missing key.
				return (ListViewItem)showList[strKey];
			}
			catch
			{
				return null;
			}
		}
		/// <summary>
		/// HeaderItem ゲッター
		/// </summary>
		public HeaderItem getItem(string strLink)
		{
			try
			{
				// An unknown link makes the unboxing fail, and null is returned.
				int index = (int)headerListChecker[strLink];
				return (HeaderItem)headerList[index];
			}
			catch
			{
				return null;
			}
		}

	}
}
