/*
 * Code-behind for the extra hours list, turning a double-click on a row into an edit through
 * ExtraHoursViewModel.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PraxisApp.Data;
using PraxisApp.Utils;

namespace PraxisApp.Views.ExtraHours;

public partial class ExtraHoursView : UserControl
{
    public ExtraHoursView()
    {
        this.InitializeComponent();
    }

    private async void OnDoubleClick(object sender, MouseButtonEventArgs e)
    {
        try
        {
            // The clicked element's DataContext is the row's DbExtraHour; clicks on anything else,
            // such as headers, do nothing.
            if ((e.OriginalSource as FrameworkElement)?.DataContext is DbExtraHour entity)
            {
                var viewModel = (ExtraHoursViewModel)this.DataContext;
                await viewModel.Edit(entity);
            }
        }
        catch (Exception exc)
        {
            // As an async void handler it must catch everything itself, including a DataContext
            // that is not an ExtraHoursViewModel.
            ExceptionExtension.LogToWindowsEvent(exc);
        }
    }
}
