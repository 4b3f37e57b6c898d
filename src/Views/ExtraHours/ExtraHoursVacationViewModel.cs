/*
 * Page model for the extra hours and vacation page; it hides the page heading, and selecting the
 * page loads no data.
 */
using PraxisApp.Base;

namespace PraxisApp.Views.ExtraHours;

public class ExtraHoursVacationViewModel : PageViewModel
{
    public override string Title { get; } = "Überstunden und Urlaub";
    public override bool ShowPageTitle => false;

    public override void OnSelected()
    {
    }
}
