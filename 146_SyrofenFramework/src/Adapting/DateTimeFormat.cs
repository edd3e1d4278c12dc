namespace Syrofen.Framework.Adapting
{
	public enum DateTimeFormat 
	{
		Date,
		Time,
		Custom, Short = Date, ShortDate = Date, ShortTime = Time, ShortDateFormat = Date, ShortTimeFormat = Time, CustomFormat = Custom, Default = Date
	}
}
