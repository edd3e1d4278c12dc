using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;

using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;


namespace Syrofen.Idaho.Importer.Epanet
{
	#region EpanetDateTimeDataTransformation
	//===================================================================================================
	/// <summary>This transformation performs the following: 
	/// Converts the date/time from epanet format to a usable format.
	/// <para>Example of the input strings: 2:00, 2:00:00, 2, 2.52, 2.5
	/// <BR/> Example of the output times: 2:00:00, 2:00:00, 2:00:00, 2:52:00, 2:00:00
	/// </para>
	/// </summary>
public class EpanetDateTimeDataTransformation : DataTransformationBase
{
	/// <summary>
	/// Input may be "2", "2.5", "2.52" or a colon form; all are normalised to a colon form before
	/// parsing.
	/// </summary>
	public EpanetDateTimeDataTransformation(Support.Support.IField field, IDictionary fieldAttributes,
		DataExchangeBase importer)
		: base(field, fieldAttributes, importer)
	{}

	protected override object TransformValueImpl( DataTransformationContext context, object sourceValue )
	{
		// A null source maps to a database null rather than a default time.
		if( sourceValue == null )
			return DBNull.Value;

		// Non-string values fall through and are returned unchanged.
		string readStr = sourceValue as string;		// Assume it is a string initially

		if( readStr != null )
		{
			string dateTimeStr = readStr;

			int decIndex = readStr.IndexOf( "." );
			int dblPtIndex = readStr.IndexOf( ":" );

			// Try to handle the 2.5 case
			if( decIndex >= 0 )
			{
				// A decimal with no colon is read as hours and two digits of minutes, not as a
				// fraction of an hour.
				if( dblPtIndex < 0 )		// If the string has a ':', try to parse it directly
				{
					// Convert string to a date format: if the string is 2.525546, the result is 2:52:00
					string minStr;
					// Only the first two digits after the point become minutes: "2.525546" gives
					// "2:52", while "2.5" has too few digits and gives "2:00".
					if( readStr.Length >= decIndex + 3 )
						minStr = readStr.Substring( decIndex + 1, 2 );	// If string form is 2.52, the result is 2:52:00
					else
						minStr = "00";					// If string form is 2.0, the result is 2:00:00

					// Only the part before the point is kept as the hour.
					dateTimeStr = readStr.Substring( 0, decIndex ) + ":" + minStr;
				}

			}
			else if( dblPtIndex < 0 )			// String of form 2 = 2:00:00
			{
				// A bare hour such as "2" becomes "2:00".
				dateTimeStr = readStr + ":00";
			}

			// The date part is fixed at 1 January 2000; only the time of day carries meaning.
			DateTime output = new DateTime( 2000, 1, 1 );
			// Invariant culture keeps parsing independent of the machine's locale settings.
			if( !DateTime.TryParse( dateTimeStr, CultureInfo.InvariantCulture, DateTimeStyles.None, out output ) )
			{
				string[] args = { (string) m_fieldAttributes[ "sourcesection" ], dateTimeStr };
				m_importer.AddWarningUserNotification(
					context.ElementID, "hwde.error.InvalidDateTimeValue", args, "epanetImporter.info.SourceKey" );
				// TryParse sets its out value to MinValue on failure, so the fixed default date
				// has to be restored after the warning.
				output = new DateTime( 2000, 1, 1 );
			}
			return output;
		}
		return sourceValue;
	}
}
#endregion

	#region EpanetDemandAdjustmentsDataTransformation
	//===================================================================================================
	/// <summary>	This transformation performs the following:
		/// Converts the list of values to demand.  
		/// <para>INP - DEMAND	Output - [ (Base Demand, Adjusted Pattern ID), (Base Demand, Adjusted Pattern ID), (...etc), ...]
		/// <BR/> Ex. 100 Output - [ (100, 1) ]
		/// </para>
		///	The content contains list(s) of itself.  First item is the base demand, the rest are adjustments.
		/// This transformation will add the base demand first followed by the adjustments.
		/// </summary>
	public class EpanetDemandAdjustmentsDataTransformation : CollectionDataTransformationBase
	{
		public EpanetDemandAdjustmentsDataTransformation( Support.Support.IField field, IDictionary fieldAttributes,
			DataExchangeBase importer )
			: base(field, fieldAttributes, importer)
		{}

		/// <summary>
		/// A single demand string becomes one row holding only the base demand, with no pattern
		/// column; the base class builds the collection from it.
		/// </summary>
		protected override object TransformValueImpl(
			DataTransformationContext context, object sourceValue )
		{
			IList tempList = new ArrayList();
			tempList.Add( new object[] { 
			double.Parse( (string) sourceValue, CultureInfo.InvariantCulture ) } );
				
			return base.TransformValueImpl( context, tempList );
		}
	}
	#endregion
	
