/*
 * Holds the reader's settings as fields with built-in defaults, and copies them to and from an INI
 * file through one static Setting that every instance shares. Construct it with the program path
 * to fix the root folder, then call setSetting to point the shared Setting at that folder's
 * RssGet.ini. After that, getAllInfo replaces the defaults key by key, and setAllInfo writes every
 * field back under the same section and key names. The shared Setting also backs two persisted
 * counters. Other members read the HTML templates under the root folder and install a process-wide
 * proxy.
 */
using System;
using System.IO;
using System.Text;
using System.Net;

namespace RssGet
{
	/// <summary>
	/// Setting の概要の説明です。
	/// </summary>
	public class AppInfo
	{
		//applicarion info
		private string strRootPath = null;

		//program config info
		public static int DEFAULT_FOLDER_ICON = 0;
		public static int DEFAULT_CHANNEL_ICON = 1;
		public static int SEARCH_CHANNEL_ICON = 2;

		//RSS register 設定
		private bool bolUseProxy = false;//Proxy使用の有無
		private string strProxy = null;//Proxy
		private string strUser = null;//Proxy.User
		private string strPass = null;//Proxy.Pass
		private int	   intSortColumn = 0;//SortColumn
		private int	   intTimeOut = 1500;
		private string strOPML = "RssGet.opml";
		/// <summary>
		/// getAllInfo raises a stored value below 15 to 15. A value set through Interval is stored
		/// unchecked.
		/// </summary>
		private	int		intInterval = 15;			// Timer Interval value
		/// <summary>
		/// getAllInfo keeps a loaded value within 10 to 100. The Opacity setter stores any value.
		/// </summary>
		private	int		intWindowOpacity = 100;		// Window Opacity value
		private bool	bolReadOpen = false;			// read at start
		private bool	bolReadInterval = false;	// read at Interval 
		private bool	bolAutoSave = true;
		private int intListItemMiKi = 1;//リスト表示有無
		private bool bolPopUp = true;		//ポップアップブロックするか
		private string strUserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; WindowsXP; RssGet)";
		/// <summary>
		/// getAllInfo caps a stored value at 25 with no lower bound. The Thread setter stores any
		/// value.
		/// </summary>
		private int intThread = 10;//並列処理数
		private	int		intWindowWidth = 800;
		private	int		intWindowHeight = 600;
		private	int		intTreeWidth = 120;
		private	int		intListWidth = 700;
		private	int		intListHeight = 122;
		private	int		intListItem1 = 150;
		private	int		intListItem2 = 215;
		private	int		intListItem3 = 150;
		private	int		intListItem4 = 80;
		private	int		intListItem5 = 100;
		private	int		intDetailHight = 94;
		private bool	bolTreeVisible = true;
		private bool	bolExplorerVisible = true;
		private bool	bolShowListBrowser = false;	// Show List Browser Window
		private bool	bolDefaultBrowser = true;	// user IE true/Old false
		/// <summary>
		/// Persisted as the numbers 0, 1 or 2 rather than by enum name.
		/// </summary>
		private	System.Windows.Forms.SortOrder		sorting = System.Windows.Forms.SortOrder.None;
		private int	intDelNewsKensu = 50;		// Del Count
		private int	intDelNewsKikan = 10;		// Del Period
		private bool	bolDelNewsMidoku = false;	// del UnRead Item
		private bool	bolTopMost = false;			// Window TopMost
		private bool	bolHotKey = true;			// use hot key
		/// <summary>
		/// Each CtrlKeyN and KeyN is saved under the HotKey section with the same name as a plain
		/// int and read back without any check.
		/// </summary>
		private int		intCtrlKey1 = 2;
		private int		intCtrlKey2 = 2;
		private int		intCtrlKey3 = 2;
		private int		intCtrlKey4 = 2;
		private int		intCtrlKey5 = 2;
		private int		intCtrlKey6 = 2;
		private int		intKey1 = 96;
		private int		intKey2 = 100;
		private int		intKey3 = 102;
		private int		intKey4 = 101;
		private int		intKey5 = 80;
		private int		intKey6 = 78;
		
