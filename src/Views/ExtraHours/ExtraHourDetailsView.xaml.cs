/*
 * Code-behind for the extra-hour detail dialog; it only loads the layout defined in XAML.
 */
using System.Windows.Controls;

namespace PraxisApp.Views.ExtraHours;

public partial class ExtraHourDetailsView : UserControl
{
    public ExtraHourDetailsView()
    {
        this.InitializeComponent();
    }
}
