using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer
{
	/// <summary>
	/// The values a profile builder computes for each element along a profile.
	/// </summary>
	public enum ProfileFieldType
	{
		CenterStation,
		// The station of a stationing data row and the signed length along the profile, which 202's profile annotation fields show.
		StationingDataStation, SignedLength
	}

	/// <summary>
	/// Lays out the elements of a profile: which of them the profile can show, which are links,
	/// and the value of a profile field at each.
	/// </summary>
	public interface IEngineeringProfileBuilder
	{
		HmIDCollection ValidElementIDs { get; }

		bool IsLinkType(int domainElementID);

		double GetValue(ProfileFieldType field, int domainElementID);
	}
}
