/*
 * Holds the login form's state and hands the entered credentials to whoever subscribes to its
 * Login event, then turns the result into an error flag for the view. The view supplies the
 * password as the command parameter, while Username arrives through binding. SkipLogin is raised
 * only when the skip command runs.
 */
using System;
using System.Threading.Tasks;
using PraxisApp.Base;
using PraxisApp.Utils;

namespace PraxisApp.Views
{
    public class LoginViewModel : NotifyObject
    {
        private string username;
        private bool showError;

        public LoginViewModel()
        {
            LoginCommand = RelayCommand.Create<string>(ExecuteLogin);
            SkipLoginCommand = new RelayCommand(SkipLoginExecute);
        }

        public string Username
        {
            get { return username; }
            set
            {
                username = value;
                OnPropertyChanged(nameof(Username));
            }
        }

        /// <summary>
        /// Handlers receive the username and then the password, and return whether the login
        /// succeeded.
        /// </summary>
        public event Func<string, string, Task<bool>> Login;
        public event Action SkipLogin;

        public System.Windows.Input.ICommand LoginCommand { get; }
        public System.Windows.Input.ICommand SkipLoginCommand { get; }

        public bool ShowError
        {
            get { return showError; }
            set
            {
                // Unchanged values are skipped, so a retry with the same result raises no
                // PropertyChanged.
                if (value == showError)
                {
                    return;
                }

                showError = value;
                OnPropertyChanged(nameof(ShowError));
            }
        }

        private async Task ExecuteLogin(string password)
        {
            try
            {
                // A failed login and a thrown exception end the same way: ShowError becomes true
                // and the view shows the error.
                var loginSuccess = await Login.Invoke(Username, password);
                ShowError = !loginSuccess;
            }
            catch (Exception ex)
            {
                AppLogger.LogException(ex, "LoginViewModel.ExecuteLogin failed");
                ShowError = true;
            }
        }

        private void SkipLoginExecute()
        {
            SkipLogin?.Invoke();
        }
    }
}
