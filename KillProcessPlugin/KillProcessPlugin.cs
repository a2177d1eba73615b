/*
 * Exported through MEF as a timer extension, this plugin ends a chosen process once a set time has
 * passed. menuBtn_Click opens a config dialog and, on OK, stores the time and process ID, arms the
 * kill and clears the killed flag. Each later TickEvent call then kills that process at most once.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using Timer.ExtensionContracts;
using System.Windows.Forms;

namespace KillProcessPlugin {
    [Export(typeof(ITimerExtension))]
    public class KillProcessPlugin : ITimerExtension {
        private Boolean _processKilled;
        private DateTime _killTime;
        private String _processID;
        private Boolean _killActive;
        public DateTime KillTime {
            get { return _killTime; }
            set { _killTime = value; }
        }
        protected Boolean KillActive {
            get { return _killActive; }
            set { _killActive = value; }
        }
        protected Boolean ProcessKilled {
            get { return _processKilled; }
            set { _processKilled = value; }
        }
        protected String ProcessID {
            get { return _processID; }
            set { _processID = value; }
        }
        public string ExtensionName {
            get {
                return "Kill Process";
            }
        }

        public void TickEvent(object sender, EventArgs e) {
            // After a kill, or after finding the process gone, ticks do nothing until the dialog
            // is confirmed again.
            if(ProcessKilled) {
                return;
            }
            if (DateTime.Now >= KillTime && KillActive) {
                if(String.IsNullOrEmpty(ProcessID)) {
                    return;
                }

                Process pro;
                try {
                    // GetProcessById throws ArgumentException when no process has that ID; this
                    // counts as done, so later ticks stop retrying.
                    pro = Process.GetProcessById(Int32.Parse(ProcessID));
                } catch (ArgumentException) {
                    ProcessKilled = true;
                    return;
                }
                
                pro.Kill();
                ProcessKilled = true;
            }
        }
        public void menuBtn_Click(object sender, EventArgs e) {
            FrmKillProcessConfig frm = new FrmKillProcessConfig();
            frm.ProcessID = ProcessID;

            // Cancelling keeps the previous settings.
            if (frm.ShowDialog() != DialogResult.OK) { return; }

            KillActive = true;
            KillTime = frm.KillTime;
            ProcessID = frm.ProcessID;
            ProcessKilled = false;
        
        }
    }
}
