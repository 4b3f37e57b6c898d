using System.Diagnostics;

namespace PraxisApp.Utils;

public static class ExceptionExtension
{
    /// <summary>
    /// Writes the exception to the Windows application event log, else to the program's log. Never
    /// throws, so the views' event handlers can call it from their catch blocks.
    /// </summary>
    public static void LogToWindowsEvent(this Exception exception)
    {
        try
        {
            EventLog.WriteEntry("Application", $"PraxisApp: {exception}", EventLogEntryType.Error);
        }
        catch
        {
            AppLogger.LogException(exception, "Unhandled exception in a view");
        }
    }
}
