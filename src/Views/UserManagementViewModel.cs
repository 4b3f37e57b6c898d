/*
 * Page view model for user management, with nothing to load when the page is selected.
 */
using PraxisApp.Base;

namespace PraxisApp.Views
{
    public class UserManagementViewModel : PageViewModel
    {
        public override string Title => "Benutzerverwaltung";
        public override void OnSelected()
        {
        }
    }
}
