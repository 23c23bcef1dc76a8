// 代替（stand-in）: Internet Explorer の SHDocVw 型ライブラリ。Windows にしかないため、
// WinForm が使う DWebBrowserEvents（接続ポイントの GUID だけを持つ）と ExecWB のコマンド値だけを宣言します。
using System.Runtime.InteropServices;

namespace SHDocVw
{
	/// <summary>
	/// ブラウザの旧イベント インターフェイス。WinForm が実装し、GetOcx の接続ポイントに登録されます。
	/// </summary>
	[Guid("EAB22AC2-30C1-11CF-A7EB-0000C05BAE0B")]
	public interface DWebBrowserEvents
	{
	}

	public enum OLECMDID
	{
		OLECMDID_SAVEAS = 4
	}

	public enum OLECMDEXECOPT
	{
		OLECMDEXECOPT_PROMPTUSER = 1
	}
}
