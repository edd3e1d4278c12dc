using Syrofen.Framework.Manager;
using Syrofen.Support.User;

namespace Syrofen.Reporting {
	/// <summary>
	/// Represents a map view report section.
	/// </summary>
	public interface IMapViewReportDefinitionSection : IReportDefinitionSection {
		/// <summary>
		/// Gets the map view.
		/// </summary>
		NamedViewElement	MapView				{ get; }
		/// <summary>
		/// Gets the symbology definition.  This is the name of the symbology definition defined in the application.
		/// </summary>
		string				SymbologyDefinition	{ get; }
		/// <summary>
		/// Gets the width of the page factor.
		/// </summary>
		double				WidthOfPageFactor	{ get; }
		/// <summary>
		/// Gets the alignment of the map.
		/// </summary>
		ReportingAlignment	Alignment			{ get; }
		/// <summary>
		/// Gets a value indicating whether to use a border.
		/// </summary>
		bool				UseBorder			{ get; }
		/// <summary>
		/// Gets the time step index. 
		/// </summary>
		int					TimeStepIndex		{ get; }

		/// <summary>
		/// Gets the scenario ID.
		/// </summary>
		/// <returns>scenario ID.</returns>
		int					GetScenarioID();
	};
}