	#region EpanetDemandsDataTransformation
	/// <summary>This transformation performs the following:
	/// Converts the list of values to demand.  
	/// <para>INP - JUNCTIONS	Output - (Base Demand, Pattern ID)
	/// <BR/> Ex. 100 Output - (100, 1)
	/// CXD - Demands
	/// </para>
	/// </summary>
public class EpanetDemandsDataTransformation : CrossElementCollectionDataTransformationBase
{
	// Members:

	int m_defaultSourcePatternID;

	// Constructors:

	public EpanetDemandsDataTransformation( Support.Support.IField field, IDictionary fieldAttributes,
		DataExchangeBase importer )
		: base(field, fieldAttributes, importer)
	{
		// The default pattern comes from the "pattern" keyword of the Options section and is read
		// once per transformation.
		EpanetImporterDataSource importerDataSource = (EpanetImporterDataSource) m_importer.ImporterDataSource;

		OptionsItem optionsItem = (OptionsItem)
			importerDataSource.ReadKeyword( "pattern", 0, importerDataSource.GetValuesForSection( "Options" ), null );

		// Zero means no default pattern, and it is mapped to null wherever it is used.
		m_defaultSourcePatternID = 0;	// 0 will not match any pattern
		if( optionsItem != null )
			m_defaultSourcePatternID = EpanetImporterDataSource.GetID( "PatternID", optionsItem.Value );

	}

			// Methods:
	#region TransformValueImpl
	protected override object TransformValueImpl( DataTransformationContext context, object sourceValue )
	{
		IList valuesToAssign = (IList) sourceValue;
		if( valuesToAssign == null )
			valuesToAssign = new ArrayList();

		EpanetImporterDataSource importerDataSource = (EpanetImporterDataSource) m_importer.ImporterDataSource;

		// In the case there are no multi demands, the junction section was not read for demands.
		if( valuesToAssign.Count == 0 )	// Fall back to the junction's base demand, if it has one
		{
			// With no demand rows, the junction's own base demand is used instead.
			JunctionsItem junctionsItem = 
				importerDataSource.GetNodeSectionItem( context.OldElementID ) as JunctionsItem;
			// Demands whose magnitude is 0.0001 or less are treated as zero and no row is added.
			if( junctionsItem != null && Math.Abs(junctionsItem.BaseDemand) > 0.0001 )
			{
				string patternIssue = junctionsItem.PatternID;

				valuesToAssign.Add( new object[] { junctionsItem.BaseDemand 
													    , patternIssue != null 
													      ? EpanetImporterDataSource.GetID( "PatternID", patternIssue ) 
													      : m_defaultSourcePatternID != 0 ? (ValueType) m_defaultSourcePatternID : null 
													 } );
			}
		}				// Otherwise, handle the pattern defaults
		else 
		{
			// Rows without a pattern take the default pattern, or null when there is none; named
			// patterns are mapped to their IDs.
			ValueType defaultPatternID = m_defaultSourcePatternID != 0 ? m_defaultSourcePatternID : null;
			for( int i = 0; i < valuesToAssign.Count; i++ )
			{
				// Each row is changed in place, so the list passed in is modified.
				object[] demand = (object[]) valuesToAssign[i];
				if( demand[1] == null )
					demand[1] = defaultPatternID;
				else
					demand[1] = EpanetImporterDataSource.GetID( "PatternID", (string) demand[1] );
			}
		}
		return base.TransformValueImpl( context, valuesToAssign );
	}
	#endregion
}
#endregion

	#region EpanetDiameterUnitsDataTransformation
/// <summary>
/// Pipe diameters are read in millimetres for SI input and in inches otherwise.
/// </summary>
public class EpanetDiameterUnitsDataTransformation : EpanetUnitizedDataTransformation
{
	public EpanetDiameterUnitsDataTransformation( Support.Support.IField field, IDictionary fieldAttributes,
		DataExchangeBase importer )
		: base(field, fieldAttributes, importer)
	{
		EpanetImporterDataSource epanetImporterDataSource = (EpanetImporterDataSource) m_importer.ImporterDataSource;
		m_fromUnit = epanetImporterDataSource.UnitsAreSI() ? Support.Units.Unit.Millimeters : Support.Units.Unit.Inches;
	}
}
#endregion
	