		/// <summary>
		/// Leaves the root folder null. Concatenating null in C# yields an empty string, so paths
		/// built from getRootPath are then only the relative names.
		/// </summary>
		public AppInfo()
		{
		}

		/// <summary>
		/// UserAgent
		///		Ok Cancel　UserAgent　設定なのでプロパティでおk
		/// </summary>
		public string UserAgent
		{
			get
			{
				return strUserAgent;
			}
			set
			{
				strUserAgent = value;
			}
		}

		/// <summary>
		/// UseProxy
		///		Ok Cancel　Proxy　設定なのでプロパティでおk
		/// </summary>
		public bool UseProxy
		{
			get
			{
				return bolUseProxy;
			}
			set
			{
				bolUseProxy = value;
			}
		}

		/// <summary>
		/// トップ最前面プロパティ
		/// </summary>
		public bool TopMost
		{
			get
			{
				return bolTopMost;
			}
			set
			{
				bolTopMost = value;
			}
		}
		
		/// <summary>
		/// HotKeyプロパティ
		/// </summary>
		public bool HotKey
		{
			get
			{
				return bolHotKey;
			}
			set
			{
				bolHotKey = value;
			}
		}

	/// <summary>
	/// CtrlKey1プロパティ
	/// </summary>
	public int CtrlKey1
	{
		get
		{
			return intCtrlKey1;
		}
		set
		{
			intCtrlKey1 = value;
		}
	}
	
	/// <summary>
	/// CtrlKey2プロパティ
	/// </summary>
	public int CtrlKey2
	{
		get
		{
			return intCtrlKey2;
		}
		set
		{
			intCtrlKey2 = value;
		}
	}
	
	/// <summary>
	/// CtrlKey3プロパティ
	/// </summary>
	public int CtrlKey3
	{
		get
		{
			return intCtrlKey3;
		}
		set
		{
			intCtrlKey3 = value;
		}
	}
	
	/// <summary>
	/// CtrlKey4プロパティ
	/// </summary>
	public int CtrlKey4
	{
		get
		{
			return intCtrlKey4;
		}
		set
		{
			intCtrlKey4 = value;
		}
	}
	
	/// <summary>
	/// CtrlKey5プロパティ
	/// </summary>
	public int CtrlKey5
	{
		get
		{
			return intCtrlKey5;
		}
		set
		{
			intCtrlKey5 = value;
		}
	}
	
	/// <summary>
	/// CtrlKey6プロパティ
	/// </summary>
	public int CtrlKey6
	{
		get
		{
			return intCtrlKey6;
		}
		set
		{
			intCtrlKey6 = value;
		}
	}
	
	/// <summary>
	/// Key1プロパティ
	/// </summary>
	public int Key1
	{
		get
		{
			return intKey1;
		}
		set
		{
			intKey1 = value;
		}
	}
	
	/// <summary>
	/// Key2プロパティ
	/// </summary>
	public int Key2
	{
		get
		{
			return intKey2;
		}
		set
		{
			intKey2 = value;
		}
	}
	
	/// <summary>
	/// Key3プロパティ
	/// </summary>
	public int Key3
	{
		get
		{
			return intKey3;
		}
		set
		{
			intKey3 = value;
		}
	}
	
	/// <summary>
	/// Key4プロパティ
	/// </summary>
	public int Key4
	{
		get
		{
			return intKey4;
		}
		set
		{
			intKey4 = value;
		}
	}
	
	/// <summary>
	/// Key5プロパティ
	/// </summary>
	public int Key5
	{
		get
		{
			return intKey5;
		}
		set
		{
			intKey5 = value;
		}
	}
	
	/// <summary>
	/// Key6プロパティ
	/// </summary>
	public int Key6
	{
		get
		{
			return intKey6;
		}
		set
		{
			intKey6 = value;
		}
	}

		public static string getUserAgent()
		{
			return "";
		}

