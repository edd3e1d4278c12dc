/*
 * Ways a date/time field can be shown: as a date, as a time, or in a custom format.
 */
namespace Syrofen.Framework.Adapting
{
	public enum DateTimeFormat 
	{
		Date,
		Time,
		Custom,
	}
}
