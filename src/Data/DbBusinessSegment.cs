/*
 * Stores a business segment's contact details, sales figure and registration numbers with matching
 * Has* flags; employees and Severin records point to it through their BusinessSegment navigation
 * and BusinessSegmentId key.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace PraxisApp.Data;

/// <summary>
/// Represents a business segment with details such as name, contact information, sales, and additional costs.
/// </summary>
public class DbBusinessSegment : DatabaseModel
{
    public string Name
    {
        get;
        set;
    }
    public string Email
    {
        get;
        set;
    }
    public string Address
    {
        get;
        set;
    }
    public string PhoneNumber
    {
        get;
        set;
    }

    public double Sales
    {
        get;
        set;
    } = 0;

    public string ProfessionalAssociationNumber
    {
        get;
        set;
    }
    
    /// <summary>
    /// NotMapped means EF Core gives this no column, so the value lives only in memory and is 0 on
    /// each entity loaded from the database.
    /// </summary>
    [NotMapped]
    public double Salaries
    {
        get;
        set;
    }
    
    /// <summary>
    /// Also unmapped, like Salaries, so it starts at 0 after every load.
    /// </summary>
    [NotMapped]
    public double SocialCosts
    {
        get;
        set;
    }

    public string IK
    {
        get;
        set;
    }
    public string SeverinsNumbers
    {
        get;
        set;
    }
    public string DVE
    {
        get;
        set;
    }
    public string VPT
    {
        get;
        set;
    }
    
    public bool HasIK
    {
        get;
        set;
    }
    
    public bool HasOptadata
    {
        get;
        set;
    }
    
    public bool HasDVE
    {
        get;
        set;
    }
    
    public bool HasVPT
    {
        get;
        set;
    }
}