		/// <summary>
		/// Keeps only the directory part of strPath and appends a backslash. A path such as
		/// D:\tools\RssGet.exe gives D:\tools\ as the root for the INI file, the templates and the
		/// data folders.
		/// </summary>
		public AppInfo(String strPath)
		{
			strRootPath = Path.GetDirectoryName(strPath) + @"\";
		}

		/// <summary>
		/// ポップアップブロックするかどうか
		/// </summary>
		public bool PopUp
		{
			get
			{
				return bolPopUp;
			}
			set
			{
				bolPopUp = value;
			}
		}

		/// <summary>
		/// 未読ニュース自動削除プロパティ
		/// </summary>
		public bool DelNewsMidoku
		{
			get
			{
				return bolDelNewsMidoku;
			}
			set
			{
				bolDelNewsMidoku = value;
			}
		}

		/// <summary>
		/// ニュースの最大件数プロパティ
		/// </summary>
		public int DelNewsKensu
		{
			get
			{
				return intDelNewsKensu;
			}
			set
			{
				intDelNewsKensu = value;
			}
		}

		/// <summary>
		/// ニュース削除期間プロパティ
		/// </summary>
		public int DelNewsKikan
		{
			get
			{
				return intDelNewsKikan;
			}
			set
			{
				intDelNewsKikan = value;
			}
		}
		public bool ShowListBrowser
		{
			get
			{
				return bolShowListBrowser;
			}
			set
			{
				bolShowListBrowser = value;
			}
		}

		public bool DefaultBrowser
		{
			get
			{
				return bolDefaultBrowser;
			}
			set
			{
				bolDefaultBrowser = value;
			}
		}

		public string User
		{
			get
			{
				return strUser;
			}
			set
			{
				strUser = value;
			}
		}

		/// <summary>
		/// Saved under HTTP/Pass. setProxy uses it only together with a non-empty User.
		/// </summary>
		public string Pass
		{
			get
			{
				return strPass;
			}
			set
			{
				strPass = value;
			}
		}

		public int Thread
		{
			get
			{
				return intThread;
			}
			set
			{
				intThread = value;
			}
		}

		public int WindowWidth
		{
			get
			{
				return intWindowWidth;
			}
			set
			{
				intWindowWidth = value;
			}
		}

		public int WindowHeight
		{
			get
			{
				return intWindowHeight;
			}
			set
			{
				intWindowHeight = value;
			}
		}

		public int TreeWidth
		{
			get
			{
				return intTreeWidth;
			}
			set
			{
				intTreeWidth = value;
			}
		}
		public int ListWidth
		{
			get
			{
				return intListWidth;
			}
			set
			{
				intListWidth = value;
			}
		}
		public int ListHeight
		{
			get
			{
				return intListHeight;
			}
			set
			{
				intListHeight = value;
			}
		}
		public int ListItem1
		{
			get
			{
				return intListItem1;
			}
			set
			{
				intListItem1 = value;
			}
		}

		public int ListItem2
		{
			get
			{
				return intListItem2;
			}
			set
			{
				intListItem2 = value;
			}
		}

		public int ListItem3
		{
			get
			{
				return intListItem3;
			}
			set
			{
				intListItem3 = value;
			}
		}

		public int ListItem4
		{
			get
			{
				return intListItem4;
			}
			set
			{
				intListItem4 = value;
			}
		}
		public int ListItem5
		{
			get
			{
				return intListItem5;
			}
			set
			{
				intListItem5 = value;
			}
		}

		public int DetailHight
		{
			get
			{
				return intDetailHight;
			}
			set
			{
				intDetailHight = value;
			}
		}

		public bool TreeVisible
		{
			get
			{
				return bolTreeVisible;
			}
			set
			{
				bolTreeVisible = value;
			}
		}

		public bool ExplorerVisible
		{
			get
			{
				return bolExplorerVisible;
			}
			set
			{
				bolExplorerVisible = value;
			}
		}

		/// <summary>
		/// An empty stored name is replaced with RssGet.opml only during getAllInfo. An empty name
		/// set here is kept and saved as empty.
		/// </summary>
		public string OPML
		{
			get
			{
				return strOPML;
			}
			set
			{
				strOPML = value;
			}
		}

