/*
 * Drives login, page navigation and self-update for the main window. Login hides the window,
 * prefills the stored user name and shows LoginViewModel in the root dialog. Its Login event runs
 * LoginExecute, which sets the database and master credentials, migrates the database and builds
 * the page groups, and its SkipLogin event builds them without business segments. Building the
 * pages closes the dialog and shows the window. A successful login also starts an update check
 * that compares version folders on the update server with the running version and can replace the
 * executable through a batch script.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using CredentialManagement;
using MaterialDesignThemes.Wpf;
using Microsoft.EntityFrameworkCore;
using PraxisApp.Base;
using PraxisApp.Data;
using PraxisApp.Utils;
using PraxisApp.Views;
using PraxisApp.Views.BusinessSegment;
using PraxisApp.Views.Passwords;

namespace PraxisApp;

public class MainWindowViewModel : NotifyObject
{
    public MainWindowViewModel()
    {
        Visibility = Visibility.Hidden;
        // Navigation assigns SelectedPage directly, so the page's OnSelected runs through that
        // setter.
        ChangePageCommand = new RelayCommand<PageViewModel>((page) => { SelectedPage = page; });
        LoginCommand = new RelayCommand(Login);
        LoginViewModel = new LoginViewModel();
        LoginViewModel.Login += LoginExecute;
        LoginViewModel.SkipLogin += SkipLoginExecute;
    }

    public LoginViewModel LoginViewModel { get; }    
    public ObservableCollection<PageGroupViewModel>? Pages { get => _pages;
        set
        {
            if (Equals(value, _pages)) return;
            _pages = value;
            OnPropertyChanged();
        }
    }
    public ObservableCollection<PageGroupViewModel>? LowerPages
    {
        get => _lowerPages;
        set
        {
            if (Equals(value, _lowerPages)) return;
            _lowerPages = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// The page currently shown. The setter has no equality check: every assignment, even of the
    /// same page, runs OnSelected and raises PropertyChanged. Assigning null skips OnSelected and
    /// still sets IsPageLoaded to true.
    /// </summary>
    public PageViewModel SelectedPage
    {
        get => _selectedPage!;
        set
        {
            _selectedPage = value;
            try
            {
                _selectedPage?.OnSelected();
                // mark page as loaded after OnSelected has run
                IsPageLoaded = true;
            }
            catch (Exception ex)
            {
                // If OnSelected throws, the page stays selected, IsPageLoaded turns false, a
                // snackbar is shown and the exception is logged.
                IsPageLoaded = false;
                AppLogger.ShowSnackbar("Login erforderlich!");
                AppLogger.LogException(ex, $"OnSelected threw for page '{_selectedPage?.Title ?? "<null>"}'");
            }

            OnPropertyChanged();
        }
    }

    /// <summary>
    /// True after the selected page's OnSelected completed, false after it threw.
    /// </summary>
    public bool IsPageLoaded
    {
        get => _isPageLoaded;
        set
        {
            if (value == _isPageLoaded) return;
            _isPageLoaded = value;
            OnPropertyChanged();
        }
    }

    public ICommand ChangePageCommand { get; }
    public ICommand LoginCommand { get; }

    /// <summary>
    /// Percentage from 0 to 100 reported by the update download; the progress bar built in
    /// DownloadAndInstall binds to it.
    /// </summary>
    public double DownloadProgress
    {
        get => _downloadProgress;
        set
        {
            if (value.Equals(_downloadProgress)) return;
            _downloadProgress = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Highest server version above the running one, or null when none was found or the check
    /// failed.
    /// </summary>
    public Version? Newer
    {
        get => _newer;
        set
        {
            if (Equals(value, _newer)) return;
            _newer = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Starts Hidden from the constructor, is shown once the pages are built, and is hidden again
    /// whenever Login starts.
    /// </summary>
    public Visibility Visibility
    {
        get => _visibility;
        set
        {
            if (value == _visibility) return;
            _visibility = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Without login, the pages are built with an empty list of business segments and IsLoggedIn
    /// stays false.
    /// </summary>
    private void SkipLoginExecute()
    {
        IsLoggedIn = false;
        InitMainWindowPages([]);
    }

    private bool _isLoggedIn;
    
    public bool IsLoggedIn
    {
        get => _isLoggedIn;
        set
        {
            if (value == _isLoggedIn) return;
            _isLoggedIn = value;
            OnPropertyChanged();
        }
    }
    
    /// <summary>
    /// Handler for LoginViewModel.Login; returns true on success and false when any step throws,
    /// such as a failed connection or migration. The credentials and master password are assigned
    /// first and stay set even when a later step fails.
    /// </summary>
    private async Task<bool> LoginExecute(string user, string password)
    {
        try
        {
            AppDbContext.UserName = user;
            AppDbContext.Password = password;
            
            // Keep the master password for the password encryption
            var secure = new SecureString();
            foreach (char c in password)
            {
                secure.AppendChar(c);
            }
            // The setter inserts extra characters into the instance it is given, which here is a
            // fresh copy of the typed password.
            PasswordManager.MasterPassword = secure;
            
            await using var dbContext = new AppDbContext();
            // ensure DB is up-to-date and load business segments
            await dbContext.Database.MigrateAsync();
            var dbBusinessSegments = dbContext.BusinessSegments.OrderBy(x => x.Id).ToList();
            
            InitMainWindowPages(dbBusinessSegments);
            // Only the user name goes into the Windows credential store, with an empty password,
            // under the target that Login reads to prefill the name.
            new Credential(user, string.Empty, "PraxisApp").Save();
            // Not awaited: the update check runs as async void and handles its own errors, so
            // login completes without waiting on the server.
            CheckedForUpdates();
            IsLoggedIn = true;
            return true;
        }
        catch (Exception ex)
        {
            AppLogger.LogException(ex, "LoginExecute failed");
            return false;
        }
    }

    /// <summary>
    /// Replaces the page groups with three in fixed order and selects the first child of the first
    /// group, or null when it has none. It then closes the root dialog that holds the login view
    /// and shows the window.
    /// </summary>
    private void InitMainWindowPages(List<DbBusinessSegment> dbBusinessSegments)
    {
        Pages = new ObservableCollection<PageGroupViewModel>()
        {
            new BusinessSegmentsViewModel(dbBusinessSegments),
            new DefaultPageGroupViewModel(),
            new SinglePageGroupViewModel(new PasswordsViewModel()),
        };

        LowerPages = [];
        SelectedPage = Pages.FirstOrDefault()?.Children.FirstOrDefault()!;
        DialogHost.Close(StaticProperties.RootDialogId);
        Visibility = Visibility.Visible;
    }

    /// <summary>
    /// Runs as async void, so every failure is caught and logged here. Setting Newer updates
    /// bindings before the user is asked whether to download.
    /// </summary>
    private async void CheckedForUpdates()
    {
        try
        {
            Newer = await RequestNewerVersionAsync();
            if (Newer == null)
                return;

            var result = MessageBox.Show(Application.Current.MainWindow!, "Eine neue Version ist verfügbar. Willst du die jetzt herunterladen?", "Aktualisieren?", MessageBoxButton.YesNo);
            if (result != MessageBoxResult.Yes) return;

            await DownloadAndInstall();
        }
        catch (Exception ex)
        {
            AppLogger.LogException(ex, "CheckedForUpdates failed");
        }
    }

    /// <summary>
    /// Shows a progress bar in the root dialog, downloads the new executable, then writes and
    /// starts a batch file that replaces the running executable once it is unlocked, and shuts the
    /// application down. Returning early at any step leaves the app running; the dialog is closed
    /// in finally.
    /// </summary>
    private async Task DownloadAndInstall()
    {
        var entryPath = Process.GetCurrentProcess().MainModule?.FileName;

        // Created on the UI thread, so its ProgressChanged handler runs there and may set the
        // bound property.
        var progress = new Progress<double>();
        var progressBar = new ProgressBar()
        {
            Height = 10,
            Width = 500,
            Minimum = 0,
            Maximum = 100
        };
        progressBar.SetBinding(RangeBase.ValueProperty, new Binding("DownloadProgress") { Source = this });
        progress.ProgressChanged += (sender, d) => DownloadProgress = d;
        // Not awaited, since the returned task completes only when the dialog closes and the
        // download has to run while it is open.
        DialogHost.Show(progressBar, StaticProperties.RootDialogId);
        try
        {
            // Newer is non-null here because CheckedForUpdates returns before calling this when it
            // is null; a server folder '1.4.2' yields the address '.../1.4.2/PraxisApp.exe'.
            var tempFile = await FileDownloader.DownloadToTempAsync($"{AppSettings.Settings.UpdateUrl}/{Newer}/PraxisApp.exe", progress);
            if (string.IsNullOrEmpty(tempFile) || !File.Exists(tempFile))
                return;
            // Create a small batch script that waits for this process to exit and then replaces the EXE
            // '%' is doubled so the batch interpreter keeps the paths literal
            var replaceTarget = entryPath!.Replace("%", "%%");
            var sourceFile = tempFile.Replace("%", "%%");
            var batPath = Path.Combine(Path.GetTempPath(), $"PraxisApp_Update_{Guid.NewGuid():N}.bat");
            var script = new StringBuilder();
            script.AppendLine("@echo off");
            script.AppendLine("REM Auto-generated updater for PraxisApp");
            script.AppendLine("REM Wait a short moment to allow the current process to terminate");
            script.AppendLine("timeout /t 1 /nobreak >nul");
            // The copy fails while the old executable is still locked by the exiting process, so
            // the script retries every second until it succeeds, then starts the new file and
            // deletes itself.
            script.AppendLine(":loop");
            script.AppendLine($"copy /Y \"{sourceFile}\" \"{replaceTarget}\" >nul 2>&1");
            script.AppendLine("if errorlevel 1 (");
            script.AppendLine("  timeout /t 1 /nobreak >nul");
            script.AppendLine("  goto loop");
            script.AppendLine(")");
            script.AppendLine($"start \"\" \"{replaceTarget}\"");
            script.AppendLine("del \"%~f0\"");

            await File.WriteAllTextAsync(batPath, script.ToString(), Encoding.ASCII);
                
            var psi = new ProcessStartInfo
            {
                FileName = batPath,
                UseShellExecute = true,
                CreateNoWindow = true,
                WindowStyle = ProcessWindowStyle.Hidden
            };
                
            try
            {
                Process.Start(psi);
            }
            catch (Exception spe)
            {
                AppLogger.LogException(spe, "Failed to start update batch");
                return;
            }
                
            // Close the app so the batch script can replace the executable
            try
            {
                // use dispatcher to ensure shutdown occurs on UI thread
                await Application.Current.Dispatcher.BeginInvoke(new Action(() => Application.Current.Shutdown()));
            }
            catch (Exception dse)
            {
                // Reached only when dispatching Shutdown throws; the process then ends with exit
                // code 0 so the executable is released for the batch copy.
                AppLogger.LogException(dse, "Failed to shutdown application for update");
                // fallback: force exit
                Environment.Exit(0);
            }
        }
        finally
        {
            DialogHost.Close(StaticProperties.RootDialogId);
        }
    }
        
    /// <summary>
    /// Reads the update server's listing page and returns the highest version above the running
    /// one, or null. HTTP errors, the 10-second timeout and any other failure are logged and also
    /// yield null.
    /// </summary>
    private static async Task<Version?> RequestNewerVersionAsync()
    {
        using var handler = new HttpClientHandler { UseProxy = false };
        using var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) };
        try
        {
            // Each link of the form <a href="x/"> contributes x, and only names that parse as a
            // Version are kept. Example: '1.4.2/' gives 1.4.2, while '../' gives '..', which fails
            // to parse and is dropped.
            var versions = Regex.Matches(await client.GetStringAsync(AppSettings.Settings.UpdateUrl), "<a href=\"([^\"]+)/\">")
                .Select(x =>
                {
                    if (!Version.TryParse(x.Groups[1].Value, out var v))
                        return null;
                    return v;
                })
                .Where(x => x != null)
                .ToArray();

            var assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            Version? currentVersion = null;
            try
            {
                var mainModuleFile = Process.GetCurrentProcess().MainModule?.FileName;
                if (!string.IsNullOrEmpty(mainModuleFile))
                {
                    var fileVersionStr = FileVersionInfo.GetVersionInfo(mainModuleFile).FileVersion;
                    if (!string.IsNullOrEmpty(fileVersionStr) && Version.TryParse(fileVersionStr, out var v))
                        currentVersion = v;
                }
            }
            catch (Exception e)
            {
                // ignore and fallback
                AppLogger.LogException(e, "Failed to read file version for current assembly");
            }

            currentVersion ??= assembly.GetName().Version ?? new Version(0, 0, 0, 0);

            return versions
                .Where(v => v > currentVersion)
                .OrderByDescending(v => v)
                .FirstOrDefault();
        }
        catch (HttpRequestException ex)
        {
            // DNS or connection issue while contacting update server - log and continue
            AppLogger.LogException(ex, "RequestNewerVersionAsync HTTP request failed");
            return null;
        }
        catch (Exception ex)
        {
            AppLogger.LogException(ex, "RequestNewerVersionAsync failed");
            return null;
        }
    }

    private ObservableCollection<PageGroupViewModel>? _pages;
    private PageViewModel _selectedPage = null!;
    private bool _isPageLoaded;
    private double _downloadProgress;
    private Version? _newer;
    private ObservableCollection<PageGroupViewModel>? _lowerPages;
    private Visibility _visibility;

    /// <summary>
    /// Resets the window for a new login by clearing the pages, deselecting the page and hiding the
    /// window. It then prefills the last saved user name and awaits the login dialog until it
    /// closes, which InitMainWindowPages does.
    /// </summary>
    public async Task Login()
    {
        try
        {
            Pages?.Clear();
            SelectedPage = null!;
            Visibility = Visibility.Hidden;

            var credential = new Credential { Target = "PraxisApp" };
            credential.Load();
            
            LoginViewModel.Username = credential.Username ?? string.Empty;
            
            // Show the login dialog
            await DialogHost.Show(LoginViewModel, StaticProperties.RootDialogId);
        }
        catch (Exception ex)
        {
            AppLogger.LogException(ex, "MainWindowViewModel.Login failed");
        }
    }
}
