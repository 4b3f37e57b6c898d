/*
 * Code-behind for the leasing detail view; its constructor only loads the layout defined in XAML,
 * and it holds no other logic.
 */
using System.Windows.Controls;

namespace PraxisApp.Views.Leasings
{
    /// <summary>
    /// Interaction logic for LeasingDetailsView.xaml
    /// </summary>
    public partial class LeasingDetailsView : UserControl
    {
        #region Constructors and Destructors

        public LeasingDetailsView()
        {
            this.InitializeComponent();
        }

        #endregion Constructors and Destructors
    }
}
