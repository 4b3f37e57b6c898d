/*
 * Code-behind that only builds the control's XAML-defined layout.
 */
using System.Windows.Controls;

namespace PraxisApp.Views.Viactiv;

public partial class ViactivDetailView : UserControl
{
    public ViactivDetailView()
    {
        InitializeComponent();
    }
}
