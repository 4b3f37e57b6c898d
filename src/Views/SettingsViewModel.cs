/*
 * Settings page view model titled "Settings"; it exposes a command bound to ChangePassword, and
 * selecting the page loads nothing.
 */
using System.Threading.Tasks;
using PraxisApp.Base;

namespace PraxisApp.Views
{
    public class SettingsViewModel : PageViewModel
    {
        public SettingsViewModel()
        {
            ChangeDbPasswordCommand = new RelayCommand(ChangePassword);
        }


        public override string Title => "Settings";

        public System.Windows.Input.ICommand ChangeDbPasswordCommand { get; }

        private Task ChangePassword()
        {
            return Task.CompletedTask;
        }


        public override void OnSelected()
        {

        }
    }
}
