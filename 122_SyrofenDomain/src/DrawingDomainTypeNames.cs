namespace Syrofen.Domain
{
	// Other names of element, support element, alternative and field type ids, and of stored
	// field values, as the drawing domain (part 142) names them. The negative ids are element
	// types no data set here has.

	public enum ElementTypes
	{
		Customer = (int)DomainElementType.CustomerNodeElementManager,
		JunctionNode = (int)DomainElementType.IdahoJunctionElementManager,
		PressurePipe = (int)DomainElementType.IdahoPipeElementManager,
		CollectionJunctionNode = -1437,
		MinorLoss = -1438,
		GutterElement = -1439,
		// The SCADA element and the tap node, whose element symbology editors (217) name them here.
		Scada = (int)DomainElementType.ScadaElementManager,
		Tap = (int)DomainElementType.TapNodeElementManager
	}

	/// <summary>
	/// The elements' boolean is-active flags are fields of the active-topology alternative type.
	/// </summary>
	public enum FieldTypes
	{
		Boolean = (int)AlternativeType.HMIActiveTopologyAlternative
	}

	/// <summary>
	/// The standard alternative types by name: where the elements lie and how they connect.
	/// </summary>
	public static class DataSetName
	{
		public const string HmiDataSetGeometry = "HmiDataSetGeometry";
		public const string HMIDataSetTopology = "HMIDataSetTopology";
	}

	public enum HmAlternativeID
	{
		HMIDataSetTopology = (int)AlternativeType.HMIDataSetTopologyAlternative,
		HMIActiveTopology = (int)AlternativeType.HMIActiveTopologyAlternative
	}

	/// <summary>
	/// The alternative types a scenario is asked for: its base (topology) and active topology.
	/// </summary>
	public enum AlternativeSubType
	{
		Base = (int)AlternativeType.HMIDataSetTopologyAlternative,
		ActiveTopology = (int)AlternativeType.HMIActiveTopologyAlternative
	}

	/// <summary>
	/// The standard alternative types an element's fields are asked for by: where it lies (View)
	/// and how it connects (Map).
	/// </summary>
	public enum DomainAction
	{
		View = (int)AlternativeType.HmiDataSetGeometryAlternative,
		Map = (int)AlternativeType.HMIDataSetTopologyAlternative
	}

	public enum DomainSupportElementType
	{
		TimeSeries = (int)SupportElementType.TimeSeriesElementManager
	}

	public enum DomainElementTypeConstants
	{
		SteadyStateDemandJunction = -1440,
		ModifiedDemandJunction = -1441,
		// Link kinds 101's result connection gives a flow direction for beside conduits (storm
		// conduits, culverts and weirs).
		StormConduit = -101001, Culvert = -101002, Weir = -101003,
		// The isolation valve, as 217's isolation valve reference action names it.
		ISOLATIONVALVE = (int)DomainElementType.PressureIsolationValveElementManager,
		// The inlet and outlet kinds 077's result broker base keeps out of the result file check: the domain element types of those names.
		Inlet = (int)DomainElementType.Inlet, Outlet = (int)DomainElementType.Outlet,
		// The network element kind whose attribute changes 204's element editor base watches for the active solver.
		NetworkElement = -204001
	}

	public enum ExtendedElementType
	{
		IdahoPipeStats = -1442
	}

	/// <summary>
	/// A conduit's ConduitShape value, as the storm-sewer data sets store it (circular 2, egg 7,
	/// irregular channel 23).
	/// </summary>
	public enum ConduitShapeType
	{
		RegularRound = 2,
		RegularEggShape = 7,
		Irregular = 23
	}

	/// <summary>
	/// A catalog conduit's CatalogConduitShape value, as the storm-sewer catalogs store it
	/// (circular 0, pipe arch 1, irregular closed section 2); the catalogs have no ellipse.
	/// </summary>
	public enum CatalogConduitShape
	{
		Circular = 0,
		CustomArchular = 1,
		CustomPipe = 2,
		CustomHorizontalEllipse = -1
	}
}

namespace Syrofen.Domain.ControlActions
{
	/// <summary>
	/// A control action's ControlActionType value (the pressure engine's: simple 0).
	/// </summary>
	public enum ControlType
	{
		SimpleControlAction = 0
	}
}

namespace Syrofen.Domain.Conditions
{
	/// <summary>
	/// A control condition's ConditionType value: a composite condition (1) joins others.
	/// </summary>
	public enum ConditionType
	{
		Composite = 1
	}
}
