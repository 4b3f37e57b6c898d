namespace PraxisApp.Data;

/// <summary>
/// Supported employee sports or wellness cooperation partners.
/// </summary>
public enum CooperationPartner
{
	/// <summary>
	/// Listed first, so the enum's default value means no partner.
	/// </summary>
	None,
	Viactiv,
	Wellpass
}
