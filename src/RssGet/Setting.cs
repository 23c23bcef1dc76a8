/*
 * Wraps Win32 INI-file reads and writes, and switches the current user's proxy settings in the
 * registry. setIniFileName stores the path that getIni and setIni both pass to the profile
 * functions, so it must be called before either of them.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace RssGet {

	/// <summary>
	/// 環境ファイル処理クラス
	/// </summary>
	public class Setting {

		/// <summary>
		/// 構造体
		/// </summary>
		public struct INTERNET_PROXY_INFO {
			public uint   dwAccessType;
			public string lpszProxy;
			public string lpszProxyBypass;
		}

		#region インポート

		[DllImport("KERNEL32.DLL")]
		private static extern uint GetPrivateProfileString(
			string lpApplicationName,
			string lpEntryName,
			string lpDefault,
			StringBuilder lpReturnedString,
			uint nSize,
			string lpFileName
		);

		[DllImport("KERNEL32.DLL")]
		private static extern uint WritePrivateProfileString(
			string lpApplicationName,
			string lpEntryName,
			string lpEntryString,
			string lpFileName
		);

		[DllImport("wininet.dll", CharSet=CharSet.Auto, SetLastError=true)]
		public static extern bool InternetSetOption(
			IntPtr hInternet,
			uint dwOption,
			byte[] lpBuffer,
			uint dwBufferLength
		); 

		#endregion

		#region "メンバ変数"

		/// <summary>
		/// 環境ファイル名（フルパス）
		/// </summary>
		private string strIniFileName = null;		

		#endregion

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public Setting() {
		}

		/// <summary>
		/// 環境ファイル名の設定
		/// </summary>
		/// <param name="strName"></param>
		public void setIniFileName(string strName) {
			this.strIniFileName = strName;
		}

		/// <summary>
		/// 環境ファイルの読み込み
		/// </summary>
		/// <param name="strSection"></param>
		/// <param name="strEntry"></param>
		/// <returns></returns>
		public string getIni(string strSection,string strEntry) {
			StringBuilder	strValue = new StringBuilder(256);
			// The empty default makes a missing section or entry come back as an empty string, and
			// the 256-character buffer means longer values come back cut short.
			GetPrivateProfileString(strSection,strEntry,"",strValue,(uint)strValue.Capacity,strIniFileName);
			return strValue.ToString();
		}

		/// <summary>
		/// 環境ファイルの書き込み
		/// </summary>
		/// <param name="strSection"></param>
		/// <param name="strEntry"></param>
		/// <param name="strValue"></param>
		public void setIni(string strSection,string strEntry,string strValue) {
			// Writes to the file set by setIniFileName, creating the section or entry when it is
			// absent.
			WritePrivateProfileString(strSection,strEntry,strValue,strIniFileName);
		}

		/// <summary>
		/// レジストリによるIEのPROXY設定
		/// </summary>
		/// <param name="intMode"> 0=直接 1=プロキシ</param>
		/// <param name="strProxy"></param>
		public void setRegProxy(int intMode,string strProxy) {
			RegistryKey	infoKey;
			// CreateSubKey opens the key when it exists and creates it otherwise, so the writes
			// below always have a key to use.
			infoKey = Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Internet Settings");
			// An int passed here is stored as a DWORD, and any value other than 0 takes the proxy
			// branch below.
			infoKey.SetValue("ProxyEnable",intMode);	// 0:直接, 1:ProxyServer
			if (intMode == 0) {
				// Passing false lets the delete finish without an exception when no ProxyServer
				// value exists.
				infoKey.DeleteValue("ProxyServer",false);	// ProxyServer無しでは直接
				infoKey.Close();
				return;
			}
			infoKey.SetValue("ProxyServer",strProxy);	// ProxyServer
			infoKey.Close();
		}

	}
}
