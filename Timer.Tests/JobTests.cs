/*
 * Drives the real MainForm end to end, with a stub cmd first on PATH, through helpers that press
 * menu entries, answer the modal dialog a timer spots and pump messages for a set time. Results
 * are read from files the jobs leave behind: the stub's command log, the extensions' log and a
 * mark file. These files persist between runs, so each test counts lines first and checks only the
 * lines added after.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Timer.ExtensionContracts;
using Xunit;

namespace Timer.Tests
{
    // Each job as a user runs it: the program's main form, its right-click menu, the dialogs filled in
    // and accepted, and its clock's ticks (run by Wait) doing the rest.
    public class JobTests
    {
        /// <summary>
        /// The directory of the assembly that holds MainForm; the stubs and the extensions' log are
        /// found relative to it.
        /// </summary>
        static readonly string Bin = Path.GetDirectoryName(new Uri(typeof(MainForm).Assembly.CodeBase).LocalPath);
        static readonly string Temp = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "timer-tests")).FullName;
        static readonly string CmdLog = Path.Combine(Temp, "cmd.log");
        static readonly string Log = Path.Combine(Bin, "Extensions", "log.txt");

        static JobTests()
        {
            // stubs/cmd stands in for Windows' cmd and records its command lines in CMD_LOG
            string stubs = Path.GetFullPath(Path.Combine(Bin, "..", "stubs"));
            // Prepending puts the stubs ahead of every other directory for programs started by
            // name, and child processes inherit the variable.
            Environment.SetEnvironmentVariable("PATH", stubs + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            Environment.SetEnvironmentVariable("CMD_LOG", CmdLog);
        }

        static IEnumerable<T> Find<T>(Control parent) where T : Control
        {
            // Walks the whole tree depth-first: direct children of type T come first, then each
            // child's descendants; a control without children yields nothing.
            return parent.Controls.OfType<T>().Concat(parent.Controls.Cast<Control>().SelectMany(Find<T>));
        }

        static ToolStripItem Entry(MainForm form, string text)
        {
            // Single throws unless exactly one entry carries the text, so a missing or doubled
            // entry fails the test.
            return form.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == text);
        }

        // clicks the menu entry; once its dialog is open, fills it in and clicks the button
        static void Choose(MainForm form, string entry, Action<Form> fill, string button = "OK")
        {
            // PerformClick below blocks while the dialog is shown, so the dialog can only be
            // handled from a tick of this timer, run by the dialog's own message loop.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                if (dialog == null) return;
                // Stopped before filling, so the dialog is handled only once; clicking the button
                // closes it and lets PerformClick return.
                timer.Stop();
                fill(dialog);
                Find<Button>(dialog).Single(b => b.Text == button).PerformClick();
            };
            timer.Start();
            Entry(form, entry).PerformClick();
            timer.Dispose();
        }

        // runs the message loop, and so the clock, until done or the seconds are over
        static bool Wait(Func<bool> done, double seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            // Checked once more after the loop, so a condition met right at the deadline still
            // counts.
            return done();
        }

        static int Lines(string file)
        {
            return File.Exists(file) ? File.ReadAllLines(file).Length : 0;
        }

        [Fact]
        public void MainFormListsOneEntryPerPlugin()
        {
            using (var form = new MainForm())
            {
                // Sorted, so the check does not depend on the order in which extensions add their
                // entries.
                var entries = form.ContextMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text).OrderBy(t => t);
                Assert.Equal(new[] { "Kill Process", "Launch Program", "Set Shutdown Time", "Shutdown now" }, entries);
            }
        }

        [Fact]
        public void LogWritesLinesAtOrUnderTheLevelSet()
        {
            int before = Lines(Log);
            // The level lives in a shared instance and stays set for later tests, so tests that
            // read the log set their own.
            LogExtensionFacade.Instance.SetLogLevel(LogLevel.Warning);
            LogExtensionFacade.Instance.LogError("disk full", new Exception("no space"));
            LogExtensionFacade.Instance.LogWarning("low memory");
            LogExtensionFacade.Instance.LogInfo("started");
            // At Warning, the Error and Warning lines are written and the Info line is not, which
            // gives two new lines.
            string[] lines = File.ReadAllLines(Log).Skip(before).ToArray();
            Assert.Equal(2, lines.Length);
            Assert.Matches(@"^\d{8}_\d{6}: Error: disk full - no space$", lines[0]);
            Assert.Matches(@"^\d{8}_\d{6}: Warning: low memory$", lines[1]);
        }

        [Fact]
        public void KillProcessKillsItAtTheTimeSet()
        {
            using (var form = new MainForm())
            using (Process sleeper = Process.Start("sleep", "60"))
            {
                Choose(form, "Kill Process", dialog =>
                {
                    Find<TextBox>(dialog).Single().Text = sleeper.Id.ToString();
                    Find<DateTimePicker>(dialog).Single().Value = DateTime.Now.AddSeconds(2);
                });
                // The kill is due two seconds out: the process is still running after one second
                // and gone within five more.
                Assert.False(Wait(() => sleeper.HasExited, 1));
                Assert.True(Wait(() => sleeper.HasExited, 5));
            }
        }

        [Fact]
        public void KillProcessOfNoRunningProcessOrNoIdRaisesNothing()
        {
            Process exited = Process.Start("true");
            exited.WaitForExit();
            using (var form = new MainForm())
            {
                foreach (string id in new[] { exited.Id.ToString(), "" })
                {
                    // The picker is left at its opening time, so the job is due at once, and 2.5
                    // seconds covers about two one-second ticks. The test has no assertion and
                    // passes as long as nothing is thrown.
                    Choose(form, "Kill Process", dialog => Find<TextBox>(dialog).Single().Text = id);
                    Wait(() => false, 2.5);
                }
            }
        }

        [Fact]
        public void ShutdownNowRunsTheCommandAtOnce()
        {
            using (var form = new MainForm())
            {
                int before = Lines(CmdLog);
                // This entry opens no dialog, so it is clicked directly rather than through
                // Choose.
                Entry(form, "Shutdown now").PerformClick();
                Assert.True(Wait(() => Lines(CmdLog) > before, 5));
                Assert.Equal("cmd /c shutdown -s -f -t 0", File.ReadAllLines(CmdLog).Last());
            }
        }

        [Fact]
        public void SetShutdownTimeRunsTheCommandOnceAtTheTimeSet()
        {
            using (var form = new MainForm())
            {
                int before = Lines(CmdLog);
                // Cancelling must schedule nothing: no command may appear in the 1.5 seconds that
                // follow.
                Choose(form, "Set Shutdown Time", dialog => { }, "Cancel");
                Wait(() => false, 1.5);
                Assert.Equal(before, Lines(CmdLog));

                Choose(form, "Set Shutdown Time", dialog => Find<DateTimePicker>(dialog).Single().Value = DateTime.Now.AddSeconds(2));
                Assert.False(Wait(() => Lines(CmdLog) > before, 1));
                Assert.True(Wait(() => Lines(CmdLog) > before, 5));
                // Further ticks after the run show that the command is not repeated.
                Wait(() => false, 2.5);
                Assert.Equal(new[] { "cmd /c shutdown -s -f -t 0" }, File.ReadAllLines(CmdLog).Skip(before));
            }
        }

        [Fact]
        public void LaunchProgramStartsItOncePerTimeSet()
        {
            string mark = Path.Combine(Temp, "launched.txt");
            string script = Path.Combine(Temp, "launch.sh");
            File.Delete(mark);
            // The script appends one line to the mark file per run, so the line count equals the
            // number of launches.
            File.WriteAllText(script, "#!/bin/sh\necho launched >> '" + mark + "'\n");
            Process.Start("chmod", "+x " + script).WaitForExit();
            // Lets error lines through, whatever level an earlier test left set.
            LogExtensionFacade.Instance.SetLogLevel(LogLevel.Info);
            int before = Lines(Log);
            using (var form = new MainForm())
            {
                // a path that can't be started is logged once, and the clock goes on
                foreach (string path in new[] { script, script, "", Path.Combine(Temp, "missing") })
                {
                    Choose(form, "Launch Program", dialog => Find<TextBox>(dialog).Single().Text = path);
                    Wait(() => false, 2.5);
                }
                // Two of the four paths are the script, so the mark file holds two lines.
                Assert.Equal(2, Lines(mark));
                Assert.Single(File.ReadAllLines(Log).Skip(before), line => line.Contains("Error: Could not launch"));
            }
        }
    }
}
