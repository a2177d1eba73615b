/*
 * Builds a dialog that asks for a process ID as free text and a date and time, each read back
 * through a property after it closes. OK and Cancel close it through their DialogResult, and Enter
 * and Esc press them.
 */
using System;
using System.Windows.Forms;

namespace KillProcessPlugin {
    public class FrmKillProcessConfig : Form {
        private TextBox txtProcessID = new TextBox();
        private DateTimePicker dtpKillTime = new DateTimePicker();

        public FrmKillProcessConfig() {
            Text = "Kill Process";
            dtpKillTime.Format = DateTimePickerFormat.Custom;
            dtpKillTime.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            txtProcessID.Width = dtpKillTime.Width = 200;
            Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            FlowLayoutPanel pnl = new FlowLayoutPanel { Dock = DockStyle.Fill };
            pnl.Controls.AddRange(new Control[] { new Label { Text = "Process ID:" }, txtProcessID,
                new Label { Text = "Kill at:" }, dtpKillTime, btnOK, btnCancel });
            Controls.Add(pnl);
        }

        /// <summary>
        /// Plain text with no check: it may be empty or not a number, and the setter lets a caller
        /// fill it in before showing.
        /// </summary>
        public String ProcessID {
            get { return txtProcessID.Text; }
            set { txtProcessID.Text = value; }
        }
        /// <summary>
        /// Read-only; the picker starts at its creation time when left untouched.
        /// </summary>
        public DateTime KillTime {
            get { return dtpKillTime.Value; }
        }
    }
}
