using PraxisApp.Base;
using PraxisApp.Data;

namespace PraxisApp.Views.Safety;

/// <summary>
///     Interaction logic for SafetyDocsView.xaml
/// </summary>
public partial class SafetyDocsView
{
    /// <summary>
    ///     Constructor.
    /// </summary>
    public SafetyDocsView()
    {
        // Builds the controls declared in the XAML. No other setup happens here.
        InitializeComponent();
    }
}
