/*
 * Wraps one employee for a list row and adds a ShowSalary flag that raises PropertyChanged only
 * when its value really changes, so bound views refresh only on real changes.
 */
using PraxisApp.Base;
using PraxisApp.Data;

namespace PraxisApp.Views.Employees;

public class EmployeeViewModel : NotifyObject
{
    public DbEmployee Employee { get; }

    private bool _showSalary;

    public bool ShowSalary
    {
        get => _showSalary;
        set
        {
            if (value == _showSalary) return;
            _showSalary = value;
            OnPropertyChanged();
        }
    }

    public EmployeeViewModel(DbEmployee employee)
    {
        Employee = employee;
    }
}
