using Syrofen.Support.Support;
/// <summary>
/// UserDefined is 0, so an unset field reads as user defined rather than catalog.
/// </summary>
public enum InletGutterTypeEnum
{
	UserDefined,
	CatalogGutter,
        // Members that 076's input creators and validation name.
        CatalogInletGutterType = 76000,
        // The inlet gutter kind 204's element editor base names.
        NotANodeInlet = 20600
}
