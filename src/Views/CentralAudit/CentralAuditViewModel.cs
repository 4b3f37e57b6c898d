/*
 * Page view model with a fixed title and no data of its own; selecting the page does nothing.
 */
using PraxisApp.Base;

namespace PraxisApp.Views.CentralAudit;

public class CentralAuditViewModel : PageViewModel
{
    public override string Title => "Zentrale Prüfstelle";

    public override void OnSelected()
    {
    }

    public CentralAuditViewModel()
    {
    }
}
