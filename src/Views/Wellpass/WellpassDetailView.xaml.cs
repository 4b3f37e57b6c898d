/*
 * Code-behind for the Wellpass detail view; it only loads its XAML content.
 */
using System.Windows;
using System.Windows.Controls;

namespace PraxisApp.Views.Wellpass;

public partial class WellpassDetailView : UserControl
{
    public WellpassDetailView()
    {
        InitializeComponent();
    }
}
