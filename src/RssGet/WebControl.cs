/*
 * Hosts a WebBrowser control and shows either a whole page or a fragment cut from it. The
 * constructor registers this object with the browser as its IInternetSecurityManager. view stores
 * the URL and markers in fields and starts a background thread running viewSub. viewSub either
 * navigates directly, or downloads the page with webDownLoad, trims it between the markers,
 * sanitizes it and writes it into a blank document.
 */
using System;
using System.Text;
using System.Threading;
using System.Runtime.InteropServices;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.ComponentModel;

using AxSHDocVw;
using Ganss.Xss;


namespace RssGet
{
	/// <summary>
	/// WebControl の概要の説明です。
	/// </summary>
	public class WebControl : COM.IServiceProviderForIInternetSecurityManager, COM.IInternetSecurityManager
	{
		#region	Win32API Interop

		[DllImport("wininet.dll" ,CharSet=CharSet.Auto)]
		public static extern bool InternetSetOption(int hInternet, int dwOption, string lpBuffer, int lpdwBufferLength);
		#endregion

		#region IServiceProvider メンバ

		/// <summary>
		/// Hands out this object only when guidService matches IID_IInternetSecurityManager (riid
		/// is not checked); any other service gets null and E_NOINTERFACE.
		/// </summary>
		int COM.IServiceProviderForIInternetSecurityManager.QueryService(ref Guid guidService, ref Guid riid, out COM.IInternetSecurityManager ppvObject)
		{
			ppvObject = null;
			if (guidService == COM.IID_IInternetSecurityManager)
			{
				ppvObject = this;
				return 0;
			}
			return COM.E_NOINTERFACE;
		}

		#endregion
    
		#region IInternetSecurityManager メンバ

		int COM.IInternetSecurityManager.SetSecuritySite(COM.IInternetSecurityMgrSite pSite)
		{
			return COM.INET_E_DEFAULT_ACTION;
		}

		int COM.IInternetSecurityManager.GetSecuritySite(COM.IInternetSecurityMgrSite pSite)
		{
			return COM.INET_E_DEFAULT_ACTION;
		}

		/// <summary>
		/// Sets the zone to local machine even though the return code asks for default handling.
		/// </summary>
		int COM.IInternetSecurityManager.MapUrlToZone(string pwszUrl, out int pdwZone,int dwFlags) 
		{
			pdwZone = (int)COM.URLZONE.URLZONE_LOCAL_MACHINE;
			return COM.INET_E_DEFAULT_ACTION;
		}

		int COM.IInternetSecurityManager.GetSecurityId(string pwszUrl, byte[] pbSecurityId, ref uint pcbSecurityId, uint dwReserved)
		{
			return COM.INET_E_DEFAULT_ACTION;
			
		}
        
		int COM.IInternetSecurityManager.ProcessUrlAction(string pwszUrl, int dwAction, out byte pPolicy, int cbPolicy, byte pContext, int cbContext, int dwFlags, int dwReserved)
		{
			// Answers allow for every action.
			pPolicy = (byte)COM.URLPOLICY_ALLOW;
			return COM.INET_E_DEFAULT_ACTION;
		}

		int COM.IInternetSecurityManager.QueryCustomPolicy(string pwszUrl, ref Guid guidKey, byte ppPolicy, int pcbPolicy, byte pContext, int cbContext, int dwReserved)
		{
			return COM.INET_E_DEFAULT_ACTION;
		}

		int COM.IInternetSecurityManager.SetZoneMapping(int dwZone, string lpszPattern, int dwFlags)
		{
			return COM.INET_E_DEFAULT_ACTION;
		}

		int COM.IInternetSecurityManager.GetZoneMappings(int dwZone, out UCOMIEnumString ppenumString, int dwFlags)
		{
			ppenumString = null;
			return COM.INET_E_DEFAULT_ACTION;
		}

		#endregion
        
		#region 変数
		/// <summary>
		/// Placeholder objects passed by ref as Navigate's flags, target frame, post data and
		/// headers arguments.
		/// </summary>
		private object flags = new object();
		private object tgtFrameName = new object();
		private object postData = new object();
		private object headers = new object();

		private Thread thread = null;
		private AxWebBrowser browser = null;
		private string strUrl = null;
		private string strStart = null;
		private string strEnd = null;

		/// <summary>
		/// viewSub completes this tag with the encoded URL, so relative links in a cut fragment
		/// resolve against the source page.
		/// </summary>
		public static string BASE = "<BASE href='";
		private static ReaderWriterLock rwl1 = new ReaderWriterLock();
		//ページのスクリプトと実行できるマークアップを取り除く
		private static HtmlSanitizer sanitizer = new HtmlSanitizer();

