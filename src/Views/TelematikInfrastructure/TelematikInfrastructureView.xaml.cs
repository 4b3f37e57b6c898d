using PraxisApp.Utils;

namespace PraxisApp.Views.TelematikInfrastructure;

/// <summary>
/// Interaction logic for TelematikInfrastructureView.xaml
/// </summary>
public partial class TelematikInfrastructureView : EntityDetailView
{
    public TelematikInfrastructureView()
    {
        // Builds the elements declared in the XAML. They exist only after this call.
        InitializeComponent();
    }
}
