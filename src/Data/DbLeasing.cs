namespace PraxisApp.Data;

/// <summary>
/// Represents a leasing entity with a name, annual cost, and an attached document.
/// </summary>
public class DbLeasing : DatabaseModel, IDocumentEntity
{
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
