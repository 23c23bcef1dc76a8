/*
 * Runs the main window of a feed reader: the constructor loads settings into AppInfo, builds the
 * site tree from an OPML file through XmlTreeView, reads stored headlines into HeaderControl, and
 * prepares the two embedded WebBrowser panes and the hot keys. Selecting a tree node rebuilds the
 * headline list and the detail HTML, while a site search runs HttpThread.Run for each channel
 * through asynchronous delegates spread over slot arrays sized by appInfo.Thread. findThread hands
 * out a free slot, endInvoke frees it, and the completion callbacks toggle a hidden check box so
 * its handler shows a balloon with the new-item count. Most state is shared through public static
 * fields, above all entryList (entry id to TreeNode), headerControl and newList. On close the
 * tree, headlines, layout and settings are all written back.
 */
namespace RssGet
{
	using System;
	using System.IO;
	using System.Diagnostics;
	using System.Drawing;
	using System.Text;
	using System.Collections;
	using System.Resources;
	using System.Runtime.InteropServices;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Threading;

	using mshtml;
    using SHDocVw;

	public class WinForm : System.Windows.Forms.Form, DWebBrowserEvents
	{
		/// <summary>
		/// Index into newList of the headline the tray balloon shows; reset to 0 after every search
		/// and wrapped around by moveBalloon.
		/// </summary>
		public static int intNewListCount = 0;
		/// <summary>
		/// Settings object created in the constructor; window layout, timer, hot keys, sort order
		/// and list filter are all read from it and written back by saveData.
		/// </summary>
		public static AppInfo appInfo = null;
		/// <summary>
		/// Maps an entry id string to its TreeNode. It is rebuilt by xmlTreeView after deletes,
		/// drops and file opens, and selHeader, getEntryName and recordDeleteSub look nodes up
		/// through it.
		/// </summary>
		public static Hashtable entryList = null;
		public static Setting setting = null;
		/// <summary>
		/// Owns the headline records, the unread and total counters and the new-item list; headline
		/// data is written to file after every search and on close.
		/// </summary>
		public static HeaderControl headerControl = null;
		/// <summary>
		/// Last result of headerControl.getNewList(), refreshed by the search callbacks and by
		/// isNewList; the balloon navigates through it.
		/// </summary>
		public static ArrayList newList = null;
		public static ArrayList searchList = null;
		public static bool bolAllExplorer = false;
		public static bool bolSelExplorer = false;
		/// <summary>
		/// List-building thread started by fileExplorer; it is joined before a replacement starts,
		/// so only one exists at a time.
		/// </summary>
		public static Thread thread = null;
		public static Thread searchThread = null;
		/// <summary>
		/// Reallocated by initThread to appInfo.Thread entries alongside the slot arrays.
		/// </summary>
		public static HttpThread[] htt = new HttpThread[10];
		public static Thread[] threadCall2 = null;
		/// <summary>
		/// One delegate per fetch slot wrapping HttpThread.Run. The initial length of 10 is
		/// replaced by initThread with appInfo.Thread entries, and a slot counts as busy while ar
		/// at the same index holds an unfinished result.
		/// </summary>
		public static ThreadCall[] threadCall = new ThreadCall[10];
		/// <summary>
		/// Async result for each fetch slot, parallel to threadCall. The array also serves as the
		/// lock that findThread and endInvoke take before clearing a slot.
		/// </summary>
		public static IAsyncResult[] ar = new IAsyncResult[10];
		/// <summary>
		/// Delegate for the outer search (allExplorerMain or selectExplorerSingle); its EndInvoke
		/// is called from endSearchAll or endSearchSingle.
		/// </summary>
		public static ThreadCaller threadCaller;
		/// <summary>
		/// Slot index that findThread leaves pointing at a free slot; callers read it immediately
		/// after findThread returns.
		/// </summary>
		public static int threadCounter = 0;
		public static int intNewCounter = 0;
		/// <summary>
		/// Result of the outer search; allExplorer and explorerSingle start a new search only when
		/// this is null or completed, so at most one outer search runs at once.
		/// </summary>
		public static IAsyncResult arer;
		/// <summary>
		/// Used to post selectFileExplorer back to the UI thread with Control.BeginInvoke.
		/// </summary>
		public delegate void ThreadComp();
		/// <summary>
		/// Matches HttpThread.Run and is invoked asynchronously once per channel fetch.
		/// </summary>
		public delegate void ThreadCall();
		public delegate void ThreadCaller();

		// SHAutoCompleteフラグ定数
		public enum SHACF
		{
			SHACF_DEFAULT		= 0,	// 現在の設定に基づくデフォルト
			SHACF_FILESYSTEM	= 1,	// ファイルシステムのパス
			SHACF_URLALL		= 6,	// URL_HISTORY と URL_MRU
										//の組み合わせ
			SHACF_URLHISTORY	= 2,	// インターネット上のURLのみ
			SHACF_URLMRU		= 4,	// 最近使用したURLのみ
			SHACF_USETAB		= 8,	// 補完リストの使用を制御する
			SHACF_FILESYS_ONLY	= 16	// SHACF_FILESYSTEM の代わりに使用する
		}

		/// SHAutoComplete の EntryPoint 用
		[DllImport( "SHLWAPI.DLL" )]
		private static extern uint SHAutoComplete( IntPtr hwndEdit, SHACF dwFlags );

		// ホットキー
		private const int WM_HOTKEY = 0x0312;
		/// <summary>
		/// Hot key ids passed to RegisterHotKey and matched in WndProc: 101 shows the current new
		/// headline, 102 and 103 step backward and forward through the new list, 104 opens the
		/// balloon's link, and 105 and 106 move the list selection up and down.
		/// </summary>
		private const uint HK_ID1 = 101;
		private const uint HK_ID2 = 102;
		private const uint HK_ID3 = 103;
		private const uint HK_ID4 = 104;
		private const uint HK_ID5 = 105;
		private const uint HK_ID6 = 106;

		/// <summary>
		/// MOD_KEY is the modifier mask and KEY the virtual-key code, taken from appInfo.CtrlKeyN
		/// and appInfo.KeyN by registHotKey.
		/// </summary>
		[DllImport( "user32.dll" )]
		public static extern int RegisterHotKey( uint hwnd, uint HK_ID, uint MOD_KEY, uint KEY );
		/// <summary>
		/// Called for all six ids by unRegistHotKey, whether or not each id was registered.
		/// </summary>
		[DllImport( "user32.dll" )]
		public static extern int UnregisterHotKey( uint hwnd, uint HK_ID );

		/// <summary>
		/// Connection point for DWebBrowserEvents on axWebBrowser, obtained in the constructor;
		/// cookie identifies the advise and is -1 when none is active, which Dispose checks before
		/// Unadvise.
		/// </summary>
		private System.Runtime.InteropServices.UCOMIConnectionPoint icp;
		private int cookie = -1;
		/// <summary>
		/// Item under the mouse at the previous MouseMove; the tooltip is rebuilt only when the
		/// hovered item changes.
		/// </summary>
		private ListViewItem lastListViewItem = null;
		/// <summary>
		/// Placeholder objects passed by ref to every Navigate call on both browser panes; the same
		/// instances are reused each time.
		/// </summary>
		private object flags = new object();
		private object tgtFrameName = new object();
		private object postData = new object();
		private object headers = new object();
		private System.Windows.Forms.StatusBarPanel statusBarPanel5;
		private System.Windows.Forms.Panel panelWebTool;
		private System.Windows.Forms.Button btnGo;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.ToolBarButton toolBarButton3;
		private System.Windows.Forms.ToolBarButton toolBarButton4;
		private System.Windows.Forms.ToolBarButton toolBarButton5;
		private System.Windows.Forms.ImageList imageList4;
		private System.Windows.Forms.ImageList imageList3;
		private System.Windows.Forms.MenuItem menuItemSearch;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuItem12;
		private System.Windows.Forms.MenuItem menuItemSelAll;
		private System.Windows.Forms.MenuItem menuItemSelKi;
		private System.Windows.Forms.MenuItem menuItemSelMi;
		private System.Windows.Forms.MenuItem menuItemSetKi;
		private System.Windows.Forms.MenuItem menuItemSetMi;
		private System.Windows.Forms.MenuItem menuItem14;
		private System.Windows.Forms.MenuItem menuExtChannel;
		private System.Windows.Forms.MenuItem menuItem17;
		private System.Windows.Forms.MenuItem menuItemProxy;
		private System.Windows.Forms.MenuItem menuItemSetting;
		private System.Windows.Forms.MenuItem menuItemProxySetting;
		private System.Windows.Forms.MenuItem menuItem19;
		private System.Windows.Forms.ToolBar toolExp;
	
		private System.ComponentModel.IContainer components;
		private System.Net.WebClient webClient1;
		private System.Windows.Forms.Panel panelTreeView;
		private System.Windows.Forms.ListView rssListView;
		private System.Windows.Forms.ColumnHeader columnTitle;
		private System.Windows.Forms.ColumnHeader columnDate;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuEnd;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.StatusBar statusBar;
		private System.Windows.Forms.Panel panel5;
		private System.Windows.Forms.TreeView treeView;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Panel panel7;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.ContextMenu treeViewContextMenu;
		private System.Windows.Forms.MenuItem menuOpen;
		private System.Windows.Forms.MenuItem menuItem6;
		/// <summary>
		/// Recreated by every initListView call, so the sort column and order have to be set again
		/// from appInfo after each rebuild.
		/// </summary>
		private ColComparer lvwColumnSorter;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ColumnHeader columnSite;
		private System.Windows.Forms.ColumnHeader columnReceive;
		private System.Windows.Forms.ImageList imageList2;
		private System.Windows.Forms.StatusBarPanel statusBarPanel1;
		private System.Windows.Forms.StatusBarPanel statusBarPanel2;
		private System.Windows.Forms.StatusBarPanel statusBarPanel3;
		private System.Windows.Forms.MenuItem menuItemNew;
		private System.Windows.Forms.MenuItem menuChannel;
		private System.Windows.Forms.MenuItem menuMakeFolder;
		private System.Windows.Forms.MenuItem menuItemDelete;
		private System.Windows.Forms.MenuItem menuItem16;
		private System.Windows.Forms.MenuItem menuItemProperty;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuShowSiteList;
		private System.Windows.Forms.MenuItem menuShowExplorer;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.MenuItem menuAllExporer;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.NotifyIcon notifyIcon;
		private System.Windows.Forms.ContextMenu notifyMenu;
		private System.Windows.Forms.MenuItem menuItemShow;
		private System.Windows.Forms.MenuItem menuItemExplorer;
		private System.Windows.Forms.MenuItem menuItemEnd;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.MenuItem menuSiteExp;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuSelExplorer;
		private System.Windows.Forms.StatusBarPanel statusBarPanel4;
		private System.Windows.Forms.ContextMenu listViewContextMenu;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.Panel panel6;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItemOpenLink;
		private System.Windows.Forms.MenuItem menuItemDelItem;
		private System.Windows.Forms.MenuItem menuItem11;
		private System.Windows.Forms.MenuItem menuItem13;
		private System.Windows.Forms.MenuItem menuSetting;
		/// <summary>
		/// Fires allExplorer periodically when appInfo.ReadInterval is on; its interval is
		/// appInfo.Interval minutes converted to milliseconds.
		/// </summary>
		private System.Windows.Forms.Timer timer;
		private System.Windows.Forms.ColumnHeader columnSubject;
		private System.Windows.Forms.MenuItem menuItemListView;
		private System.Windows.Forms.MenuItem menuItemListItemAll;
		private System.Windows.Forms.MenuItem menuItemListItemMi;
		private System.Windows.Forms.MenuItem menuItemListItemKi;
		private System.Windows.Forms.MenuItem menuItemSave;
		private System.Windows.Forms.MenuItem menuItem9;

		//マウスジェスチャー用
		private WebControl webControl = null;
		/// <summary>
		/// Document coordinates where the current gesture step started; set on right-button down
		/// and moved forward after each detected horizontal or vertical step.
		/// </summary>
		private int preX = 0;
		private int preY = 0;
		/// <summary>
		/// Minimum movement along one axis, in document coordinates, before a gesture step counts:
		/// with rate 5 a move of 6 counts and a move of 5 does not.
		/// </summary>
		private int rate = 5;
		/// <summary>
		/// True between a right-button down and any button up in the document; document_OnMouseMove
		/// does nothing while it is false.
		/// </summary>
		private bool bolMouse = false;
		/// <summary>
		/// Direction of the last detected gesture step: after a step exactly one of the four flags
		/// is true, and all four are cleared on button down and up.
		/// </summary>
		private bool bolPreMouseLeft = false;
		private bool bolPreMouseRight = false;
		private bool bolPreMouseDown = false;
		private bool bolPreMouseUp = false;
		//探索終了通知用
		private System.Windows.Forms.CheckBox chkSearchEnd;
		//OPML、opmlImportExport
		private System.Windows.Forms.MenuItem menuOpmlImport;
		private System.Windows.Forms.MenuItem menuOpmlExport;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		//emeddedWebBrowser
		private System.Windows.Forms.StatusBar IEstatusBar;
		private System.Windows.Forms.Panel panelDetail;
		private System.Windows.Forms.Panel panelBrowser;
		/// <summary>
		/// Main browser pane used for links when appInfo.DefaultBrowser is on; the form advises on
		/// its DWebBrowserEvents in the constructor.
		/// </summary>
		private AxSHDocVw.AxWebBrowser axWebBrowser;
		/// <summary>
		/// Detail pane that shows the generated SHOW_HTML page, jumping to a headline's anchor when
		/// a list row is selected.
		/// </summary>
		private AxSHDocVw.AxWebBrowser axWebBrowserDetail;
		private System.Windows.Forms.Splitter splitterDetail;
		private System.Windows.Forms.Splitter splitterListView;
		/// <summary>
		/// Mirrors appInfo.PopUp, which NewWindow and axWebBrowser_NewWindow2 read to decide on
		/// popups.
		/// </summary>
		private System.Windows.Forms.CheckBox chkBlock;
		private System.Windows.Forms.TextBox txtUrl;
		/// <summary>
		/// balloonNotifyIcon				
		/// </summary>
		public BalloonInfo balloon = new BalloonInfo();
		//	RssGetのTreeViewを管理・操作します。
		private XmlTreeView xmlTreeView = null;
		/// <summary>
		/// Draws and clears the insertion marker shown on the tree while a node or URL is dragged
		/// over it.
		/// </summary>
		private TreeNodeMarker treeNodeMarker = new TreeNodeMarker();

		/// <summary>
		/// Order matters in this constructor: settings are loaded before anything reads them, the
		/// tree before entryList, and headlines before the list view is used.
		/// </summary>
		public WinForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// The Setting instance is handed to AppInfo before getAllInfo, so stored values are
			// loaded on top of it.
			setting = new Setting();
			appInfo = new AppInfo(Application.ExecutablePath);
			//保存先にあらかじめ設定したものを配置
			appInfo.setSetting(setting);
			// Loads every stored value the rest of the constructor reads, including the OPML path,
			// sizes, timer and hot keys.
			appInfo.getAllInfo();
			xmlTreeView = new XmlTreeView(this.treeView);
			// openXml has to run after setFileName and before getEntryList, because the entry map
			// is built from the tree it fills.
			xmlTreeView.setFileName(appInfo.OPML);
			//リスト作成
			xmlTreeView.openXml();
			entryList = xmlTreeView.getEntryList();
			//ヘッダ読み込み
			headerControl = new HeaderControl();
			// Loads stored headlines so tree selection and balloons have data before any search
			// runs.
			headerControl.readHeaderList();
			//リストビュー初期化
			initListView();
			//ブラウザ初期化
			//emeddedWebBrowser
			webControl = new WebControl(axWebBrowser);

			// The detail pane starts on a blank page and the main pane on DEFAULT_HTML under the
			// application root.
			axWebBrowserDetail.Navigate("about:blank", ref flags, ref tgtFrameName, ref postData, ref headers);
			axWebBrowser.Navigate(appInfo.getRootPath() + AppInfo.DEFAULT_HTML, ref flags, ref tgtFrameName, ref postData, ref headers);

			// Interval is in minutes, for example 15 becomes 15 * 60000 = 900000 ms.
			timer.Enabled = appInfo.ReadInterval;
			timer.Interval = appInfo.Interval * 60000;

