/*
 * Sets up the main window with an empty context menu and a one-second clock, and lets the
 * extension facade attach its tick handlers and menu entries before the clock starts.
 */
using System;
using System.Windows.Forms;
using Timer.ExtensionContracts;

namespace Timer
{
    public class MainForm : Form
    {
        private System.Windows.Forms.Timer clockTimer = new System.Windows.Forms.Timer();

        public MainForm()
        {
            Text = "Timer";
            ContextMenuStrip = new ContextMenuStrip();
            clockTimer.Interval = 1000;
            TimerExtensionFacade.Instance.RegisterExtensionTickEventHandlers(clockTimer);
            TimerExtensionFacade.Instance.RegisterExtensionContextMenuEntries(ContextMenuStrip);
            clockTimer.Start();
        }

        [STAThread]
        static void Main()
        {
            // Info level lets the start line below be written.
            LogExtensionFacade.Instance.SetLogLevel(LogLevel.Info);
            LogExtensionFacade.Instance.LogInfo("Timer started");
            Application.Run(new MainForm());
        }
    }
}
