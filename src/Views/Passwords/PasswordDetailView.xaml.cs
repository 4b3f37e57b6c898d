/*
 * Saves the bound password entry when Enter is pressed, and logs any failure so no exception
 * escapes the async void handler.
 */
using PraxisApp.Utils;

namespace PraxisApp.Views.Passwords;

/// <summary>
///     Interaction logic for PasswordDetailView.xaml
/// </summary>
public partial class PasswordDetailView
{
    /// <summary>
    ///     Constructor.
    /// </summary>
    public PasswordDetailView()
    {
        InitializeComponent();
    }

    private async void OnKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
    {
        try
        {
            if (e.Key != System.Windows.Input.Key.Enter)
            {
                return;
            }

            // A DataContext of another type makes this cast throw, and the exception is caught and
            // logged below.
            var viewModel = (PasswordDetailViewModel)DataContext;
            await viewModel.Save();
        }
        catch (Exception ex)
        {
            AppLogger.LogException(ex, "Error in PasswordDetailView.OnKeyDown");
        }
    }
}
