/*
 * Serves both as one proxy entry, holding host, port, user and password as strings, and as a list
 * of such entries kept in proxyList. readProxyList appends entries parsed from an XML file, and
 * writeProxyList saves the list in the same proxyList, proxy, host, port, user and pass shape, so
 * one can read what the other writes.
 */
using System;
using System.Collections;
using System.Xml;
using System.IO;

namespace RssGet
{
	public class ProxyItem
	{
		//Proxy情報
		private ArrayList proxyList = new ArrayList();

		//Proxyサーバ
		private string strHost = null;
		private string strPort = null;
		private string strUser = null;
		private string strPass = null;

		public ProxyItem()
		{}
		// ホスト属性、ゲッター/セッター 
		public string Host
		{
			get
			{
				return this.strHost;
			}
			set
			{
				this.strHost = value;
			}
		}
		// ポート属性、セッター/ゲッター 
		public string Port
		{
			get
			{
				return this.strPort;
			}
			set
			{
				this.strPort = value;
			}
		}
		// ユーザ属性、ゲッター/セッター 
		public string User
		{
			get
			{
				return this.strUser;
			}
			set
			{
				this.strUser = value;
			}
		}
		// パスワード属性、ゲッター/セッター 
		public string Pass
		{
			get
			{
				return this.strPass;
			}
			set
			{
				this.strPass = value;
			}
		}

		/// <summary>
		/// 追加
		/// </summary>
		/// <param name="item"></param>
		public void add(ProxyItem item)
		{
			// Entries keep insertion order; del, get and mod take zero-based positions and throw
			// when out of range.
			proxyList.Add(item);
		}

		/// <summary>
		/// 削除
		/// </summary>
		/// <param name="index"></param>
		public void del(int index)
		{
			proxyList.RemoveAt(index);
		}

		/// <summary>
		/// 取得
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public ProxyItem get(int index)
		{
			return (ProxyItem)proxyList[index];
		}
	
		/// <summary>
		/// 変更
		/// </summary>
		/// <param name="index"></param>
		/// <param name="item"></param>
		public void mod(int index, ProxyItem item)
		{
			proxyList[index] = item;
		}

		/// <summary>
		/// カウント
		/// </summary>
		/// <returns></returns>
		public int Count()
		{
			return proxyList.Count;
		}
		
		/// <summary>
		/// Proxy情報をXML読込
		/// </summary>
		/// <param name="strFile">XMLファイル名</param>
		public void readProxyList(string strFile)
		{
			// Reads in one pass: a proxy start tag begins a new entry, text under host, port, user
			// or pass fills that field, and the closing proxy tag appends the entry. Entries
			// already in the list are kept.
			XmlTextReader xmlReader = new XmlTextReader(strFile);

			ProxyItem proxy = null;
			string curElement = null;
			// Any error ends reading silently and keeps the entries added so far.
			try
			{
				while (xmlReader.Read())
				{
					XmlNodeType xmlNodeType = xmlReader.NodeType;
					switch (xmlNodeType)
					{
						// 開始要素の時
						case XmlNodeType.Element:
							curElement = xmlReader.Name;
							if(curElement.Equals("proxy")) proxy = new ProxyItem();
							break;
							// テキスト部分の時
						case XmlNodeType.Text:
							string text = xmlReader.Value;
							switch (curElement)
							{
									// ホスト
								case "host":
									proxy.Host = text;
									break;
									// ポート
								case "port":
									proxy.Port = text;
									break;
									// ユーザ
								case "user":
									proxy.User = text;
									break;
									// パスワード
								case "pass":
									proxy.Pass = text;
									break;
							}
							break;
							// 終了要素の時
						case XmlNodeType.EndElement:
							curElement = xmlReader.Name;
							switch (curElement)
							{
									// プロキシー
								case "proxy":
									// The entry is appended only here, so one cut off before its
									// closing tag is dropped.
									proxyList.Add(proxy);
									break;
							}
							break;
						default:
							break;
					}
				}
			}
			catch
			{
			}
			finally
			{
				xmlReader.Close();
			}
		}

		/// <summary>
		/// Proxy情報をXML出力
		/// </summary>
		/// <param name="strFile">XMLファイル名</param>
		public void writeProxyList(string strFile)
		{
			// Writes each entry as a proxy element with host, port, user and pass children, with
			// line breaks as text between them; the password goes out as plain element text.
			// Errors are ignored.
			StreamWriter writer = new StreamWriter(strFile);
			XmlTextWriter xmlWriter = new XmlTextWriter(writer);
			try
			{
				xmlWriter.WriteStartDocument();
				xmlWriter.WriteStartElement("proxyList");
				for(int i = 0;i < proxyList.Count;i++)
				{
					ProxyItem item = (ProxyItem)proxyList[i];
					xmlWriter.WriteStartElement("proxy");
					xmlWriter.WriteString("\r\n");
					xmlWriter.WriteElementString("host", item.Host);
					xmlWriter.WriteString("\r\n");
					xmlWriter.WriteElementString("port", item.Port);
					xmlWriter.WriteString("\r\n");
					xmlWriter.WriteElementString("user", item.User);
					xmlWriter.WriteString("\r\n");
					xmlWriter.WriteElementString("pass", item.Pass);
					xmlWriter.WriteString("\r\n");
					xmlWriter.WriteEndElement();
				}
				xmlWriter.WriteString("\r\n");
				// WriteEndDocument also closes the open proxyList element.
				xmlWriter.WriteEndDocument();
			}
			catch
			{
			}
			finally
			{
				if(writer != null) writer.Close();
				if(xmlWriter != null) xmlWriter.Close();
			}
		}

	}
}
