/*
 * Sets up the application at startup: it creates a shared folder under the common application data
 * directory, moves any older per-user folders of the same name into it, makes it the current
 * directory, then loads settings, applies the configured culture and starts logging. Migration
 * runs MoveFiles once per older location. Files whose name is already taken get a new name from
 * GetNonConflictingFilePath, and subdirectories that already exist in the target are merged by
 * MoveDirectoryContents. Each move failure is logged and skipped, so startup continues with
 * whatever could be moved.
 */
using System.Globalization;
using System.IO;
using System.Windows;
using PraxisApp.Data;
using PraxisApp.Utils;
namespace PraxisApp
{
    public partial class App
    {
        /// <summary>
        /// Full path of the shared folder, fixed in the constructor and used both as the migration
        /// target and as the current directory.
        /// </summary>
        private readonly string _workingDir;
        public App()
        {
            _workingDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "PraxisApp");
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            // Ensure directory exists
            if (!Directory.Exists(_workingDir))
                Directory.CreateDirectory(_workingDir);

            // Simple migration: move existing per-user/local folders into the shared working dir
            MoveFiles(Environment.SpecialFolder.LocalApplicationData);
            // Local data is moved first, so when both locations hold a file of the same name the
            // roaming copy is the one renamed, for example 'settings.json' becomes 'settings
            // (1).json'.
            MoveFiles(Environment.SpecialFolder.ApplicationData);

            // Enforce working directory for all file operations
            Directory.SetCurrentDirectory(_workingDir);
            
            AppSettings.Load();
            // The culture is set before base.OnStartup so that anything created after this point,
            // including the MainWindow constructor that reads CurrentCulture, formats with it; an
            // unrecognized culture name makes the CultureInfo constructor throw.
            CultureInfo.CurrentCulture = new CultureInfo(AppSettings.Settings.Language);
            CultureInfo.CurrentUICulture = CultureInfo.CurrentCulture;
            base.OnStartup(e);
            AppLogger.Initialize();
            AppLogger.LogInfo("Application started");
        }

        /// <summary>
        /// Moves the contents of the PraxisApp folder under the given special folder into the
        /// working directory: files first, then subdirectories, then the emptied folder itself.
        /// Each item has its own try block, so one failure does not stop the rest.
        /// </summary>
        private void MoveFiles(Environment.SpecialFolder folder)
        {
            var oldDir = Path.Combine(Environment.GetFolderPath(folder), "PraxisApp");
            if (!Directory.Exists(oldDir))
                return;

            try
            {
                // Move files
                foreach (var file in Directory.GetFiles(oldDir))
                {
                    try
                    {
                        var dest = GetNonConflictingFilePath(Path.Combine(_workingDir, Path.GetFileName(file)));
                        File.Move(file, dest);
                    }
                    catch (Exception ex)
                    {
                        AppLogger.LogError($"Failed to move file '{file}' to working dir: {ex}");
                    }
                }

                // Move directories
                foreach (var dir in Directory.GetDirectories(oldDir))
                {
                    try
                    {
                        var name = Path.GetFileName(dir);
                        var destDir = Path.Combine(_workingDir, name);
                        // A missing target lets the whole directory move in one step; otherwise
                        // the two trees are merged and the source is deleted non-recursively,
                        // which throws and is logged below if anything stayed behind.
                        if (!Directory.Exists(destDir))
                        {
                            Directory.Move(dir, destDir);
                        }
                        else
                        {
                            // merge by moving contents
                            MoveDirectoryContents(dir, destDir);
                            // try to remove original if now empty
                            if (Directory.Exists(dir))
                                Directory.Delete(dir, false);
                        }
                    }
                    catch (Exception ex)
                    {
                        AppLogger.LogError($"Failed to move directory '{dir}' to working dir: {ex}");
                    }
                }

                // Remove old directory; it is kept while anything failed to move
                if (Directory.Exists(oldDir))
                {
                    try
                    {
                        Directory.Delete(oldDir, false);
                    }
                    catch (Exception ex)
                    {
                        AppLogger.LogError($"Failed to delete previous directory '{oldDir}': {ex}");
                    }
                }
            }
            catch (Exception ex)
            {
                AppLogger.LogError($"MoveFiles failed for '{oldDir}': {ex}");
            }
        }

        /// <summary>
        /// Recursively merges sourceDir into destDir, creating destDir if needed; files with taken
        /// names are renamed, new subdirectories are moved whole and existing ones are merged one
        /// level deeper.
        /// </summary>
        private static void MoveDirectoryContents(string sourceDir, string destDir)
        {
            Directory.CreateDirectory(destDir);
            foreach (var file in Directory.GetFiles(sourceDir))
            {
                try
                {
                    var dest = GetNonConflictingFilePath(Path.Combine(destDir, Path.GetFileName(file)));
                    File.Move(file, dest);
                }
                catch (Exception ex)
                {
                    AppLogger.LogError($"Failed to move file '{file}' while merging directories: {ex}");
                }
            }

            foreach (var dir in Directory.GetDirectories(sourceDir))
            {
                try
                {
                    var name = Path.GetFileName(dir);
                    var destSubDir = Path.Combine(destDir, name);
                    if (!Directory.Exists(destSubDir))
                    {
                        Directory.Move(dir, destSubDir);
                    }
                    else
                    {
                        MoveDirectoryContents(dir, destSubDir);
                        // attempt to remove the now-empty source subdirectory
                        if (Directory.Exists(dir))
                            Directory.Delete(dir, false);
                    }
                }
                catch (Exception ex)
                {
                    AppLogger.LogError($"Failed to move subdirectory '{dir}' while merging directories: {ex}");
                }
            }
        }

        /// <summary>
        /// Returns path unchanged when neither a file nor a directory has that name; otherwise
        /// appends ' (n)' before the extension, counting up from 1. Example: if 'a.txt' and 'a
        /// (1).txt' both exist, the result is 'a (2).txt'.
        /// </summary>
        private static string GetNonConflictingFilePath(string path)
        {
            if (!File.Exists(path) && !Directory.Exists(path))
                return path;
            var dir = Path.GetDirectoryName(path) ?? string.Empty;
            var fileName = Path.GetFileNameWithoutExtension(path);
            var ext = Path.GetExtension(path);
            var i = 1;
            string candidate;
            do
            {
                candidate = Path.Combine(dir, $"{fileName} ({i}){ext}");
                i++;
            } while (File.Exists(candidate) || Directory.Exists(candidate));

            return candidate;
        }

        protected override void OnExit(ExitEventArgs e)
        {
            base.OnExit(e);
            AppLogger.LogInfo("Application exiting");
        }
    }
}
