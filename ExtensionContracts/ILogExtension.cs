/*
 * Defines six log levels and the logging contract; LogExtensionFacade implements it by forwarding
 * each call to every plugin it finds.
 */
using System;

namespace Timer.ExtensionContracts
{
    public enum LogLevel
    {
        None,
        Error,
        Warning,
        Info,
        Verbose,
        Debug
    }

    public interface ILogExtension
    {
        void SetLogLevel(LogLevel logLevel);

        void LogError(String msg, Exception ex);

        void LogWarning(String msg);

        void LogInfo(String msg);

        void LogVerbose(String msg);

        void LogDebug(String msg);
    }
}
