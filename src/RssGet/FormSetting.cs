/*
 * Settings form built from an AppInfo. Setting Info creates every control from that object's
 * current values, so it must be set once, before showing; the constructor alone gives an empty
 * form. The first column holds the reading, display, timeout, concurrency and headline-retention
 * options. The hotkey switch and six modifier-and-key rows follow in a second column at x 370.
 * OK's setItem writes every control back to the same AppInfo.
 */
using System;
using System.Windows.Forms;

namespace RssGet
{
	/// <summary>
	/// FormSetting は、設定画面です。OK で AppInfo に書き戻します。
	/// </summary>
	public class FormSetting : FormDialog
	{
		private static string[] HOTKEY_NAMES = {"新着を表示", "前の新着", "次の新着", "リンク先を開く", "リストを上へ", "リストを下へ"};
		/// <summary>
		/// The index is a bit mask (1 Alt, 2 Ctrl, 4 Shift); for example, index 5 is Alt+Shift = 1
		/// + 4.
		/// </summary>
		private static string[] CTRL_NAMES = {"なし", "Alt", "Ctrl", "Ctrl+Alt", "Shift", "Alt+Shift", "Ctrl+Shift", "Ctrl+Alt+Shift"};

		private AppInfo info = null;
		private System.Windows.Forms.CheckBox chkReadOpen;
		private System.Windows.Forms.CheckBox chkReadInterval;
		private System.Windows.Forms.NumericUpDown numInterval;
		private System.Windows.Forms.NumericUpDown numOpacity;
		private System.Windows.Forms.CheckBox chkAutoSave;
		private System.Windows.Forms.NumericUpDown numTimeOut;
		private System.Windows.Forms.NumericUpDown numThread;
		private System.Windows.Forms.CheckBox chkShowListBrowser;
		private System.Windows.Forms.CheckBox chkDefaultBrowser;
		private System.Windows.Forms.CheckBox chkPopUp;
		private System.Windows.Forms.CheckBox chkDelNewsMidoku;
		private System.Windows.Forms.NumericUpDown numDelNewsKensu;
		private System.Windows.Forms.NumericUpDown numDelNewsKikan;
		private System.Windows.Forms.CheckBox chkTopMost;
		private System.Windows.Forms.CheckBox chkHotKey;
		/// <summary>
		/// There is one slot per HOTKEY_NAMES entry; setItem reads all six, so the Info setter must
		/// fill every slot.
		/// </summary>
		private System.Windows.Forms.ComboBox[] cmbCtrlKey = new ComboBox[6];
		private System.Windows.Forms.ComboBox[] cmbKey = new ComboBox[6];

		public FormSetting()
		{
		}

		/// <summary>
		/// 設定 プロパティ（設定時に画面を作る）
		/// </summary>
		public AppInfo Info
		{
			get
			{
				return info;
			}
			set
			{
				info = value;
				chkReadOpen = addCheck("起動時に全サイトを探索する", info.ReadOpen);
				chkReadInterval = addCheck("一定間隔で全サイトを探索する", info.ReadInterval);
				// addNumber clamps stored values into these ranges. For example, a saved interval
				// of 5 is shown, and saved back on OK, as 15.
				numInterval = addNumber("探索間隔（分）", 15, 10080, info.Interval);
				numOpacity = addNumber("不透明度（％）", 10, 100, info.Opacity);
				chkAutoSave = addCheck("サイトリストを自動保存する", info.AutoSave);
				numTimeOut = addNumber("タイムアウト（ミリ秒）", 1, 600000, info.TimeOut);
				numThread = addNumber("同時探索数", 1, 25, info.Thread);
				chkShowListBrowser = addCheck("ヘッドライン選択時にリンク先を表示する", info.ShowListBrowser);
				chkDefaultBrowser = addCheck("内蔵ブラウザでリンク先を開く", info.DefaultBrowser);
				chkPopUp = addCheck("ポップアップをブロックする", info.PopUp);
				chkDelNewsMidoku = addCheck("未読のヘッドラインも削除する", info.DelNewsMidoku);
				numDelNewsKensu = addNumber("保存件数（0:無制限）", 0, 100000, info.DelNewsKensu);
				numDelNewsKikan = addNumber("保存日数（0:無制限）", 0, 36500, info.DelNewsKikan);
				chkTopMost = addCheck("常に手前に表示する", info.TopMost);
				// Starts the second column at the top; the base class's intBottom keeps the taller
				// first column's height for sizing the form.
				intLeft = 370;
				intTop = 12;
				chkHotKey = addCheck("ホットキーを使う", info.HotKey);
				int[] intCtrlKeys = {info.CtrlKey1, info.CtrlKey2, info.CtrlKey3, info.CtrlKey4, info.CtrlKey5, info.CtrlKey6};
				int[] intKeys = {info.Key1, info.Key2, info.Key3, info.Key4, info.Key5, info.Key6};
				for (int i = 0; i < 6; i++)
				{
					addHotKey(i, intCtrlKeys[i], intKeys[i]);
				}
				addButtons("設定");
			}
		}

