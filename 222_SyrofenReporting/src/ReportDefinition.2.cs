namespace Syrofen.Reporting {

	/// <summary>
	/// This enum selects which flex table collection a section refers to.
	/// </summary>
	public enum FlexTableType {
		Project,
		Shared,
		Predefined,
		Default,

		// Another name the custom report editor (223) uses.
		CUSTOM = Project
	}

	public enum DateTimeType {
		DateAndTime,
		DateOnly,
		TimeOnly,

	}
}