		public bool ReadOpen
		{
			get
			{
				return bolReadOpen;
			}
			set
			{
				bolReadOpen = value;
			}
		}

		public bool AutoSave
		{
			get
			{
				return bolAutoSave;
			}
			set
			{
				bolAutoSave = value;
			}
		}

		public bool ReadInterval
		{
			get
			{
				return bolReadInterval;
			}
			set
			{
				bolReadInterval = value;
			}
		}

		public int ListItemMiKi
		{
			get
			{
				return intListItemMiKi;
			}
			set
			{
				intListItemMiKi = value;
			}
		}

		public int Opacity
		{
			get
			{
				return intWindowOpacity;
			}
			set
			{
				intWindowOpacity = value;
			}
		}

		public int Interval
		{
			get
			{
				return intInterval;
			}
			set
			{
				intInterval = value;
			}
		}

		public int TimeOut
		{
			get
			{
				return intTimeOut;
			}
			set
			{
				intTimeOut = value;
			}
		}

		public string Proxy
		{
			get
			{
				return strProxy;
			}
			set
			{
				strProxy = value;
			}
		}

		public int SortColumn
		{
			get
			{
				return intSortColumn;
			}
			set
			{
				intSortColumn = value;
			}
		}
		public System.Windows.Forms.SortOrder Sorting
		{
			get
			{
					return sorting;
			}
			set
			{
				sorting = value;
			}
		}

		/// <summary>
		/// Stores aSetting in the static field, so it replaces the Setting for every AppInfo and
		/// for the static counters, and points it at the root folder plus RssGet.ini. It must run
		/// after the root folder is known and before getAllInfo, setAllInfo, getNewEntry or
		/// getNewRecored, all of which dereference that field.
		/// </summary>
		public void setSetting(Setting aSetting)
		{
			setting = aSetting; //レジストリまたはsiniファイルから取得設定
			setting.setIniFileName(getRootPath() + INI_FILENAME);

		}

