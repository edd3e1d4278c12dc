using Syrofen.Support.Support;
/// <summary>
/// UserDefined is 0, so an unset field reads as user defined rather than catalog.
/// </summary>
public enum InletGutterTypeEnum
{
	UserDefined,
	CatalogGutter
}
