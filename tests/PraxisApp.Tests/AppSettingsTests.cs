/*
 * Checks how AppSettings.Load reads appsettings.json from the current directory: with no file it
 * writes one and uses the defaults, it reads values nested under an "AppSettings" key, and it
 * falls back to the defaults on a malformed file. LoadIn runs each case in a fresh temporary
 * directory and reloads afterwards, because AppSettings.Settings is static and shared with the
 * database tests in the same collection.
 */
using System.IO;
using PraxisApp.Data;

namespace PraxisApp.Tests;

[Collection("Database")]
public class AppSettingsTests
{
    // Runs Load in a directory of its own, then gives the other tests their settings back.
    private static AppSettings LoadIn(string fileContent)
    {
        var previous = Directory.GetCurrentDirectory();
        var dir = Directory.CreateTempSubdirectory().FullName;
        try
        {
            Directory.SetCurrentDirectory(dir);
            // Null content writes no file, so Load meets an empty directory.
            if (fileContent != null)
                File.WriteAllText("appsettings.json", fileContent);
            AppSettings.Load();
            // For null content only Load itself can have written this file.
            Assert.True(File.Exists("appsettings.json"));
            return AppSettings.Settings;
        }
        finally
        {
            Directory.SetCurrentDirectory(previous);
            // The reload runs after the directory is restored, so it reads the fixture's settings
            // file again and later tests keep their connection string.
            AppSettings.Load();
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void WithoutAFileTheDefaultsAreWrittenAndUsed()
    {
        var settings = LoadIn(null);

        Assert.Equal(new AppSettings().DatabaseConnectionString, settings.DatabaseConnectionString);
        Assert.Equal("de-DE", settings.Language);
    }

    [Fact]
    public void SettingsUnderAnAppSettingsKeyAreRead()
    {
        // The lower-case "language" key must still match, and the "Logging" section must be
        // ignored.
        var settings = LoadIn("""{ "Logging": {}, "AppSettings": { "language": "en-US", "UpdateUrl": "http://localhost/updates" } }""");

        Assert.Equal("en-US", settings.Language);
        Assert.Equal("http://localhost/updates", settings.UpdateUrl);
        // A key the file leaves out keeps its default value.
        Assert.Equal(new AppSettings().DatabaseConnectionString, settings.DatabaseConnectionString);
    }

    [Fact]
    public void AnUnreadableFileGivesTheDefaults()
    {
        // Truncated JSON that cannot be parsed.
        var settings = LoadIn("{ \"Language\": ");

        Assert.Equal("de-DE", settings.Language);
    }
}