		#endregion
		
		/// <summary>
		/// Asks the ActiveX control's service provider for IProfferService and proffers this object
		/// as the security manager.
		/// </summary>
		public WebControl(AxWebBrowser browser) 
		{
			this.browser = browser;

			COM.IServiceProvider sp = browser.GetOcx() as COM.IServiceProvider;
			object isp;
			sp.QueryService(ref
				COM.SID_SProfferService, ref COM.IID_IProfferService, out isp);
			COM.IProfferService profService = isp as COM.IProfferService;
			int cookie = 0;
			profService.ProfferService(ref
				COM.IID_IInternetSecurityManager, this, ref cookie);
		}
		public WebControl() 
		{
		}
		public void view(string strUrl, string strStart, string strEnd) 
		{
			// Aborting any earlier thread leaves only the latest call writing into the browser.
			if (thread != null) 
			{
				thread.Abort();
			}
			this.strUrl = strUrl;
			this.strStart = strStart;
			this.strEnd = strEnd;
			thread = new Thread(new ThreadStart(this.viewSub));
			thread.IsBackground = true;
			thread.Start();
		}
		
		/// <summary>
		/// Returns the decoded body, or an empty string when the status is not OK or the formatted
		/// Last-Modified equals strLastUpdate. strLastUpdate is updated through ref whenever the
		/// date differs. Exceptions reach the caller after the response is closed.
		/// </summary>
		public string webDownLoad(string strUrl, ref string strLastUpdate)
		{
			HttpWebRequest request = null;
			HttpWebResponse response = null;
			StringBuilder builder = new StringBuilder();
			string strUpdate = null;
			try 
			{
				WinForm.appInfo.setProxy();
				
				request = (HttpWebRequest)WebRequest.Create(strUrl);
				request.UserAgent = WinForm.appInfo.UserAgent;
				request.Method = "GET";

				response = (HttpWebResponse)request.GetResponse();		
				Stream stream = response.GetResponseStream();		

				if (response.StatusCode == HttpStatusCode.OK) 
				{
					strUpdate = String.Format(AppInfo.DATE_FORMAT, response.LastModified);
					if (strLastUpdate == null || !strUpdate.Equals(strLastUpdate))
					{
						strLastUpdate = strUpdate;

						//全体を読んでから文字コードを判定し、一度に変換する
						MemoryStream memory = new MemoryStream();
						stream.CopyTo(memory);
						byte[] buffer  = memory.ToArray();

						TxtEnc txtEncode = new TxtEnc();
						txtEncode.SetByteArray(ref buffer);
						builder.Append(txtEncode.Text);
					}
				}
			}
			finally 
			{
				if (response != null)  response.Close();
				request = null;
			}
			return builder.ToString();
		}
		private void viewSub()
		{
			int startPos = 0;
			int endPos   = 0;
			// Starting from null means webDownLoad never skips the body here for an unchanged
			// date.
			string lastUpdate = null;
			string outputStr = null;

			// Any exception is caught and dropped, ending the thread silently.
			try 
			{
				WinForm.appInfo.setProxy();
				// Without both markers nothing is cut, so the browser loads the URL itself.
				if (strStart == null || strEnd == null || strStart.Equals("") || strEnd.Equals("") ) 
				{
					browser.Navigate(strUrl, ref flags, ref tgtFrameName, ref postData, ref headers);
					return;
				}

				browser.Navigate("about:blank", ref flags, ref tgtFrameName, ref postData, ref headers);

				mshtml.IHTMLDocument2 doc = (mshtml.IHTMLDocument2)browser.Document;
				outputStr = webDownLoad(strUrl,ref lastUpdate);
				if (outputStr != null) 
				{
					// Trimming needs IndexOf above zero, so a missing marker (-1) or one at
					// position 0 leaves the text unchanged. For "abSTARTxyENDq", START at 2 gives
					// "STARTxyENDq", then END at 7 gives "STARTxy".
					if ((startPos =outputStr.IndexOf(strStart))>0) 
					{
						outputStr = outputStr.Substring(startPos);
					}
				
					if ((endPos =outputStr.IndexOf(strEnd))>0) 
					{
						outputStr = outputStr.Substring(0, endPos);
					}
				}
				// HTML-encoding keeps the URL inside the quoted href.
				doc.write(BASE + WebUtility.HtmlEncode(strUrl) + "'>" + sanitizer.Sanitize(outputStr));
			}
			catch 
			{
			}
		}
	}
}
