using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer
{
	/// <summary>
	/// The values a profile builder computes for each element along a profile.
	/// </summary>
	public enum ProfileFieldType
	{
		// The station of a stationing data row and the signed length along the profile, which 202's profile annotation fields show.
		StationingDataStation, SignedLength,
		// The values 202's engineering profile builder, ground profile helper and profile canvas compute along a profile.
		LeftTopInvertElevation, RightTopInvertElevation, LeftBottomInvertElevation, RightBottomInvertElevation,
		GroundElevation, Rise, Length, LeftStation, RightStation, CenterOfStructure, EdgeToEdgeLength,
		HydraulicGrade, HydraulicGradeMax, EnergyGrade, FromStationAlongProfileAnyNodeType,
		ToStationAlongProfileAnyNodeType, NodeGroundElevationInterpolated, HydraulicGradeLine, EnergyGradeLine,
		StartStation, InvertUpstreamStation, InvertDownstreamStation, CrownUpstreamElevation,
		InvertUpstreamElevation, CrownDownstreamElevation, InvertDownstreamElevation, StationLeft, StationRight,
		// The stationing rows' name for a node's centre, which the builders give as CenterOfStructure.
		CenterStation = CenterOfStructure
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
