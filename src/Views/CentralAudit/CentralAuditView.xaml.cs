/*
 * Code-behind that only calls InitializeComponent to build the control's XAML-defined content.
 */
using System.Windows.Controls;

namespace PraxisApp.Views.CentralAudit;

public partial class CentralAuditView : UserControl
{
    public CentralAuditView()
    {
        InitializeComponent();
    }
}