			//Initial Setting Setting
			this.Opacity = (double)appInfo.Opacity / 100;
			// Restores the layout saved by saveData; columns 0 to 4 are received date, title,
			// published date, category and site name, in that order.
			this.Height = appInfo.WindowHeight;
			this.Width = appInfo.WindowWidth;
			this.panelTreeView.Width = appInfo.TreeWidth;
			this.rssListView.Height= appInfo.ListHeight;
			this.rssListView.Columns[0].Width = appInfo.ListItem1;
			this.rssListView.Columns[1].Width = appInfo.ListItem2;
			this.rssListView.Columns[2].Width = appInfo.ListItem3;
			this.rssListView.Columns[3].Width = appInfo.ListItem4;
			this.rssListView.Columns[4].Width = appInfo.ListItem5;
			this.panelDetail.Height = appInfo.DetailHight;
			// Restored menu checks are applied to the panes by the two set calls that follow.
			this.menuShowExplorer.Checked = appInfo.ExplorerVisible;
			this.menuShowSiteList.Checked = appInfo.TreeVisible;
			this.setShowSiteList();
			this.setShowExplorer();
			this.setListItemMiki();
			// Manual start position keeps the form where it is placed rather than letting Windows
			// choose.
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			//バルーン表示用
			balloon.getNotifyWindow();

			// イベントコネクション
			System.Runtime.InteropServices.UCOMIConnectionPointContainer
				pContainer = (UCOMIConnectionPointContainer) axWebBrowser.GetOcx();
			// Subscribes this form to the older DWebBrowserEvents interface on axWebBrowser, so
			// calls such as NewWindow arrive on the members below; the cookie is kept for Unadvise
			// in Dispose.
			Guid guid = typeof(SHDocVw.DWebBrowserEvents).GUID;
			pContainer.FindConnectionPoint(ref guid, out icp);
			icp.Advise(this, out cookie);
			
			// Setting the check box raises chkBlock_CheckedChanged, which writes the same value
			// back into appInfo.PopUp.
			this.setBlock(appInfo.PopUp);//ボタン状態更新チェック
			// RegisterHotKey needs the form's window handle; reading Handle creates the window if
			// it does not exist yet.
			registHotKey();
			
			this.TopMost = appInfo.TopMost;

			//ウィンドウにSHAutoCompleteを適用します。
			SHAutoComplete( txtUrl.Handle, SHACF.SHACF_URLALL );
		}

