/*
 * Clears the password box each time the view loads and passes the typed password to the view
 * model's login command on Enter.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PraxisApp.Views;

public partial class LoginView : UserControl
{
    public LoginView()
    {
        InitializeComponent();

        this.Loaded += (sender, args) => { PasswordBox.Password = ""; };
    }

    private void OnKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key != Key.Enter)
        {
            return;
        }

        ((LoginViewModel)DataContext).LoginCommand.Execute(PasswordBox.Password);
    }
}
