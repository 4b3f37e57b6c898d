using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace PraxisApp.Data;

/// <summary>
/// Represents an employee in the system, including personal details, employment information, and associated documents.
/// </summary>
public class DbEmployee : DatabaseModel
{
    /// <summary>
    /// Gets or sets the first name of the employee.
    /// </summary>
    public string FirstName
    {
        get;
        set;
    }
    
    /// <summary>
    /// Gets or sets the last name of the employee.
    /// </summary>
    public string LastName
    {
        get;
        set;
    }

    public string BetriebsNumber
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the business segment associated with the employee.
    /// </summary>
    public DbBusinessSegment? BusinessSegment
    {
        get;
        // Assigning the navigation also sets the foreign key, so both stay consistent even before
        // EF tracks the entity; null clears the key.
        set
        {
            field = value;
            BusinessSegmentId = value?.Id;
        }
    }
    
    /// <summary>
    /// An employee may have no segment, since the key is nullable.
    /// </summary>
    [ForeignKey(nameof(BusinessSegment))]
    public Guid? BusinessSegmentId
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the gross salary of the employee.
    /// </summary>
    public double Brutto
    {
        get;
        set;
    }
    
    /// <summary>
    /// Gets or sets the net salary of the employee.
    /// </summary>
    public double Netto
    {
        get;
        set;
    }
    
    /// <summary>
    /// Additional social costs
    /// </summary>
    public double SocialCosts
    {
        get;
        set;
    }
    
    /// <summary>
    /// Gets or sets the salary per hour of the employee.
    /// </summary>
    public double SalaryPerHour
    {
        get;
        set;
    }
    
    /// <summary>
    /// Gets or sets the yearly vacation days for the employee.
    /// </summary>
    public double YearlyVacationDays
    {
        get;
        set;
    }

    /// <summary>
    /// Pairs this collection with DbExtraHour.Employee so EF maps a single relationship instead of
    /// two.
    /// </summary>
    [InverseProperty(nameof(DbExtraHour.Employee))]
    public IList<DbExtraHour> ExtraHours
    {
        get;
        set;
    }
    /// <summary>
    /// Gets or sets the byte array representing the employee's contract.
    /// </summary>
    public byte[] Contract
    {
        // Raw file bytes are stored inline in the employee row.
        get;
        set;
    }
    
    /// <summary>
    /// Gets or sets the payroll accounting document as a byte array.
    /// </summary>
    public byte[] PayrollAccountings
    {
        get;
        set;
    }

    public string SocialSecurityNumber
    {
        get;
        set;
    }

    /// <summary>
    /// The initializer only applies to new instances; loaded rows overwrite it.
    /// </summary>
    public DateTime Birthdate
    {
        get;
        set;
    } = DateTime.Today;
}
