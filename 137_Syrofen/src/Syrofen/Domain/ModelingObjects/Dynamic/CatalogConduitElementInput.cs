/*
 * Holds the catalog conduit data of many elements as twenty-one dictionaries keyed by element id:
 * material and maker, shape, size and shape-specific dimensions, roughness settings and curve
 * point counts. Initialize stores them by reference and replaces any earlier set. Every accessor
 * then reads its own dictionary through Value, which gives the type's default for a null
 * dictionary, a missing id or a null entry. The defaults differ by accessor: null for the strings,
 * false for AvailableForDesign, 0 for the numbers and the value 0 for the two enums.
 */
using System.Collections;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	/// <summary>
	/// The catalog conduits' inputs (material, shape, size and roughness)
	/// keyed by element id, as SupportElementElementInput hands them on; a missing or null entry
	/// gives the type's default.
	/// </summary>
	public class CatalogConduitElementInput
	{
		private IDictionary catalogConduit_Materials;
		private IDictionary catalogConduit_AvailableForDesigns;
		private IDictionary catalogConduit_Manufacturers;
		private IDictionary catalogConduitShapes;
		private IDictionary catalogConduitRises;
		private IDictionary catalogConduitSpans;
		private IDictionary catalogConduitDiameters;
		private IDictionary trapezoidalChannelType_BottomWidths;
		private IDictionary trapezoidalChannelType_RightSideSlopes;
		private IDictionary trapezoidalChannelType_LeftSideSlopes;
		private IDictionary rectRoundChannelType_RectBottomRadiuss;
		private IDictionary rectTriangleChannelType_RectTriangleTriangleHeights;
		private IDictionary powerChannelType_PowerExponenets;
		private IDictionary pipeArchType_FullAreas;
		private IDictionary pipeArchType_BottomRadiuss;
		private IDictionary pipeArchType_CornerRadiuss;
		private IDictionary pipeArchType_TopRadiuss;
		private IDictionary pipeArchType_BottomDistances;
		private IDictionary catalogConduitRoughnessTypes;
		private IDictionary roughnessDepthCurveCounts;
		private IDictionary roughnessFlowCurveCounts;

		/// <summary>
		/// All twenty-one parameters are IDictionary and are matched only by position, so the call
		/// must list them in this order. A swap compiles, but it either reads one property's values
		/// as another's or throws InvalidCastException at read time when the value types differ.
		/// </summary>
		public void Initialize(IDictionary catalogconduit_material,IDictionary catalogconduit_availablefordesign,IDictionary catalogconduit_manufacturer,IDictionary catalogconduitshape,IDictionary catalogconduitrise,IDictionary catalogconduitspan,IDictionary catalogconduitdiameter,IDictionary trapezoidalchanneltype_bottomwidth,IDictionary trapezoidalchanneltype_rightsideslope,IDictionary trapezoidalchanneltype_leftsideslope,IDictionary rectroundchanneltype_rectbottomradius,IDictionary recttrianglechanneltype_recttriangletriangleheight,IDictionary powerchanneltype_powerexponenet,IDictionary pipearchtype_fullarea,IDictionary pipearchtype_bottomradius,IDictionary pipearchtype_cornerradius,IDictionary pipearchtype_topradius,IDictionary pipearchtype_bottomdistance,IDictionary catalogconduitroughnesstype,IDictionary roughnessdepthcurvecount,IDictionary roughnessflowcurvecount)
		{
			catalogConduit_Materials = catalogconduit_material;
			catalogConduit_AvailableForDesigns = catalogconduit_availablefordesign;
			catalogConduit_Manufacturers = catalogconduit_manufacturer;
			catalogConduitShapes = catalogconduitshape;
			catalogConduitRises = catalogconduitrise;
			catalogConduitSpans = catalogconduitspan;
			catalogConduitDiameters = catalogconduitdiameter;
			trapezoidalChannelType_BottomWidths = trapezoidalchanneltype_bottomwidth;
			trapezoidalChannelType_RightSideSlopes = trapezoidalchanneltype_rightsideslope;
			trapezoidalChannelType_LeftSideSlopes = trapezoidalchanneltype_leftsideslope;
			rectRoundChannelType_RectBottomRadiuss = rectroundchanneltype_rectbottomradius;
			rectTriangleChannelType_RectTriangleTriangleHeights = recttrianglechanneltype_recttriangletriangleheight;
			powerChannelType_PowerExponenets = powerchanneltype_powerexponenet;
			pipeArchType_FullAreas = pipearchtype_fullarea;
			pipeArchType_BottomRadiuss = pipearchtype_bottomradius;
			pipeArchType_CornerRadiuss = pipearchtype_cornerradius;
			pipeArchType_TopRadiuss = pipearchtype_topradius;
			pipeArchType_BottomDistances = pipearchtype_bottomdistance;
			catalogConduitRoughnessTypes = catalogconduitroughnesstype;
			roughnessDepthCurveCounts = roughnessdepthcurvecount;
			roughnessFlowCurveCounts = roughnessflowcurvecount;
		}

		/// <summary>
		/// Returns null, not an empty string, when no material is stored.
		/// </summary>
		public string CatalogConduit_Material(int id)
		{
			return Value<string>(catalogConduit_Materials, id);
		}

		public bool CatalogConduit_AvailableForDesign(int id)
		{
			// A missing or null entry reads as false.
			return Value<bool>(catalogConduit_AvailableForDesigns, id);
		}

		public string CatalogConduit_Manufacturer(int id)
		{
			return Value<string>(catalogConduit_Manufacturers, id);
		}

		/// <summary>
		/// With no entry this returns (CatalogConduitShapeEnum)0, not an error.
		/// </summary>
		public CatalogConduitShapeEnum CatalogConduitShape(int id)
		{
			return Value<CatalogConduitShapeEnum>(catalogConduitShapes, id);
		}

		public double CatalogConduitRise(int id)
		{
			return Value<double>(catalogConduitRises, id);
		}

		public double CatalogConduitSpan(int id)
		{
			return Value<double>(catalogConduitSpans, id);
		}

		public double CatalogConduitDiameter(int id)
		{
			return Value<double>(catalogConduitDiameters, id);
		}

		/// <summary>
		/// No accessor checks the shape, so the trapezoid's widths and slopes, and the other shape
		/// dimensions below, read as 0 for a conduit that has none stored; callers must pick the
		/// dimensions that match CatalogConduitShape.
		/// </summary>
		public double TrapezoidalChannelType_BottomWidth(int id)
		{
			return Value<double>(trapezoidalChannelType_BottomWidths, id);
		}

		public double TrapezoidalChannelType_RightSideSlope(int id)
		{
			return Value<double>(trapezoidalChannelType_RightSideSlopes, id);
		}

		public double TrapezoidalChannelType_LeftSideSlope(int id)
		{
			return Value<double>(trapezoidalChannelType_LeftSideSlopes, id);
		}

		public double RectRoundChannelType_RectBottomRadius(int id)
		{
			return Value<double>(rectRoundChannelType_RectBottomRadiuss, id);
		}

		public double RectTriangleChannelType_RectTriangleTriangleHeight(int id)
		{
			return Value<double>(rectTriangleChannelType_RectTriangleTriangleHeights, id);
		}

		public double PowerChannelType_PowerExponenet(int id)
		{
			return Value<double>(powerChannelType_PowerExponenets, id);
		}

		public double PipeArchType_FullArea(int id)
		{
			return Value<double>(pipeArchType_FullAreas, id);
		}

		public double PipeArchType_BottomRadius(int id)
		{
			return Value<double>(pipeArchType_BottomRadiuss, id);
		}

		public double PipeArchType_CornerRadius(int id)
		{
			return Value<double>(pipeArchType_CornerRadiuss, id);
		}

		public double PipeArchType_TopRadius(int id)
		{
			return Value<double>(pipeArchType_TopRadiuss, id);
		}

		public double PipeArchType_BottomDistance(int id)
		{
			return Value<double>(pipeArchType_BottomDistances, id);
		}

		/// <summary>
		/// When no roughness type is stored, the default is the enum value 0.
		/// </summary>
		public CatalogConduitRoughnessTypeEnum CatalogConduitRoughnessType(int id)
		{
			return Value<CatalogConduitRoughnessTypeEnum>(catalogConduitRoughnessTypes, id);
		}

		/// <summary>
		/// The two curve counts are plain ints; a missing entry reads as 0 points.
		/// </summary>
		public int RoughnessDepthCurveCount(int id)
		{
			return Value<int>(roughnessDepthCurveCounts, id);
		}

		public int RoughnessFlowCurveCount(int id)
		{
			return Value<int>(roughnessFlowCurveCounts, id);
		}

		/// <summary>
		/// This is the same lookup as in the aquifer input: the int id is the key, and for value
		/// types the cast unboxes, so an entry must hold exactly T. A boxed int under a double
		/// accessor throws InvalidCastException, and so does a non-string object under a string
		/// accessor.
		/// </summary>
		private static T Value<T>(IDictionary values, int id)
		{
			if (values != null && values.Contains(id) && values[id] != null)
				return (T)values[id];
			return default(T);
		}
	}
}
