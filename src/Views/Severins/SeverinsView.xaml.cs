using System.Windows.Controls;

namespace PraxisApp.Views.Severins;

/// <summary>
///     Interaction logic for SeverinsView.xaml
/// </summary>
public partial class SeverinsView : UserControl
{
    /// <summary>Initializes a new instance of the <see cref="SeverinsView"/> class.</summary>
    public SeverinsView()
    {
        InitializeComponent();
    }

    private void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // When the selection leaves exactly one entry, that entry is saved. The save is started
        // but not awaited.
        if (e.RemovedItems?.Count == 1)
        {
            (e.RemovedItems[0] as SeverinDetailsViewModel)?.Save();
        }
    }
}
