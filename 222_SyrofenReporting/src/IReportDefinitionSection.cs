namespace Syrofen.Reporting {
	/// <summary>
	/// Represents a section in a report definition.
	/// </summary>
	public interface IReportDefinitionSection {
		/// <summary>
		/// Gets the section title.
		/// </summary>
		string			SectionTitle	{ get; }
		/// <summary>
		/// Gets the section type.
		/// </summary>
		SectionType		SectionType		{ get; }
	};
}
