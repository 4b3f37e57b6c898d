/*
 * A file attached to one Severin record; assigning Severin also sets SeverinId to that record's
 * Id, or to null when cleared.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PraxisApp.Data;

public class DbSeverinsDocument : DatabaseModel, IDocumentEntity
{
    public string Name { get; set; }

    public DbSeverin? Severin
    {
        get;
        set
        {
            field = value;
            SeverinId = value?.Id;
        }
    }

    [ForeignKey(nameof(Severin))]
    public Guid? SeverinId
    {
        get;
        set;
    }

    public string DocumentName { get; set; }
    public byte[] Document { get; set; }
}