	#region EpanetDiffusivityValueDataTransformation
	/// <summary>This transformation converts the source diffusivity value to
		/// the value used by the hydraulic engine.
		/// </summary>
public class EpanetDiffusivityValueDataTransformation : DataTransformationBase
{
	public EpanetDiffusivityValueDataTransformation( Support.Support.IField field, IDictionary fieldAttributes,
		DataExchangeBase importer )
		: base(field, fieldAttributes, importer)
	{}

	protected override object TransformValueImpl( DataTransformationContext context, object sourceValue )
	{
		if( sourceValue != null )
		{
			// Multiplies the source value by the engine's factor, so 100 gives 1.3e-6; a null
			// source gives 0.
			double diffusivityValue = Convert.ToDouble( sourceValue, CultureInfo.InvariantCulture );
			// Conversion taken from the engine.
			return diffusivityValue * 1.3e-8;
		}
		
		return 0.0;
	}
}
#endregion

	#region EpanetEngineCompatibilityDataTransformation
	/// <summary>	This transformation performs the following:
		/// Returns 3 when the source value is empty, otherwise 2.
		/// </summary>
public class EpanetEngineCompatibilityDataTransformation : DataTransformationBase
{
	public EpanetEngineCompatibilityDataTransformation( Support.Support.IField field, IDictionary fieldAttributes,
		DataExchangeBase importer )
		: base(field, fieldAttributes, importer)
	{}

	protected override object TransformValueImpl( DataTransformationContext context, object sourceValue )
	{
		// The source value must be a non-null string; an empty string gives 3 and any other value
		// gives 2.
		return ((string)sourceValue).Equals( String.Empty ) ? 3 : 2;
	}
}
#endregion
	
	#region EpanetEnumeratedDataTransformation
public class EpanetEnumeratedDataTransformation : GenericEnumeratedDataTransformation
{
	public EpanetEnumeratedDataTransformation( Support.Support.IField field, IDictionary fieldAttributes,
		DataExchangeBase importer )
		: base(field, fieldAttributes, importer)
	{}

	#region TransformValueImpl
	/// <summary>
	/// Keys are matched in upper case; a whole number that is not a key is passed on as an integer.
	/// </summary>
	protected override object TransformValueImpl( DataTransformationContext context, object sourceValue )
	{
		string srcAsStr = sourceValue as string;
		if( srcAsStr != null )
			sourceValue = srcAsStr.ToUpper( );

		if( !m_enumMembersDic.Contains( sourceValue )
		    && StringLibrary.IsWholeNumber( srcAsStr, CultureInfo.InvariantCulture.NumberFormat ) )
				sourceValue = Int32.Parse( srcAsStr, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat );
		
		return base.TransformValueImpl( context, sourceValue );
	}
	#endregion
}
#endregion
	
	#region EpanetGeometryPointDataTransformation
	/// <summary>	This transformation performs the following:	
		/// Converts the INP coordiantes to geometry feet/
		/// Based on the Unit type, it will convert the x, y into Geometry Feet.	Feet(no conv) ; Meters(apply conversion)
		/// <para>INP - COORDINATES	Output - Icms, NODE,, X, COORDX, ,Geometry Feet
		/// <BR/> Ex. 100 Output - (100, 100) in Feet
		/// </para>
		/// </summary>
public class EpanetGeometryPointDataTransformation : DataTransformationBase, IUnitizedDataTransformation
{
				// Members:

	private bool m_isSIunits;

				// Constructors:
	public EpanetGeometryPointDataTransformation( Support.Support.IField field, IDictionary fieldAttributes,
		DataExchangeBase importer )
		: base(field, fieldAttributes, importer)
	{
		// Any length unit other than feet counts as SI.
		m_isSIunits = ( ( EpanetImporterDataSource )m_importer.ImporterDataSource ).GetStorageUnit( Support.Units.Dimension.Length )
			== Support.Units.Unit.Feet ? false : true;		// The point is given in feet, whichever units the file uses.
		((Syrofen.Domain.IUnitizedField) m_field).WorkingUnitIndex = Support.Units.UnitConversionManager.UnitIndex.Feet;
	}

	#region GetDisplayUnit
	/// <summary> Returns meters for SI source units, otherwise feet.
		/// </summary>
	public virtual Support.Units.Unit GetDisplayUnit()
	{
		return m_isSIunits ? Support.Units.Unit.Meters : Support.Units.Unit.Feet;
	}
	#endregion
	
