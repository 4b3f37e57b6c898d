/*
 * Hosts the dialog content for one additional-cost entry, whose view model passes the given cost
 * entity straight to a document-drop base view model.
 */
using System.Windows.Controls;
using PraxisApp.Base;
using PraxisApp.Data;

namespace PraxisApp.Views.AdditionalCosts;

/// <summary>
/// Interaktionslogik für AdditionalCostDetailView.xaml
/// </summary>
public partial class AdditionalCostDetailView : UserControl
{
    public AdditionalCostDetailView()
    {
        InitializeComponent();
    }
}

internal class AdditionalCostDetailViewModel : DocumentDropEntityViewModel<DbAdditionalCost>
{
    public AdditionalCostDetailViewModel(DbAdditionalCost cost) : base(cost) { }
}
