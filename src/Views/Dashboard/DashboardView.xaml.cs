/*
 * Code-behind that only calls InitializeComponent to build the control's XAML-defined content.
 */
using System.Windows.Controls;

namespace PraxisApp.Views.Dashboard;

public partial class DashboardView : UserControl
{
    public DashboardView()
    {
        InitializeComponent();
    }
}
