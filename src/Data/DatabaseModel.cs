using System;
using System.ComponentModel.DataAnnotations;
using PraxisApp.Base;

namespace PraxisApp.Data;

/// <summary>
/// Represents a base class for all database models.
/// </summary>
/// <remarks>
/// The <see cref="DatabaseModel"/> class provides a common structure for database models
/// by defining a primary key property and deriving from <see cref="NotifyObject"/>
/// for property change notifications. All model classes in the database should inherit from this class.
/// </remarks>
public class DatabaseModel : NotifyObject
{
    /// <summary>
    /// Gets or sets the unique identifier for the database model.
    /// </summary>
    /// <remarks>
    /// This property serves as the primary key for the database model.
    /// Ensure that this property is always assigned a value.
    /// </remarks>
    [Key]
    public Guid Id
    {
        // Guid.Empty marks an entity not yet saved; the detail view models assign a new id on
        // first save.
        get;
        // Raises change notification only when the value actually differs, through SetField.
        set => SetField(ref field, value);
    }
}
