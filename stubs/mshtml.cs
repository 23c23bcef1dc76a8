// 代替（stand-in）: Internet Explorer の mshtml 型ライブラリ。Windows にしかないため、
// WinForm と WebControl が使うメンバだけを宣言します。IHTMLDocument2 は AxWebBrowser（AxSHDocVw.cs）が実装します。
namespace mshtml
{
	public interface IHTMLDocument2
	{
		void write(params object[] psarray);
	}

	public interface IHTMLEventObj
	{
		int x { get; }
		int y { get; }
		int button { get; }
	}
}
