/*
 * A named safety document stored as raw file bytes with its file name.
 */
namespace PraxisApp.Data;

public class DbSafetyDoc : DatabaseModel, IDocumentEntity
{
    public string Name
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
