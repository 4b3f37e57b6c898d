/*
 * Code-behind for the insurance list, turning a double-click on a row into an edit through
 * InsurancesViewModel.
 */
using PraxisApp.Data;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PraxisApp.Utils;

namespace PraxisApp.Views.Insurances;

public partial class InsurancesView : UserControl
{
    public InsurancesView()
    {
        this.InitializeComponent();
    }

    private async void OnDoubleClick(object sender, MouseButtonEventArgs e)
    {
        try
        {
            // Only a click whose element carries a DbInsurance as DataContext, which is a data
            // row, starts an edit.
            if ((e.OriginalSource as FrameworkElement)?.DataContext is DbInsurance insurance)
            {
                var viewModel = (InsurancesViewModel)this.DataContext;
                await viewModel.Edit(insurance);
            }
        }
        catch (Exception exc)
        {
            // Catches everything because exceptions from an async void handler would otherwise
            // escape to the dispatcher.
            ExceptionExtension.LogToWindowsEvent(exc);
        }
    }
}
