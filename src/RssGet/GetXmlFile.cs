/*
 * Downloads a channel's feed to a local file and turns its items into stored headlines. getRss
 * fetches XmlUrl and writes the body to the file from getRssFileName only when Last-Modified
 * differs from the channel's stored value. readRssFile then parses that file and passes each item
 * through setNewEntry to the shared HeaderControl, counting the new ones. setItem must supply the
 * channel before either call, since both read its fields; subclasses replace getRss to produce the
 * file another way.
 */
using System;
using System.Xml;
using System.Net;
using System.Collections;
using System.Text;
using System.IO;

namespace RssGet
{
	/// <summary>
	/// GetXmlFile は、RssData を取得するクラスの
	/// ルート クラスです。
	/// </summary>
	public class GetXmlFile
	{
		protected string strRssUrl = null;
		protected string strFileName = null;
		protected TreeViewItem item = null;
		protected Hashtable urlList = null;
		protected WebProxy proxy = null;

		/// <summary>
		/// デフォルト コンストラクタ
		/// </summary>
		public GetXmlFile()
		{
			urlList = new Hashtable();
			proxy = new WebProxy();
		}

		/// <summary>
		/// GetXmlFile のセット 
		/// </summary>
		public void setItem(TreeViewItem aItem)
		{
			item = aItem;
		}

		/// <summary>
		/// メイン クラス
		/// </summary>
		public void run()
		{
		}

