namespace PraxisApp.Data;

/// <summary>
/// Represents a cooperation contract between a customer and a cooperation partner.
/// </summary>
public class DbCooperationContract : DatabaseModel, IDocumentEntity
{
    public string Customer
    {
        get;
        set;
    }
    /// <summary>
    /// A CooperationPartner value stored with the contract; the document fields come from
    /// IDocumentEntity.
    /// </summary>
    public CooperationPartner Partner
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
