// 代替（stand-in）: Internet Explorer の WebBrowser ActiveX コントロール（AxSHDocVw.AxWebBrowser）。
// Mono の AxHost は ActiveX を載せられないため、ページを描画しない普通の Windows Forms コントロールです。
// 移動先のアドレス（ローカルファイルならその本文）か、文書に書き込まれた内容を平文で表示します。
// GetOcx は OLE 側として、イベントの接続ポイントと、WebControl のセキュリティマネージャを預かる
// IProfferService を渡します。他のスレッドからの呼び出しは、COM と同じくこのコントロールのスレッドで
// （呼んだスレッドを待たせずに順に）動きます。
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using RssGet;

namespace AxSHDocVw
{
	public delegate void DWebBrowserEvents2_StatusTextChangeEventHandler(object sender, DWebBrowserEvents2_StatusTextChangeEvent e);
	public delegate void DWebBrowserEvents2_CommandStateChangeEventHandler(object sender, DWebBrowserEvents2_CommandStateChangeEvent e);
	public delegate void DWebBrowserEvents2_TitleChangeEventHandler(object sender, DWebBrowserEvents2_TitleChangeEvent e);
	public delegate void DWebBrowserEvents2_DocumentCompleteEventHandler(object sender, DWebBrowserEvents2_DocumentCompleteEvent e);
	public delegate void DWebBrowserEvents2_ProgressChangeEventHandler(object sender, DWebBrowserEvents2_ProgressChangeEvent e);
	public delegate void DWebBrowserEvents2_NewWindow2EventHandler(object sender, DWebBrowserEvents2_NewWindow2Event e);

	public class DWebBrowserEvents2_StatusTextChangeEvent
	{
		public string text;
	}
	public class DWebBrowserEvents2_CommandStateChangeEvent
	{
		public int command;
		public bool enable;
	}
	public class DWebBrowserEvents2_TitleChangeEvent
	{
	}
	public class DWebBrowserEvents2_DocumentCompleteEvent
	{
	}
	public class DWebBrowserEvents2_ProgressChangeEvent
	{
	}
	public class DWebBrowserEvents2_NewWindow2Event
	{
		public object ppDisp;
		public bool cancel;
	}
	public class DWebBrowserEvents2_WindowClosingEvent
	{
		public bool cancel;
	}

	public class AxWebBrowser : TextBox, ISupportInitialize, mshtml.IHTMLDocument2
	{
		private delegate void PageCall(string strText);

		private ArrayList history = new ArrayList();
		private int intHistory = -1;
		private string strLocation = "about:blank";
		private OleObject ocx = new OleObject();
		private ContainerControl containingControl = null;
		private AxHost.State ocxState = null;

		public event DWebBrowserEvents2_StatusTextChangeEventHandler StatusTextChange;
		public event DWebBrowserEvents2_CommandStateChangeEventHandler CommandStateChange;
		public event DWebBrowserEvents2_TitleChangeEventHandler TitleChange;
		public event DWebBrowserEvents2_DocumentCompleteEventHandler DocumentComplete;
		public event DWebBrowserEvents2_ProgressChangeEventHandler ProgressChange;
		public event DWebBrowserEvents2_NewWindow2EventHandler NewWindow2;

		public AxWebBrowser()
		{
			this.Multiline = true;
			this.ReadOnly = true;
			this.ScrollBars = ScrollBars.Vertical;
		}

		public ContainerControl ContainingControl
		{
			get { return containingControl; }
			set { containingControl = value; }
		}

		public AxHost.State OcxState
		{
			get { return ocxState; }
			set { ocxState = value; }
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		public object Application
		{
			get { return this; }
		}

		public object Document
		{
			get { return this; }
		}

		public string LocationURL
		{
			get { return strLocation; }
		}

		public bool Busy
		{
			// This stub always returns false, unlike the WebBrowser control, whose Busy is true
			// while a navigation or download is in progress.
			get { return false; }
		}

		public object GetOcx()
		{
			return ocx;
		}

		public void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers)
		{
			runOnOwnThread(new PageCall(navigateSub), URL);
		}

		public void GoBack()
		{
			if (intHistory > 0) runOnOwnThread(new PageCall(showPage), (string)history[--intHistory]);
		}

		public void GoForward()
		{
			if (intHistory < history.Count - 1) runOnOwnThread(new PageCall(showPage), (string)history[++intHistory]);
		}