		#region ホットキー(registHotKey,unRegistHotKey,WndProc)
		/// <summary>
		/// Does nothing unless hot keys are enabled. Each pair is registered only when its key or
		/// modifier is nonzero, so with Key3 = 0 and CtrlKey3 = 0 id 103 is skipped.
		/// </summary>
		private void registHotKey()
		{
			if (!appInfo.HotKey) {
				return;
			}
			if (appInfo.Key1 != 0 || appInfo.CtrlKey1 != 0) {
				RegisterHotKey((uint)this.Handle.ToInt32(), HK_ID1, (uint)appInfo.CtrlKey1, (uint)appInfo.Key1);
			}
			if (appInfo.Key2 != 0 || appInfo.CtrlKey2 != 0) {
				RegisterHotKey((uint)this.Handle.ToInt32(), HK_ID2, (uint)appInfo.CtrlKey2, (uint)appInfo.Key2);
			}
			if (appInfo.Key3 != 0 || appInfo.CtrlKey3 != 0) {
				RegisterHotKey((uint)this.Handle.ToInt32(), HK_ID3, (uint)appInfo.CtrlKey3, (uint)appInfo.Key3);
			}
			if (appInfo.Key4 != 0 || appInfo.CtrlKey4 != 0) {
				RegisterHotKey((uint)this.Handle.ToInt32(), HK_ID4, (uint)appInfo.CtrlKey4, (uint)appInfo.Key4);
			}
			if (appInfo.Key5 != 0 || appInfo.CtrlKey5 != 0) {
				RegisterHotKey((uint)this.Handle.ToInt32(), HK_ID5, (uint)appInfo.CtrlKey5, (uint)appInfo.Key5);
			}
			if (appInfo.Key6 != 0 || appInfo.CtrlKey6 != 0) {
				RegisterHotKey((uint)this.Handle.ToInt32(), HK_ID6, (uint)appInfo.CtrlKey6, (uint)appInfo.Key6);
			}
		}
		/// <summary>
		/// Frees all six ids; used on close and before re-registering after the settings dialog, so
		/// keys removed there stop working.
		/// </summary>
		private void unRegistHotKey()
		{
			UnregisterHotKey((uint)this.Handle.ToInt32(), HK_ID1);
			UnregisterHotKey((uint)this.Handle.ToInt32(), HK_ID2);
			UnregisterHotKey((uint)this.Handle.ToInt32(), HK_ID3);
			UnregisterHotKey((uint)this.Handle.ToInt32(), HK_ID4);
			UnregisterHotKey((uint)this.Handle.ToInt32(), HK_ID5);
			UnregisterHotKey((uint)this.Handle.ToInt32(), HK_ID6);
		}
		/// <summary>
		/// Only WM_HOTKEY messages run these actions; their WParam is the hot key id 101 to 106.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			// Normal message handling runs first; for any message other than WM_HOTKEY the id is 0
			// and no case matches.
			base.WndProc(ref m);
			uint id = (m.Msg == WM_HOTKEY) ? (uint)m.WParam.ToInt32() : 0;
			switch (id)
			{
				case HK_ID1:
					// Shows the current new headline in a balloon and marks it read.
					showNotifiTips(true);
					break;
				case HK_ID2:
					// Steps back one item in the new list, wrapping to the end.
					moveBalloon(false);
					break;
				case HK_ID3:
					// Steps forward one item in the new list, wrapping to the start.
					moveBalloon(true);
					break;
				case HK_ID4:
					// Opens the link of the headline last shown in the balloon.
					showNewsIE();
					break;
				case HK_ID5:
					// Selects the previous list row, wrapping to the last row.
					moveList(false);
					break;
				case HK_ID6:
					// Selects the next list row, wrapping to the first row.
					moveList(true);
					break;
			}
		}
		#endregion

		#region DWebBrowserEvents メンバ
		/*遷移イベントのあるたびに発生するイベント*/
		/*主にフレーム利用の場合はNavigateComplete2を利用する*/
		public void BeforeNavigate(string URL, int Flags, string TargetFrameName, ref object PostData, 
			string Headers, ref bool Cancel)
		{
		}
        /// <summary>
        /// The empty members here only complete the DWebBrowserEvents interface the constructor
        /// advises on; only NewWindow acts.
        /// </summary>
        public void PropertyChange(string Property)
        {
        }
        public void NavigateComplete(string URL)
        {
        }
        public void WindowActivate()
        {
        }
        public void FrameBeforeNavigate(string URL, int Flags, string TargetFrameName, ref object PostData,
                                        string Headers, ref bool Cancel)
        {
        }

        /// <summary>
        /// Popup
        /// </summary>
        public void NewWindow(string URL, int Flags, string TargetFrameName, ref object PostData, string Headers,
                              ref bool Processed)
        {
            // Runs only with popup blocking on. While the browser is busy the call returns and
            // leaves Processed false; when idle and the embedded pane is the default browser, the
            // URL is shown there and Processed is set true.
            if (appInfo.PopUp) {
                if (this.axWebBrowser.Busy) {
                    return;
                }
                if (appInfo.DefaultBrowser) {
                    Processed = true;
                    this.showBrowser(URL);
                }
            }
        }
        public void FrameNewWindow(string URL, int Flags, string TargetFrameName, ref object PostData,
                                    string Headers, ref bool Processed)
        {

        }
        public void TitleChange(string Text)
        {

        }
        public void DownloadBegin()
        {

        }
        public void DownloadComplete()
        {

        }
        public void WindowMove()
        {

        }
        public void WindowResize()
        {

        }
        public void Quit(ref bool Cancel)
        {

        }
        public void ProgressChange(int Progress, int ProgressMax)
        {

        }
        public void StatusTextChange(string Text)
        {
        }
        public void CommandStateChange(int Command, bool Enable)
        {

        }
        public void FrameNavigateComplete(string URL)
        {

        }
		#endregion
		private void WinForm_Resize(object sender, System.EventArgs e)
		{
			// Minimizing hides the form so only the tray icon remains; menuItemShow_Click brings
			// it back.
			if(this.WindowState == FormWindowState.Minimized)
			{
				//最小化
				Hide();
			}
		}
		private void WinForm_Closed(object sender, System.EventArgs e)
		{
			// Hot keys are freed, data saved, and the tray icon hidden before exit so it does not
			// stay in the notification area.
			unRegistHotKey();
			showStatus(0,"保存中・・・");
			saveData();
			notifyIcon.Visible = false;
			System.Windows.Forms.Application.Exit();
		}
		/// <summary>
		/// Writes the tree, the headlines and the window layout; setAllInfo runs last so it stores
		/// every value assigned above.
		/// </summary>
		private void saveData()
		{
			xmlTreeView.saveXmlFile();
			headerControl.writeHeaderFile();
			// Size is stored only for a non-minimized window, so the small minimized size is never
			// saved.
			if(this.WindowState != FormWindowState.Minimized)
			{
				appInfo.WindowHeight = this.Height;
				appInfo.WindowWidth = this.Width;
			}
			appInfo.TreeWidth = this.panelTreeView.Width;
			appInfo.ListHeight = this.rssListView.Height;
			appInfo.ListItem1 = this.rssListView.Columns[0].Width;
			appInfo.ListItem2 = this.rssListView.Columns[1].Width;
			appInfo.ListItem3 = this.rssListView.Columns[2].Width;
			appInfo.ListItem4 = this.rssListView.Columns[3].Width;
			appInfo.ListItem5 = this.rssListView.Columns[4].Width;
			appInfo.DetailHight = this.panelDetail.Height;
			appInfo.ExplorerVisible = menuShowExplorer.Checked;
			appInfo.TreeVisible = menuShowSiteList.Checked;
			appInfo.setAllInfo();

		}		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Unadvise runs only while a cookie is held, and cookie is reset to -1 so a second
			// Dispose does not repeat it.
			if ( disposing )
			{
				if (-1 != cookie)
					icp.Unadvise(cookie);
				cookie = -1;
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(WinForm));
			this.webClient1 = new System.Net.WebClient();
			this.rssListView = new System.Windows.Forms.ListView();
			this.columnReceive = new System.Windows.Forms.ColumnHeader();
			this.columnTitle = new System.Windows.Forms.ColumnHeader();
			this.columnDate = new System.Windows.Forms.ColumnHeader();
			this.columnSubject = new System.Windows.Forms.ColumnHeader();
			this.columnSite = new System.Windows.Forms.ColumnHeader();
			this.listViewContextMenu = new System.Windows.Forms.ContextMenu();
			this.menuItemOpenLink = new System.Windows.Forms.MenuItem();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.menuItemDelItem = new System.Windows.Forms.MenuItem();
			this.menuItem12 = new System.Windows.Forms.MenuItem();
			this.menuItemSetKi = new System.Windows.Forms.MenuItem();
			this.menuItemSetMi = new System.Windows.Forms.MenuItem();
			this.menuItem14 = new System.Windows.Forms.MenuItem();
			this.menuItemSelKi = new System.Windows.Forms.MenuItem();
			this.menuItemSelMi = new System.Windows.Forms.MenuItem();
			this.menuItemSelAll = new System.Windows.Forms.MenuItem();
			this.imageList2 = new System.Windows.Forms.ImageList(this.components);
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.chkBlock = new System.Windows.Forms.CheckBox();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuOpen = new System.Windows.Forms.MenuItem();
			this.menuOpmlImport = new System.Windows.Forms.MenuItem();
			this.menuOpmlExport = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItemSave = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.menuEnd = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuShowSiteList = new System.Windows.Forms.MenuItem();
			this.menuShowExplorer = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.menuItemListView = new System.Windows.Forms.MenuItem();
			this.menuItemListItemAll = new System.Windows.Forms.MenuItem();
			this.menuItemListItemMi = new System.Windows.Forms.MenuItem();
			this.menuItemListItemKi = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuSelExplorer = new System.Windows.Forms.MenuItem();
			this.menuAllExporer = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuItemSearch = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuSetting = new System.Windows.Forms.MenuItem();
			this.menuItemProxy = new System.Windows.Forms.MenuItem();
			this.panel3 = new System.Windows.Forms.Panel();
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.statusBarPanel1 = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanel2 = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanel4 = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanel3 = new System.Windows.Forms.StatusBarPanel();
			this.panel5 = new System.Windows.Forms.Panel();
			this.panel6 = new System.Windows.Forms.Panel();
			this.panel7 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.panelBrowser = new System.Windows.Forms.Panel();
			this.axWebBrowser = new AxSHDocVw.AxWebBrowser();
			this.panelWebTool = new System.Windows.Forms.Panel();
			this.txtUrl = new System.Windows.Forms.TextBox();
			this.toolExp = new System.Windows.Forms.ToolBar();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton5 = new System.Windows.Forms.ToolBarButton();
			this.imageList4 = new System.Windows.Forms.ImageList(this.components);
			this.btnGo = new System.Windows.Forms.Button();
			this.IEstatusBar = new System.Windows.Forms.StatusBar();
			this.statusBarPanel5 = new System.Windows.Forms.StatusBarPanel();
			this.splitterDetail = new System.Windows.Forms.Splitter();
			this.panelDetail = new System.Windows.Forms.Panel();
			this.axWebBrowserDetail = new AxSHDocVw.AxWebBrowser();
			this.splitterListView = new System.Windows.Forms.Splitter();
			this.chkSearchEnd = new System.Windows.Forms.CheckBox();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.panelTreeView = new System.Windows.Forms.Panel();
			this.treeView = new System.Windows.Forms.TreeView();
			this.treeViewContextMenu = new System.Windows.Forms.ContextMenu();
			this.menuSiteExp = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItemNew = new System.Windows.Forms.MenuItem();
			this.menuChannel = new System.Windows.Forms.MenuItem();
			this.menuMakeFolder = new System.Windows.Forms.MenuItem();
			this.menuItem17 = new System.Windows.Forms.MenuItem();
			this.menuExtChannel = new System.Windows.Forms.MenuItem();
			this.menuItemDelete = new System.Windows.Forms.MenuItem();
			this.menuItem16 = new System.Windows.Forms.MenuItem();
			this.menuItemProperty = new System.Windows.Forms.MenuItem();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.panel4 = new System.Windows.Forms.Panel();
			this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
			this.notifyMenu = new System.Windows.Forms.ContextMenu();
			this.menuItemShow = new System.Windows.Forms.MenuItem();
			this.menuItemExplorer = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.menuItemSetting = new System.Windows.Forms.MenuItem();
			this.menuItemProxySetting = new System.Windows.Forms.MenuItem();
			this.menuItem19 = new System.Windows.Forms.MenuItem();
			this.menuItemEnd = new System.Windows.Forms.MenuItem();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.menuItem13 = new System.Windows.Forms.MenuItem();
			this.timer = new System.Windows.Forms.Timer(this.components);
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.imageList3 = new System.Windows.Forms.ImageList(this.components);
			this.panel3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel3)).BeginInit();
			this.panel5.SuspendLayout();
			this.panel6.SuspendLayout();
			this.panel7.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panelBrowser.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.axWebBrowser)).BeginInit();
			this.panelWebTool.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel5)).BeginInit();
			this.panelDetail.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.axWebBrowserDetail)).BeginInit();
			this.panelTreeView.SuspendLayout();
			this.SuspendLayout();
			// 
			// webClient1
			// 
			this.webClient1.BaseAddress = "";
			this.webClient1.Credentials = null;
			this.webClient1.Headers = ((System.Net.WebHeaderCollection)(resources.GetObject("webClient1.Headers")));
			this.webClient1.QueryString = ((System.Collections.Specialized.NameValueCollection)(resources.GetObject("webClient1.QueryString")));
			// 
			// rssListView
			// 
			this.rssListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						  this.columnReceive,
																						  this.columnTitle,
																						  this.columnDate,
																						  this.columnSubject,
																						  this.columnSite});
			this.rssListView.ContextMenu = this.listViewContextMenu;
			this.rssListView.Dock = System.Windows.Forms.DockStyle.Top;
			this.rssListView.FullRowSelect = true;
			this.rssListView.HideSelection = false;
			this.rssListView.LargeImageList = this.imageList2;
			this.rssListView.Location = new System.Drawing.Point(0, 0);
			this.rssListView.Name = "rssListView";
			this.rssListView.Size = new System.Drawing.Size(520, 97);
			this.rssListView.SmallImageList = this.imageList2;
			this.rssListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.rssListView.TabIndex = 0;
			this.rssListView.View = System.Windows.Forms.View.Details;
			this.rssListView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.rssListView_KeyDown);
			this.rssListView.DoubleClick += new System.EventHandler(this.rssListView_DoubleClick);
			this.rssListView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.rssListView_ColumnClick);
			this.rssListView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.rssListView_MouseMove);
			this.rssListView.SelectedIndexChanged += new System.EventHandler(this.rssListView_SelectedIndexChanged);
			// 
			// columnReceive
			// 
			this.columnReceive.Text = "受信日";
			this.columnReceive.Width = 150;
			// 
			// columnTitle
			// 
			this.columnTitle.Text = "タイトル";
			this.columnTitle.Width = 215;
			// 
			// columnDate
			// 
			this.columnDate.Text = "公開日";
			this.columnDate.Width = 125;
			// 
			// columnSubject
			// 
			this.columnSubject.Text = "カテゴリ";
			this.columnSubject.Width = 82;
			// 
			// columnSite
			// 
			this.columnSite.Text = "サイト名";
			this.columnSite.Width = 111;
			// 
			// listViewContextMenu
			// 
			this.listViewContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								 this.menuItemOpenLink,
																								 this.menuItem11,
																								 this.menuItemDelItem,
																								 this.menuItem12,
																								 this.menuItemSetKi,
																								 this.menuItemSetMi,
																								 this.menuItem14,
																								 this.menuItemSelKi,
																								 this.menuItemSelMi,
																								 this.menuItemSelAll});
			this.listViewContextMenu.Popup += new System.EventHandler(this.listViewContextMenu_Popup);
			// 
			// menuItemOpenLink
			// 
			this.menuItemOpenLink.Index = 0;
			this.menuItemOpenLink.Text = "リンク先を開く(&O)";
			this.menuItemOpenLink.Click += new System.EventHandler(this.menuItemOpenLink_Click);
			// 
			// menuItem11
			// 
			this.menuItem11.Index = 1;
			this.menuItem11.Text = "-";
			// 
			// menuItemDelItem
			// 
			this.menuItemDelItem.Index = 2;
			this.menuItemDelItem.Text = "削除(&D)";
			this.menuItemDelItem.Click += new System.EventHandler(this.menuItemDelItem_Click);
			// 
			// menuItem12
			// 
			this.menuItem12.Index = 3;
			this.menuItem12.Text = "-";
			// 
			// menuItemSetKi
			// 
			this.menuItemSetKi.Index = 4;
			this.menuItemSetKi.Text = "既読に設定(&K)";
			this.menuItemSetKi.Click += new System.EventHandler(this.menuItemSetKi_Click);
			// 
			// menuItemSetMi
			// 
			this.menuItemSetMi.Index = 5;
			this.menuItemSetMi.Text = "未読に設定(&M)";
			this.menuItemSetMi.Click += new System.EventHandler(this.menuItemSetMi_Click);
			// 
			// menuItem14
			// 
			this.menuItem14.Index = 6;
			this.menuItem14.Text = "-";
			// 
			// menuItemSelKi
			// 
			this.menuItemSelKi.Index = 7;
			this.menuItemSelKi.Text = "既読のみ選択(R)";
			this.menuItemSelKi.Click += new System.EventHandler(this.menuItemSelKi_Click);
			// 
			// menuItemSelMi
			// 
			this.menuItemSelMi.Index = 8;
			this.menuItemSelMi.Text = "未読のみ選択(&U)";
			this.menuItemSelMi.Click += new System.EventHandler(this.menuItemSelMi_Click);
			// 
			// menuItemSelAll
			// 
			this.menuItemSelAll.Index = 9;
			this.menuItemSelAll.Text = "全て選択(&A)";
			this.menuItemSelAll.Click += new System.EventHandler(this.menuItemSelAll_Click);
			// 
			// imageList2
			// 
			this.imageList2.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageList2.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
			this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// chkBlock
			// 
			this.chkBlock.Dock = System.Windows.Forms.DockStyle.Left;
			this.chkBlock.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.chkBlock.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.chkBlock.ForeColor = System.Drawing.SystemColors.HotTrack;
			this.chkBlock.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.chkBlock.Location = new System.Drawing.Point(128, 0);
			this.chkBlock.Name = "chkBlock";
			this.chkBlock.Size = new System.Drawing.Size(56, 24);
			this.chkBlock.TabIndex = 44;
			this.chkBlock.Text = "Block";
			this.chkBlock.CheckedChanged += new System.EventHandler(this.chkBlock_CheckedChanged);
			this.toolTip.SetToolTip(this.chkBlock, "ポップアップ広告抑制");
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem1,
																					  this.menuItem4,
																					  this.menuItem3});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuOpen,
																					  this.menuItem6,
																					  this.menuItemSave,
																					  this.menuItem9,
																					  this.menuEnd});
			this.menuItem1.Text = "ファイル(&F)";
			// 
			// menuOpen
			// 
			this.menuOpen.Index = 0;
			this.menuOpen.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.menuOpmlImport,
																					 this.menuOpmlExport});
			this.menuOpen.Text = "OPMLファイル(&O)";
			// 
			// menuOpmlImport
			// 
			this.menuOpmlImport.Index = 0;
			this.menuOpmlImport.Text = "インポート(&I)";
			this.menuOpmlImport.Click += new System.EventHandler(this.menuOpmlImport_Click);
			// 
			// menuOpmlExport
			// 
			this.menuOpmlExport.Index = 1;
			this.menuOpmlExport.Text = "エクスポート(&E)";
			this.menuOpmlExport.Click += new System.EventHandler(this.menuOpmlExport_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 1;
			this.menuItem6.Text = "-";
			// 
			// menuItemSave
			// 
			this.menuItemSave.Index = 2;
			this.menuItemSave.Text = "保存(&S)";
			this.menuItemSave.Click += new System.EventHandler(this.menuItemSave_Click);
			// 
			// menuItem9
			// 
			this.menuItem9.Index = 3;
			this.menuItem9.Text = "-";
			// 
			// menuEnd
			// 
			this.menuEnd.Index = 4;
			this.menuEnd.Text = "終了(&X)";
			this.menuEnd.Click += new System.EventHandler(this.menuEnd_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 1;
			this.menuItem4.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuShowSiteList,
																					  this.menuShowExplorer,
																					  this.menuItem8,
																					  this.menuItemListView,
																					  this.menuItem2,
																					  this.menuSelExplorer,
																					  this.menuAllExporer,
																					  this.menuItem7,
																					  this.menuItemSearch});
			this.menuItem4.Text = "表示(&V)";
			// 
			// menuShowSiteList
			// 
			this.menuShowSiteList.Checked = true;
			this.menuShowSiteList.Index = 0;
			this.menuShowSiteList.Shortcut = System.Windows.Forms.Shortcut.F1;
			this.menuShowSiteList.Text = "サイトリスト";
			this.menuShowSiteList.Click += new System.EventHandler(this.menuShowSiteList_Click);
			// 
			// menuShowExplorer
			// 
			this.menuShowExplorer.Checked = true;
			this.menuShowExplorer.Index = 1;
			this.menuShowExplorer.Shortcut = System.Windows.Forms.Shortcut.F2;
			this.menuShowExplorer.Text = "エクスプローラ";
			this.menuShowExplorer.Click += new System.EventHandler(this.menuShowExplorer_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 2;
			this.menuItem8.Text = "-";
			// 
			// menuItemListView
			// 
			this.menuItemListView.Index = 3;
			this.menuItemListView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							  this.menuItemListItemAll,
																							  this.menuItemListItemMi,
																							  this.menuItemListItemKi});
			this.menuItemListView.Text = "リストビュー";
			// 
			// menuItemListItemAll
			// 
			this.menuItemListItemAll.Index = 0;
			this.menuItemListItemAll.Text = "全て";
			this.menuItemListItemAll.Click += new System.EventHandler(this.menuItemListItem);
			// 
			// menuItemListItemMi
			// 
			this.menuItemListItemMi.Index = 1;
			this.menuItemListItemMi.Text = "未読";
			this.menuItemListItemMi.Click += new System.EventHandler(this.menuItemListItem);
			// 
			// menuItemListItemKi
			// 
			this.menuItemListItemKi.Index = 2;
			this.menuItemListItemKi.Text = "既読";
			this.menuItemListItemKi.Click += new System.EventHandler(this.menuItemListItem);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 4;
			this.menuItem2.Text = "-";
			// 
			// menuSelExplorer
			// 
			this.menuSelExplorer.Index = 5;
			this.menuSelExplorer.Shortcut = System.Windows.Forms.Shortcut.F6;
			this.menuSelExplorer.Text = "選択サイト探索";
			this.menuSelExplorer.Click += new System.EventHandler(this.menuSiteExp_Click);
			// 
			// menuAllExporer
			// 
			this.menuAllExporer.Index = 6;
			this.menuAllExporer.Shortcut = System.Windows.Forms.Shortcut.F5;
			this.menuAllExporer.Text = "全サイト探索";
			this.menuAllExporer.Click += new System.EventHandler(this.menuAllExporer_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 7;
			this.menuItem7.Text = "-";
			// 
			// menuItemSearch
			// 
			this.menuItemSearch.Index = 8;
			this.menuItemSearch.Shortcut = System.Windows.Forms.Shortcut.F4;
			this.menuItemSearch.Text = "ヘッドライン検索";
			this.menuItemSearch.Click += new System.EventHandler(this.menuItemSearch_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 2;
			this.menuItem3.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuSetting,
																					  this.menuItemProxy});
			this.menuItem3.Text = "オプション(&O)";
			// 
			// menuSetting
			// 
			this.menuSetting.Index = 0;
			this.menuSetting.Shortcut = System.Windows.Forms.Shortcut.F7;
			this.menuSetting.Text = "設定";
			this.menuSetting.Click += new System.EventHandler(this.menuSetting_Click);
			// 
			// menuItemProxy
			// 
			this.menuItemProxy.Index = 1;
			this.menuItemProxy.Shortcut = System.Windows.Forms.Shortcut.F8;
			this.menuItemProxy.Text = "プロキシ設定";
			this.menuItemProxy.Click += new System.EventHandler(this.menuItemProxy_Click);
			// 
			// panel3
			// 
			this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel3.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.statusBar});
			this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel3.Location = new System.Drawing.Point(0, 401);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(728, 24);
			this.panel3.TabIndex = 16;
			// 
			// statusBar
			// 
			this.statusBar.Dock = System.Windows.Forms.DockStyle.Fill;
			this.statusBar.Name = "statusBar";
			this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																						  this.statusBarPanel1,
																						  this.statusBarPanel2,
																						  this.statusBarPanel4,
																						  this.statusBarPanel3});
			this.statusBar.ShowPanels = true;
			this.statusBar.Size = new System.Drawing.Size(724, 20);
			this.statusBar.TabIndex = 18;
			// 
			// statusBarPanel1
			// 
			this.statusBarPanel1.MinWidth = 200;
			this.statusBarPanel1.Width = 200;
			// 
			// statusBarPanel2
			// 
			this.statusBarPanel2.MinWidth = 200;
			this.statusBarPanel2.Width = 200;
			// 
			// statusBarPanel4
			// 
			this.statusBarPanel4.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
			this.statusBarPanel4.MinWidth = 90;
			this.statusBarPanel4.Width = 90;
			// 
			// statusBarPanel3
			// 
			this.statusBarPanel3.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
			this.statusBarPanel3.MinWidth = 400;
			this.statusBarPanel3.Width = 400;
			// 
			// panel5
			// 
			this.panel5.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.panel6,
																				 this.panel4});
			this.panel5.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel5.Name = "panel5";
			this.panel5.Size = new System.Drawing.Size(728, 401);
			this.panel5.TabIndex = 17;
			// 
			// panel6
			// 
			this.panel6.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.panel7,
																				 this.splitter1,
																				 this.panelTreeView});
			this.panel6.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel6.Location = new System.Drawing.Point(0, 8);
			this.panel6.Name = "panel6";
			this.panel6.Size = new System.Drawing.Size(728, 393);
			this.panel6.TabIndex = 16;
			// 
			// panel7
			// 
			this.panel7.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.panel2});
			this.panel7.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel7.Location = new System.Drawing.Point(208, 0);
			this.panel7.Name = "panel7";
			this.panel7.Size = new System.Drawing.Size(520, 393);
			this.panel7.TabIndex = 18;
			// 
			// panel2
			// 
			this.panel2.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.panelBrowser,
																				 this.splitterDetail,
																				 this.panelDetail,
																				 this.splitterListView,
																				 this.chkSearchEnd,
																				 this.rssListView});
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(520, 393);
			this.panel2.TabIndex = 14;
			// 
			// panelBrowser
			// 
			this.panelBrowser.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.axWebBrowser,
																					   this.panelWebTool,
																					   this.IEstatusBar});
			this.panelBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelBrowser.Location = new System.Drawing.Point(0, 192);
			this.panelBrowser.Name = "panelBrowser";
			this.panelBrowser.Size = new System.Drawing.Size(520, 201);
			this.panelBrowser.TabIndex = 40;
			// 
			// axWebBrowser
			// 
			this.axWebBrowser.ContainingControl = this;
			this.axWebBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
			this.axWebBrowser.Enabled = true;
			this.axWebBrowser.Location = new System.Drawing.Point(0, 24);
			this.axWebBrowser.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axWebBrowser.OcxState")));
			this.axWebBrowser.Size = new System.Drawing.Size(520, 155);
			this.axWebBrowser.TabIndex = 36;
			this.axWebBrowser.StatusTextChange += new AxSHDocVw.DWebBrowserEvents2_StatusTextChangeEventHandler(this.axWebBrowser_StatusTextChange);
			this.axWebBrowser.CommandStateChange += new AxSHDocVw.DWebBrowserEvents2_CommandStateChangeEventHandler(this.axWebBrowser_CommandStateChange);
			this.axWebBrowser.TitleChange += new AxSHDocVw.DWebBrowserEvents2_TitleChangeEventHandler(this.axWebBrowser_TitleChange);
			this.axWebBrowser.DocumentComplete += new AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEventHandler(this.axWebBrowser_DocumentComplete);
			this.axWebBrowser.ProgressChange += new AxSHDocVw.DWebBrowserEvents2_ProgressChangeEventHandler(this.axWebBrowser_ProgressChange);
			this.axWebBrowser.NewWindow2 += new AxSHDocVw.DWebBrowserEvents2_NewWindow2EventHandler(this.axWebBrowser_NewWindow2);
			// 
			// panelWebTool
			// 
			this.panelWebTool.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.txtUrl,
																					   this.chkBlock,
																					   this.toolExp,
																					   this.btnGo});
			this.panelWebTool.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelWebTool.Name = "panelWebTool";
			this.panelWebTool.Size = new System.Drawing.Size(520, 24);
			this.panelWebTool.TabIndex = 34;
			// 
			// txtUrl
			// 
			this.txtUrl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtUrl.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.txtUrl.Location = new System.Drawing.Point(184, 0);
			this.txtUrl.Name = "txtUrl";
			this.txtUrl.Size = new System.Drawing.Size(312, 20);
			this.txtUrl.TabIndex = 45;
			this.txtUrl.Text = "";
			this.txtUrl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtUrl_KeyDown);
			this.txtUrl.Enter += new System.EventHandler(this.txtUrl_Enter);
			// 
			// toolExp
			// 
			this.toolExp.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolExp.AutoSize = false;
			this.toolExp.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																					   this.toolBarButton1,
																					   this.toolBarButton2,
																					   this.toolBarButton3,
																					   this.toolBarButton4,
																					   this.toolBarButton5});
			this.toolExp.Divider = false;
			this.toolExp.Dock = System.Windows.Forms.DockStyle.Left;
			this.toolExp.DropDownArrows = true;
			this.toolExp.ImageList = this.imageList4;
			this.toolExp.Name = "toolExp";
			this.toolExp.ShowToolTips = true;
			this.toolExp.Size = new System.Drawing.Size(128, 24);
			this.toolExp.TabIndex = 41;
			this.toolExp.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolExp_ButtonClick);
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.ImageIndex = 0;
			this.toolBarButton1.ToolTipText = "戻る";
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.ImageIndex = 1;
			this.toolBarButton2.ToolTipText = "進む";
			// 
			// toolBarButton3
			// 
			this.toolBarButton3.ImageIndex = 3;
			this.toolBarButton3.ToolTipText = "中止";
			// 
			// toolBarButton4
			// 
			this.toolBarButton4.ImageIndex = 2;
			this.toolBarButton4.ToolTipText = "更新";
			// 
			// toolBarButton5
			// 
			this.toolBarButton5.ImageIndex = 4;
			this.toolBarButton5.ToolTipText = "保存";
			// 
			// imageList4
			// 
			this.imageList4.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageList4.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList4.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList4.ImageStream")));
			this.imageList4.TransparentColor = System.Drawing.Color.Gray;
			// 
			// btnGo
			// 
			this.btnGo.Dock = System.Windows.Forms.DockStyle.Right;
			this.btnGo.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnGo.Image = ((System.Drawing.Bitmap)(resources.GetObject("btnGo.Image")));
			this.btnGo.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
			this.btnGo.Location = new System.Drawing.Point(496, 0);
			this.btnGo.Name = "btnGo";
			this.btnGo.Size = new System.Drawing.Size(24, 24);
			this.btnGo.TabIndex = 10;
			this.btnGo.Click += new System.EventHandler(this.btnGo_Click);
			// 
			// IEstatusBar
			// 
			this.IEstatusBar.Location = new System.Drawing.Point(0, 179);
			this.IEstatusBar.Name = "IEstatusBar";
			this.IEstatusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																							this.statusBarPanel5});
			this.IEstatusBar.ShowPanels = true;
			this.IEstatusBar.Size = new System.Drawing.Size(520, 22);
			this.IEstatusBar.SizingGrip = false;
			this.IEstatusBar.TabIndex = 29;
			// 
			// statusBarPanel5
			// 
			this.statusBarPanel5.MinWidth = 500;
			this.statusBarPanel5.Width = 500;
			// 
			// splitterDetail
			// 
			this.splitterDetail.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitterDetail.Location = new System.Drawing.Point(0, 184);
			this.splitterDetail.Name = "splitterDetail";
			this.splitterDetail.Size = new System.Drawing.Size(520, 8);
			this.splitterDetail.TabIndex = 39;
			this.splitterDetail.TabStop = false;
			// 
			// panelDetail
			// 
			this.panelDetail.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.axWebBrowserDetail});
			this.panelDetail.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelDetail.Location = new System.Drawing.Point(0, 105);
			this.panelDetail.Name = "panelDetail";
			this.panelDetail.Size = new System.Drawing.Size(520, 79);
			this.panelDetail.TabIndex = 38;
			// 
			// axWebBrowserDetail
			// 
			this.axWebBrowserDetail.ContainingControl = this;
			this.axWebBrowserDetail.Dock = System.Windows.Forms.DockStyle.Fill;
			this.axWebBrowserDetail.Enabled = true;
			this.axWebBrowserDetail.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axWebBrowserDetail.OcxState")));
			this.axWebBrowserDetail.Size = new System.Drawing.Size(520, 79);
			this.axWebBrowserDetail.TabIndex = 38;
			this.axWebBrowserDetail.DocumentComplete += new AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEventHandler(this.axWebBrowserDetail_DocumentComplete);
			this.axWebBrowserDetail.NewWindow2 += new AxSHDocVw.DWebBrowserEvents2_NewWindow2EventHandler(this.axWebBrowserDetail_NewWindow2);
			// 
			// splitterListView
			// 
			this.splitterListView.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitterListView.Location = new System.Drawing.Point(0, 97);
			this.splitterListView.Name = "splitterListView";
			this.splitterListView.Size = new System.Drawing.Size(520, 8);
			this.splitterListView.TabIndex = 37;
			this.splitterListView.TabStop = false;
			// 
			// chkSearchEnd
			// 
			this.chkSearchEnd.Location = new System.Drawing.Point(24, 48);
			this.chkSearchEnd.Name = "chkSearchEnd";
			this.chkSearchEnd.TabIndex = 26;
			this.chkSearchEnd.Text = "chkSearchEnd";
			this.chkSearchEnd.Visible = false;
			this.chkSearchEnd.CheckedChanged += new System.EventHandler(this.chkSearchEnd_CheckedChanged);
			// 
			// splitter1
			// 
			this.splitter1.Location = new System.Drawing.Point(200, 0);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(8, 393);
			this.splitter1.TabIndex = 17;
			this.splitter1.TabStop = false;
			// 
			// panelTreeView
			// 
			this.panelTreeView.Controls.AddRange(new System.Windows.Forms.Control[] {
																						this.treeView});
			this.panelTreeView.Dock = System.Windows.Forms.DockStyle.Left;
			this.panelTreeView.Name = "panelTreeView";
			this.panelTreeView.Size = new System.Drawing.Size(200, 393);
			this.panelTreeView.TabIndex = 16;
			// 
			// treeView
			// 
			this.treeView.AllowDrop = true;
			this.treeView.ContextMenu = this.treeViewContextMenu;
			this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeView.FullRowSelect = true;
			this.treeView.HideSelection = false;
			this.treeView.ImageList = this.imageList1;
			this.treeView.LabelEdit = true;
			this.treeView.Name = "treeView";
			this.treeView.Size = new System.Drawing.Size(200, 393);
			this.treeView.TabIndex = 0;
			this.treeView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeView_KeyDown);
			this.treeView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeView_MouseDown);
			this.treeView.DragOver += new System.Windows.Forms.DragEventHandler(this.treeView_DragOver);
			this.treeView.DoubleClick += new System.EventHandler(this.treeView_DoubleClick);
			this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
			this.treeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeView_AfterLabelEdit);
			this.treeView.DragEnter += new System.Windows.Forms.DragEventHandler(this.treeView_DragEnter);
			this.treeView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.treeView_MouseMove);
			this.treeView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeView_ItemDrag);
			this.treeView.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeView_BeforeLabelEdit);
			this.treeView.DragLeave += new System.EventHandler(this.treeView_DragLeave);
			this.treeView.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeView_DragDrop);
			// 
			// treeViewContextMenu
			// 
			this.treeViewContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							 this.menuSiteExp,
																							 this.menuItem5,
																							 this.menuItemNew,
																							 this.menuItemDelete,
																							 this.menuItem16,
																							 this.menuItemProperty});
			this.treeViewContextMenu.Popup += new System.EventHandler(this.contextMenu1_Popup);
			// 
			// menuSiteExp
			// 
			this.menuSiteExp.Index = 0;
			this.menuSiteExp.Text = "サイトを探索";
			this.menuSiteExp.Click += new System.EventHandler(this.menuSiteExp_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 1;
			this.menuItem5.Text = "-";
			// 
			// menuItemNew
			// 
			this.menuItemNew.Index = 2;
			this.menuItemNew.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.menuChannel,
																						this.menuMakeFolder,
																						this.menuItem17,
																						this.menuExtChannel});
			this.menuItemNew.Text = "新規作成";
			// 
			// menuChannel
			// 
			this.menuChannel.Index = 0;
			this.menuChannel.Text = "チャンネル";
			this.menuChannel.Click += new System.EventHandler(this.menuChannel_Click);
			// 
			// menuMakeFolder
			// 
			this.menuMakeFolder.Index = 1;
			this.menuMakeFolder.Text = "フォルダ";
			this.menuMakeFolder.Click += new System.EventHandler(this.menuMakeFolder_Click);
			// 
			// menuItem17
			// 
			this.menuItem17.Index = 2;
			this.menuItem17.Text = "-";
			// 
			// menuExtChannel
			// 
			this.menuExtChannel.Index = 3;
			this.menuExtChannel.Text = "拡張チャンネル";
			this.menuExtChannel.Click += new System.EventHandler(this.menuExtChannel_Click);
			// 
			// menuItemDelete
			// 
			this.menuItemDelete.Index = 3;
			this.menuItemDelete.Text = "削除";
			this.menuItemDelete.Click += new System.EventHandler(this.menuItemDelete_Click);
			// 
			// menuItem16
			// 
			this.menuItem16.Index = 4;
			this.menuItem16.Text = "-";
			// 
			// menuItemProperty
			// 
			this.menuItemProperty.Index = 5;
			this.menuItemProperty.Text = "プロパティ";
			this.menuItemProperty.Click += new System.EventHandler(this.menuItemProperty_Click);
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// panel4
			// 
			this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(728, 8);
			this.panel4.TabIndex = 15;
			// 
			// notifyIcon
			// 
			this.notifyIcon.ContextMenu = this.notifyMenu;
			this.notifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon.Icon")));
			this.notifyIcon.Text = "RssGet";
			this.notifyIcon.Visible = true;
			this.notifyIcon.Click += new System.EventHandler(this.notifyIcon_Click);
			this.notifyIcon.DoubleClick += new System.EventHandler(this.notifyIcon_DoubleClick);
			this.notifyIcon.MouseMove += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_MouseMove);
			// 
			// notifyMenu
			// 
			this.notifyMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.menuItemShow,
																					   this.menuItemExplorer,
																					   this.menuItem10,
																					   this.menuItemSetting,
																					   this.menuItemProxySetting,
																					   this.menuItem19,
																					   this.menuItemEnd});
			this.notifyMenu.Popup += new System.EventHandler(this.notifyMenu_Popup);
			// 
			// menuItemShow
			// 
			this.menuItemShow.Index = 0;
			this.menuItemShow.Text = "表示";
			this.menuItemShow.Click += new System.EventHandler(this.menuItemShow_Click);
			// 
			// menuItemExplorer
			// 
			this.menuItemExplorer.Index = 1;
			this.menuItemExplorer.Text = "全サイト探索";
			this.menuItemExplorer.Click += new System.EventHandler(this.menuAllExporer_Click);
			// 
			// menuItem10
			// 
			this.menuItem10.Index = 2;
			this.menuItem10.Text = "-";
			// 
			// menuItemSetting
			// 
			this.menuItemSetting.Index = 3;
			this.menuItemSetting.Text = "設定(&S)";
			this.menuItemSetting.Click += new System.EventHandler(this.menuSetting_Click);
			// 
			// menuItemProxySetting
			// 
			this.menuItemProxySetting.Index = 4;
			this.menuItemProxySetting.Text = "プロキシ設定(&P)";
			this.menuItemProxySetting.Click += new System.EventHandler(this.menuItemProxy_Click);
			// 
			// menuItem19
			// 
			this.menuItem19.Index = 5;
			this.menuItem19.Text = "-";
			// 
			// menuItemEnd
			// 
			this.menuItemEnd.Index = 6;
			this.menuItemEnd.Text = "終了(&X)";
			this.menuItemEnd.Click += new System.EventHandler(this.menuEnd_Click);
			// 
			// openFileDialog
			// 
			this.openFileDialog.Filter = "*.ompl|*.opml";
			// 
			// menuItem13
			// 
			this.menuItem13.Index = -1;
			this.menuItem13.Text = "設定(&S)";
			// 
			// timer
			// 
			this.timer.Tick += new System.EventHandler(this.timer_Tick);
			// 
			// imageList3
			// 
			this.imageList3.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageList3.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList3.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// WinForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(728, 425);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panel5,
																		  this.panel3});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.Menu = this.mainMenu1;
			this.Name = "WinForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "RssGet ver0.29";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.WinForm_KeyDown);
			this.Resize += new System.EventHandler(this.WinForm_Resize);
			this.Click += new System.EventHandler(this.WinForm_Click);
			this.Load += new System.EventHandler(this.WinForm_Load);
			this.Closed += new System.EventHandler(this.WinForm_Closed);
			this.MinimumSizeChanged += new System.EventHandler(this.WinForm_MinimumSizeChanged);
			this.panel3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel3)).EndInit();
			this.panel5.ResumeLayout(false);
			this.panel6.ResumeLayout(false);
			this.panel7.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panelBrowser.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.axWebBrowser)).EndInit();
			this.panelWebTool.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel5)).EndInit();
			this.panelDetail.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.axWebBrowserDetail)).EndInit();
			this.panelTreeView.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// Runs the message loop on this STA thread, which the ActiveX browser controls
			// require.
			Application.Run(new WinForm());
		}
		/// <summary>
		/// Searches all sites at start-up when the read-on-open setting is on and the tree has at
		/// least one entry.
		/// </summary>
		private void WinForm_Load(object sender, System.EventArgs e)
		{
			if (appInfo.ReadOpen && (entryList.Count>0)) {
				allExplorer();
			}
		}
        #region RssListView,受信リスト表示のためのマウスオーバー用
        /// <summary>
        /// Shows a three-line tooltip (title, link, date) for the row under the mouse.
        /// </summary>
        private void rssListView_MouseMove(object sender, MouseEventArgs e)
		{
			// Focus is taken on every move so the list receives keys and wheel input without a
			// click.
			this.rssListView.Focus();
			if (toolTip != null) {
				ListView lv = (ListView) sender;
				ListViewItem lvi = lv.GetItemAt(e.X, e.Y);

				// The tooltip is reset only when the hovered row changes; moving over empty space
				// clears it and stores null.
				if (lvi != this.lastListViewItem) {
					if (toolTip.Active) {
						toolTip.Active = false;
					}

					if (lvi != null) {
						HeaderItem hi = (HeaderItem) lvi.Tag;
						if (hi != null) {
							toolTip.SetToolTip(lv, hi.Title + "\n" + hi.Link + "\n" + hi.Date);
							toolTip.Active = true;
						}
					}
					this.lastListViewItem = lvi;
				}
			}
		}
		private void rssListView_DoubleClick(object sender, System.EventArgs e)
		{
			showLink();
		}
		/// <summary>
		/// Marks the selected headline read, moves the detail pane to its anchor and, if enabled,
		/// opens its link in the browser. When the selection becomes empty, SelectedItems[0] throws
		/// and the empty catch ends the handler.
		/// </summary>
		private void rssListView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (sender != null) {
				try {
					ListViewItem lvi = rssListView.SelectedItems[0];
					HeaderItem hi = (HeaderItem) lvi.Tag;
					TreeViewItem tvi = selHeader(1, hi);
					// For a record "12" this loads SHOW_HTML#12, so the detail page scrolls to
					// that headline.
					axWebBrowserDetail.Navigate(appInfo.getRootPath() + AppInfo.SHOW_HTML + "#" + hi.Record, ref flags, ref tgtFrameName, ref postData, ref headers);
					if (appInfo.ShowListBrowser) {
						showBrowser(hi.Link, tvi.ClipStart, tvi.ClipEnd);
					}
				} catch {
				}
			}
		}
		/// <summary>
		/// mode 1 marks read, mode 2 marks unread, and any other mode changes nothing but refreshes
		/// the counter. Status "0" is unread and "1" read. For an unread headline in mode 1 the
		/// tree count is lowered, the row turns regular without icon and NotReadCount drops, for
		/// example 5/20 becomes 4/20. Returns the channel's TreeViewItem, or null when the headline
		/// has no list row.
		/// </summary>
		private TreeViewItem selHeader(int mode, HeaderItem head)
		{
			bool bolNotReadCount = false;
			TreeNode tn = (TreeNode) entryList[head.Entry];
			TreeViewItem tvi = (TreeViewItem) tn.Tag;
			switch(mode)
			{
				case 1://既読にする
					if(head.Status.Equals("0"))//未読の時
					{
						// The tree node text carries an unread count, adjusted by -1 here and +1
						// in mode 2.
						xmlTreeView.setNodeText(-1, tn);
						head.Status = "1";
						bolNotReadCount = true;
					}
					break;
				case 2://未読にする
					if(head.Status.Equals("1"))//既読の時
					{
						xmlTreeView.setNodeText(1, tn);
						head.Status = "0";
						bolNotReadCount = true;
					}
					break;
			}
			// The row is found by the headline's link; a headline that is not in the current list
			// stops here after the tree update.
			ListViewItem lvi = headerControl.getListViewItem(head.Link);
			if (lvi == null) {
				return null;
			}
			switch(mode)
			{
				case 1://既読にする
					if(bolNotReadCount)
					{
						rssListView.BeginUpdate();

						lvi.Font = new System.Drawing.Font(lvi.Font.FontFamily, lvi.Font.Size, FontStyle.Regular);
						lvi.ImageIndex = -1;
						rssListView.EndUpdate();
						headerControl.NotReadCount--;
					}
					head.Status = "1";
					break;
				case 2://未読にする
					if(bolNotReadCount)
					{
						rssListView.BeginUpdate();

						lvi.Font = new System.Drawing.Font(lvi.Font.FontFamily, lvi.Font.Size, FontStyle.Bold);
						lvi.ImageIndex = 0;
						rssListView.EndUpdate();
						headerControl.NotReadCount++;
					}
					head.Status = "0";
					break;
			}
			// Status panel 2 shows unread/total for the current list.
			showStatus(2, (headerControl.NotReadCount + "/" + headerControl.ListCount));
			return tvi;
		}
		/// <summary>
		/// Mode 0 leaves read state unchanged; the link opens with the channel's clip markers
		/// passed on to the browser view.
		/// </summary>
		private void showLink()
		{
			if(rssListView.SelectedItems != null)
			{
				HeaderItem hi = (HeaderItem) rssListView.SelectedItems[0].Tag;
				TreeViewItem tvi = selHeader(0, hi);
				showBrowser(hi.Link, tvi.ClipStart, tvi.ClipEnd);
			}		
		}
		#endregion

		/// <summary>
		/// Opens a URL without clip markers.
		/// </summary>
		private void showBrowser(string strUrl)
		{
			showBrowser(strUrl, null, null);
		}

		/// <summary>
		/// With DefaultBrowser on, the URL goes to the embedded pane through webControl with the
		/// clip start and end strings, and addCmbUrl marks the matching headline read. Otherwise
		/// only absolute http or https URLs are handed to the shell.
		/// </summary>
		private void showBrowser(string strUrl, string strStart, string strEnd)
		{
			if(appInfo.DefaultBrowser)
			{
				addCmbUrl(strUrl);
				this.webControl.view(strUrl, strStart, strEnd);
			}
			else if(isWebLink(strUrl))
			{
				System.Diagnostics.Process.Start (strUrl);
			}
		}

		private static bool isWebLink(string strUrl)
		{
			Uri uri;
			return Uri.TryCreate(strUrl, UriKind.Absolute, out uri)
				&& (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
		}

		private void axWebBrowserDetail_DocumentComplete(object sender, AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEvent e)
		{
		}
		/// <summary>
		/// Every item is enabled first and then trimmed: a special node leaves only the channel
		/// command, a channel node loses the New submenu, and no selection leaves only New, whose
		/// folder command createFolder places at the root.
		/// </summary>
		private void contextMenu1_Popup(object sender, System.EventArgs e)
		{
			TreeNode tn = this.treeView.SelectedNode;
			menuChannel.Enabled = true;
			menuItemDelete.Enabled = true;
			menuItemNew.Enabled = true;
			menuItemProperty.Enabled = true;
			menuSiteExp.Enabled = true;
			if (tn != null) {
				TreeViewItem tvi = (TreeViewItem) tn.Tag;
				if (tvi.IsSpecial()) {
					menuItemProperty.Enabled = false;
					menuSiteExp.Enabled = false;
					menuItemDelete.Enabled = false;
					menuItemNew.Enabled = false;
					return;
				} else if (tvi.IsChannel() || tvi.IsExtChannel()) {
					menuItemNew.Enabled = false;
					return;
				}
			} else {
				menuChannel.Enabled = false;
				menuItemProperty.Enabled = false;
				menuSiteExp.Enabled = false;
				menuItemDelete.Enabled = false;
			}
		}
		/// <summary>
		/// The current tree is saved before a new OPML file replaces it.
		/// </summary>
		private void menuOpen_Click(object sender, System.EventArgs e)
		{
			saveData();
			openOPML();

		}
		/// <summary>
		/// Saves the current tree first, because openOPML replaces it.
		/// </summary>
		private void menuOpmlImport_Click(object sender, System.EventArgs e)
		{
			saveData();
			openOPML();
		}
		/// <summary>
		/// After OK, appInfo.OPML and xmlTreeView both point at the chosen file, the tree is
		/// reloaded, and entryList is refreshed because the nodes are new objects.
		/// </summary>
		private void openOPML()
		{
			openFileDialog.Filter = "OPMLファイル(*.opml;*.xml)|*.opml;*.xml|すべてのファイル(*.*)|*.*";
			openFileDialog.Title = "OPMLファイルを選択してください";

			if (openFileDialog.ShowDialog() == DialogResult.OK) {
				appInfo.OPML = openFileDialog.FileName;
				xmlTreeView.setFileName(appInfo.OPML);
				xmlTreeView.openXml();
				entryList = xmlTreeView.getEntryList();
				showStatus(0,"インポートが完了しました。");
			}
		}

		private void menuOpmlExport_Click(object sender, System.EventArgs e)
		{
			exportOPML();
		}
		/// <summary>
		/// Writes the tree to the chosen file; a cancelled dialog does nothing.
		/// </summary>
		private void exportOPML()
		{
			string fileName = null;
			saveFileDialog.Filter = "OPMLファイル(*.opml;*.xml)|*.opml;*.xml|すべてのファイル(*.*)|*.*";
			saveFileDialog.Title = "OPMLファイル名を指定してください";
			if (saveFileDialog.ShowDialog() == DialogResult.OK) {
				fileName = saveFileDialog.FileName;
				xmlTreeView.exportXmlFile(fileName);
				showStatus(0,"エキスポートが完了しました。");
			}
		}
        #region ListViewを移動する(moveList)
        /// <summary>
        /// true moves down and false moves up, both wrapping. With 10 rows and row 9 selected, down
        /// gives 9 + 1 = 10, which is not below 10, so row 0 is selected. The balloon then shows
        /// the new row.
        /// </summary>
        private void moveList(bool mode) {
            int intIndex = searchListIndex(true);
            if (intIndex == -1) {
                return;
            }
            if (mode) {
                if (rssListView.Items.Count <= intIndex + 1) {
                    rssListView.Items[0].Selected = true;
                } else {
                    rssListView.Items[intIndex + 1].Selected = true;
                }
            } else {
                if (intIndex <= 0) {
                    rssListView.Items[rssListView.Items.Count - 1].Selected = true;
                } else {
                    rssListView.Items[intIndex - 1].Selected = true;
                }
            }
            showNotifiTips(false);
        }
        /// <summary>
        /// Returns -1 for an empty list, otherwise the index of the last selected row, or 0 when
        /// none is selected. With mode true each selected row is also deselected.
        /// </summary>
        private int searchListIndex(bool mode) {
            int intIndex = 0;
            if (rssListView.Items.Count == 0) {
                return -1;
            }
            System.Collections.IEnumerator ie = rssListView.SelectedItems.GetEnumerator();
            while (ie.MoveNext()) {
                ListViewItem lvi = (ListViewItem) ie.Current;
                if (mode) {
                    lvi.Selected = false;
                }
                intIndex = lvi.Index;
            }
            return intIndex;
        }
        #endregion
		/// <summary>
		/// The fresh comparer drops any earlier sort state; callers set SortColumn and Order again
		/// afterwards.
		/// </summary>
		private void initListView()
		{
			rssListView.Items.Clear();
			lvwColumnSorter = new ColComparer();
			rssListView.ListViewItemSorter = lvwColumnSorter;
		}
		/// <summary>
		/// Clicking the sorted column flips its order; clicking another column sorts it ascending.
		/// The choice is stored in appInfo so later rebuilds sort the same way.
		/// </summary>
		private void rssListView_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			if (e.Column == lvwColumnSorter.SortColumn) 
			{
				if (lvwColumnSorter.Order == SortOrder.Ascending) 
				{
					lvwColumnSorter.Order = SortOrder.Descending;
				} 
				else 
				{
					lvwColumnSorter.Order = SortOrder.Ascending;
				}
			} 
			else 
			{
				// 違う列で並び替え要求。新しい列を格納し、並び順を昇順に設定
				lvwColumnSorter.SortColumn = e.Column;
				lvwColumnSorter.Order = SortOrder.Ascending;
			}
			appInfo.SortColumn = e.Column;
			appInfo.Sorting = lvwColumnSorter.Order;
			rssListView.Sort();
		}
		private void menuChannel_Click(object sender, System.EventArgs e)
		{
			createChannel();
		}
		private void menuExtChannel_Click(object sender, System.EventArgs e)
		{
			createExtChannel();
		}
        #region チャンネル新規作成(createChannel)
        /// <summary>
        /// The dialog fills the item, which is added under the selected node; menuChannel is
        /// enabled only when a node is selected.
        /// </summary>
        private void createChannel() {
            TreeViewItem tvi = new TreeViewItem();
            FormChannel dlg = new FormChannel();

            dlg.Item = tvi;
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                tvi.Type = "RSS";
                tvi.Title = tvi.Text;
                TreeNode tn = treeView.SelectedNode.Nodes.Add(tvi.Text);
                addChannel(tvi, tn);
            }
        }
        /// <summary>
        /// Extended channels get type "ESS"; Title is not copied from Text here.
        /// </summary>
        private void createExtChannel() {
            TreeViewItem tvi = new TreeViewItem();
            FormExtChannel dlg = new FormExtChannel();

            dlg.Channel = tvi;
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                tvi.Type = "ESS";
                TreeNode tn = treeView.SelectedNode.Nodes.Add(tvi.Text);
                addChannel(tvi, tn);
            }
        }
        /// <summary>
        /// Pre-fills the dialog with a dropped URL and its name. Returns the new node under
        /// parentNode, or null if the dialog is cancelled.
        /// </summary>
        private TreeNode createFromUrlChannel(TreeNode parentNode, string txt, string url) {
            TreeViewItem tvi = new TreeViewItem();
            FormChannel dlg = new FormChannel();
            tvi.Text = txt;
            tvi.XmlUrl = url;
            dlg.Item = tvi;
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                TreeNode tn = parentNode.Nodes.Add(tvi.Text);
                tvi.Type = "RSS";
                tvi.Title = tvi.Text;
                tn.Text = tvi.Text;
                addChannel(tvi, tn);
                return tn;
            }
            return null;
        }
        /// <summary>
        /// Assigns a new entry id, registers the node in entryList and tags it; the node needs a
        /// parent, which is expanded so the new channel is visible.
        /// </summary>
        private void addChannel(TreeViewItem item, TreeNode node) {
            item.Entry = AppInfo.getNewEntry();
            entryList.Add(item.Entry, node);
            node.SelectedImageIndex = AppInfo.DEFAULT_CHANNEL_ICON;
            node.ImageIndex = AppInfo.DEFAULT_CHANNEL_ICON;
            node.Tag = item;
            node.Parent.Expand();
        }
        #endregion
		private void menuMakeFolder_Click(object sender, System.EventArgs e)
		{
			createFolder();
		}
        /// <summary>
        /// Adds the folder under the selected node, or at the tree root when nothing is selected.
        /// Type is null, unlike the "RSS" and "ESS" channel types.
        /// </summary>
        private void createFolder() {
            TreeViewItem tvi = new TreeViewItem();
            CreateFolder dlg = new CreateFolder();
            dlg.Item = tvi;
            TreeNode tn = treeView.SelectedNode;
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                if (tn == null) {
                    tn = treeView.Nodes.Add(tvi.Text);
                } else {
                    tn = treeView.SelectedNode.Nodes.Add(tvi.Text);
                }
                tvi.Entry = AppInfo.getNewEntry();
                tvi.Title = tvi.Text;
                tvi.Type = null;
                entryList.Add(tvi.Entry, tn);
                tn.SelectedImageIndex = AppInfo.DEFAULT_FOLDER_ICON;
                tn.ImageIndex = AppInfo.DEFAULT_FOLDER_ICON;
                tn.Tag = tvi;
            }
        }
		private void menuItemDelete_Click(object sender, System.EventArgs e)
		{
			deleteTreeItem();
		}
        #region deleteTreeItem
        /// <summary>
        /// Asks for confirmation with a folder-specific message. entryList is rebuilt after removal
        /// because the channels below a folder disappear with it, and the OPML file is written when
        /// auto-save is on.
        /// </summary>
        private void deleteTreeItem() {
            TreeNode tn = this.treeView.SelectedNode;
            TreeViewItem tvi = (TreeViewItem)tn.Tag;
            string strMessage = null;
            if (tvi.IsFolder()) {
                strMessage = "「" + tvi.Text + "」フォルダ以下を削除します。\nよろしいですか？";
            } else {
                strMessage = "「" + tvi.Text + "」を削除します。\nよろしいですか？";
            }
            DialogResult dr = MessageBox.Show(strMessage, "削除", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
            if (dr == DialogResult.OK) {
                entryList.Remove(tvi.Entry);
                tn.Tag = null;
                tn.Remove();
                entryList = xmlTreeView.rebuildEntryList();
                if (appInfo.AutoSave) {
                    xmlTreeView.saveXmlFile();
                }
            }
        }
        #endregion
        #region ツリーの表示・非表示の制御(menuShowSiteList_Click,setShowSiteList)
        /// <summary>
        /// Flips the site-list check and shows or hides the tree panel to match.
        /// </summary>
        private void menuShowSiteList_Click(object sender, System.EventArgs e) {
            if (menuShowSiteList.Checked) {
                menuShowSiteList.Checked = false;
            } else {
                menuShowSiteList.Checked = true;
            }
            setShowSiteList();
        }
        private void setShowSiteList() {
            if (menuShowSiteList.Checked) {
                this.panelTreeView.Visible = true;
            } else {
                this.panelTreeView.Visible = false;
            }
        }
        #endregion
        #region ツリー編集用イベントハンドラ(treeView_BeforeLabelEdit,menuItemProperty_Click,editLabel,treeView_AfterLabelEdit)
        /// <summary>
        /// In-place label editing is replaced by the property dialog; cancelling keeps the edit box
        /// from opening.
        /// </summary>
        private void treeView_BeforeLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e) {
            editLabel();
            e.CancelEdit = true;
        }
        private void menuItemProperty_Click(object sender, System.EventArgs e) {
            editLabel();
        }
        /// <summary>
        /// Opens the dialog matching the node type. setNodeText(0, ...) refreshes the node text
        /// without changing its unread count, and special nodes match no branch.
        /// </summary>
        private void editLabel() {
            TreeNode tn = treeView.SelectedNode;
            TreeViewItem tvi = (TreeViewItem)tn.Tag;
            if (tvi.IsChannel())
            {
                FormChannel dlg = new FormChannel();
                dlg.Item = tvi;
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                    tvi.Title = tvi.Text;
                    tn.Tag = tvi;
                    xmlTreeView.setNodeText(0, tn);
                }
            } else if (tvi.IsFolder()) {
                CreateFolder dlg = new CreateFolder();
                dlg.Item = tvi;
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                    tvi.Title = tvi.Text;
                    tn.Tag = tvi;
                    xmlTreeView.setNodeText(0, tn);
                }
            } else if (tvi.IsExtChannel()) {
                FormExtChannel dlg = new FormExtChannel();
                dlg.Channel = tvi;
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                    tn.Tag = tvi;
                    xmlTreeView.setNodeText(0, tn);
                }
            }
        }
        /// <summary>
        /// A null label means the edit was cancelled. Otherwise the text is stored and the edit
        /// cancelled so setNodeText decides what the node shows.
        /// </summary>
        private void treeView_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e) {
            TreeNode tn = e.Node;
            TreeViewItem tvi = (TreeViewItem)tn.Tag;
            if (e.Label != null) {
                tvi.Text = e.Label;
                e.CancelEdit = true;
                xmlTreeView.setNodeText(0, tn);
            }
        }
        #endregion
        /// <summary>
        /// Delete removes only non-special nodes; Enter searches the selected node.
        /// </summary>
        private void treeView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
            if ((e.KeyData == Keys.Delete) && (treeView.SelectedNode != null)) {
                TreeNode tn = treeView.SelectedNode;
                TreeViewItem tvi = (TreeViewItem)tn.Tag;
                if (!tvi.IsSpecial()) {
                    deleteTreeItem();
                }
            } else if (e.KeyCode == Keys.Enter) {
                explorerSingle();
            }
        }
        /// <summary>
        /// A right click selects the node under the cursor, or null on empty space, so the context
        /// menu acts on that node.
        /// </summary>
        private void treeView_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
            if (e.Button == MouseButtons.Right) {
                TreeView tv = (TreeView)sender;
                tv.SelectedNode = tv.GetNodeAt(e.X, e.Y);
            }
        }
        #region メニューから終了する(menuEnd_Click)
        private void menuEnd_Click(object sender, System.EventArgs e) {
            this.Close();
        }
        #endregion
        #region エクスプローラの表示・非表示(menuShowExplorer_Click,setShowExplorer) メニューの選択チェック
        /// <summary>
        /// Flips the browser-pane check and applies the layout through setShowExplorer.
        /// </summary>
        private void menuShowExplorer_Click(object sender, System.EventArgs e) {
            if (menuShowExplorer.Checked) {
                menuShowExplorer.Checked = false;
            } else {
                menuShowExplorer.Checked = true;
            }
            setShowExplorer();
        }
        /// <summary>
        /// With the browser hidden, the detail pane fills the space the browser and its splitter
        /// leave.
        /// </summary>
        private void setShowExplorer() {
            panelBrowser.Visible = menuShowExplorer.Checked;
            splitterDetail.Visible = menuShowExplorer.Checked;
            if (menuShowExplorer.Checked) {
                this.panelDetail.Dock = DockStyle.Top;
            } else {
                this.panelDetail.Dock = DockStyle.Fill;
            }
        }
        #endregion
        #region １：全サイト探索(menuAllExporer_Click,allExplorer)
        private void menuAllExporer_Click(object sender, System.EventArgs e) {
            allExplorer();
        }
        /// <summary>
        /// Returns at once while an earlier search is still running. Otherwise the slot arrays are
        /// reset and allExplorerMain runs on a pool thread, with endSearchAll called when it
        /// finishes.
        /// </summary>
        private void allExplorer() {
            if (arer != null) {
                if (!arer.IsCompleted) {
                    return;
                }
            }
            initThread();
            threadCaller = new ThreadCaller(allExplorerMain);
            arer = threadCaller.BeginInvoke(new System.AsyncCallback(endSearchAll), null);
            //第二引数が、EndInvokeで取得できる。
        }
        /// <summary>
        /// Starts one fetch per channel in entryList, each in a free slot with its slot index
        /// passed as state. With Thread = 3 and five channels, slots 0 to 2 start at once and the
        /// fourth waits in findThread until one finishes. The method waits for every fetch before
        /// returning, so endSearchAll sees all results.
        /// </summary>
        private void allExplorerMain() {
            headerControl.initNewList();
            showStatus(1, "全サイト探索中・・・");
            ICollection items = entryList.Keys;
            foreach (object key in items) {
                TreeNode node = (TreeNode)entryList[key];
                TreeViewItem tvi = (TreeViewItem)node.Tag;
                if (tvi.IsChannel() || tvi.IsExtChannel()) {
                    findThread();
                    int intI = threadCounter;
                    HttpThread ht = new HttpThread();
                    ht.Node = node;
                    threadCall[intI] = new ThreadCall(ht.Run);
                    try {
                        System.AsyncCallback callback = new System.AsyncCallback(endInvoke);
                        ar[intI] = threadCall[intI].BeginInvoke(callback, intI);
                    } catch (System.Exception ex) {
                        // Panel 1 shows the message if a fetch could not be started.
                        showStatus(1, ex.Message);
                    }
                }
            }
            // The progress text is cleared before the final wait.
            showStatus(1, "");
            waitThreadComplete();
        }
        private void endInvoke(System.IAsyncResult arr) {
            // AsyncState carries the slot index passed to BeginInvoke, boxed as an int. This
            // callback is the only caller of EndInvoke, on the delegate that started the fetch, and
            // it clears the slot only while the slot still holds it. The check and the clear hold
            // the same lock as findThread's clear, so a slot that findThread has handed to the next
            // fetch is never cleared here.
            // An exception from the fetch (an unreachable page, say) is shown in status panel 0.
            int i = (int)arr.AsyncState;
            try {
                ((ThreadCall)((System.Runtime.Remoting.Messaging.AsyncResult)arr).AsyncDelegate).EndInvoke(arr);
            } catch (System.Exception ex) {
                showStatus(0, ex.Message);
            }
            lock (ar) {
                if (ar[i] == arr) {
                    threadCall[i] = null;
                    ar[i] = null;
                }
            }
        }
        /// <summary>
        /// Runs on a pool thread after allExplorerMain returns. Headlines are saved, the balloon
        /// index reset, and the count shown, for example three new items gives "3件の新着があります。".
        /// </summary>
        private void endSearchAll(System.IAsyncResult ar) {
            threadCaller.EndInvoke(ar);
            headerControl.writeHeaderFile();
            intNewListCount = 0;
            newList = headerControl.getNewList();
            if ((newList == null) || (newList.Count == 0)) {
                showStatus(1, "新着はありません");
            } else {
                showStatus(1, (newList.Count + "件の新着があります。"));
            }
            // The hidden check box is only a trigger: flipping it either way raises
            // chkSearchEnd_CheckedChanged, which shows the new-item balloon.
            if (chkSearchEnd.Checked) {
                chkSearchEnd.Checked = false;
            } else {
                chkSearchEnd.Checked = true;
            }
        }
        #endregion
        #region スレッド関連.初期化(initThread),スレッド検索(findThread)
        /// <summary>
        /// Sizes all slot arrays to appInfo.Thread, for example 4 gives four slots, and resets the
        /// counters; callers run it only after checking that no outer search is active.
        /// </summary>
        private void initThread() {
            threadCall = new ThreadCall[appInfo.Thread];
            ar = new System.IAsyncResult[appInfo.Thread];
            htt = new HttpThread[appInfo.Thread];
            intNewCounter = 0;
            threadCounter = 0;
        }
        /// <summary>
        /// Scans from threadCounter for a slot that is empty or finished, sleeping 500 ms for each
        /// busy slot passed and wrapping to 0 at the end. With three busy slots it sleeps 1.5 s
        /// before rechecking the first.
        /// </summary>
        private void findThread() {
            while (true) {
                if ((ar[threadCounter] == null) || ar[threadCounter].IsCompleted) {
                    break;
                }
                System.Threading.Thread.Sleep(500);
                threadCounter++;
                if (threadCounter >= threadCall.Length) {
                    threadCounter = 0;
                }
            }
            // A completed slot that endInvoke has not yet cleared still holds its IAsyncResult;
            // it is cleared here so the slot can be reused, and endInvoke ends that fetch.
            lock (ar) {
                if (ar[threadCounter] != null) {
                    threadCall[threadCounter] = null;
                    ar[threadCounter] = null;
                }
            }
        }
        /// <summary>
        /// Blocks on each unfinished slot in order; it returns once every slot has completed.
        /// </summary>
        private void waitThreadComplete() {
            for (int intI = 0; intI < threadCall.Length; intI++) {
                if ((ar[intI] != null) && !ar[intI].IsCompleted) {
                    ar[intI].AsyncWaitHandle.WaitOne();
                }
            }
        }
        #endregion
        #region ツリークリック(treeView_AfterSelect)ツリーノードによって起動(fileExplorer)
        /// <summary>
        /// Every selection change rebuilds the list through a background thread.
        /// </summary>
        private void treeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e) {
            fileExplorer();
        }
        /// <summary>
        /// Only one list-building thread runs at a time: the previous one is joined before a new
        /// one starts. The thread hands the build itself to the UI thread (selectFileExplorer).
        /// </summary>
        private void fileExplorer() {
            // Join blocks the UI thread until the previous builder finishes, which is quick
            // because the builder only posts work back to the UI thread.
            if (thread != null) {
                thread.Join();
                thread = null;
            }
            thread = new System.Threading.Thread(new System.Threading.ThreadStart(selectFileExplorer));
            thread.IsBackground = true;
            thread.Start();
        }
        #endregion
        #region ツリーダブルクリック(treeView_DoubleClick)メニューバー選択サイト探索(menuSiteExp_Click)サイト探索(explorerSingle)
        private void treeView_DoubleClick(object sender, System.EventArgs e) {
            explorerSingle();
        }
        private void menuSiteExp_Click(object sender, System.EventArgs e) {
            explorerSingle();
        }
        /// <summary>
        /// The search node opens the headline search dialog; any other non-special node fetches
        /// every channel under it, with the same one-search-at-a-time check as allExplorer. Other
        /// special nodes do nothing.
        /// </summary>
        private void explorerSingle() {
            TreeNode tn = this.treeView.SelectedNode;
            TreeViewItem tvi = (TreeViewItem)tn.Tag;
            if (tvi.IsSearch()) {
                search();
            } else if (!tvi.IsSpecial()) {
                if (arer != null) {
                    if (!arer.IsCompleted) {
                        return;
                    }
                }
                showStatus(0, "サイト探索中・・・");
                initThread();
                headerControl.initNewList();
                threadCaller = new ThreadCaller(selectExplorerSingle);
                arer = threadCaller.BeginInvoke(new System.AsyncCallback(endSearchSingle), null);
                //第二引数が、EndInvokeで取得できる。
            }
        }
        /// <summary>
        /// Runs on a pool thread. The count goes to panel 0, the hidden check box is flipped to
        /// show the balloon, and the list is rebuilt when there are new items.
        /// </summary>
        private void endSearchSingle(System.IAsyncResult ar) {
            threadCaller.EndInvoke(ar);
            intNewListCount = 0;
            newList = headerControl.getNewList();
            headerControl.writeHeaderFile();
            if ((newList == null) || (newList.Count == 0)) {
                showStatus(0, "新着はありません");
            } else {
                showStatus(0, (newList.Count + "件の新着があります。"));
            }
            if (chkSearchEnd.Checked) {
                chkSearchEnd.Checked = false;
            } else {
                chkSearchEnd.Checked = true;
            }
            if ((newList != null) && (newList.Count > 0)) {
                selectFileExplorer();
            }
        }
        /// <summary>
        /// Reads the selected node at start, fetches its channels and waits for all of them. Both
        /// this method and endSearchSingle ask for a rebuild when new items exist, and any
        /// exception here ends silently.
        /// </summary>
        private void selectExplorerSingle() {
            TreeNode tn = this.treeView.SelectedNode;
            try {
                try {
                    this.siteExplorer(tn);
                    this.waitThreadComplete();
                } catch (System.Exception ex) {
                    showStatus(0, ex.Message);
                }
                if (headerControl.getNewList().Count > 0) {
                    selectFileExplorer();
                }
            } catch {
            }
        }
        /// <summary>
        /// サブノードまで検索をかける
        /// </summary>
        /// <param name="node"></param>
        public void siteExplorer(System.Windows.Forms.TreeNode node) {
            // A channel node is fetched directly; any other node has its children walked.
            TreeViewItem tvi = (TreeViewItem)node.Tag;
            if (tvi.IsChannel() || tvi.IsExtChannel()) {
                //サブノードに入れなくても大丈夫。
                this.threadSite(node, tvi);
            } else {
                siteExplorerSub(node.Nodes);
            }
        }
        /// <summary>
        /// Walks depth-first, fetching every channel at any depth and descending into every node.
        /// </summary>
        private void siteExplorerSub(TreeNodeCollection nodes) {
            foreach (TreeNode tn in nodes) {
                TreeViewItem tvi = (TreeViewItem)tn.Tag;
                if (tvi.IsChannel() || tvi.IsExtChannel()) {
                    threadSite(tn, tvi);
                }
                siteExplorerSub(tn.Nodes);
            }
        }
        /// <summary>
        /// Same slot handling as allExplorerMain, with start errors shown in panel 0.
        /// </summary>
        private void threadSite(TreeNode node, TreeViewItem item) {
            HttpThread ht = new HttpThread();
            ht.Node = node;
            findThread();
            int intI = threadCounter;
            threadCall[intI] = new ThreadCall(ht.Run);
            try {
                AsyncCallback callback = new AsyncCallback(endInvoke);

                ar[intI] = threadCall[intI].BeginInvoke(callback, intI);
            } catch (Exception ex) {
                showStatus(0, ex.Message);
            }
        }
        #endregion
        #region メインエクスプローラ処理(selectFileExplorer,selectFileExplorerSub)
        /// <summary>
        /// Rebuilds the list view and the detail HTML for the selected node: the "new" node, the
        /// search node, one channel, or every channel under a folder. The user's sort column and
        /// order are put back after the list is filled, and any exception is shown in status panel 0;
        /// EndUpdate always runs. Called from another thread, it hands itself to the UI thread.
        /// </summary>
        private void selectFileExplorer() {
            // From another thread the call is posted to the UI thread and returns at once; the
            // posted call does the work.
            if (this.InvokeRequired) {
                this.BeginInvoke(new ThreadComp(selectFileExplorer));
                return;
            }
            // Uses the selection at the time the UI thread runs this, not when it was requested.
            TreeNode tn = this.treeView.SelectedNode;
            TreeViewItem tvi = null;
            try {
                rssListView.BeginUpdate();
                initListView();
                headerControl.makeHeaderListInit();
                tvi = (TreeViewItem)tn.Tag;
                // New, search, single channel, or a folder whose channels are collected
                // recursively.
                if (tvi.IsNew()) {
                    searchNew();
                } else if (tvi.IsSearch()) {
                    searchFind();
                } else if (tvi.IsChannel() || tvi.IsExtChannel()) {
                    searchRss(tvi);
                } else {
                    selectFileExplorerSub(tn.Nodes);
                }
                // Re-applies the user's sort because initListView installed a fresh comparer.
                lvwColumnSorter.SortColumn = appInfo.SortColumn;
                lvwColumnSorter.Order = appInfo.Sorting;
                rssListView.Sort();
                showStatus(2, (headerControl.NotReadCount + "/" + headerControl.ListCount));
                // The record HTML is written before the detail pane navigates, so the pane loads
                // the current list.
                headerControl.writeRecordHtml(appInfo.getTemplateHead());
                axWebBrowserDetail.Navigate(appInfo.getRootPath() + AppInfo.SHOW_HTML, ref this.flags, ref this.tgtFrameName, ref this.postData, ref this.headers);
            } catch (Exception ex) {
                showStatus(0, ex.Message);
            } finally {
                this.rssListView.EndUpdate();
            }
            bolSelExplorer = false;
        }
        /// <summary>
        /// Depth-first like siteExplorerSub, adding each channel's headlines; an exception ends the
        /// walk silently.
        /// </summary>
        private void selectFileExplorerSub(TreeNodeCollection nodes) {
            try {
                foreach (TreeNode tn in nodes) {
                    TreeViewItem tvi = (TreeViewItem)tn.Tag;
                    if (tvi.IsChannel() || tvi.IsExtChannel()) {
                        searchRss(tvi);
                    }
                    selectFileExplorerSub(tn.Nodes);
                }
            } catch {
            }
        }
        #endregion
        #region 特殊ノード用リストヘッダ作成(searchNew,searchFind,searchRss)
        /// <summary>
        /// Fills the list from the new-item list and writes the record HTML.
        /// </summary>
        private void searchNew() {
            headerControl.makeNewHeaderList(appInfo.getTemplateBody(), rssListView);
            headerControl.writeRecordHtml(appInfo.getTemplateHead());
        }
        /// <summary>
        /// Fills the list from the last search result and writes the record HTML.
        /// </summary>
        private void searchFind() {
            headerControl.makeSearchHeaderList(appInfo.getTemplateBody(), rssListView);
            headerControl.writeRecordHtml(appInfo.getTemplateHead());
        }
        /// <summary>
        /// The HeaderItem acts as a filter: the entry id picks the channel and ListItemMiKi the
        /// read filter (1 all, 2 unread, 3 read). makeHeaderList gets mode 1 here and mode 2 in
        /// search().
        /// </summary>
        private void searchRss(TreeViewItem item) {
            HeaderItem hi = new HeaderItem();
            hi.Entry = item.Entry;
            hi.EntryName = item.Text;
            hi.ListItemMiKi = appInfo.ListItemMiKi;
            headerControl.makeHeaderList(1, appInfo.getTemplateBody(), rssListView, hi);
            headerControl.writeRecordHtml(appInfo.getTemplateHead());
        }
        #endregion
        /// <summary>
        /// With the embedded browser as default, links from the detail pane that open a new window
        /// are routed into the main pane.
        /// </summary>
        private void axWebBrowserDetail_NewWindow2(object sender, AxSHDocVw.DWebBrowserEvents2_NewWindow2Event e) {
            if (appInfo.DefaultBrowser) {
                e.ppDisp = axWebBrowser.Application;
            }
        }
        private void menuItemOpenLink_Click(object sender, System.EventArgs e) {
            showLink();
        }
        /// <summary>
        /// Needs a selection; Ctrl+A selects every row, Enter opens the link and Delete deletes the
        /// selection.
        /// </summary>
        private void rssListView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
            if (rssListView.SelectedItems.Count == 0) {
                return;
            }
            if (e.Control && (e.KeyCode == Keys.A)) {
                multiSelHeader(9);
                return;
            }
            switch (e.KeyCode) {
                case Keys.Enter:
                    showLink();
                    break;
                case Keys.Delete:
                    recordDelete();
                    break;
            }

        }
        private void menuItemDelItem_Click(object sender, System.EventArgs e) {
            recordDelete();
        }
        /// <summary>
        /// After confirmation, each selected row is marked deleted, counted out and removed, with
        /// the status counter refreshed per row.
        /// </summary>
        private void recordDelete() {
            if (rssListView.SelectedItems.Count > 0) {
                DialogResult dr = MessageBox.Show("選択されたファイルを削除します。宜しいですか？",
                                                  "削除", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                if (dr == DialogResult.OK) {
                    rssListView.BeginUpdate();

                    IEnumerator ie = rssListView.SelectedItems.GetEnumerator();
                    while (ie.MoveNext()) {
                        ListViewItem lvi = (ListViewItem)ie.Current;
                        recordDeleteSub(lvi);
                        showStatus(2, (headerControl.NotReadCount + "/" + headerControl.ListCount));
                        rssListView.Items.Remove(lvi);
                    }
                    rssListView.EndUpdate();
                }
            }
        }
        /// <summary>
        /// Unread deletions also lower the tree count and NotReadCount; every deletion lowers
        /// ListCount. With 5 unread of 20, deleting one unread row shows 4/19.
        /// </summary>
        private void recordDeleteSub(ListViewItem item) {
            HeaderItem hi = (HeaderItem)item.Tag;
            hi.DeleteFlg = "1";
            if (hi.Status.Equals("0")) {
                TreeNode tn = (TreeNode)entryList[hi.Entry];
                xmlTreeView.setNodeText(-1, tn);
                headerControl.NotReadCount--;
            }
            headerControl.delDetail(hi);
            headerControl.ListCount--;
        }
        /// <summary>
        /// Delete and Open Link are enabled only when a row is selected.
        /// </summary>
        private void listViewContextMenu_Popup(object sender, System.EventArgs e) {
            if (rssListView.SelectedItems.Count == 0) {
                menuItemDelItem.Enabled = false;
                menuItemOpenLink.Enabled = false;
            } else {
                menuItemDelItem.Enabled = true;
                menuItemOpenLink.Enabled = true;
            }
        }
        private void WinForm_MinimumSizeChanged(object sender, System.EventArgs e) {

        }
        
		/// <summary>
		/// Show undoes the Hide from WinForm_Resize, and Normal restores the minimized window.
		/// </summary>
		private void menuItemShow_Click(object sender, System.EventArgs e)
		{
			this.Show();
			this.WindowState = FormWindowState.Normal;
		}
		/// <summary>
		/// After OK, the timer, opacity, hot keys and top-most state are applied again. Hot keys
		/// are unregistered first so removed keys are freed; opacity 80 gives 0.8.
		/// </summary>
		private void menuSetting_Click(object sender, System.EventArgs e)
		{
			FormSetting wizard = new FormSetting();
			wizard.Info = appInfo;
			if (wizard.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
				timer.Enabled = appInfo.ReadInterval;
				timer.Interval = appInfo.Interval * 60000;
				this.Opacity = (double)appInfo.Opacity / 100;
				this.unRegistHotKey();
				this.registHotKey();
				this.TopMost = appInfo.TopMost;
			}
		}
        #region 新着リストが在るかの判定(isNewList)
        /// <summary>
        /// Refreshes newList. An empty list shows a "no new items" balloon and returns false, and
        /// an exception also returns false.
        /// </summary>
        private bool isNewList() {
            try {
                newList = headerControl.getNewList();
                if ((newList == null) || (newList.Count == 0)) {
                    showBalloon(1, "新着", "新着ニュースはありません。", 100);
                    return false;
                } else {
                    return true;
                }
            } catch {
                return false;
            }
        }
        #endregion
        private void notifyIcon_Click(object sender, System.EventArgs e) {

        }
        /// <summary>
        /// true steps forward and false back, both wrapping: with 3 items, next from index 2 gives
        /// 0 and previous from 0 gives 2.
        /// </summary>
        private void moveBalloon(bool mode) {
            if (isNewList()) {
                if (mode) {
                    intNewListCount++;
                    if (intNewListCount >= newList.Count) {
                        intNewListCount = 0;
                    }
                } else {
                    intNewListCount--;
                    if (intNewListCount < 0) {
                        intNewListCount = newList.Count - 1;
                    }
                }
                showNotifiTips(true);
            }
        }
        private void notifyIcon_DoubleClick(object sender, System.EventArgs e) {

        }
        /// <summary>
        /// balloon.Link stays null until a balloon has shown a headline; only http and https links
        /// are opened.
        /// </summary>
        private void showNewsIE() {
            if (balloon.Link != null && isWebLink(balloon.Link)) {
                System.Diagnostics.Process.Start(balloon.Link);
            }
        }

        #region バルーンの制御(showNotifiTips)
        /// <summary>
        /// mode true shows newList[intNewListCount], marks it read and adds its position, for
        /// example "(2/5)". mode false shows the selected list row against ListCount. Either way
        /// balloon.Link is stored for hot key 104.
        /// </summary>
        private void showNotifiTips(bool mode) {
            if (mode) {//リスト表示

                if (isNewList()) {
                    HeaderItem hi = (HeaderItem)newList[intNewListCount];
                    selHeader(1, hi);
                    showBalloon(1, getEntryName(hi.Entry), hi.Title + "\n(" + (intNewListCount + 1) + "/" + newList.Count + ")", 100);
                    balloon.Link = hi.Link;
                }
            } else if (rssListView.Items.Count > 0) {//リスト移動
                //リストカーソルが選択されている位置のデータを表示
                int intIndex = searchListIndex(false);
                // searchListIndex(false) keeps the selection and returns 0 when nothing is
                // selected.
                HeaderItem hi = (HeaderItem)rssListView.Items[intIndex].Tag;
                showBalloon(1, getEntryName(hi.Entry), hi.Title + "\n(" + (intIndex + 1) + "/" + headerControl.ListCount + ")", 100);
                balloon.Link = hi.Link;
            }
        }
        #endregion
        private void notifyIcon_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e) {

        }
        #region ユーティリティメソッド(getEntryName(引数),showStatus(int,string),showBalloon)
        /// <summary>
        /// Looks the entry id up in entryList and returns that node's text.
        /// </summary>
        public static string getEntryName(string strEntry) {
            TreeNode tn = (TreeNode)entryList[strEntry];
            TreeViewItem tvi = (TreeViewItem)tn.Tag;
            return tvi.Text;
        }
        /// <summary>
        /// id indexes the four status panels; the lock keeps writes from the UI and pool threads
        /// one at a time.
        /// </summary>
        public void showStatus(int id, string strMsg) {
            lock (this.statusBar) {
                this.statusBar.Panels[id].Text = strMsg;
            }
        }
        /// <summary>
        /// Passes straight to BalloonInfo; every caller in this form uses id 1 and time 100.
        /// </summary>
        public void showBalloon(uint id, string strTitle, string strText, uint time) {
            balloon.ShowBalloon(id, strTitle, strText, time);
        }
        #endregion
        #region イベント作成用
        private void notifyMenu_Popup(object sender, System.EventArgs e) {

        }


        private void OnClick(System.Object sender, System.EventArgs e) {

        }


        private void OnClickBalloon(System.Object sender, System.EventArgs e) {

        }
        #endregion
        #region ListViewの色を制御(menuItemListItem,setListItemMiki)
        /// <summary>
        /// Uses allExplorer's guard, so a tick during a running search does nothing.
        /// </summary>
        private void timer_Tick(object sender, System.EventArgs e) {
            allExplorer();
        }
        /// <summary>
        /// Matches on the menu text and stores 1 (all), 2 (unread) or 3 (read); searchRss reads the
        /// value on the next list rebuild.
        /// </summary>
        private void menuItemListItem(object sender, System.EventArgs e) {
            MenuItem mi = (MenuItem)sender;
            menuItemListItemAll.Checked = false;
            menuItemListItemMi.Checked = false;
            menuItemListItemKi.Checked = false;
            if (mi.Text.Equals("全て")) {
                menuItemListItemAll.Checked = true;
                appInfo.ListItemMiKi = 1;
            } else if (mi.Text.Equals("未読")) {
                menuItemListItemMi.Checked = true;
                appInfo.ListItemMiKi = 2;
            } else if (mi.Text.Equals("既読")) {
                menuItemListItemKi.Checked = true;
                appInfo.ListItemMiKi = 3;
            }
        }
        /// <summary>
        /// Only checks the matching menu item; any other stored value leaves all three unchecked.
        /// </summary>
        private void setListItemMiki() {
            if (appInfo.ListItemMiKi == 1) {
                menuItemListItemAll.Checked = true;
            } else if (appInfo.ListItemMiKi == 2) {
                menuItemListItemMi.Checked = true;
            } else if (appInfo.ListItemMiKi == 3) {
                menuItemListItemKi.Checked = true;
            }
        }
        #endregion
        #region ツリードラッグ移動(treeView_MouseMove,treeView_ItemDrag,treeView_DragEnter,GetNodeMarkerPosition,treeView_DragOver,treeView_DragDrop,IsFolderNode,IsSubNode,IsSpecialNode)
        /// <summary>
        /// Focus is taken on move so the tree gets keys without a click.
        /// </summary>
        private void treeView_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e) {
            this.treeView.Focus();
        }
        /// <summary>
        /// Special nodes cannot be dragged; the node itself is the drag data, found by the handlers
        /// under "System.Windows.Forms.TreeNode".
        /// </summary>
        private void treeView_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e) {
            TreeNode tn = (TreeNode)e.Item;

            if (((TreeViewItem)tn.Tag).IsSpecial()) {
                return;
            }
            DoDragDrop(e.Item, DragDropEffects.Move);
        }



        /// <summary>
        /// Tree nodes are moved, browser URL drags are linked, and anything else is refused.
        /// </summary>
        private void treeView_DragEnter(object sender, System.Windows.Forms.DragEventArgs e) {
            if (e.Data.GetDataPresent("System.Windows.Forms.TreeNode")) {
                e.Effect = DragDropEffects.Move;
            } else if (e.Data.GetDataPresent("UniformResourceLocator")) {
                e.Effect = DragDropEffects.Link;
            } else {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Upper inserts before the target, Self inserts into a folder, Lower inserts after, and
        /// None means no node is under the cursor.
        /// </summary>
        public enum NodeMarkerPosition {
            Upper = 0,
            Self = 1,
            Lower = 2,
            None = 3,
        }

        /// <summary>
        /// Folders split into thirds, other nodes into halves. A folder with Top 32 and Height 18
        /// gives upper 38 and lower 50 - 6 = 44, so Y 35 is Upper, 40 is Self and 46 is Lower; a
        /// channel there splits at 41.
        /// </summary>
        private NodeMarkerPosition GetNodeMarkerPosition(TreeView tv, System.Windows.Forms.DragEventArgs e) {
            Point pt;
            pt = tv.PointToClient(new Point(e.X, e.Y));
            TreeNode tn = tv.GetNodeAt(pt);

            if (tn == null) {
                return NodeMarkerPosition.None;
            }

            Rectangle bound = tn.Bounds;
            if (IsFolderNode(tn)) {
                int upper = bound.Top + (bound.Height / 3);
                int lower = bound.Bottom - (bound.Height / 3);

                if (pt.Y < upper) {
                    return NodeMarkerPosition.Upper;
                }
                if (pt.Y < lower) {
                    return NodeMarkerPosition.Self;
                }
                return NodeMarkerPosition.Lower;
            }

            int middle = bound.Top + (bound.Height / 2);
            if (pt.Y < middle) {
                return NodeMarkerPosition.Upper;
            }
            return NodeMarkerPosition.Lower;
        }

        /// <summary>
        /// Refuses dropping a node on itself, on its own descendant or on a special node, and
        /// refuses URL drops onto special or root-level nodes. A valid target gets the marker for
        /// its position.
        /// </summary>
        private void treeView_DragOver(object sender, System.Windows.Forms.DragEventArgs e) {
            TreeView tv = (TreeView)sender;
            NodeMarkerPosition pos = GetNodeMarkerPosition(tv, e);

            // マーカーをすべて消す
            if (pos == NodeMarkerPosition.None) {
                e.Effect = DragDropEffects.None;
                treeNodeMarker.ClearMarker(tv);
                return;
            }
            Point pt = tv.PointToClient(new Point(e.X, e.Y));
            System.Windows.Forms.TreeNode dnData = tv.GetNodeAt(pt);

            if (e.Data.GetDataPresent("System.Windows.Forms.TreeNode")) {
                TreeNode node = (TreeNode)e.Data.GetData("System.Windows.Forms.TreeNode");
                if (node == dnData) {
                    e.Effect = DragDropEffects.None;
                    treeNodeMarker.ClearMarker(tv);
                    return;
                }
                if (IsSubNode(node, dnData)) {
                    e.Effect = DragDropEffects.None;
                    treeNodeMarker.ClearMarker(tv);
                    return;
                }
                if (IsSpecialNode(dnData)) {
                    e.Effect = DragDropEffects.None;
                    treeNodeMarker.ClearMarker(tv);
                    return;
                }
                e.Effect = DragDropEffects.Move;
            } else if (e.Data.GetDataPresent("UniformResourceLocator")) {
                if (IsSpecialNode(dnData)) {
                    e.Effect = DragDropEffects.None;
                    treeNodeMarker.ClearMarker(tv);
                    return;
                }
                if (dnData.Parent == null) {
                    e.Effect = DragDropEffects.None;
                    treeNodeMarker.ClearMarker(tv);
                    return;
                }
                e.Effect = DragDropEffects.Link;
            } else {
                // Other data keeps the effect set in DragEnter and draws no marker.
                return;
            }

            if (pos == NodeMarkerPosition.Upper) {
                treeNodeMarker.DrawUpperMarker(tv, dnData);
            } else if (pos == NodeMarkerPosition.Lower) {
                treeNodeMarker.DrawLowerMarker(tv, dnData);
            } else if (pos == NodeMarkerPosition.Self) {
                treeNodeMarker.DrawSelfMarker(tv, dnData);
            }
        }

        /// <summary>
        /// Nodes move by inserting a clone and removing the original, so entryList is rebuilt at
        /// the end because the clones are new objects.
        /// </summary>
        private void treeView_DragDrop(object sender, System.Windows.Forms.DragEventArgs e) {
            TreeView tv = (TreeView)sender;
            NodeMarkerPosition pos = GetNodeMarkerPosition(tv, e);

            Point pt = tv.PointToClient(new Point(e.X, e.Y));
            System.Windows.Forms.TreeNode dnDestination = tv.GetNodeAt(pt);

            if (e.Data.GetDataPresent("System.Windows.Forms.TreeNode")) {
                TreeNode node = (TreeNode)e.Data.GetData("System.Windows.Forms.TreeNode");
                if (node == dnDestination) {
                    return;
                }
                if (IsSpecialNode(dnDestination)) {
                    return;
                }
                if (IsSubNode(node, dnDestination)) {
                    return;
                }
                if (pos == NodeMarkerPosition.Self) {
                    // A Self drop puts the clone inside the folder and returns after its own
                    // rebuild and save.
                    dnDestination.Nodes.Add((TreeNode)node.Clone());
                    dnDestination.Expand();
                    node.Remove();
                    entryList = xmlTreeView.rebuildEntryList();
                    if (appInfo.AutoSave) {
                        xmlTreeView.saveXmlFile();
                    }
                    return;
                }

                // Upper and Lower insert into the target's sibling collection, or the tree root
                // when it has no parent. For a target at index 2, Upper inserts at 2 and Lower at
                // 3.
                TreeNode dnDestiParent = dnDestination.Parent;
                TreeNodeCollection col = null;
                if (dnDestiParent == null) {
                    col = dnDestination.TreeView.Nodes;
                } else {
                    col = dnDestiParent.Nodes;
                }

                if (pos == NodeMarkerPosition.Upper) {
                    col.Insert(dnDestination.Index, (TreeNode)node.Clone());
                } else if (pos == NodeMarkerPosition.Lower) {
                    col.Insert(dnDestination.Index + 1, (TreeNode)node.Clone());
                }
                node.Remove();
            } else if (e.Data.GetDataPresent("UniformResourceLocator")) {
                if (IsSpecialNode(dnDestination)) {
                    return;
                }

                TreeNode dnDestiParent = dnDestination.Parent;
                TreeNodeCollection col = null;
                if (dnDestiParent == null) {
                    col = dnDestination.TreeView.Nodes;
                } else {
                    col = dnDestiParent.Nodes;
                }
                // Text containing a backslash is split into the URL before it and the name after
                // it. Otherwise the name is read as zero-terminated bytes from offset 76 of
                // "FileGroupDescriptor", decoded as Shift_JIS, with a ".url" ending removed, so
                // "News.url" becomes "News".
                string url = e.Data.GetData(DataFormats.Text).ToString();
                string strText = null;
                TreeNode node;
                if (url.IndexOf('\\') > -1) {
                    string[] strUrl = url.Split(new char[] { '\\' });
                    url = strUrl[0];
                    strText = strUrl[1];
                } else {
                    System.IO.MemoryStream mem = (System.IO.MemoryStream)e.Data.GetData("FileGroupDescriptor");
                    mem.Seek(76, System.IO.SeekOrigin.Begin);
                    int i = 0;
                    while (mem.ReadByte() > 0) {
                        ++i;
                    }
                    byte[] filename = new byte[i];
                    mem.Seek(76, System.IO.SeekOrigin.Begin);
                    mem.Read(filename, 0, i);
                    mem.Close();
                    strText = System.Text.Encoding.GetEncoding("Shift_JIS").GetString(filename);
                    if (strText.ToLower().EndsWith(".url")) {
                        strText = strText.Substring(0, strText.Length - 4);
                    }
                }
                // The channel is first added under the target's parent by the dialog, then a clone
                // is put at the marker position (into the folder on a Self drop) and the first copy
                // removed.
                node = createFromUrlChannel(dnDestiParent, strText, url);
                // A cancelled dialog leaves the tree unchanged.
                if (node == null) {
                    return;
                }

                if (pos == NodeMarkerPosition.Upper) {
                    col.Insert(dnDestination.Index, (TreeNode)node.Clone());
                } else if (pos == NodeMarkerPosition.Lower) {
                    col.Insert(dnDestination.Index + 1, (TreeNode)node.Clone());
                } else if (pos == NodeMarkerPosition.Self) {
                    dnDestination.Nodes.Add((TreeNode)node.Clone());
                }
                node.Remove();
            }
            entryList = xmlTreeView.rebuildEntryList();
            if (appInfo.AutoSave) {
                xmlTreeView.saveXmlFile();
            }
        }
        /// <summary>
        /// True when the node's item is a folder.
        /// </summary>
        private bool IsFolderNode(TreeNode tn) {
            if (((TreeViewItem)tn.Tag).IsFolder()) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Walks up from subNode's parent, so a node is never its own sub-node; true only when
        /// parentNode is an ancestor.
        /// </summary>
        static public bool IsSubNode(TreeNode parentNode, TreeNode subNode) {
            for (TreeNode tn = subNode.Parent; tn != null; tn = tn.Parent) {
                if (tn == parentNode) {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// True when the node's item is a special node.
        /// </summary>
        private bool IsSpecialNode(TreeNode tn) {
            if (((TreeViewItem)tn.Tag).IsSpecial()) {
                return true;
            }
            return false;
        }
        #endregion
        /// <summary>
        /// Clears the insertion marker when the drag leaves the tree.
        /// </summary>
        private void treeView_DragLeave(object sender, System.EventArgs e) {
            treeNodeMarker.ClearMarker((TreeView)sender);
        }
        #region 保存用(menuItemSave_Click)
        /// <summary>
        /// Saves the tree, headlines and layout on demand.
        /// </summary>
        private void menuItemSave_Click(object sender, System.EventArgs e) {
            saveData();
            showStatus(0, "保存しました。");
        }
        #endregion
        #region 新着検索終了用(chkSearchEnd_CheckedChanged,document_OnMouseMove,onmousedown,onmouseup) マウスジェスチャー用
        /// <summary>
        /// Raised by the flips in the search callbacks; shows the number of new items or a "none"
        /// balloon.
        /// </summary>
        private void chkSearchEnd_CheckedChanged(object sender, System.EventArgs e) {
            if ((newList == null) || (newList.Count == 0)) {
                showBalloon(1, "新着", "新着ニュースはありません。", 100);
            } else {
                showBalloon(1, "新着", (newList.Count + "件の新着ニュースです。"), 100);
            }
        }
        /// <summary>
        /// A step counts as horizontal when it moves more than rate and the other axis moved less
        /// than a third as far. From preX 100 to 90 with a 2-unit vertical drift, 10 &gt; 5 and 2
        /// &lt; 3, so Left is set and preX becomes 90. Vertical steps work the same way and move
        /// preY; diagonal moves change nothing.
        /// </summary>
        private void document_OnMouseMove(IHTMLEventObj e) {
            if(!bolMouse){return;}
            bool mouseWest = false;
            bool mouseEast = false;
            bool mouseSouth = false;
            bool mouseNorth = false;

            int walkX = System.Math.Abs(e.x - preX);
            int walkY = System.Math.Abs(e.y - preY);

            if (preX > e.x) {
                mouseWest = true;
            }
            if (preX < e.x) {
                mouseEast = true;
            }
            if (preY > e.y) {
                mouseNorth = true;
            }
            if (preY < e.y) {
                mouseSouth = true;
            }

            if ((walkX > rate) && (walkY < (walkX / 3))) {
                if (mouseWest && !bolPreMouseLeft) {
                    bolPreMouseLeft = true;
                    bolPreMouseRight = false;
                    bolPreMouseDown = false;
                    bolPreMouseUp = false;
                } else if (mouseEast && !bolPreMouseRight) {
                    bolPreMouseLeft = false;
                    bolPreMouseRight = true;
                    bolPreMouseDown = false;
                    bolPreMouseUp = false;
                }
                preX = e.x;
                return;
            } else if ((walkY > rate) && (walkX < (walkY / 3))) {
                if (mouseNorth && !bolPreMouseUp) {
                    bolPreMouseLeft = false;
                    bolPreMouseRight = false;
                    bolPreMouseDown = false;
                    bolPreMouseUp = true;
                } else if (mouseSouth && !bolPreMouseDown) {
                    bolPreMouseLeft = false;
                    bolPreMouseRight = false;
                    bolPreMouseDown = true;
                    bolPreMouseUp = false;
                }
                preY = e.y;
            }
        }
        /// <summary>
        /// Only the right button (2) starts a gesture, clearing the direction flags and recording
        /// the start point.
        /// </summary>
        public void onmousedown(IHTMLEventObj e) {
            if (e.button == 2) {
                bolMouse = true;
                bolPreMouseLeft = false;
                bolPreMouseRight = false;
                bolPreMouseDown = false;
                bolPreMouseUp = false;
                preX = e.x;
                preY = e.y;
            } else {
                return;
            }
        }
        /// <summary>
        /// Any button release ends the gesture and clears every direction flag.
        /// </summary>
        public void onmouseup(IHTMLEventObj e) {
            bolMouse = false;
            bolPreMouseLeft = false;
            bolPreMouseRight = false;
            bolPreMouseDown = false;
            bolPreMouseUp = false;
        }
        #endregion
        #region AxWebBrowser表示時のイベントメソッド(axWebBrowser_DocumentComplete,axWebBrowser_CommandStateChange,axWebBrowser_DownloadBegin,axWebBrowser_ProgressChange,axWebBrowser_StatusTextChange)
        private void axWebBrowser_DocumentComplete(object sender, AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEvent e) {
        }

        /// <summary>
        /// Keeps the back and forward buttons in step with the browser history; other commands are
        /// ignored.
        /// </summary>
        private void axWebBrowser_CommandStateChange(object sender, AxSHDocVw.DWebBrowserEvents2_CommandStateChangeEvent e) {
            switch (e.command) {
                case 1:
                    toolExp.Buttons[1].Enabled = e.enable;//forward
                    break;
                case 2:
                    toolExp.Buttons[0].Enabled = e.enable;//back
                    break;
            }
        }

        private void axWebBrowser_DownloadBegin(object sender, System.EventArgs e) {

        }

        private void axWebBrowser_ProgressChange(object sender, AxSHDocVw.DWebBrowserEvents2_ProgressChangeEvent e) {

        }

        /// <summary>
        /// Shows the browser's status text in the lower status bar.
        /// </summary>
        private void axWebBrowser_StatusTextChange(object sender, AxSHDocVw.DWebBrowserEvents2_StatusTextChangeEvent e) {
            IEstatusBar.Panels[0].Text = e.text;
        }
        #endregion
        private void WinForm_Click(object sender, System.EventArgs e) {

        }

        private void WinForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {

        }

        private void btnBack_Click(object sender, System.EventArgs e) {
            axWebBrowser.GoBack();
        }

        private void btnNext_Click(object sender, System.EventArgs e) {
            axWebBrowser.GoForward();
        }

        private void btnStop_Click(object sender, System.EventArgs e) {
            axWebBrowser.Stop();
        }

        private void btnReload_Click(object sender, System.EventArgs e) {
            // Refresh2 takes its level argument by ref; null leaves it to the control.
            object o = null;
            axWebBrowser.Refresh2(ref o);
        }

        /// <summary>
        /// Selecting the URL bar's page marks the matching headline read; a page that has no
        /// headline (getItem returns null) marks nothing.
        /// </summary>
        private void addCmbUrl(string strUrl) {
            // The text box is set first and the lookup reads it back, so the URL bar and the
            // headline match use the same string.
            this.txtUrl.Text = strUrl;
            HeaderItem hi = headerControl.getItem(this.txtUrl.Text);
            if (hi != null) {
                selHeader(1, hi);
            }
        }

        /// <summary>
        /// Navigates the embedded pane to the typed text without clip markers, whatever
        /// DefaultBrowser is set to.
        /// </summary>
        private void goPage() {
            webControl.view(this.txtUrl.Text, null, null);
        }

        private void cmbUrl_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
            // '\x000d' is the carriage return sent by Enter.
            if (e.KeyChar == '\x000d') {
                goPage();
            }
        }

        private void btnGo_Click(object sender, System.EventArgs e) {
            goPage();
        }

        /// <summary>
        /// Copies the new page address into the URL bar and marks a matching headline read; blank
        /// pages are skipped.
        /// </summary>
        private void axWebBrowser_TitleChange(object sender, AxSHDocVw.DWebBrowserEvents2_TitleChangeEvent e) {
            string strUrl = axWebBrowser.LocationURL;
            if (!(strUrl.Equals("about:blank") ||
                  strUrl.Equals("http:///"))) {
                addCmbUrl(strUrl);
            }
        }
        private void menuItemSearch_Click(object sender, System.EventArgs e) {
            search();
        }
        /// <summary>
        /// After OK, the second root node is selected and the list is rebuilt from a mode-2
        /// makeHeaderList with the dialog's title and read filter, then sorted with the stored
        /// order and shown in the detail pane.
        /// </summary>
        private void search() {
            FormSearch dlg = new FormSearch();
            if (dlg.ShowDialog() == DialogResult.OK) {
                treeView.SelectedNode = treeView.Nodes[1];
                headerControl.makeHeaderListInit();
                rssListView.BeginUpdate();
                initListView();
                HeaderItem hi = new HeaderItem();
                hi.Title = dlg.Item.Title;
                hi.ListItemMiKi = dlg.Item.ListItemMiKi;
                headerControl.initSearchList();
                headerControl.makeHeaderList(2, appInfo.getTemplateBody(), rssListView, hi);
                headerControl.writeRecordHtml(appInfo.getTemplateHead());
                lvwColumnSorter.SortColumn = appInfo.SortColumn;
                lvwColumnSorter.Order = appInfo.Sorting;
                rssListView.Sort();
                rssListView.EndUpdate();
                showStatus(2, (headerControl.NotReadCount + "/" + headerControl.ListCount));
                headerControl.writeRecordHtml(appInfo.getTemplateHead());

                axWebBrowserDetail.Navigate(appInfo.getRootPath() + AppInfo.SHOW_HTML, ref this.flags, ref this.tgtFrameName, ref this.postData, ref this.headers);
            }
            dlg = null;
        }
        private void menuItemSelKi_Click(object sender, System.EventArgs e) {
            multiSelHeader(1);
        }
        private void menuItemSelMi_Click(object sender, System.EventArgs e) {
            multiSelHeader(2);
        }
        private void menuItemSelAll_Click(object sender, System.EventArgs e) {
            multiSelHeader(9);
        }
        /// <summary>
        /// mode 1 selects only read rows, 2 only unread rows and 9 every row; the first two also
        /// deselect the rows that do not match.
        /// </summary>
        private void multiSelHeader(int mode) {
            if (rssListView.Items.Count == 0) {
                return;
            }
            IEnumerator ie = rssListView.Items.GetEnumerator();
            while (ie.MoveNext()) {
                ListViewItem lvi = (ListViewItem)ie.Current;
                HeaderItem hi = (HeaderItem)lvi.Tag;
                switch (mode) {
                    case 1: //既読
                        if (hi.Status.Equals("1")) {
                            lvi.Selected = true;
                        } else {
                            lvi.Selected = false;
                        }
                        break;
                    case 2: //未読
                        if (hi.Status.Equals("0")) {
                            lvi.Selected = true;
                        } else {
                            lvi.Selected = false;
                        }
                        break;
                    case 9://全て
                        lvi.Selected = true;
                        break;
                }
            }
        }
        private void menuItemSetKi_Click(object sender, System.EventArgs e) {
            setMiki(1);
        }
        private void menuItemSetMi_Click(object sender, System.EventArgs e) {
            setMiki(2);
        }
        /// <summary>
        /// Applies selHeader to every selected row, mode 1 marking read and 2 unread; rows already
        /// in that state are left unchanged.
        /// </summary>
        private void setMiki(int mode) {
            if (rssListView.Items.Count == 0) {
                return;
            }
            IEnumerator ie = rssListView.SelectedItems.GetEnumerator();
            while (ie.MoveNext()) {
                ListViewItem lvi = (ListViewItem)ie.Current;
                HeaderItem hi = (HeaderItem)lvi.Tag;

                switch (mode) {
                    case 1: //既読
                        selHeader(1, hi);
                        break;
                    case 2: //未読
                        selHeader(2, hi);
                        break;
                }
            }
        }
        /// <summary>
        /// With blocking on, popups that appear while the page is still loading are cancelled;
        /// otherwise the event is left as it is.
        /// </summary>
        private void axWebBrowser_NewWindow2(object sender, AxSHDocVw.DWebBrowserEvents2_NewWindow2Event e) {
            if (appInfo.PopUp) {
                if (axWebBrowser.Busy) {
                    e.cancel = true;
                    return;
                }
            }
        }

        private void axWebBrowser_WindowClosing(object sender, AxSHDocVw.DWebBrowserEvents2_WindowClosingEvent e) {
            // Lets the page close its window.
            e.cancel = false;
        }
        /// <summary>
        /// Stores the check state in appInfo.PopUp, which both new-window handlers read.
        /// </summary>
        private void chkBlock_CheckedChanged(object sender, System.EventArgs e) {
            appInfo.PopUp = this.chkBlock.Checked;
        }
        private void setBlock(bool mode) {
            this.chkBlock.Checked = mode;
        }

        private void button1_Click(object sender, System.EventArgs e) {
            // Opens the proxy dialog without waiting for it.
            FormProxy dlg = new FormProxy();
            dlg.Show();
        }

        private void menuItemProxy_Click(object sender, EventArgs e)
        {
            // Opens the proxy dialog modally.
            FormProxy dlg = new FormProxy();
            dlg.ShowDialog();

        }

        private void btnSave_Click(object sender, System.EventArgs e)
        {
            object o = null;
            // Shows the browser's own Save As dialog for the current page.
            axWebBrowser.ExecWB(SHDocVw.OLECMDID.OLECMDID_SAVEAS, SHDocVw.OLECMDEXECOPT.OLECMDEXECOPT_PROMPTUSER, ref o, ref o);
        }

        /// <summary>
        /// Dispatches on button position, not image: 0 back, 1 forward, 2 stop, 3 refresh, 4 Save
        /// As with a prompt.
        /// </summary>
        private void toolExp_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            object o = null;
            switch (toolExp.Buttons.IndexOf(e.Button))
            {
                case 0:

                    axWebBrowser.GoBack();
                    break;
                case 1:
                    axWebBrowser.GoForward();
                    break;
                case 2:
                    axWebBrowser.Stop();
                    break;
                case 3:

                    axWebBrowser.Refresh2(ref o);
                    break;
                case 4:

                    axWebBrowser.ExecWB(SHDocVw.OLECMDID.OLECMDID_SAVEAS, SHDocVw.OLECMDEXECOPT.OLECMDEXECOPT_PROMPTUSER, ref o, ref o);
                    break;

            }

        }

        private void cmbUrl_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Enter navigates to the typed address.
            if (e.KeyCode == Keys.Enter)
            {
                goPage();
            }
        }

        private void axWebBrowserDetail_Enter(object sender, System.EventArgs e)
        {
        }

        private void txtUrl_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Enter navigates the embedded pane to the typed address.
            if (e.KeyCode == Keys.Enter)
            {
                goPage();
            }
        }

        private void txtUrl_Enter(object sender, System.EventArgs e)
        {
            //テキストボックスにフォーカス時に全選択状態にする
            this.txtUrl.SelectAll();
        }

    }
}
