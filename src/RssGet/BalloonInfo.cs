using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

namespace RssGet
{
	/// <summary>
	/// BalloonInfo の概要の説明です。
	/// </summary>
	public class BalloonInfo : Form
	{
		//related win32
		[DllImport("shell32.Dll")]
		public static extern Int32 Shell_NotifyIcon( BalloonInfo.NotifyCommand cmd,
			ref BalloonInfo.NotifyIconData data );
		[DllImport("Kernel32.Dll")]
		public static extern UInt32 GetCurrentThreadId();
		//スレッドに属するすべてのウィンドウを列挙する
		public delegate Int32 EnumThreadWndProc(IntPtr hWnd, UInt32 lParam);
		[DllImport("user32.Dll")]
		public static extern Int32 EnumThreadWindows(UInt32 threadId, 
			EnumThreadWndProc callback, UInt32 param);
		[DllImport("user32.Dll")]
		public static extern int GetClassName(IntPtr hWnd, 
			StringBuilder className, int maxCount);
		private const int WM_ACTIVATEAPP = 0x001C;
		[DllImport ("user32.dll")]
		public static extern int SendMessage(int hWnd,uint wMsg,uint wParam, uint lParam);
		private IntPtr m_notifyWindow;
		private Boolean m_foundNotifyWindow;

		public enum NotifyCommand
		{
			Add = 0,
			Modify = 1,
			Delete = 2,
			SetFocus = 3,
			SetVersion = 4
		}

		public enum NotifyFlags
		{
			Message = 1,
			Icon = 2,
			Tip = 4,
			State = 8,
			Info = 16,
			Guid = 32
		}

		/// <summary>
		/// Field order and the 128/256/64 string sizes must follow the shell's notify-icon layout.
		/// With no CharSet given, strings marshal as ANSI, and text longer than a buffer is cut
		/// off.
		/// </summary>
		public struct NotifyIconData
		{
			public UInt32 cbSize;
			public IntPtr hWnd;
			public UInt32 uID;
			public NotifyFlags uFlags;
			public UInt32 uCallbackMessage;
			public IntPtr hIcon;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string szTip;
			public UInt32 dwState;
			public UInt32 dwStateMask;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
			public string szInfo;
			public UInt32 uTimeoutOrVersion;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
			public string szInfoTitle;
			public UInt32 dwInfoFlags;
		}


		private string strLink = null;

		private void OnClickBalloon(object sender, EventArgs e)
		{
			e.ToString();
		}

		public string Link
		{
			get
			{
				return strLink;
			}
			set
			{
				strLink = value;
			}
		}


		//call back function
		//EnumThreadWindowを発行して結果として受け取る
		//Callback作っていろいろしなくてもいいみたいだよ。
		private int FindNotifyWindowCallback(IntPtr hWnd, uint lParam)
		{
			// Get the name of the window
			StringBuilder className = new StringBuilder(28);
			// A capacity of 28 cuts class names to 27 characters. That is exactly the length of
			// the compared string, so any longer name starting with it also matches. The first
			// such window on this thread is taken.
			GetClassName(hWnd, className, className.Capacity);

			// If the window class is the one for the NotifyWindow class,
			// we've found the window we want.
			if (className.ToString() == "WindowsForms10.Window.0.app")
			{
				m_notifyWindow = hWnd;
				m_foundNotifyWindow = true;

				// Return 0 to cancel the enumeration, since we've
				// found the window we want.
				return 0;
			}

			// returning anything but zero will cause the enumeration
			// to continue, which is what we want to do if this isn't
			// the window we want.
			return 1;
		}

		protected override void WndProc(ref Message m)
		{

			//Windows XP では user32.dllを見に行けないっぽいので
			//強制的に動作をWindow.Messageの時点でインタセプトしてやるのもありかも
			//厳密にいえばここ、実行されてはならないのかもしれないが、
			//Windowを偽装しているので、かまわないと思う。
			int msg = m.Msg;

			//意味わからん。
			if (msg == WM_ACTIVATEAPP)
			{
				msg = m.Msg;
				msg.ToString();
			}

			base.WndProc (ref m);
		}



		//==============
		public void getNotifyWindow()
		{
			// Get our own thread ID
			UInt32 ourThreadId = GetCurrentThreadId();
			// List all the windows attached to our thread
			EnumThreadWndProc callbackFunc =
				new EnumThreadWndProc( this.FindNotifyWindowCallback );
			EnumThreadWindows( ourThreadId, callbackFunc, 0 );
		}

		/// <summary>
		/// data is static, so every instance shares and rebuilds this one struct.
		/// </summary>
		private static NotifyIconData data = new NotifyIconData();

		public void ShowBalloon(UInt32 iconId, string title, string text, UInt32 timeout)
		{


			//分解しているので、さっきのFormのショベルが見つかる


			//windowに属しているスレッドをリストして
			//NotifyWindowを取ってくる
			UInt32 ourThreadId = GetCurrentThreadId();
			EnumThreadWndProc callbackFunc =
				new EnumThreadWndProc( this.FindNotifyWindowCallback );
			// The window handle is found once and reused. If no window matches, no balloon is
			// shown.
			if (!m_foundNotifyWindow )
			{
				m_foundNotifyWindow = false;
				EnumThreadWindows( ourThreadId, callbackFunc, 0 );
			}
		


			//BalloomInfoのショベルを見つけて
			if (m_foundNotifyWindow)
			{
				//WindowFormsのショベルを加工してBalloonInfoにくっつける処理
				//ふたつのウィンドウに一つのshobelを付くってる?わけだけど
				//タスクバーにはWindowFormsの物が出てきてる。
				data = new NotifyIconData();
				// cbSize tells the shell which structure layout is being passed.
				data.cbSize = (UInt32)Marshal.SizeOf( typeof( NotifyIconData ));
				data.hWnd = m_notifyWindow;
				data.uCallbackMessage = WM_ACTIVATEAPP; //当日はウィンドウメッセージのトラップの為に入れてあった
				//C#の仕様を調べていないのでアレですがHWNDとHACCELも同じ
				//値ですが0x1Cなのでわけがわかりませんすんません。
				
				data.uID = iconId;
				// Only the Info flag is set, so Modify changes just the balloon fields. The icon,
				// tip and callback message of the icon with uID iconId on that window are left as
				// they were.
				data.uFlags = BalloonInfo.NotifyFlags.Info;
				
				//現在のバルーンを削除
				data.szInfo = null;
				data.szInfoTitle = null;
				// The first Modify, with null text, clears the balloon already showing. The second
				// call then shows the new one.
				Shell_NotifyIcon( BalloonInfo.NotifyCommand.Modify, ref data );
				
				//新バルーンを出す
				data.uTimeoutOrVersion = timeout;
				data.szInfo = text;
				//日本語設定
				data.szInfoTitle = title;

				Shell_NotifyIcon( BalloonInfo.NotifyCommand.Modify, ref data );

			}


		}

	}
}
