/*
 * A BWA record with an attached document, raising a change notification when a property changes.
 * New instances set Year to the current year as text. Assigning a segment also sets its foreign
 * key, and setting the document name fills in Name if it is still unset.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.IO;
using PraxisApp.Data;

namespace PraxisApp.Views.Bwa;

public class DbBwa : DatabaseModel, IDocumentEntity
{
    private string _name;
    private string _year;
    private DbBusinessSegment _businessSegment;
    private Guid _businessSegmentId;
    private string _documentName;
    private byte[] _document;

    public DbBwa()
    {
        Year = DateTime.Now.Year.ToString();
    }

    public string Name
    {
        get => _name;
        set
        {
            if (value == _name) return;
            _name = value;
            OnPropertyChanged(nameof(Name));
        }
    }
    public string Year
    {
        get => _year;
        set
        {
            if (value == _year) return;
            _year = value;
            OnPropertyChanged(nameof(Year));
        }
    }

    public DbBusinessSegment BusinessSegment
    {
        get => _businessSegment;
        set
        {
            _businessSegment = value;
            // A null segment sets the key to Guid.Empty. There is no equality check here, so every
            // assignment raises a notification.
            BusinessSegmentId = value?.Id ?? Guid.Empty;
            OnPropertyChanged(nameof(BusinessSegment));
        }
    }

    /// <summary>
    /// The ForeignKey attribute tells EF Core that this key belongs to the BusinessSegment
    /// navigation.
    /// </summary>
    [ForeignKey(nameof(BusinessSegment))]
    public Guid BusinessSegmentId
    {
        get => _businessSegmentId;
        set
        {
            if (value.Equals(_businessSegmentId)) return;
            _businessSegmentId = value;
            OnPropertyChanged(nameof(BusinessSegmentId));
        }
    }

    public string DocumentName
    {
        get => _documentName;
        set
        {
            if (value == _documentName) return;
            _documentName = value;
            OnPropertyChanged(nameof(DocumentName));
            // Name is filled only while it is null. For example, "BWA.pdf" gives "BWA", and an
            // existing Name is kept.
            Name ??= Path.GetFileNameWithoutExtension(value);
        }
    }

    public byte[] Document
    {
        get => _document;
        set
        {
            // Arrays are compared by reference, so assigning a new array with identical bytes
            // still raises a notification.
            if (Equals(value, _document)) return;
            _document = value;
            OnPropertyChanged(nameof(Document));
        }
    }
}