		/// <summary>
		/// Each key is read in its own try block, so a key that throws or fails to parse affects
		/// only its own field and loading continues. On failure most fields keep their current
		/// value, which is the default on a first load. Proxy, User and Pass become empty,
		/// SortColumn becomes 0, Sorting None and Disp 1. bool.Parse accepts True or False in any
		/// letter case, which matches what setAllInfo writes.
		/// </summary>
		public void getAllInfo()
		{
			try
			{
				bolReadOpen      = bool.Parse(setting.getIni("Property","OpenRead")); 
			}
			catch
			{
				//don't care
			}
			try
			{
				bolReadInterval  = bool.Parse(setting.getIni("Property","IntervalRead")); 
			}
			catch
			{
				//don't care
			}
			try
			{
				intInterval = int.Parse(setting.getIni("Property","Interval"));
				// The clamp runs only when parsing succeeded. A stored 5 becomes 15, while an
				// unparsable value leaves the previous interval untouched.
				if(intInterval < 15)intInterval = 15;
			}
			catch
			{
				//don't care
			}
			try
			{
				intWindowOpacity = int.Parse(setting.getIni("Property","Opacity"));
				// A stored 150 becomes 100 and a stored 3 becomes 10.
				if(intWindowOpacity < 10)	intWindowOpacity = 10;
				if(intWindowOpacity > 100)	intWindowOpacity = 100;
			}
			catch
			{
				//don't care
			}
			try
			{
				bolUseProxy      = bool.Parse(setting.getIni("HTTP","UseProxy"));
			}
			catch
			{
			}
			try
			{
				Proxy            = setting.getIni("HTTP","Proxy");
			}
			catch
			{
				Proxy            = "";
			}
			try
			{
				strUser            = setting.getIni("HTTP","User");
			}
			catch
			{
				strUser            = "";
			}

			try
			{
				strPass            = setting.getIni("HTTP","Pass");
			}
			catch
			{
				strPass            = "";
			}
			try
			{
				intThread            = int.Parse(setting.getIni("HTTP","Thread"));
				// A stored 40 becomes 25, while zero or negative counts pass through unchanged.
				if(intThread > 25)intThread = 25;//とりあえずしていしとくか。
			}
			catch
			{
			}

			try
			{
				intTimeOut            = int.Parse(setting.getIni("HTTP","TimeOut"));
			}
			catch
			{
				//don't care
			}
			try
			{
				strOPML = setting.getIni("Property","OPML");
			}
			catch
			{
			}
			// An empty OPML entry falls back to the default file name.
			if(strOPML.Equals(""))
			{
				strOPML = "RssGet.opml";
			}
			try
			{
				intSortColumn            = int.Parse(setting.getIni("ListView","SortColumn"));
			}
			catch
			{
				intSortColumn            = 0;
			}
			try
			{
				// A stored 1 means Ascending, 2 Descending and any other number None. A missing or
				// non-numeric value gives None.
				int tmint   = int.Parse(setting.getIni("ListView","Sorting"));
				if( tmint == 1)
				{
					sorting = System.Windows.Forms.SortOrder.Ascending;
				}
				else if( tmint == 2)
				{
					sorting = System.Windows.Forms.SortOrder.Descending;
				}
				else
				{
					sorting = System.Windows.Forms.SortOrder.None;
				}
			}
			catch 
			{
				sorting = System.Windows.Forms.SortOrder.None;
			}

			try
			{
				intListItemMiKi = int.Parse(setting.getIni("ListView","Disp"));
			}
			catch
			{
				intListItemMiKi = 1;
			}
			try
			{
				// Window, tree, list and detail sizes are taken as stored, with no range check.
				intWindowWidth            = int.Parse(setting.getIni("Window","Width"));
			}
			catch
			{
				//don't care
			}
			try
			{
				intWindowHeight            = int.Parse(setting.getIni("Window","Height"));
			}
			catch
			{
				//don't care
			}
			try
			{
				intTreeWidth            = int.Parse(setting.getIni("TreeView","Width"));
			}
			catch
			{
				//don't care
			}
			try
			{
				intListWidth            = int.Parse(setting.getIni("ListView","Width"));
			}
			catch
			{
				//don't care
			}
			try
			{
				intListHeight            = int.Parse(setting.getIni("ListView","Height"));
			}
			catch
			{
				//don't care
			}
			try
			{
				intListItem1            = int.Parse(setting.getIni("ListView","Item1"));
			}
			catch
			{
				//don't care
			}
			try
			{
				intListItem2            = int.Parse(setting.getIni("ListView","Item2"));
			}
			catch
			{
				//don't care
			}
			try
			{
				intListItem3            = int.Parse(setting.getIni("ListView","Item3"));
			}
			catch
			{
				//don't care
			}
			try
			{
				intListItem4            = int.Parse(setting.getIni("ListView","Item4"));
			}
			catch
			{
				//don't care
			}
			try
			{
				intListItem5            = int.Parse(setting.getIni("ListView","Item5"));
			}
			catch
			{
				//don't care
			}
			try
			{
				intDetailHight            = int.Parse(setting.getIni("Detail","Hight"));
			}
			catch
			{
				//don't care
			}
			try
			{
				bolTreeVisible      = bool.Parse(setting.getIni("TreeView","Visible"));
			}
			catch
			{
				//don't care
			}
			try
			{
				bolExplorerVisible      = bool.Parse(setting.getIni("Explorer","Visible"));
			}
			catch
			{
				//don't care
			}
			try
			{
				bolAutoSave      = bool.Parse(setting.getIni("Property","AutoSave"));
			}
			catch
			{
			}
			try
			{
				bolShowListBrowser      = bool.Parse(setting.getIni("Browser","ShowListBrowser"));
			}
			catch
			{
			}
			try
			{
				bolDefaultBrowser      = bool.Parse(setting.getIni("Browser","DefaultBrowser"));
			}
			catch
			{
			}
			try
			{
				bolPopUp      = bool.Parse(setting.getIni("Browser","PopUpBlock"));
			}
			catch
			{
			}
			try
			{
				bolDelNewsMidoku = bool.Parse(setting.getIni("HeadLine","DelNewsMidoku"));
			}
			catch{}

			try
			{
				intDelNewsKensu            = int.Parse(setting.getIni("HeadLine","DelNewsKensu"));
			}
			catch
			{
			}
			try
			{
				intDelNewsKikan            = int.Parse(setting.getIni("HeadLine","DelNewsKikan"));
			}
			catch
			{
			}
			try
			{
				bolTopMost      = bool.Parse(setting.getIni("Window","TopMost"));
			}
			catch
			{
			}
			try
			{
				bolHotKey      = bool.Parse(setting.getIni("HotKey","Enabled"));
			}
			catch
			{
			}
			try
			{
				intCtrlKey1            = int.Parse(setting.getIni("HotKey","CtrlKey1"));
			}
			catch
			{
			}
			try
			{
				intCtrlKey2            = int.Parse(setting.getIni("HotKey","CtrlKey2"));
			}
			catch
			{
			}
			try
			{
				intCtrlKey3            = int.Parse(setting.getIni("HotKey","CtrlKey3"));
			}
			catch
			{
			}
			try
			{
				intCtrlKey4            = int.Parse(setting.getIni("HotKey","CtrlKey4"));
			}
			catch
			{
			}
			try
			{
				intCtrlKey5            = int.Parse(setting.getIni("HotKey","CtrlKey5"));
			}
			catch
			{
			}
			try
			{
				intCtrlKey6            = int.Parse(setting.getIni("HotKey","CtrlKey6"));
			}
			catch
			{
			}
			try
			{
				intKey1            = int.Parse(setting.getIni("HotKey","Key1"));
			}
			catch
			{
			}
			try
			{
				intKey2            = int.Parse(setting.getIni("HotKey","Key2"));
			}
			catch
			{
			}
			try
			{
				intKey3            = int.Parse(setting.getIni("HotKey","Key3"));
			}
			catch
			{
			}
			try
			{
				intKey4            = int.Parse(setting.getIni("HotKey","Key4"));
			}
			catch
			{
			}
			try
			{
				intKey5            = int.Parse(setting.getIni("HotKey","Key5"));
			}
			catch
			{
			}
			try
			{
				intKey6            = int.Parse(setting.getIni("HotKey","Key6"));
			}
			catch
			{
			}
		}
		/// <summary>
		/// Writes every field back with setIni under the same section and key names that getAllInfo
		/// reads, so a save followed by a load restores the same values. Numbers use ToString and
		/// bools become True or False. Proxy, User, Pass and OPML are written as held, without the
		/// checks getAllInfo applies.
		/// </summary>
		public void setAllInfo()
		{
			setting.setIni("HTTP","TimeOut",	    intTimeOut.ToString());
			setting.setIni("HTTP","UseProxy",	    bolUseProxy.ToString());
			setting.setIni("HTTP","Proxy",	        Proxy);
			setting.setIni("HTTP","User",	    strUser);
			setting.setIni("HTTP","Pass",	    strPass);
			setting.setIni("HTTP","Thread",	    intThread.ToString());
			setting.setIni("Property","OPML",	    strOPML);
			setting.setIni("Property","OpenRead",	    bolReadOpen.ToString());
			setting.setIni("Property","IntervalRead",	bolReadInterval.ToString());
			setting.setIni("Property","Interval",	    intInterval.ToString());
			setting.setIni("Property","Opacity",	    intWindowOpacity.ToString());
			setting.setIni("Property","AutoSave",	    bolAutoSave.ToString());
			setting.setIni("ListView","Disp",	       intListItemMiKi.ToString());
			setting.setIni("ListView","SortColumn",	    intSortColumn.ToString());

			// Ascending is written as 1, Descending as 2 and None as 0.
			int tmint = 0;
			if( sorting == System.Windows.Forms.SortOrder.Ascending){
				tmint = 1;
			}else if( sorting == System.Windows.Forms.SortOrder.Descending){
				tmint = 2;
			}
			setting.setIni("ListView","Sorting",	    tmint.ToString());

			setting.setIni("Window","Width",	    intWindowWidth.ToString());
			setting.setIni("Window","Height",	    intWindowHeight.ToString());
			setting.setIni("Window","TopMost",	    bolTopMost.ToString());
			setting.setIni("TreeView","Width",	    intTreeWidth.ToString());
			setting.setIni("ListView","Width",	    intListWidth.ToString());
			setting.setIni("ListView","Height",	    intListHeight.ToString());
			setting.setIni("ListView","Item1",	    intListItem1.ToString());
			setting.setIni("ListView","Item2",	    intListItem2.ToString());
			setting.setIni("ListView","Item3",	    intListItem3.ToString());
			setting.setIni("ListView","Item4",	    intListItem4.ToString());
			setting.setIni("ListView","Item5",	    intListItem5.ToString());
			setting.setIni("Detail","Hight",	    intDetailHight.ToString());
			setting.setIni("TreeView","Visible",	    bolTreeVisible.ToString());
			setting.setIni("Explorer","Visible",	    bolExplorerVisible.ToString());
			setting.setIni("Browser","ShowListBrowser",   bolShowListBrowser.ToString());
			setting.setIni("Browser","DefaultBrowser",	bolDefaultBrowser.ToString());
			setting.setIni("Browser","PopUpBlock",	bolPopUp.ToString());
			setting.setIni("HeadLine","DelNewsMidoku",	    bolDelNewsMidoku.ToString());
			setting.setIni("HeadLine","DelNewsKikan",   intDelNewsKikan.ToString());
			setting.setIni("HeadLine","DelNewsKensu",   intDelNewsKensu.ToString());
			setting.setIni("HotKey","Enabled",	    bolHotKey.ToString());
			setting.setIni("HotKey","CtrlKey1",	    intCtrlKey1.ToString());
			setting.setIni("HotKey","CtrlKey2",	    intCtrlKey2.ToString());
			setting.setIni("HotKey","CtrlKey3",	    intCtrlKey3.ToString());
			setting.setIni("HotKey","CtrlKey4",	    intCtrlKey4.ToString());
			setting.setIni("HotKey","CtrlKey5",	    intCtrlKey5.ToString());
			setting.setIni("HotKey","CtrlKey6",	    intCtrlKey6.ToString());
			setting.setIni("HotKey","Key1",	    intKey1.ToString());
			setting.setIni("HotKey","Key2",	    intKey2.ToString());
			setting.setIni("HotKey","Key3",	    intKey3.ToString());
			setting.setIni("HotKey","Key4",	    intKey4.ToString());
			setting.setIni("HotKey","Key5",	    intKey5.ToString());
			setting.setIni("HotKey","Key6",	    intKey6.ToString());
		}
		/// <summary>
		/// Reads the Property/Entry counter, adds one, saves the result and returns it, so
		/// consecutive calls give increasing numbers across runs. Stored text that is neither null,
		/// empty nor an int makes int.Parse throw, and the counter is left unchanged.
		/// </summary>
		public static string getNewEntry()
		{
			int num = 0;
			String tmp = setting.getIni("Property","Entry");
			// A null or empty value starts the count at 1.
			if(tmp == null || tmp.Equals(""))
			{
				num = 1;
			}
			else
			{
				// A stored 41 gives 42.
				num = int.Parse(tmp) + 1;
			}
				
			// Saved before returning, so the number is used up even if the caller discards it.
			setting.setIni("Property","Entry",num.ToString());
			return num.ToString();
		}
		/// <summary>
		/// Counts the same way as getNewEntry, but on the separate Property/Record key. The result
		/// is zero-padded, so a count of 7 is returned as 00000007 while the INI file holds 7.
		/// </summary>
		public static string getNewRecored()
		{
			int num = 0;
			String tmp = setting.getIni("Property","Record");
			if(tmp == null || tmp.Equals(""))
			{
				num = 1;
			}
			else
			{
				num = int.Parse(tmp) + 1;
			}
				
			setting.setIni("Property","Record",num.ToString());
			// D8 pads with leading zeros to at least eight digits, and larger numbers are printed
			// in full.
			return String.Format("{0:D8}",num);
		}
		public string getRootPath()
		{
			return strRootPath;
		}


