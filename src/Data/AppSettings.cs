using System;
using System.IO;
using System.Text.Json;

namespace PraxisApp.Data;

/// <summary>
/// Represents the application settings and provides functionality to load and save the settings.
/// </summary>
public class AppSettings
{
    /// <summary>
    /// Gets or sets the current application settings.
    /// </summary>
    public static AppSettings Settings { get; private set; } = new AppSettings();

    /// <summary>
    /// Gets or sets the database connection string.
    /// </summary>
    public string DatabaseConnectionString { get; set; } =
        "Host=localhost;Database=PraxisDB;Username={UserName};Password={Password};IncludeErrorDetail=True";

    /// <summary>
    /// Gets or sets the language setting.
    /// </summary>
    public string Language { get; set; } = "de-DE";


    /// <summary>
    /// Gets or sets the URL used to check for application updates.
    /// </summary>
    public string UpdateUrl { get; set; } = "https://updates.example/PraxisApp/";


    /// <summary>
    /// Loads the application settings from the "appsettings.json" file.
    /// </summary>
    public static void Load()
    {
        // WriteIndented only shapes the default file written below; PropertyNameCaseInsensitive
        // lets keys such as "language" or "LANGUAGE" still bind on load.
        var options = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true,
            WriteIndented = true
        };

        // A relative path, so the file is read from and written to the process working directory,
        // not necessarily the executable's folder.
        var filePath = "appsettings.json";

        // If the file doesn't exist, create it with default settings.
        if (!File.Exists(filePath))
        {
            Settings = new AppSettings();

            // The first run writes the defaults to disk, so the placeholder connection string
            // becomes visible in the file for editing.
            var newJson = JsonSerializer.Serialize(Settings, options);
            File.WriteAllText(filePath, newJson);
            return;
        }

        // Otherwise, read and deserialize the existing file.

        try
        {
            var json = File.ReadAllText(filePath);

            // The text is parsed once as a document so the root can be inspected before choosing
            // what to deserialize.
            using var doc = JsonDocument.Parse(json);
            var root = doc.RootElement;

            AppSettings? loaded = null;

            // 1) If the top-level contains "AppSettings" -> deserialize that subtree
            if (root.ValueKind == JsonValueKind.Object && root.TryGetProperty("AppSettings", out var appSettingsElement))
            {
                // Accepts a file where the settings sit under an "AppSettings" key, as in a shared
                // configuration file; other top-level keys are ignored.
                loaded = JsonSerializer.Deserialize<AppSettings>(appSettingsElement, options);
            }
            else
            {
                // 2) Otherwise treat the whole file as the settings object
                loaded = JsonSerializer.Deserialize<AppSettings>(json, options);
            }

            // A file holding only "null" deserializes to null, which falls back to defaults here.
            Settings = loaded ?? new AppSettings();
        }
        catch
        {
            // If loading fails, fall back to defaults (so the app still starts)
            Settings = new AppSettings();
        }
    }
}
