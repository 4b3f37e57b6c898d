using Microsoft.EntityFrameworkCore;

namespace PraxisApp.Data;

/// <summary>
/// Represents a Telematik Infra item with a name, SMBC card number, PIN, PUK, and EHBA information.
/// </summary>
public class DbTelematikInfraItem : DatabaseModel
{
    public string Name
    {
        get;
        set;
    }

    /// <summary>
    /// Card numbers, PINs and PUKs are plain string columns; nothing in this type transforms them
    /// before storage.
    /// </summary>
    public string SmbcCardNumber
    {
        get;
        set;
    }
    
    public string SmbcPIN
    {
        get;
        set;
    }
    
    public string SmbcPUK
    {
        get;
        set;
    }
    
    public string EhbaCardNumber
    {
        get;
        set;
    }
    
    public string EhbaChPIN
    {
        get;
        set;
    }
    
    public string EhbaChPUK
    {
        get;
        set;
    }
    
    public string EhbaQesPIN
    {
        get;
        set;
    }
    
    public string EhbaQesPUK
    {
        get;
        set;
    }
}
