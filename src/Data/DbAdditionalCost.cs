namespace PraxisApp.Data;

/// <summary>
/// Represents an additional cost associated with a business segment, including its name, yearly cost, and type.
/// </summary>
public class DbAdditionalCost : DatabaseModel, IDocumentEntity
{
    /// <summary>
    /// Implements IDocumentEntity through DocumentName and Document, so a dropped file can be
    /// attached in the detail dialog.
    /// </summary>
    public string Name
    {
        get;
        set;
    }
    public double YearlyCost
    {
        get;
        set;
    }
    public CostType CostType
    {
        get;
        set;
    }
    
    public string DocumentName
    {
        get;
        set;
    }

    public byte[] Document
    {
        get;
        set;
    }
}
