/*
 * Contract for a report section that shows one profile: its scenario, profile id and kind, a
 * settings stream, and page-width and aspect-ratio layout values.
 */
using System.IO;

namespace Syrofen.Reporting
{
	public enum ProfileType {Attribute, Analysis, Engineering}

	public interface IProfileReportDefinitionSection : IReportDefinitionSection
	{
		int GetScenarioID();
		int ProfileId { get;}
		ProfileType ProfileType { get; }
		object Profile {get;}
		Stream ProfileSettings { get; set; }
		double WidthOfPageFactor {get;}
		int AspectRatioWidth { get; }
		int AspectRatioHeight { get; }
		bool Scaled { get; }
	}
}
