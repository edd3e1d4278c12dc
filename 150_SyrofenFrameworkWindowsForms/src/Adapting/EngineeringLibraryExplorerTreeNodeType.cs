namespace Syrofen.Framework.Windows.Forms.Adapting
{
	/// <summary>
	/// The kinds of node of the engineering library explorer tree. A node model's Type holds one
	/// of these; the library dialog's select button is offered for the kinds its caller names.
	/// </summary>
	public enum EngineeringLibraryExplorerTreeNodeType
	{
		Root,
		Library,
		Folder,
		EngineeringReference,
		AuxilliaryLibraries,
		Catalog,
		Component,
		Curve,
		CurveNumberDetail,
		Data,
		DimensionlessRainfallCurve,
		Element,
		Engineering,
		EngineeringElement,
		EngineeringLibrary,
		EngineeringLibraryFile,
		EngineeringLibraryModule,
		EngineeringMaterialElementElement,
		FavoritesRootNode,
		Gutter,
		ImportedEngineeringLibrary,
		Item,
		LibraryManning,
		LibraryObject,
		LiquidElement,
		LocalEngineeringLibrary,
		ManningsCoefficientTypeLibrary,
		Material,
		MaterialLibrary,
		MaterialLibraryCoefficients,
		Reference,
		ReferenceElement,
		ReferenceObject,
		Scenario,
		Section,
		ShowConnectToCurrent,
		StandardLibraries,
		StdLibEngineeringReference,
		XmlDirectory,
		XmlDocument,
		XmlElement,
		ddf,
		ddt
	}
}
