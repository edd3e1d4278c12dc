/*
 * Defines enums naming the kinds of flex table and the forms a date-time value can take.
 */
namespace Syrofen.Reporting {

	public enum FlexTableType {
		Project,
		Shared,
		Predefined,
		Default
	}

	public enum DateTimeType {
		DateAndTime,
		DateOnly,
		TimeOnly,

	}
}
