using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PraxisApp.Data;

/// <summary>
/// Represents a vacation entry in the database, including the start and end dates,
/// and the associated employee.
/// </summary>
public class DbVacation : DatabaseModel
{
    /// <summary>
    /// Gets or sets the start date of the vacation.
    /// </summary>
    public DateTime Start
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the end date of the vacation.
    /// </summary>
    public DateTime End
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the employee associated with the vacation entry.
    /// </summary>
    public DbEmployee? Employee
    {
        get;
        // Setting the employee also writes EmployeeId; null detaches the vacation from any
        // employee.
        set
        {
            field = value;
            EmployeeId = value?.Id;
        }
    }

    /// <summary>
    /// Nullable key, so a vacation row may exist without an employee.
    /// </summary>
    [ForeignKey(nameof(Employee))]
    public Guid? EmployeeId
    {
        get;
        set;
    }
}