		public static string INI_FILENAME   = "RssGet.ini";

		/// <summary>
		/// These names are relative to getRootPath(). The folder names end with a backslash so a
		/// file name can be appended directly.
		/// </summary>
		public static string HEADER_FILE    = "header.dat";
		public static string DATA_FOLDER    = @"dat\";
		public static string RSS_FOLDER     = @"rss\";
		public static string INC_FOLDER     = @"include\";
		public static string TEMPLATE_HEAD_HTML   = @"template\template_head.htm";
		public static string TEMPLATE_BODY_HTML   = @"template\template_body.htm";
		public static string SHOW_HTML  = @"work\show.htm";
		public static string DEFAULT_HTML  = @"work\default.htm";

		/// <summary>
		/// Composite format for String.Format: four-digit year, month and day separated by slashes,
		/// then 24-hour time with seconds.
		/// </summary>
		public static string DATE_FORMAT = "{0:yyyy/MM/dd HH:mm:ss}";

		/// <summary>
		/// Reads the head template under the root folder with Encoding.Default, the system's ANSI
		/// code page, and joins the lines with no separator, so line breaks in the file are
		/// dropped. If opening or reading fails, whatever was read so far is returned, which is an
		/// empty string when the file cannot be opened.
		/// </summary>
		public string getTemplateHead()
		{
			StringBuilder strTemplate = new StringBuilder();

			StreamReader pin = null;
			string strInput = null;
			try
			{
				pin = new StreamReader(getRootPath()+TEMPLATE_HEAD_HTML, System.Text.Encoding.Default);//Shift-JIS
				while ((strInput = pin.ReadLine ()) != null ) 
				{
					strTemplate.Append(strInput);
				}
			}
			catch{	//Stream作成の時に失敗する
				//無視
			}
			finally
			{
				// pin is still null when the StreamReader constructor throws, so the check keeps
				// Close from being called on nothing.
				if( pin != null ){
					pin.Close ();
				}
			}
			return strTemplate.ToString();
		}


