/*
 * Page view model that supplies only its title; selecting the page loads nothing.
 */
using PraxisApp.Base;

namespace PraxisApp.Views.Dashboard;

public class DashboardViewModel : PageViewModel
{
    public override string Title => "Dashboard";

    public override void OnSelected()
    {
    }

    public DashboardViewModel()
    {
    }
}
