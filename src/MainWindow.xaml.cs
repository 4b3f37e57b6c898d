/*
 * Code-behind for the main window that formats bindings with the current culture and, once loaded,
 * opens the login dialog through its view model.
 */
using System.Windows;
using System.Windows.Markup;

namespace PraxisApp
{
    public partial class MainWindow
    {
        public MainWindow()
        {
            InitializeComponent();
            // Ensure WPF uses the current culture for number/date formatting in bindings
            Language = System.Windows.Markup.XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag);
        }

        /// <summary>
        /// Runs as an async void Loaded handler, so errors are caught here; a failing login dialog
        /// or a DataContext that is not a MainWindowViewModel is logged and ends the application.
        /// </summary>
        private async void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                await Task.Delay(500);
                // Show the login dialog
                await ((MainWindowViewModel)DataContext).Login();
            }
            catch (Exception ex)
            {
                Utils.AppLogger.LogException(ex, "Error during MainWindow load");
                Application.Current.Shutdown();
            }
        }
    }
}
