using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PraxisApp.Utils;

namespace PraxisApp.Views.Passwords
{
    /// <summary>
    /// Interaction logic for PasswordsView.xaml
    /// </summary>
    public partial class PasswordsView : UserControl
    {
        #region Constructors and Destructors

        public PasswordsView()
        {
            InitializeComponent();
        }

        #endregion Constructors and Destructors

        #region Methods

        private async void OnDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Exceptions are swallowed because an async void handler would otherwise crash the
            // dispatcher.
            try
            {
                var vm = (PasswordsViewModel)DataContext;
                // The double-clicked element's DataContext is a row only when the click lands
                // inside a row; elsewhere this yields null and nothing is opened.
                var encryptedPasswordEntry = (e.OriginalSource as FrameworkElement)?.DataContext as EncryptedPasswordEntryViewModel;
                if (encryptedPasswordEntry != null)
                    await vm.Edit(encryptedPasswordEntry.Entry);
            }
            catch
            {
            }
        }

        #endregion Methods
    }
}
