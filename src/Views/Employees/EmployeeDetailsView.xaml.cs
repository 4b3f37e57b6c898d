/*
 * User control that holds the employee it shows in a dependency property XAML can bind, plus a
 * plain IsConfirmed flag.
 */
using System.Windows;
using System.Windows.Controls;
using PraxisApp.Data;

namespace PraxisApp.Views.Employees;

public partial class EmployeeDetailsView : UserControl
{
    public static readonly DependencyProperty EmployeeProperty = DependencyProperty.Register(
        nameof(Employee),
        typeof(DbEmployee),
        typeof(EmployeeDetailsView),
        new PropertyMetadata(default(DbEmployee)));

    public EmployeeDetailsView()
    {
        InitializeComponent();
    }

    public DbEmployee Employee
    {
        get => (DbEmployee)GetValue(EmployeeProperty);
        set => SetValue(EmployeeProperty, value);
    }

    /// <summary>
    /// This is a plain auto-property, so it raises no change notification and cannot be a binding
    /// target.
    /// </summary>
    public bool IsConfirmed { get; set; }
}
