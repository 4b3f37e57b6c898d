namespace PraxisApp.Data;

/// <summary>
/// Represents an insurance entity with a name, annual cost, and an attached document.
/// </summary>
public class DbInsurance : DatabaseModel, IDocumentEntity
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
