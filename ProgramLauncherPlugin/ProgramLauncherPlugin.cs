/*
 * A timer extension, exported through MEF, that starts one configured program once the clock
 * reaches a chosen time. The menu handler shows a config dialog and, on OK, arms the launch and
 * clears the launched flag; each timer tick then checks the flag, the time and the path before
 * starting the process.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel.Composition;
using Timer.ExtensionContracts;
using System.Diagnostics;
using System.ComponentModel;
namespace ProgramLauncherPlugin
{
 [Export(typeof(ITimerExtension))]
 public class ProgramLauncherPlugin : ITimerExtension
 {
  public DateTime ProgramLaunchTime { get; set; }
  protected bool ProgramLaunchActive { get; set; }
  protected bool ProgramLaunched { get; set; }
  protected string ProgramPath { get; set; }
  public string ExtensionName
  {
   get
   {
    return "Launch Program";
   }
  }
  public void TickEvent(object sender, System.EventArgs e)
  {
   if (ProgramLaunched == true) return;
   if (DateTime.Now >= ProgramLaunchTime && ProgramLaunchActive == true)
   {
    if (string.IsNullOrEmpty(ProgramPath)) return;
     ProcessStartInfo startInfo = new ProcessStartInfo(ProgramPath);
     // The flag is set before Process.Start, so a failed launch is logged once and not retried on
     // later ticks.
     ProgramLaunched = true;
     try
     {
      Process.Start(startInfo);
     }
     catch (Win32Exception ex)
     {
      LogExtensionFacade.Instance.LogError("Could not launch " + ProgramPath, ex);
     }
   }
  }
  public void menuBtn_Click(object sender, EventArgs e)
  {
      FrmProgramLauncherPluginConfig frmConfig = new FrmProgramLauncherPluginConfig();
      frmConfig.ProgramPath = this.ProgramPath;
      if(frmConfig.ShowDialog()==DialogResult.OK)
      {
       this.ProgramLaunchActive = true;
       this.ProgramLaunchTime = frmConfig.ProgramLaunchTime;
       this.ProgramPath = frmConfig.ProgramPath;
       // Clearing the flag lets a reconfigured launch fire again.
       this.ProgramLaunched = false;
      }
  }
 }
}
