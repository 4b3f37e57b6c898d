/*
 * Code-behind for the leasing list: a double-click on an element bound to a DbLeasing asks the
 * LeasingsViewModel in DataContext to edit that leasing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PraxisApp.Data;
using PraxisApp.Utils;

namespace PraxisApp.Views.Leasings
{
    /// <summary>
    /// Interaction logic for LeasingsView.xaml
    /// </summary>
    public partial class LeasingsView : UserControl
    {
        #region Constructors and Destructors

        public LeasingsView()
        {
            this.InitializeComponent();
        }

        #endregion Constructors and Destructors

        #region Methods

        private async void OnDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The clicked element inherits the row item as its DataContext, so clicks outside
                // a leasing row match nothing and open nothing.
                if ((e.OriginalSource as FrameworkElement).DataContext is DbLeasing leasing)
                    await ((LeasingsViewModel)this.DataContext).Edit(leasing);
            }
            catch (Exception ex)
            {
                // The handler is async void, so errors are logged here rather than escaping to the
                // dispatcher.
                AppLogger.LogException(ex, "Error in LeasingsView.OnDoubleClick");
            }
        }

        #endregion Methods
    }
}
