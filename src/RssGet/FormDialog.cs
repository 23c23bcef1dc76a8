/*
 * Base for the small editing dialogs. A subclass constructor stacks labelled controls down the
 * form with addText, addCheck, addNumber or addRow, then calls addButtons last to place OK and
 * Cancel under the lowest row and size the form. OK runs the subclass's setItem to copy the fields
 * into its target and then closes with DialogResult.OK. Cancel closes without writing anything.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RssGet
{
	/// <summary>
	/// FormDialog は、項目を一行ずつ並べ OK・キャンセルで閉じる画面の基底クラスです。
	/// </summary>
	public class FormDialog : System.Windows.Forms.Form
	{
		protected System.Windows.Forms.Button btnOk;
		protected System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// These two fields are the position of the next row. Subclasses move them to leave extra
		/// room or to start a second column.
		/// </summary>
		protected int intLeft = 12;
		protected int intTop = 12;
		/// <summary>
		/// Holds the lowest row bottom reached so far. It is kept apart from intTop so that moving
		/// intTop back up for a second column does not shrink the form.
		/// </summary>
		private int intBottom = 0;

		public FormDialog()
		{
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		}

		/// <summary>
		/// ラベルと入力欄を次の行に追加
		/// </summary>
		protected Control addRow(string strLabel, Control control)
		{
			Label label = new Label();
			label.Location = new System.Drawing.Point(intLeft, intTop + 3);
			label.Size = new System.Drawing.Size(130, 20);
			label.Text = strLabel;
			// The input starts 135 px right of the row start (a 130 px label plus a 5 px gap). The
			// label sits 3 px lower so its text lines up with the control.
			control.Location = new System.Drawing.Point(intLeft + 135, intTop);
			control.Width = 200;
			this.Controls.Add(label);
			return addControl(control, 26);
		}

		/// <summary>
		/// テキストボックスを次の行に追加
		/// </summary>
		protected TextBox addText(string strLabel, string strText)
		{
			TextBox textBox = new TextBox();
			textBox.Text = strText;
			return (TextBox)addRow(strLabel, textBox);
		}

		/// <summary>
		/// チェックボックスを次の行に追加
		/// </summary>
		protected CheckBox addCheck(string strText, bool bolChecked)
		{
			CheckBox checkBox = new CheckBox();
			checkBox.Location = new System.Drawing.Point(intLeft, intTop);
			checkBox.Size = new System.Drawing.Size(335, 22);
			checkBox.Text = strText;
			checkBox.Checked = bolChecked;
			return (CheckBox)addControl(checkBox, 24);
		}

		/// <summary>
		/// 数値入力を次の行に追加（値は範囲内に収める）
		/// </summary>
		protected NumericUpDown addNumber(string strLabel, int intMin, int intMax, int intValue)
		{
			NumericUpDown number = new NumericUpDown();
			number.Minimum = intMin;
			number.Maximum = intMax;
			// Setting Value outside Minimum..Maximum throws, so the start value is clamped first;
			// for example, min 15, max 10080 and value 5 give 15.
			number.Value = Math.Min(Math.Max(intValue, intMin), intMax);
			return (NumericUpDown)addRow(strLabel, number);
		}

		private Control addControl(Control control, int intHeight)
		{
			// TabIndex follows insertion order, so the Tab key moves through the rows top to
			// bottom.
			control.TabIndex = this.Controls.Count;
			this.Controls.Add(control);
			intTop += intHeight;
			intBottom = Math.Max(intBottom, intTop);
			return control;
		}

		/// <summary>
		/// OK・キャンセルを最後に置き、画面の大きさを決める
		/// </summary>
		protected void addButtons(string strTitle)
		{
			int intWidth = 0;
			// The form width comes from the rightmost edge of every control added so far, so
			// addButtons must follow all rows.
			foreach (Control control in this.Controls) intWidth = Math.Max(intWidth, control.Right);
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			// The buttons are right-aligned under the last row with a 6 px gap between the two 75
			// px buttons. For example, a rightmost edge of 347 puts OK at 191 and Cancel at 272.
			this.btnOk.Location = new System.Drawing.Point(intWidth - 156, intBottom + 10);
			this.btnOk.Size = new System.Drawing.Size(75, 24);
			this.btnOk.Text = "OK";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(intWidth - 75, intBottom + 10);
			this.btnCancel.Size = new System.Drawing.Size(75, 24);
			this.btnCancel.Text = "キャンセル";
			// A height of 0 keeps the buttons from moving intBottom. The ClientSize below adds 46
			// px: a 10 px gap, 24 px of button and a 12 px margin.
			addControl(this.btnOk, 0);
			addControl(this.btnCancel, 0);
			this.AcceptButton = this.btnOk;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(intWidth + 12, intBottom + 46);
			this.Text = strTitle;
		}

		/// <summary>
		/// OK 時に入力を項目へ書き戻す
		/// </summary>
		protected virtual void setItem()
		{
		}

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			setItem();
			// Only OK closes through code here; Cancel closes through its own DialogResult, so
			// setItem never runs on cancel.
			this.DialogResult = DialogResult.OK;
		}
	}
}
