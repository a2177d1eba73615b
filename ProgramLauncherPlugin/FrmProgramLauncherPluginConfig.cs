/*
 * Collects a program path and a launch date and time in a dialog and hands them back through
 * ProgramPath and ProgramLaunchTime. OK and Cancel close it with their DialogResult, and Enter and
 * Esc press them.
 */
using System;
using System.Windows.Forms;
namespace ProgramLauncherPlugin
{
 public class FrmProgramLauncherPluginConfig : Form
 {
  private TextBox txtProgramPath = new TextBox();
  private DateTimePicker dtpLaunchTime = new DateTimePicker();
  public FrmProgramLauncherPluginConfig()
  {
   Text = "Launch Program";
   dtpLaunchTime.Format = DateTimePickerFormat.Custom;
   dtpLaunchTime.CustomFormat = "yyyy-MM-dd HH:mm:ss";
   txtProgramPath.Width = dtpLaunchTime.Width = 200;
   Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK };
   Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
   AcceptButton = btnOK;
   CancelButton = btnCancel;
   FlowLayoutPanel pnl = new FlowLayoutPanel { Dock = DockStyle.Fill };
   pnl.Controls.AddRange(new Control[] { new Label { Text = "Program path:" }, txtProgramPath,
    new Label { Text = "Launch at:" }, dtpLaunchTime, btnOK, btnCancel });
   Controls.Add(pnl);
  }
  /// <summary>
  /// Returned exactly as typed, with no check that the path exists; an empty box comes back as an
  /// empty string.
  /// </summary>
  public string ProgramPath
  {
   get { return txtProgramPath.Text; }
   set { txtProgramPath.Text = value; }
  }
  public DateTime ProgramLaunchTime
  {
   get { return dtpLaunchTime.Value; }
  }
 }
}
