//
// ブックマークアイテムデータクラス
//
using System;

namespace RssGet {
	/// <summary>
	/// This holds one folder or feed entry. Every string starts null and stays null until set, so
	/// readers must null-check.
	/// </summary>
	public class TreeViewItem {

		#region "メンバ変数"

		private string strEntry       = null;	// Entry
		private string strText        = null;	// Text
		private string strType        = null;	// Type
		private string strTitle       = null;	// Title
		private string strHtmlUrl     = null;	// HtmlUrl
		private string strXmlUrl      = null;	// XmlUrl
		private string strVersion     = null;	// Version
		private string strDescription = null;	// Description
		private string strLastModified= null;	// LastModified

		/// <summary>
		/// Each start/end pair is stored as given, with no check that both halves are set.
		/// </summary>
		private string strClipStart   = null;	// クリップ対象文字列（開始）
		private string strClipEnd     = null;	// クリップ対象文字列（終了）
		private string strHeadLineStart = null;	// クリップ対象文字列（開始）
		private string strHeadLineEnd   = null;	// クリップ対象文字列（終了）
		private string strLineStart   = null;	// クリップ対象文字列（開始）
		private string strLineEnd     = null;	// クリップ対象文字列（終了）
		private string strLinkStart   = null;	// クリップ対象文字列（開始）
		private string strLinkEnd     = null;	// クリップ対象文字列（終了）
		private string strNewsStart   = null;	// クリップ対象文字列（開始）
		private string strNewsEnd     = null;	// クリップ対象文字列（終了）

		private int    intHeadCount   = 0;		// 全ヘッドライン数
		private int    intReadCount   = 0;		// 未読数
		/// <summary>
		/// Only 0 is given a meaning here; other codes come from the caller.
		/// </summary>
		private int    intStatus      = 0;		// 取得結果 0=正常

		#endregion

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public TreeViewItem() {
		}

		#region "フィールド"
		/// <summary>
		/// HeadLineStart
		/// </summary>
		public string HeadLineStart {
			get {
				return strHeadLineStart;
			}
			set {
				strHeadLineStart = value;
			}
		}

		/// <summary>
		/// HeadLineEnd
		/// </summary>
		public string HeadLineEnd {
			get {
				return strHeadLineEnd;
			}
			set {
				strHeadLineEnd = value;
			}
		}

		/// <summary>
		/// LineStart
		/// </summary>
		public string LineStart {
			get {
				return strLineStart;
			}
			set {
				strLineStart = value;
			}
		}

		/// <summary>
		/// LineEnd
		/// </summary>
		public string LineEnd {
			get {
				return strLineEnd;
			}
			set {
				strLineEnd = value;
			}
		}

		/// <summary>
		/// LinkStart
		/// </summary>
		public string LinkStart {
			get {
				return strLinkStart;
			}
			set {
				strLinkStart = value;
			}
		}

		/// <summary>
		/// LinkEnd
		/// </summary>
		public string LinkEnd {
			get {
				return strLinkEnd;
			}
			set {
				strLinkEnd = value;
			}
		}

		/// <summary>
		/// NewsStart
		/// </summary>
		public string NewsStart {
			get {
				return strNewsStart;
			}
			set {
				strNewsStart = value;
			}
		}

		/// <summary>
		/// NewsEnd
		/// </summary>
		public string NewsEnd {
			get {
				return strNewsEnd;
			}
			set {
				strNewsEnd = value;
			}
		}

		/// <summary>
		/// ClipStart
		/// </summary>
		public string ClipStart {
			get {
				return strClipStart;
			}
			set {
				strClipStart = value;
			}
		}

		/// <summary>
		/// ClipEnd
		/// </summary>
		public string ClipEnd {
			get {
				return strClipEnd;
			}
			set {
				strClipEnd = value;
			}
		}

		/// <summary>
		/// Entry
		/// </summary>
		public string Entry {
			get {
				return strEntry;
			}
			set {
				strEntry = value;
			}
		}

		/// <summary>
		/// Text
		/// </summary>
		public string Text {
			get {
				return strText;
			}
			set {
				strText = value;
			}
		}

		/// <summary>
		/// Type
		/// </summary>
		public string Type {
			get {
				return strType;
			}
			set {
				strType = value;
			}
		}

		/// <summary>
		/// Title
		/// </summary>
		public string Title {
			get {
				return strTitle;
			}
			set {
				strTitle = value;
			}
		}

		/// <summary>
		/// HtmlUrl
		/// </summary>
		public string HtmlUrl {
			get {
				return strHtmlUrl;
			}
			set {
				strHtmlUrl = value;
			}
		}

		/// <summary>
		/// XmlUrl
		/// </summary>
		public string XmlUrl {
			get {
				return strXmlUrl;
			}
			set {
				strXmlUrl = value;
			}
		}

		/// <summary>
		/// Version
		/// </summary>
		public string Version {
			get {
				return strVersion;
			}
			set {
				strVersion = value;
			}
		}

		/// <summary>
		/// Description
		/// </summary>
		public string Description {
			get {
				return strDescription;
			}
			set {
				strDescription = value;
			}
		}

		/// <summary>
		/// LastModified
		/// </summary>
		public string LastModified {
			get {
				return strLastModified;
			}
			set {
				strLastModified = value;
			}
		}

		/// <summary>
		/// 総見出し数
		/// </summary>
		public int HeadCount {
			get {
				return intHeadCount;
			}
			set {
				intHeadCount = value;
			}
		}

		/// <summary>
		/// 未読件数
		/// </summary>
		public int ReadCount {
			get {
				return intReadCount;
			}
			set {
				intReadCount = value;
			}
		}

		/// <summary>
		/// 取得結果
		/// </summary>
		public int Status {
			get {
				return intStatus;
			}
			set {
				intStatus = value;
			}
		}

		#endregion

		#region "メソッド"
		/// <summary>
		/// フォルダ判定
		/// </summary>
		/// <returns></returns>
		public bool IsFolder() {
			// Only a null or empty Type counts as a folder. Any other text, even an unknown code,
			// counts as not a folder.
			if (this.Type == null || Type.Equals("")) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// 新着判定
		/// </summary>
		/// <returns></returns>
		public bool IsNew() {
			// ToUpper makes the match case-insensitive, so "new" and "New" count too. The same
			// applies to the checks below.
			if (this.Type != null && Type.ToUpper().Equals("NEW")) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// 検索判定
		/// </summary>
		/// <returns></returns>
		public bool IsSearch() {
			// "SEA" marks a search entry.
			if (this.Type != null && Type.ToUpper().Equals("SEA")) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// RSS/RDF判定
		/// </summary>
		/// <returns></returns>
		public bool IsChannel() {
			// "RSS" marks an ordinary feed channel.
			if (this.Type != null && Type.ToUpper().Equals("RSS")) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Extend RSS/RDF判定
		/// </summary>
		/// <returns></returns>
		public bool IsExtChannel() {
			// "ESS" marks an extended channel, which is kept apart from "RSS".
			if (this.Type != null && Type.ToUpper().Equals("ESS")) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// 特殊項目判定
		/// </summary>
		/// <returns></returns>
		public bool IsSpecial() {
			// Only NEW and SEA types are special; channels and folders never are.
			if (IsNew() || IsSearch()) {
				return true;
			}
			return false;
		}
		#endregion
	}
}
