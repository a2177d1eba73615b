/*
 * Builds a dialog with one date-and-time picker and OK and Cancel buttons, and hands the picked
 * moment back through ShutDownTime once it closes.
 */
using System;
using System.Windows.Forms;

namespace AutoShutDownPlugin
{
    public class FrmAlertConfig : Form
    {
        private DateTimePicker dtpShutDownTime = new DateTimePicker();

        public FrmAlertConfig()
        {
            Text = "Set Shutdown Time";
            dtpShutDownTime.Format = DateTimePickerFormat.Custom;
            // The format shows seconds, so the time can be set to the second; the picker opens at
            // the moment it was created.
            dtpShutDownTime.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            dtpShutDownTime.Width = 200;
            Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            // Enter and Esc press these buttons, and each button's DialogResult closes the form
            // with that result.
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            FlowLayoutPanel pnl = new FlowLayoutPanel { Dock = DockStyle.Fill };
            pnl.Controls.AddRange(new Control[] { new Label { Text = "Shut down at:" }, dtpShutDownTime, btnOK, btnCancel });
            Controls.Add(pnl);
        }

        public DateTime ShutDownTime { get { return dtpShutDownTime.Value; } }
    }
}
