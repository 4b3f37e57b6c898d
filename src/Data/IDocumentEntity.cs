namespace PraxisApp.Data;

/// <summary>
/// Defines database entities with document binding capabilities.
/// </summary>
public interface IDocumentEntity
{
	/// <summary>
	/// Gets or sets the name of the document.
	/// </summary>
	string DocumentName { get; set; }
	/// <summary>
	/// Gets or sets the document content as byte array.
	/// </summary>
	byte[] Document { get; set; }
}
