/*
 * Lets the user pick a shutdown time in a dialog and, on later timer ticks, forces a Windows
 * shutdown once that time has passed. The class is exported through MEF as a timer extension.
 * menuBtn_Click arms it, and TickEvent checks the clock and starts the command only once.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel.Composition;
using System.Diagnostics;
using Timer.ExtensionContracts;

namespace AutoShutDownPlugin
{
    [Export(typeof(ITimerExtension))]
    public class AutoShutDownPlugin : ITimerExtension
    {
        private DateTime shutDownTime;
        private bool shutDownActive;
        private bool shutDownCalled;

        public DateTime ShutDownTime { get { return shutDownTime; } set { shutDownTime = value; } }
        protected bool ShutDownActive { get { return shutDownActive; } set { shutDownActive = value; } }
        protected bool ShutDownCalled { get { return shutDownCalled; } set { shutDownCalled = value; } }

        public string ExtensionName { get { return "Set Shutdown Time"; } }

        public void TickEvent(object sender, EventArgs e)
        {
            // After the command has been started, later ticks return at once, so shutdown is never
            // launched twice.
            if (ShutDownCalled)
                return;
            // Nothing fires before the dialog is accepted, because shutDownActive starts false.
            if (DateTime.Now >= ShutDownTime && shutDownActive)
            {
                ProcessStartInfo psi = new ProcessStartInfo("cmd");
                psi.Arguments = "/c shutdown -s -f -t 0";
                psi.CreateNoWindow = true;
                Process.Start(psi);
                shutDownCalled = true;
            }
        }

        public void menuBtn_Click(object sender, EventArgs e)
        {
            FrmAlertConfig f = new FrmAlertConfig();
            // Cancelling the dialog leaves any earlier time and armed state unchanged.
            if (f.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;
            shutDownActive = true;
            shutDownTime = f.ShutDownTime;
        }
    }
}
