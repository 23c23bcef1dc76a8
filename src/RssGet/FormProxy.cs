/*
 * Manages a list of proxy servers saved as proxy.xml under the application root and picks the one
 * the application uses. The list is loaded on construction and shown as host:port lines. Selecting
 * a line fills the host, port, user and password fields, and the add, change and delete buttons
 * edit the in-memory list from those fields. Nothing is saved until OK, when setItem writes the
 * file and records the chosen proxy, or a direct connection, in AppInfo and through
 * setting.setRegProxy.
 */
using System;
using System.Windows.Forms;

namespace RssGet
{
	/// <summary>
	/// FormProxy は、プロキシサーバの一覧と使用するサーバを設定する画面です。
	/// </summary>
	public class FormProxy : FormDialog
	{
		public static string PROXY_FILE = "proxy.xml";

		private ProxyItem proxyList = new ProxyItem();
		private System.Windows.Forms.ListBox lstProxy;
		private System.Windows.Forms.TextBox txtHost;
		private System.Windows.Forms.TextBox txtPort;
		private System.Windows.Forms.TextBox txtUser;
		private System.Windows.Forms.TextBox txtPass;
		private System.Windows.Forms.CheckBox chkUse;

		public FormProxy()
		{
			proxyList.readProxyList(getFileName());
			lstProxy = new System.Windows.Forms.ListBox();
			// The list box is placed as a normal row and then made 82 px tall. intTop moves a
			// further 60 px so the next row starts 86 px lower and clears the list.
			addRow("プロキシ一覧", lstProxy);
			lstProxy.Height = 82;
			intTop += 60;
			txtHost = addText("ホスト", "");
			txtPort = addText("ポート", "");
			txtUser = addText("ユーザー", "");
			txtPass = addText("パスワード", "");
			txtPass.PasswordChar = '*';
			Panel panel = new Panel();
			panel.Controls.Add(makeButton("追加", 0, new EventHandler(this.btnAdd_Click)));
			panel.Controls.Add(makeButton("変更", 68, new EventHandler(this.btnMod_Click)));
			panel.Controls.Add(makeButton("削除", 136, new EventHandler(this.btnDel_Click)));
			// The panel holding the three 64 px buttons at x 0, 68 and 136 fills the input column
			// of an unlabelled row.
			addRow("", panel);
			panel.Height = 24;
			chkUse = addCheck("選択したプロキシを使う（外すと直接接続）", WinForm.appInfo.UseProxy);
			addButtons("プロキシ設定");
			// The handler is attached before showList and the preselection below, so the
			// preselected entry's details also appear in the fields.
			lstProxy.SelectedIndexChanged += new EventHandler(this.lstProxy_SelectedIndexChanged);
			showList();
			// Selects the entry whose host:port equals the saved AppInfo.Proxy. If several match,
			// the last one wins; if none match, the list stays unselected.
			for (int i = 0; i < proxyList.Count(); i++)
			{
				if (getProxy(proxyList.get(i)).Equals(WinForm.appInfo.Proxy)) lstProxy.SelectedIndex = i;
			}
		}

		private string getFileName()
		{
			return WinForm.appInfo.getRootPath() + PROXY_FILE;
		}

		private Button makeButton(string strText, int intX, EventHandler handler)
		{
			Button button = new Button();
			button.Bounds = new System.Drawing.Rectangle(intX, 0, 64, 24);
			button.Text = strText;
			button.Click += handler;
			return button;
		}

		/// <summary>
		/// host:port の形にする
		/// </summary>
		private string getProxy(ProxyItem item)
		{
			// Host "h" with port "8080" gives "h:8080"; an empty port still leaves the colon.
			return item.Host + ":" + item.Port;
		}

		private void showList()
		{
			lstProxy.Items.Clear();
			for (int i = 0; i < proxyList.Count(); i++)
			{
				lstProxy.Items.Add(getProxy(proxyList.get(i)));
			}
		}

		private ProxyItem getInput()
		{
			ProxyItem item = new ProxyItem();
			item.Host = txtHost.Text;
			item.Port = txtPort.Text;
			item.User = txtUser.Text;
			item.Pass = txtPass.Text;
			return item;
		}

		private void lstProxy_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (lstProxy.SelectedIndex < 0) return;
			ProxyItem item = proxyList.get(lstProxy.SelectedIndex);
			txtHost.Text = item.Host;
			txtPort.Text = item.Port;
			txtUser.Text = item.User;
			txtPass.Text = item.Pass;
		}

		private void btnAdd_Click(object sender, EventArgs e)
		{
			proxyList.add(getInput());
			showList();
			// Selecting the new last entry reloads it into the fields through the selection
			// handler.
			lstProxy.SelectedIndex = proxyList.Count() - 1;
		}

		private void btnMod_Click(object sender, EventArgs e)
		{
			int intIndex = lstProxy.SelectedIndex;
			if (intIndex < 0) return;
			proxyList.mod(intIndex, getInput());
			showList();
			// showList clears the items and with them the selection, so the index is restored to
			// keep the edited entry selected.
			lstProxy.SelectedIndex = intIndex;
		}

		private void btnDel_Click(object sender, EventArgs e)
		{
			if (lstProxy.SelectedIndex < 0) return;
			proxyList.del(lstProxy.SelectedIndex);
			// After a delete nothing is selected, and the fields still show the deleted entry's
			// values.
			showList();
		}

		/// <summary>
		/// 一覧を保存し、使用するサーバ（または直接接続）を AppInfo とブラウザに設定する
		/// </summary>
		protected override void setItem()
		{
			proxyList.writeProxyList(getFileName());
			// A proxy is used only when the box is ticked and a line is selected. If either is
			// missing, the connection becomes direct and setRegProxy gets 0 with no address.
			if (chkUse.Checked && lstProxy.SelectedIndex >= 0)
			{
				ProxyItem item = proxyList.get(lstProxy.SelectedIndex);
				WinForm.appInfo.UseProxy = true;
				WinForm.appInfo.Proxy = getProxy(item);
				WinForm.appInfo.User = item.User;
				WinForm.appInfo.Pass = item.Pass;
				WinForm.setting.setRegProxy(1, WinForm.appInfo.Proxy);
			}
			else
			{
				WinForm.appInfo.UseProxy = false;
				WinForm.setting.setRegProxy(0, null);
			}
		}
	}
}
