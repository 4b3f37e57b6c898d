using System.IO;
using MaterialDesignThemes.Wpf;

namespace PraxisApp.Utils;

/// <summary>
/// Writes the program's log to a file in the working directory, and its short messages to the main
/// window's snackbar. Never throws.
/// </summary>
public static class AppLogger
{
    private const string LogFileName = "PraxisApp.log";

    private static readonly object Sync = new();

    // Lines logged before Initialize, written to the file once its place is known.
    private static readonly List<string> Pending = [];

    private static string _logFilePath;

    /// <summary>
    /// The messages shown by the main window's snackbar.
    /// </summary>
    public static SnackbarMessageQueue MessageQueue { get; } = new();

    /// <summary>
    /// Fixes the log file in the current working directory and writes what was logged before.
    /// </summary>
    public static void Initialize()
    {
        lock (Sync)
        {
            _logFilePath = Path.GetFullPath(LogFileName);
            Write(Pending);
            Pending.Clear();
        }
    }

    public static void LogInfo(string message) => Log("INFO", message);

    public static void LogError(string message) => Log("ERROR", message);

    public static void LogException(Exception exception, string context) => Log("ERROR", $"{context}: {exception}");

    public static void ShowSnackbar(string message) => MessageQueue.Enqueue(message);

    private static void Log(string level, string message)
    {
        var line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{level}] {message}";
        lock (Sync)
        {
            if (_logFilePath == null)
                Pending.Add(line);
            else
                Write([line]);
        }
    }

    private static void Write(IEnumerable<string> lines)
    {
        try
        {
            File.AppendAllLines(_logFilePath, lines);
        }
        catch
        {
            // A log that can't be written must not break the caller.
        }
    }
}
