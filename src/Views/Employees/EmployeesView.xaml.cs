/*
 * Code-behind for the employee list: a double-click on a row passes that row's employee to the
 * list view model, which is the control's DataContext, for editing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PraxisApp.Utils;

namespace PraxisApp.Views.Employees;

public partial class EmployeeView : UserControl
{
    public EmployeeView()
    {
        InitializeComponent();
    }

    private async void OnDoubleClick(object sender, MouseButtonEventArgs e)
    {
        try
        {
            if ((e.OriginalSource as FrameworkElement).DataContext is EmployeeViewModel viewModel)
            {
                EmployeesViewModel parent = (EmployeesViewModel)DataContext;
                await parent.Edit(viewModel.Employee);
            }
        }
        catch (Exception ex)
        {
            // Nothing awaits an async void handler, so any failure is logged here instead.
            ex.LogToWindowsEvent();
        }
    }
}
