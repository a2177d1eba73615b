using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using Timer.ExtensionContracts;
using System.Windows.Forms;

namespace ProgramLauncherPlugin {
    [Export(typeof(ITimerExtension))]
    public class ProgramLauncherPlugin : ITimerExtension {
        private Boolean _processKilled;
        private DateTime _shutDownTime;
        private String _processID;
        private Boolean _shutDownActive;
        public DateTime ShutDownTime {
            get { return _shutDownTime; }
            set { _shutDownTime = value; }
        }
        protected Boolean ShutDownActive {
            get { return _shutDownActive; }
            set { _shutDownActive = value; }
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
            if(ProcessKilled) {
                return;
            }
            if (DateTime.Now >= ShutDownTime && ShutDownActive) {
                if(String.IsNullOrEmpty(ProcessID)) {
                    return;
                }

                Process pro;
                try {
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

            if (frm.ShowDialog() != DialogResult.OK) { return; }

            ShutDownActive = true;
            ShutDownTime = frm.ProgramLaunchTime;
            ProcessID = frm.ProcessID;
            ProcessKilled = false;
        
        }
    }
}