			// Methods:
	#region TransformValueImpl
	protected override object TransformValueImpl( DataTransformationContext context, object sourceValue )
	{
		double[] vertex = (double[]) sourceValue;

		// A missing or short vertex becomes the origin (0, 0).
		if( vertex == null || vertex.Length < 2 )	// Generic to call up here for whoever else might be using it.
		{
			vertex = new double[2];
			vertex[ 0 ] = 0.0;
			vertex[ 1 ] = 0.0;
		}

		if( m_isSIunits )
		{
			// Converts metres to feet, so 100 m gives about 328.08 ft.
			vertex[ 0 ] = Support.Units.Unit.Feet.ConvertFrom( vertex[ 0 ], Support.Units.Unit.Meters );
			vertex[ 1 ] = Support.Units.Unit.Feet.ConvertFrom( vertex[ 1 ], Support.Units.Unit.Meters );
		}

		GeometryPoint convertedPoint = new GeometryPoint( vertex[0], vertex[1] );

		return convertedPoint;
	}
	#endregion
}
#endregion

	#region EpanetGeometryPolylineDataTransformation
	/// <summary>	This transformation performs the following:	
		/// Converts the INP coordiantes to geometry feet/
		/// Based on the Unit type, it will convert the x, y into Geometry Feet.	Feet(no conv) ; Meters(apply conversion)
		/// <para>INP - COORDINATES	Output - Icms, NODE,, X, COORDX, ,Geometry Feet
		/// <BR/> Ex. 100 Output - (100, 100) in Feet
		/// </para>
		/// </summary>
public class EpanetGeometryPolylineDataTransformation : DataTransformationBase, IUnitizedDataTransformation
{
	// Members:
	
	private bool m_isSIunits;

			// Constructors:
	public EpanetGeometryPolylineDataTransformation( Support.Support.IField field, IDictionary fieldAttributes,
		DataExchangeBase importer )
		: base(field, fieldAttributes, importer)
	{
		m_isSIunits = ( ( EpanetImporterDataSource )m_importer.ImporterDataSource )
			.GetStorageUnit( Support.Units.Dimension.Length ) == Support.Units.Unit.Feet ? false : true;		// The points are given in feet, whichever units the file uses.
		((Syrofen.Domain.IUnitizedField) m_field).WorkingUnitIndex = Support.Units.UnitConversionManager.UnitIndex.Feet;
	}

	#region GetDisplayUnit
	/// <summary> Returns meters for SI source units, otherwise feet.
	/// </summary>
	public virtual Support.Units.Unit GetDisplayUnit()
	{
		return m_isSIunits ? Support.Units.Unit.Meters : Support.Units.Unit.Feet;
	}
	#endregion
	
		// Methods: 
	#region TransformValueImpl
	protected override object TransformValueImpl( DataTransformationContext context, object sourceValue )
	{
		// The result has the start node, then each vertex, then the end node, so it holds two more
		// points than the list.
		IList srcList = (IList) sourceValue;
		if( srcList == null ) srcList = new ArrayList( );

		EpanetImporterDataSource epanetImporterDataSource = (EpanetImporterDataSource) m_importer.ImporterDataSource;

		// Need to check for the coordiantes that match bsed on the source pipe(start) and destination pipe(end)
		GeometryPoint[] geometryPoints = new GeometryPoint[ srcList.Count + 2 ];

		// Gather Data
		PipesItem pipesItem = (PipesItem)
			epanetImporterDataSource.GetSectionItem( "PIPES", context.OldElementID );
		// Node coordinates are stored without conversion, unlike the intermediate vertices, and a
		// node with no coordinates leaves a null entry.
		CoordinatesItem geoStart = (CoordinatesItem)
			epanetImporterDataSource.GetSectionItem( "COORDINATES", 
				epanetImporterDataSource.GetNodeID( pipesItem.StartNodeID ) );
		if( geoStart != null )
		{
			double[] cooridantes = geoStart.Coordinates;
			if( cooridantes != null )
			{
				geometryPoints[ 0 ] = 
					new GeometryPoint( cooridantes[ 0 ], cooridantes[ 1 ] );
			}
		}

		CoordinatesItem geoEnd = (CoordinatesItem)
			epanetImporterDataSource.GetSectionItem( "COORDINATES", 
				epanetImporterDataSource.GetNodeID( pipesItem.EndNodeID ) );
		if( geoEnd != null )
		{
			double[] cooridantes = geoEnd.Coordinates;
			if( cooridantes != null )
			{
				geometryPoints[ geometryPoints.Length - 1 ] = 
					new GeometryPoint( cooridantes[ 0 ], cooridantes[ 1 ] );
			}
		}

		for( int x = 0; x < srcList.Count; x++ )
		{
			// Each list item is an object array whose first element is an [x, y] array, converted
			// in place.
			double[] vertices = (double[]) ((object[]) srcList[ x ])[ 0 ];
			Debug.Assert( vertices.Length == 2 );

			if( m_isSIunits )
			{
				vertices[ 0 ] = Support.Units.Unit.Feet.ConvertFrom( vertices[ 0 ], Support.Units.Unit.Meters );
				vertices[ 1 ] = Support.Units.Unit.Feet.ConvertFrom( vertices[ 1 ], Support.Units.Unit.Meters );
			}

			GeometryPoint point = new GeometryPoint( vertices[0], vertices[1] );

			geometryPoints[ x + 1 ] = point;
		}

		return geometryPoints;
	}
	#endregion
}
#endregion

