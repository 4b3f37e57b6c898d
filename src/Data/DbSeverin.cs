/*
 * Severin record with contact data, a cooperation text, attached documents and an optional
 * business segment. Name, CustomerNumber, Phone and Cooperations raise change notifications
 * through SetField; NetworkKey and the remaining properties do not.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using PraxisApp.Base;

namespace PraxisApp.Data;

/// <summary>
/// Represents a Severin entity with a name, customer number, phone number, network key, and list of cooperations.
/// </summary>
public class DbSeverin : DatabaseModel
{
    public string Name
    {
        get;
        set => SetField(ref field, value);
    }

    public string CustomerNumber
    {
        get;
        set => SetField(ref field, value);
    }

    public string Phone
    {
        get;
        set => SetField(ref field, value);
    }

    public string NetworkKey
    {
        get;
        set;
    }


    public string Cooperations
    {
        get;
        set => SetField(ref field, value);
    }

    /// <summary>
    /// Paired with DbSeverinsDocument.Severin, so each document row's SeverinId points back to this
    /// record.
    /// </summary>
    [InverseProperty(nameof(DbSeverinsDocument.Severin))]
    public ISet<DbSeverinsDocument> Documents
    {
        get;
        set;
    }

    public DbBusinessSegment? BusinessSegment
    {
        get;
        // Assigning the navigation also copies the segment's Id into BusinessSegmentId, so setting
        // null clears the key.
        set
        {
            field = value;
            BusinessSegmentId = value?.Id;
        }
    }

    [ForeignKey(nameof(BusinessSegment))]
    public Guid? BusinessSegmentId
    {
        get;
        set;
    }
}
