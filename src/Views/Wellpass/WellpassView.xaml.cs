/*
 * Code-behind for the Wellpass list: double-clicking an element bound to a cooperation contract
 * opens it for editing through WellpassViewModel.Edit.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PraxisApp.Data;
using PraxisApp.Utils;

namespace PraxisApp.Views.Wellpass;

public partial class WellpassView : UserControl
{
    public WellpassView()
    {
        InitializeComponent();
    }

    private async void OnDoubleClick(object sender, MouseButtonEventArgs e)
    {
        try
        {
            // The element under the pointer carries the clicked item as its DataContext; clicks
            // that don't land on a contract do nothing.
            if (!(e.OriginalSource is FrameworkElement fe) || !(fe.DataContext is DbCooperationContract entity))
            {
                return;
            }

            await ((WellpassViewModel)DataContext).Edit(entity);
        }
        catch (Exception ex)
        {
            // Exceptions from an async void handler can't reach a caller, so they are logged here.
            AppLogger.LogException(ex, "Error in WellpassView.OnDoubleClick");
        }
    }
}