	#region EpanetGPVHeadlossCurveDataTransformation
public class EpanetGPVHeadlossCurveDataTransformation : DataTransformationBase
{
	// Fields:
	int m_defaultSourcePatternID;

	// Constructors:

	public EpanetGPVHeadlossCurveDataTransformation( Support.Support.IField field, IDictionary fieldAttributes,
		DataExchangeBase importer )
		: base(field, fieldAttributes, importer)
	{}
	
	// Methods:
	
	#region TransformValueImpl
	protected override object TransformValueImpl( DataTransformationContext context, object sourceValue )
	{	// Gather source headloss curve from epanet curves section based on the current sourceID
		EpanetImporterDataSource importerDataSource = (EpanetImporterDataSource) m_importer.ImporterDataSource;
		IDictionary curveSection = importerDataSource.GetSectionByCollectionDic( "Curves" );

		int curveSourceID = EpanetImporterDataSource.GetID( "CurveID", (string) sourceValue );
		// Curves are looked up by the ID mapped from the curve name.
		IList headlossCurve = (IList) curveSection[ curveSourceID ];

		// A missing curve raises a warning; an empty curve returns a database null without any
		// warning.
		if( headlossCurve == null )
			m_importer.AddWarningUserNotification( context.ElementID,
				"hwde.warning.GPVHeadlossCurveNotFound", new string[] { (String) sourceValue },
				"hwde.info.SourceKey" );
		else if( headlossCurve.Count > 0 )
		{
			ISupportElementManager gpvHeadlossCurveManager =
				m_importer.DomainDataSet.SupportElementManager( (int) SupportElementType.GpvHeadlossCurveElementManager );
			IEditField gpvHeadlossFlowCurve = (IEditField) gpvHeadlossCurveManager.SupportElementField( "GpvHeadlossFlowCurve" );
			IEditField label = (IEditField) gpvHeadlossCurveManager.ModelingElementField( "Label" );

			// Create a new element
			int listIndex = gpvHeadlossCurveManager.Add();

			// Assign a label to the element
			label.SetValue( listIndex, listIndex.ToString( CultureInfo.InvariantCulture ) );

			// Building a gpv headloss curve
			ICollectionFieldListManager theCollectingElement =
				((ICollectionField) gpvHeadlossFlowCurve).GetEmptyCollectionFieldListManager();

			IEditField gpvFlowField = (IEditField) theCollectingElement.Field( "GpvHeadlossFlowCurve_GpvFlow" );
			IEditField gpvHeadlossField = (IEditField) theCollectingElement.Field( "GpvHeadlossFlowCurve_GpvHeadloss" );

			// Assign the source curve in the source units (LPS vs. L)
			Support.Units.Unit flowUnit = importerDataSource.GetStorageUnit( Support.Units.Dimension.Flow );
			// The working units are set to the source units so the stored X and Y values are read
			// without conversion.
			Support.Units.Unit lengthUnit = importerDataSource.GetStorageUnit( Support.Units.Dimension.Length );

			((IUnitizedField)gpvFlowField).WorkingUnitIndex =
				Support.Units.UnitConversionManager.Current.UnitIndexFor( flowUnit );

			((IUnitizedField)gpvHeadlossField).WorkingUnitIndex = 
				Support.Units.UnitConversionManager.Current.UnitIndexFor( lengthUnit );

			for( int x = 0; x < headlossCurve.Count; x++ )
			{
				CurvesItem curvesItem = (CurvesItem) headlossCurve[ x ];
				
				double flowValue = curvesItem.X;
				double headlossValue = curvesItem.Y;

				int flowItemIndex = theCollectingElement.Add();

				gpvFlowField.SetValue( flowItemIndex, flowValue );
				gpvHeadlossField.SetValue( flowItemIndex, headlossValue );
			}
			gpvHeadlossFlowCurve.SetValue( listIndex, theCollectingElement );

			// The caller receives the index of the new curve element.
			return listIndex;
		}
		return DBNull.Value;
	}
	#endregion
}
#endregion
}
