/*
 * Appends timestamped, level-tagged messages to log.txt beside the executing assembly, exported
 * through MEF as the log extension. The constructor finds or creates the file, and each Log method
 * passes a prefixed message to Write only when the level set by SetLogLevel reaches its threshold.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Reflection;
using Timer.ExtensionContracts;

namespace LogPlugin
{
	[Export(typeof(ILogExtension))]
	public class LogPlugin : ILogExtension
	{
		protected LogLevel logLevel = LogLevel.None;
		protected string logFile = null;

		public LogPlugin()
		{
			// CodeBase is a URI, so LocalPath converts it to a file-system path before the
			// directory is taken.
			string path = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
			path = path.Replace(@"file:\", "");

			if (!Directory.Exists(path)) return;

			string file = Path.Combine(path, "log.txt");

			if (!File.Exists(file)) File.Create(file).Dispose();

			// If the file is still missing, logFile stays null and Write does nothing.
			if (File.Exists(file)) logFile = file;
		}

		protected void Write(string msg)
		{
			if (logFile == null) return;
			// The file is opened and closed for each message, so no handle stays open between
			// calls.
			StreamWriter w = File.AppendText(logFile);
			w.WriteLine(DateTime.Now.ToString("yyyyMMdd_HHmmss") + ": " + msg);
			w.Close();
			w.Dispose();
		}

		protected string ExceptionToString(Exception ex)
		{
			return ex.Message;
		}

		public void SetLogLevel(LogLevel logLevel)
		{
		    this.logLevel = logLevel;
		}

		public void LogError(string msg, Exception ex)
		{
			// Only the exception's Message is logged.
			if (logLevel >= LogLevel.Error) Write("Error: " + msg + " - " + ExceptionToString(ex));
		}

		public void LogWarning(string msg)
		{
			if (logLevel >= LogLevel.Warning) Write("Warning: " + msg);
		}

		public void LogInfo(string msg)
		{
			if (logLevel >= LogLevel.Info) Write("Info: " + msg);
		}

		public void LogVerbose(string msg)
		{
			if (logLevel >= LogLevel.Verbose) Write("Verbose: " + msg);
		}

		public void LogDebug(string msg)
		{
			if (logLevel >= LogLevel.Debug) Write("Debug: " + msg);
		}
	}
}
