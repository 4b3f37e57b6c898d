using GongSolutions.Wpf.DragDrop;
using PraxisApp.Base;
using PraxisApp.Data;

namespace PraxisApp.Views.Severins;

/// <summary>
///     Interaction logic for SeverinDetailsView.xaml
/// </summary>
public partial class SeverinDetailsView
{
    /// <summary>
    ///     Constructor.
    /// </summary>
    public SeverinDetailsView()
    {
        // Builds the controls declared in the XAML. No other setup happens here.
        InitializeComponent();
    }
}
