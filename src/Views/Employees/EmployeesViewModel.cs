/*
 * Lists employees and runs add, edit and delete against the database. OnSelected reloads
 * everything from a fresh context. It is called again after each dialog closes or a delete
 * succeeds, so the list shows stored data after every change. The business segments loaded there
 * are handed to each detail dialog. A page-wide ShowSalary switch is pushed down to every row view
 * model.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using MaterialDesignThemes.Wpf;
using Microsoft.EntityFrameworkCore;
using PraxisApp.Base;
using PraxisApp.Data;
using PraxisApp.Utils;
using System.Linq;

namespace PraxisApp.Views.Employees;

public class EmployeesViewModel : PageViewModel
{
    public override string Title => "Mitarbeiter";

    public ICommand AddCommand { get; }
    public RelayCommand<DbEmployee> DeleteCommand { get; }

    /// <summary>
    /// OnSelected fills this field, and it stays null until the page has been selected once.
    /// </summary>
    private DbBusinessSegment[] _businessSegments;

    private ObservableCollection<EmployeeViewModel> _employees = new();
    public ObservableCollection<EmployeeViewModel> Employees
    {
        get => _employees;
        set
        {
            if (Equals(value, _employees)) return;
            _employees = value;
            OnPropertyChanged();
        }
    }

    public EmployeesViewModel()
    {
        AddCommand = RelayCommand.Create(AddEmployee);
        DeleteCommand = RelayCommand.Create<DbEmployee>(DeleteEmployee);
    }

    public override void OnSelected()
    {
        using AppDbContext dbContext = new AppDbContext();
        // Extra hours and the business segment are loaded eagerly because the context is disposed
        // when this method ends.
        List<DbEmployee> employees = dbContext.Employees
            .Include(x => x.ExtraHours)
            .Include(x => x.BusinessSegment)
            .ToList();
        // Birthdates are stored in UTC and shown in local time, as the overtime page does.
        employees.ForEach(x => x.Birthdate = x.Birthdate.ToLocalTime());
        _businessSegments = dbContext.BusinessSegments.ToArray();

        Employees = new ObservableCollection<EmployeeViewModel>(employees.Select(x => new EmployeeViewModel(x)));
        // New rows start with ShowSalary false, so the page switch is reset to match them.
        ShowSalary = false;
    }

    private async Task AddEmployee()
    {
        try
        {
            DbEmployee employee = new DbEmployee();
            await DialogHost.Show(new EmployeeDetailsViewModel(employee, _businessSegments), StaticProperties.RootDialogId);
            
            // Reloads however the dialog was closed, picking up whatever it stored.
            OnSelected();
        }
        catch (Exception ex)
        {
            AppLogger.LogException(ex, "EmployeesViewModel.AddEmployee failed");
        }
    }

    public async Task Edit(DbEmployee employee)
    {
        try
        {
            await DialogHost.Show(new EmployeeDetailsViewModel(employee, _businessSegments), StaticProperties.RootDialogId);
            OnSelected();
        }
        catch (Exception ex)
        {
            AppLogger.LogException(ex, "EmployeesViewModel.Edit failed");
        }
    }

    private async Task DeleteEmployee(DbEmployee employee)
    {
        try
        {
            await using AppDbContext dbContext = new AppDbContext();
            // The employee comes from the disposed context used by OnSelected. Remove starts
            // tracking it in this context as Deleted, so SaveChangesAsync issues the delete.
            dbContext.Employees.Remove(employee);

            await dbContext.SaveChangesAsync();
            OnSelected();
        }
        catch (Exception ex)
        {
            AppLogger.LogException(ex, "EmployeesViewModel.DeleteEmployee failed");
        }
    }

    private bool _showSalary;

    public bool ShowSalary
    {
        get => _showSalary;
        set
        {
            if (value == _showSalary) return;
            _showSalary = value;

            // Each row is updated before this property's own notification is raised.
            foreach (EmployeeViewModel employee in this.Employees)
            {
                employee.ShowSalary = value;
            }

            OnPropertyChanged();
        }
    }
}