		/// <summary>
		/// Reads the body template the same way getTemplateHead reads the head template, with the
		/// same result on failure.
		/// </summary>
		public string getTemplateBody()
		{
			StringBuilder strTemplate = new StringBuilder();

			StreamReader pin = null;
			string strInput = null;
			try
			{
				pin = new StreamReader(getRootPath()+TEMPLATE_BODY_HTML, System.Text.Encoding.Default);//Shift-JIS
				while ((strInput = pin.ReadLine ()) != null ) 
				{
					strTemplate.Append(strInput);
				}
			}
			catch{	//Stream作成の時に失敗する
				//無視
			}
			finally
			{
				if( pin != null ){
					pin.Close ();
				}
			}
			return strTemplate.ToString();
		}
		//Proxyの設定はここで各通信オブジェクト作成直前に行う。
		public void setProxy()
		{
			//Proxy設定
			if(UseProxy && Proxy != null && !Proxy.Equals(""))
			{
				// Requires both a true UseProxy and a non-empty address. The address is handed to
				// WebProxy as given, and credentials are attached only when a user name is set, in
				// which case Pass may still be null.
				WebProxy proxy = new WebProxy(Proxy);
				if(User != null && !User.Equals(""))
				{
					proxy.Credentials = new NetworkCredential(User, Pass);
				}
				// GlobalProxySelection.Select is process-wide, so it affects every later web
				// request that uses the default proxy. When no proxy is configured, the else
				// branch installs the empty proxy, which sends requests directly.
				System.Net.GlobalProxySelection.Select = proxy;
			}
			else
			{
				//これはなんだろう?proxy関連の設定が一切無い状態の事だったかな?
				System.Net.GlobalProxySelection.Select = System.Net.GlobalProxySelection.GetEmptyWebProxy();
			}

		}

		/// <summary>
		/// Shared by all instances and by the static counter methods. It stays null until
		/// setSetting is called, and every getIni and setIni call in this class goes through it.
		/// </summary>
		public static Setting setting = null;
	}
}
