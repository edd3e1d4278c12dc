using Syrofen.Support.Support;
/// <summary>
/// Members take implicit values from 0 in declared order, so a new member goes at the end to keep
/// stored values stable.
/// </summary>
public enum GutterPhysical_GutterLinkGutterTypeEnum
{
	UserDefined,
	CatalogGutter,
	DerivedFromStartInlet,
        // The gutter link kind 204's element editor base names.
        NotGutterLink = 20600
}