		/// <summary>
		/// ホットキー（修飾キーとキー）の行を追加
		/// </summary>
		private void addHotKey(int intIndex, int intCtrlKey, int intKey)
		{
			cmbCtrlKey[intIndex] = new ComboBox();
			cmbCtrlKey[intIndex].DropDownStyle = ComboBoxStyle.DropDownList;
			cmbCtrlKey[intIndex].Items.AddRange(CTRL_NAMES);
			// & 7 keeps only the three modifier bits, so any stored value selects one of the eight
			// entries; for example, 10 becomes 2 (Ctrl).
			cmbCtrlKey[intIndex].SelectedIndex = intCtrlKey & 7;
			cmbCtrlKey[intIndex].Bounds = new System.Drawing.Rectangle(0, 0, 115, 20);
			cmbKey[intIndex] = new ComboBox();
			cmbKey[intIndex].DropDownStyle = ComboBoxStyle.DropDownList;
			cmbKey[intIndex].Items.Add(Keys.None);
			// The range D0..Z also contains codes between D9 and A; the test adds only the digits
			// and letters.
			for (Keys key = Keys.D0; key <= Keys.Z; key++)
			{
				if (key <= Keys.D9 || key >= Keys.A) cmbKey[intIndex].Items.Add(key);
			}
			// Adds every code from NumPad0 up to F12, including the numpad operator keys that lie
			// between them.
			for (Keys key = Keys.NumPad0; key <= Keys.F12; key++)
			{
				cmbKey[intIndex].Items.Add(key);
			}
			// A saved key outside the offered lists is appended. Otherwise SelectedItem would stay
			// null and the cast in setItem would fail.
			if (!cmbKey[intIndex].Items.Contains((Keys)intKey)) cmbKey[intIndex].Items.Add((Keys)intKey);
			cmbKey[intIndex].SelectedItem = (Keys)intKey;
			cmbKey[intIndex].Bounds = new System.Drawing.Rectangle(120, 0, 80, 20);
			Panel panel = new Panel();
			panel.Controls.AddRange(new Control[] {cmbCtrlKey[intIndex], cmbKey[intIndex]});
			addRow(HOTKEY_NAMES[intIndex], panel);
			panel.Height = 24;
		}

		protected override void setItem()
		{
			info.ReadOpen = chkReadOpen.Checked;
			info.ReadInterval = chkReadInterval.Checked;
			info.Interval = (int)numInterval.Value;
			info.Opacity = (int)numOpacity.Value;
			info.AutoSave = chkAutoSave.Checked;
			info.TimeOut = (int)numTimeOut.Value;
			info.Thread = (int)numThread.Value;
			info.ShowListBrowser = chkShowListBrowser.Checked;
			info.DefaultBrowser = chkDefaultBrowser.Checked;
			info.PopUp = chkPopUp.Checked;
			info.DelNewsMidoku = chkDelNewsMidoku.Checked;
			info.DelNewsKensu = (int)numDelNewsKensu.Value;
			info.DelNewsKikan = (int)numDelNewsKikan.Value;
			info.TopMost = chkTopMost.Checked;
			info.HotKey = chkHotKey.Checked;
			// The modifier is saved as the list index, which is the same bit mask read back with &
			// 7.
			info.CtrlKey1 = cmbCtrlKey[0].SelectedIndex;
			info.CtrlKey2 = cmbCtrlKey[1].SelectedIndex;
			info.CtrlKey3 = cmbCtrlKey[2].SelectedIndex;
			info.CtrlKey4 = cmbCtrlKey[3].SelectedIndex;
			info.CtrlKey5 = cmbCtrlKey[4].SelectedIndex;
			info.CtrlKey6 = cmbCtrlKey[5].SelectedIndex;
			// Each key is saved as its Keys value; Keys.None saves as 0.
			info.Key1 = (int)(Keys)cmbKey[0].SelectedItem;
			info.Key2 = (int)(Keys)cmbKey[1].SelectedItem;
			info.Key3 = (int)(Keys)cmbKey[2].SelectedItem;
			info.Key4 = (int)(Keys)cmbKey[3].SelectedItem;
			info.Key5 = (int)(Keys)cmbKey[4].SelectedItem;
			info.Key6 = (int)(Keys)cmbKey[5].SelectedItem;
		}
	}
}