		/// <summary>
		/// This stub does nothing here, whereas the WebBrowser control's Stop cancels a pending
		/// navigation or download.
		/// </summary>
		public void Stop()
		{
		}

		public void Refresh2(ref object Level)
		{
			runOnOwnThread(new PageCall(showPage), strLocation);
		}

		/// <summary>
		/// 名前を付けて保存: 表示中の文字列をファイルに書き出します。
		/// </summary>
		public void ExecWB(SHDocVw.OLECMDID cmdID, SHDocVw.OLECMDEXECOPT cmdexecopt, ref object pvaIn, ref object pvaOut)
		{
			// This stub ignores every other command, whereas the WebBrowser control carries out
			// others such as print and refresh.
			if (cmdID != SHDocVw.OLECMDID.OLECMDID_SAVEAS) return;
			SaveFileDialog dlg = new SaveFileDialog();
			if (dlg.ShowDialog() == DialogResult.OK) File.WriteAllText(dlg.FileName, this.Text);
		}

		/// <summary>
		/// IHTMLDocument2.write: 文書に書き込まれた内容を表示に足します。
		/// </summary>
		public void write(params object[] psarray)
		{
			runOnOwnThread(new PageCall(appendText), String.Concat(psarray));
		}

		private void runOnOwnThread(PageCall call, string strText)
		{
			if (this.InvokeRequired) this.BeginInvoke(call, new object[] { strText });
			else call(strText);
		}

		private void navigateSub(string strUrl)
		{
			history.RemoveRange(intHistory + 1, history.Count - intHistory - 1);
			history.Add(strUrl);
			intHistory = history.Count - 1;
			showPage(strUrl);
		}

		/// <summary>
		/// アドレスを表示し、ローカルファイル（# 以降は除く）ならその本文を続けます。
		/// </summary>
		private void showPage(string strUrl)
		{
			strLocation = strUrl;
			string strPath = strUrl.Split('#')[0];
			string strText = strUrl;
			if (File.Exists(strPath)) strText += "\r\n\r\n" + File.ReadAllText(strPath);
			this.Text = strText;
		}

		private void appendText(string strText)
		{
			this.Text += strText;
		}
	}

	/// <summary>
	/// コントロールの OLE 側: イベントの接続ポイントとサービスプロバイダ。
	/// </summary>
	internal class OleObject : UCOMIConnectionPointContainer, COM.IServiceProvider, COM.IProfferService
	{
		private ConnectionPoint point = new ConnectionPoint();
		private Hashtable services = new Hashtable();

		public void FindConnectionPoint(ref Guid riid, out UCOMIConnectionPoint ppCP)
		{
			point.Guid = riid;
			ppCP = point;
		}

		public void EnumConnectionPoints(out UCOMIEnumConnectionPoints ppEnum)
		{
			ppEnum = null;
		}

		public int QueryService(ref Guid guidService, ref Guid riid, out object ppvObject)
		{
			ppvObject = null;
			if (guidService != COM.SID_SProfferService) return COM.E_NOINTERFACE;
			ppvObject = this;
			return 0;
		}

		public int ProfferService(ref Guid guidService, COM.IServiceProviderForIInternetSecurityManager psp, ref int cookie)
		{
			cookie = services.Count + 1;
			services[cookie] = psp;
			return 0;
		}
	}

	/// <summary>
	/// 接続ポイント: Advise されたシンクを Unadvise まで預かります。
	/// </summary>
	internal class ConnectionPoint : UCOMIConnectionPoint
	{
		private Hashtable sinks = new Hashtable();
		private int intCookie = 0;
		public Guid Guid;

		public void GetConnectionInterface(out Guid pIID)
		{
			pIID = Guid;
		}

		public void GetConnectionPointContainer(out UCOMIConnectionPointContainer ppCPC)
		{
			// This stub returns null, whereas a COM connection point returns the container it
			// belongs to.
			ppCPC = null;
		}

		public void Advise(object pUnkSink, out int pdwCookie)
		{
			pdwCookie = ++intCookie;
			sinks[pdwCookie] = pUnkSink;
		}

		public void Unadvise(int dwCookie)
		{
			sinks.Remove(dwCookie);
		}

		public void EnumConnections(out UCOMIEnumConnections ppEnum)
		{
			ppEnum = null;
		}
	}
}
