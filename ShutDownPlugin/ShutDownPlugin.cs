/*
 * Exported via MEF as a timer extension whose menu button forces an immediate shutdown; its tick
 * handler does nothing.
 */
using System;
using Timer.ExtensionContracts;
using System.ComponentModel.Composition;
using System.Diagnostics;

namespace ShutDownPlugin
{
    [Export(typeof(ITimerExtension))]
    public class ShutDownPlugin : ITimerExtension
    {
        public String ExtensionName { 
            get 
            { 
                return "Shutdown now";
            }
        }

        
        public void TickEvent(object sender, EventArgs e)
        {
        }

        public void menuBtn_Click(object sender, EventArgs e)
        {
            ProcessStartInfo si = new ProcessStartInfo("cmd");
            // -s shuts down, -f closes open applications without asking, -t 0 means no delay.
            si.Arguments = "/c shutdown -s -f -t 0";
            si.CreateNoWindow = true;
            Process.Start(si);
        }
    }
}
