/*
 * Holds string constants whose values all carry an HMI prefix that the identifiers lack, so any
 * lookup must use the constant's value, not the member name.
 */
namespace Syrofen.Domain
{
	/// <summary>
	/// Standard Product Attribute(s) For Domain
	/// </summary>
	public struct StandardExtendedProperty
	{
		public const string CoreSchemaVersion = "HMICoreSchemaVersion";
		public const string CoreSchemaCreationDate = "HMICoreSchemaCreationDate";
		public const string NumberOfOpensSinceLastCompact = "HMINumberOfOpensSinceLastCompact";
		public const string TotalNumberOfOpens = "HMITotalNumberOfOpens";
		public const string SuccessfulClose = "HMISuccessfulClose";
		public const string UIMetaDataExpiringVersion = "HMIUIMetaDataExpiringVersion";
	}
}