		/// <summary>
		/// RssFile を取得
		/// </summary>
		public virtual string getRss()
		{
			HttpWebRequest httpWebRequest = null;
			HttpWebResponse httpWebResponse = null;
			Stream stream = null;
			FileStream fs = null;
			int pointer;
			try
			{
				// プロキシが必要な場合プロキシサーバーを設定（要求の作成より前に）
				WinForm.appInfo.setProxy();

				//Http接続処理
				httpWebRequest = (HttpWebRequest)WebRequest.Create(item.XmlUrl);

				httpWebRequest.UserAgent = WinForm.appInfo.UserAgent;
				httpWebRequest.Timeout = WinForm.appInfo.TimeOut;

				httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
				// Only a 200 response is processed. The Last-Modified header, formatted with
				// DATE_FORMAT, is compared to the channel's stored value; an equal value skips the
				// download, so the existing file stays and readRssFile reads it again.
				if (httpWebResponse.StatusCode == HttpStatusCode.OK)
				{
					//最終更新日チェック
					string strLastModified = string.Format(AppInfo.DATE_FORMAT, httpWebResponse.LastModified);
					if (!strLastModified.Equals(item.LastModified))
					{
						//受信していない場合は書き込みます
						item.LastModified = strLastModified;
						// The stored value is updated before the body is copied, so a failure
						// during the copy still records the new date.
						stream = httpWebResponse.GetResponseStream();
						//書き込みファイルストリームを生成Createで指定
						fs = new FileStream(this.getRssFileName(), FileMode.Create, FileAccess.Write);
						// The file was opened with FileMode.Create, which truncates any earlier
						// download; the body is copied one byte at a time until ReadByte returns
						// -1.
						while ((pointer = stream.ReadByte()) != -1)
						{
							fs.WriteByte(Convert.ToByte(pointer));
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Errors are appended to error.log in the current directory as URL, tab, message,
				// and the message is returned; null means the fetch succeeded or the feed was
				// unchanged.
				StreamWriter sw = new StreamWriter("error.log", true);
				sw.WriteLine(item.XmlUrl + "\t" + ex.Message);
				sw.Close();
				return ex.Message;
			}
			finally
			{
				if (httpWebResponse != null) httpWebResponse.Close();
				if (stream != null) stream.Close();
				if (fs != null) fs.Close();
				if (httpWebRequest != null) httpWebRequest = null;
			}
			return null;
		}

		/// <summary>
		/// FileName をセット
		/// </summary>
		public void setFileName(string aStrFileName)
		{
			this.strFileName = aStrFileName;
		}

		/// <summary>
		/// FileName を取得(蓄積用)
		/// </summary>
		public string getNewFileName()
		{
			string strFileName = null; ;
			try
			{
				strFileName = AppInfo.RSS_FOLDER + item.Entry + "_down.rss";
			}
			catch
			{
				strFileName = AppInfo.RSS_FOLDER + item.Entry + "_down.rss";
			}
			return strFileName;
		}

		/// <summary>
		/// FileName を取得
		/// </summary>
		public string getRssFileName()
		{
			// The name is computed once and cached; setFileName can set it beforehand, otherwise
			// it is RSS_FOLDER + Entry + "_down.rss".
			if (strFileName == null) strFileName = getNewFileName();
			return strFileName;
		}

		/// <summary>
		/// RssFile の読込と処理
		/// </summary>
		public int readRssFile()
		{
			int count = 0;
			XmlTextReader xmlReader = null;
			bool headFlg = false;
			HeaderItem headerItem = new HeaderItem();
			string nodeName = null;

			// Any parse error ends reading silently and returns the count so far. The call after
			// the loop passes the empty HeaderItem left by the last reset, which writeNewRecord
			// rejects for its missing link, so it adds 0.
			try
			{
				xmlReader = new XmlTextReader(getRssFileName());
				// With no resolver, DTDs or external entities referenced by the feed are not
				// fetched.
				xmlReader.XmlResolver = null;
				while (xmlReader.Read())
				{
					switch (xmlReader.NodeType)
					{
						case XmlNodeType.Element:
							// headFlg turns on at an item and off after its closing tag, so
							// channel-level title and link text outside items is ignored. nodeName
							// remembers the latest element so the text that follows goes to the
							// matching field.
							if (xmlReader.Name.Equals("item")) headFlg = true;
							if (headFlg) nodeName = xmlReader.Name;
							break;
						case XmlNodeType.Text:
							if (headFlg)
							{
								// Removing tabs and line breaks keeps each value on one line of
								// the tab-separated header file that HeaderControl writes.
								string value = delChar(xmlReader.Value);

								switch (nodeName)
								{
									case "link":
										headerItem.Link = value;
										break;
									case "title":
										headerItem.Title = value;
										break;
									case "description":
										headerItem.Description = value;
										break;
									case "dc:date":
									case "pubDate":
										headerItem.Date = value;
										break;
									case "dc:subject":
									case "category":
										headerItem.Subject = value;
										break;
									case "dc:creator":
									case "dc:publisher":
										break;
								}
							}
							break;
						case XmlNodeType.CDATA:
							//記事の中だけ読む（題の CDATA は題）
							if (headFlg && nodeName.Equals("title")) headerItem.Title = delChar(xmlReader.Value);
							else if (headFlg) headerItem.CDATA = xmlReader.Value;
							break;
						case XmlNodeType.EndElement:
							// At each closing item the gathered fields are stored and a fresh
							// HeaderItem starts; setNewEntry adds 1 only for a link not seen
							// before.
							if (xmlReader.Name.Equals("item"))
							{
								//新規情報を読み込み
								count += this.setNewEntry(headerItem, item);
								headerItem = new HeaderItem();
								headFlg = false;
							}
							break;
					}
				}
				//新規情報を読み込み
				count += this.setNewEntry(headerItem, item);
			}
			catch
			{
			}
			finally
			{
				if (xmlReader != null) xmlReader.Close();
			}
			return count;
		}

		/// <summary>
		/// 一蘭情報書き込み処理
		/// </summary>
		protected int setNewEntry(HeaderItem headerItem, TreeViewItem item)
		{
			//----生データの蓄積開始----
			headerItem.Entry = item.Entry;
			// Tags the item with the channel's Entry before handing it to HeaderControl, which
			// returns 1 for a newly stored link and 0 otherwise.
			return WinForm.headerControl.writeNewRecord(headerItem);
		}

		/// <summary>
		/// 改行コードの削除
		/// </summary>
		public string delChar(string strTarget)
		{
			// Removes tabs, carriage returns and line feeds, so "a\tb\r\n" becomes "ab".
			StringBuilder sb = new StringBuilder(strTarget);
			sb = sb.Replace("\t", "");
			sb = sb.Replace("\r", "");
			sb = sb.Replace("\n", "");
			return sb.ToString();
		}

	}
}
