/*
 * Shows two embedded WebView2 browsers, one for extra hours and one for vacation, and remembers
 * the page each shows across restarts. The constructor fixes a JSON file under the machine-wide
 * common application data folder. OnLoaded reads that file and points each browser at its stored
 * address or at a built-in default. SaveCurrentUrls, which takes source-changed event arguments,
 * writes both current addresses back. The reset handlers return a browser to the default, and the
 * open handlers pass its current address to the system's default handler.
 */
using Microsoft.Web.WebView2.Core;
using PraxisApp.Utils;
using System;
using System.Diagnostics;
using System.IO;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;

namespace PraxisApp.Views.ExtraHours;
/// <summary>
/// Interaction logic for ExtraHoursVacationView.xaml
/// </summary>
public partial class ExtraHoursVacationView : UserControl
{
    private readonly string _storePath;

    /// <summary>
    /// Default address, used whenever no valid stored address exists and by both reset handlers.
    /// </summary>
    private const string googleTableUrl = "https://accounts.google.com/v3/signin/identifier?continue=https%3A%2F%2Fdocs.google.com%2Fspreadsheets%2F%3Fusp%3Dsheets_alc&dsh=S-1775410893%3A1765107077473001&followup=https%3A%2F%2Fdocs.google.com%2Fspreadsheets%2F%3Fusp%3Dsheets_alc&ifkv=Ac2yZaW04FVfTKa7BQYT6zilKhxbu5KahOD_5wBM3CVeNKgdzFhivEiK7rnGLCCW0K3NOwyTCGoMIQ&ltmpl=sheets&osid=1&passive=1209600&service=wise&flowName=GlifWebSignIn&flowEntry=ServiceLogin";

    public ExtraHoursVacationView()
    {
        this.InitializeComponent();

        // Per-computer persistent store under Common Application Data
        var dir = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
            "PraxisApp");
        // The folder is common to every user of the computer, so all users share the same stored
        // addresses.
        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }

        this._storePath = Path.Combine(dir, "webview_urls.json");

        // Loading waits for Loaded so the browser controls created by InitializeComponent exist.
        // WPF can raise Loaded again when the control re-enters the visual tree, which reapplies
        // the stored addresses each time.
        this.Loaded += this.OnLoaded;
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        // Load saved URLs (after UI is ready) and ensure controls navigate there.
        try
        {
            var store = this.LoadStore();
            // Each browser falls back to the default when the store is missing, the entry is
            // blank, or it is not an absolute URI, such as a relative path.
            if (!string.IsNullOrWhiteSpace(store?.ExtraHours)
                && Uri.TryCreate(store.ExtraHours, UriKind.Absolute, out var uri))
            {
                this.BrowserExtraHours.Source = uri;
            }
            else
            {
                this.BrowserExtraHours.Source = new Uri(googleTableUrl); // default
            }

            if (!string.IsNullOrWhiteSpace(store?.Vacation)
                                                        && Uri.TryCreate(store.Vacation, UriKind.Absolute, out var uri2))
            {
                this.BrowserVacation.Source = uri2;
            }
            else
            {
                this.BrowserVacation.Source = new Uri(googleTableUrl); // default
            }
        }
        catch (Exception exc)
        {
            // Malformed JSON throws inside LoadStore before either Source is set, so neither
            // browser is changed; the error is only logged.
            AppLogger.LogException(exc, "Failed to load stored webview URLs in ExtraHoursVacationView.OnLoaded");
        }
    }

    private UrlStore LoadStore()
    {
        // Returns null for a missing or whitespace-only file, which OnLoaded handles like an empty
        // entry for both browsers.
        if (!File.Exists(this._storePath))
        {
            return null;
        }

        var json = File.ReadAllText(this._storePath);
        if (string.IsNullOrWhiteSpace(json))
        {
            return null;
        }

        return JsonSerializer.Deserialize<UrlStore>(json);
    }

    private void SaveCurrentUrls(object sender, CoreWebView2SourceChangedEventArgs e)
    {
        try
        {
            var dir = Path.GetDirectoryName(this._storePath);
            // The folder is checked again because it may have been removed since construction.
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }

            // Both addresses are always written together, so a change in one browser rewrites the
            // other's entry too. A browser without a Source stores null, which later loads as the
            // default.
            var store = new UrlStore
                        {
                ExtraHours = this.BrowserExtraHours?.Source?.ToString(),
                Vacation = this.BrowserVacation?.Source?.ToString()
            };

            var json = JsonSerializer.Serialize(store, new JsonSerializerOptions { WriteIndented = false });
            File.WriteAllText(this._storePath, json);
        }
        catch (Exception exc)
        {
            AppLogger.LogException(exc, "Failed to save webview URLs in ExtraHoursVacationView.SaveCurrentUrls");
        }
    }

    private void ResetVacationPage(object sender, RoutedEventArgs e)
    {
        this.BrowserVacation.Source = new Uri(googleTableUrl); // reset to default
    }

    private void OpenVacationPage(object sender, RoutedEventArgs e)
    {
        try
        {
            var uri = this.BrowserVacation?.Source;
            if (uri == null)
            {
                return;
            }

            // UseShellExecute lets the operating system open the URL in its default browser;
            // without it, Process.Start would try to run the URL as an executable.
            Process.Start(new ProcessStartInfo
                          {
                FileName = uri.AbsoluteUri,
                UseShellExecute = true
            });
        }
        catch (Exception exc)
        {
            AppLogger.LogException(exc, "Failed to open vacation page from ExtraHoursVacationView.OpenVacationPage");
        }
    }

    private void ResetExtraHoursPage(object sender, RoutedEventArgs e)
    {
        this.BrowserExtraHours.Source = new Uri(googleTableUrl); // reset to default
    }

    private void OpenExtraHoursPage(object sender, RoutedEventArgs e)
    {
        try
        {
            var uri = this.BrowserExtraHours?.Source;
            if (uri == null)
            {
                return;
            }

            // Same handling as for the vacation page; a browser without a Source opens nothing.
            Process.Start(new ProcessStartInfo
                          {
                FileName = uri.AbsoluteUri,
                UseShellExecute = true
            });
        }
        catch (Exception exc)
        {
            AppLogger.LogException(exc, "Failed to open extra hours page from ExtraHoursVacationView.OpenExtraHoursPage");
        }
    }

    /// <summary>
    /// Serialized shape of the store file; the property names become the JSON keys.
    /// </summary>
    private class UrlStore
    {
        public string ExtraHours { get; set; }

        public string Vacation { get; set; }
    }
}
