namespace PraxisApp.Data;

/// <summary>
/// Describes the semantic type of a "Geteilter Kostenanteil".
/// </summary>
public enum CostType
{
	/// <summary>
	/// Backward compatible fallback for legacy entities without typed cost metadata.
	/// </summary>
	Unknown,
	/// <summary>
	/// Variable additional fleet costs like fuel, insurance, or RUECKGABEFREIE-KM.
	/// </summary>
	AdditionalCost,
	/// <summary>
	/// Primary leasing installment.
	/// </summary>
	Leasing,
	/// <summary>
	/// Primary insurance installment.
	/// </summary>
	Insurance
}
