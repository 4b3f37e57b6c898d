/*
 * Code-behind for the insurance detail dialog; it only loads its XAML layout.
 */
using System.Windows.Controls;

namespace PraxisApp.Views.Insurances;

public partial class InsuranceDetailsView : UserControl
{
    public InsuranceDetailsView()
    {
        this.InitializeComponent();
    }
}
