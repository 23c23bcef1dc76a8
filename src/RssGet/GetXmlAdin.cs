/*
 * Builds an RSS file by scraping an HTML page instead of downloading a feed. The page at the
 * channel's HtmlUrl is fetched, cut down to the block between the configured headline markers, and
 * split into rows by row markers. Each row that yields both a link and a headline becomes an item
 * in an RSS 0.91 document. The document goes to the same file name the base class uses, so
 * readRssFile can read it like a downloaded feed. The method returns null when it finishes.
 */
using System;
using System.Xml;
using System.IO;

namespace RssGet
{
	/// <summary>
	/// GetXmlAdin は、RssFile を生成するクラスの
	/// 派生クラスです。
	/// </summary>
	public class GetXmlAdin : GetXmlFile
	{
		/// <summary>
		/// デフォルト コンストラクタ
		/// </summary>
		public GetXmlAdin()
		{
		}

		/// <summary>
		/// RssFile を取得
		/// </summary>
		public override string getRss()
		{
			int index = 0;
			string data = null;
			string lastModified = null;
			StreamWriter sw = null;
			XmlTextWriter writer = null;
			WebControl webControl = new WebControl();

			// The stored last-modified value is passed by reference to the download; when the
			// download yields null, no file is written.
			lastModified = item.LastModified;
			data = webControl.webDownLoad(item.HtmlUrl, ref lastModified);
			if (data != null)
			{
				try
				{
					//RSSファイルオープン
					sw = new StreamWriter(this.getRssFileName());
					writer = new XmlTextWriter(sw);
					//RSS出力開始
					writeRssHead(writer);
					//開始要素検索
					index = data.IndexOf(item.HeadLineStart);
					// The block is trimmed to the text after HeadLineStart, then cut just after
					// HeadLineEnd so the end marker stays in it; when a marker is not found, data
					// is left as it is.
					if (index > 0) data = data.Substring(index + item.HeadLineStart.Length);
					//終了要素検索
					index = data.IndexOf(item.HeadLineEnd);
					if (index > 0) data = data.Substring(0, index + item.HeadLineEnd.Length);
					//行要素検索
					index = data.IndexOf(item.LineStart);
					// Each pass drops the text through the next LineStart and takes the piece up
					// to and including the next LineEnd as one row; the loop ends when no
					// LineStart remains.
					while (index != -1)
					{
						//行開始要素を取り除く
						data = data.Substring(index + item.LineStart.Length);
						//行終了要素検索
						index = data.IndexOf(item.LineEnd);
						if (index > 0)
						{
							string line;
							string link = null;
							string title = null;
							//街行単位の生データ文書確保
							line = data.Substring(0, index + item.LineEnd.Length);
							// Example with the markers href=" and " for the link and "> and </a>
							// for the headline: the row <a href="x.html">News</a> gives link
							// x.html and title News. A row missing either pair leaves link null
							// and writes no item.
							int intLink = line.IndexOf(item.LinkStart);
							int intNews = line.IndexOf(item.NewsStart);
							//リンク要素と記事の両方がある行だけを読む
							if (intLink >= 0 && line.IndexOf(item.LinkEnd, intLink + item.LinkStart.Length) >= 0
								&& intNews >= 0 && line.IndexOf(item.NewsEnd, intNews + item.NewsStart.Length) >= 0)
							{
								//リンク要素検索
								link = line.Substring(intLink + item.LinkStart.Length);
								link = link.Substring(0, link.IndexOf(item.LinkEnd));
								//記事を検索
								title = line.Substring(intNews + item.NewsStart.Length);
								title = title.Substring(0, title.IndexOf(item.NewsEnd));
							}
							//行終了要素を取り除く
							data = data.Substring(item.LineEnd.Length);
							//RSS出力
							if (link != null) writeRssDetail(writer, title, link);
						}
						//行要素検索
						index = data.IndexOf(item.LineStart);
					}
					//RSS出力終了
					writeRssFoot(writer);
				}
				finally
				{
					if (writer != null) writer.Close();
					if (sw != null) sw.Close();
				}
			}
			return null;
		}

		/// <summary>
		/// RSS 出力用関数
		/// </summary>
		private void writeRssHead(XmlTextWriter writer)
		{
			// Opens rss version 0.91 and its channel, with the channel's title and link taken from
			// the tree item; both stay open until writeRssFoot.
			writer.WriteStartDocument();	//開始:RSS
			writer.WriteStartElement("rss");
			writer.WriteAttributeString("version", "0.91");
			writer.WriteStartElement("channel");
			writer.WriteElementString("title", item.Text);
			writer.WriteElementString("link", item.HtmlUrl);
		}
		/// <summary>
		/// RSS 出力用関数
		/// </summary>
		private void writeRssDetail(XmlTextWriter writer, string strTitle, string strLink)
		{
			writer.WriteStartElement("item");
			writer.WriteElementString("title", strTitle);
			writer.WriteElementString("link", strLink);
			writer.WriteEndElement();
		}
		/// <summary>
		/// RSS 出力用関数
		/// </summary>
		private void writeRssFoot(XmlTextWriter writer)
		{
			// WriteEndDocument also closes the still-open channel and rss elements.
			writer.WriteEndDocument();	//終了:RSS
		}

	}
}
