/*
 * Abstract table editor model for a two-column rating table of pond water surface elevation
 * against flow Q, with both fields read from the collection field list manager. The constructor
 * stores a series label, and GraphModel later uses that label to name its line series. Both field
 * definitions are built read-only with a default of 0.0. This class adds no column definitions of
 * its own. Sorting is enabled: GetFieldToSort names the elevation field, and ApplySort rebuilds
 * the collection so its rows follow the order of the IDs it is given.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.EditorModel.Collections.Components.Hydraulics
{
	public abstract class CompositeStructureRatingCurveTableEditorModelBase : StormSewerCollectionElementTableEditorModelBase
	{
		#region Variables
		/// <summary>
		/// Label for the graph's line series. It is set only in the constructor and read only
		/// through TailwaterElevationSeriesLabel.
		/// </summary>
		string m_stringTailwaterElevationSeriesLabel;
		#endregion
		
		#region Constructors
		/// <summary>
		/// Initializing Constructor
		/// </summary>
		public CompositeStructureRatingCurveTableEditorModelBase(
			ICollectionFieldListManager aicflm, 
			string stringName, 
			NumericPresentationManager anpm,
			string tailwaterElevationSeriesLabel)
			: base(aicflm, stringName, anpm)
		{
			m_stringTailwaterElevationSeriesLabel = tailwaterElevationSeriesLabel;
		}
		#endregion
		
		#region Graph

		/// <summary>
		/// Assigns the current GraphFieldDefinitions() to the graph model, clears its series list,
		/// and then adds one line series named by the stored label over those definitions. Because
		/// Clear runs first, the Count == 0 check passes whenever Clear has emptied the list.
		/// </summary>
		public override IGraphModel GraphModel()
		{
			NewGenericCollectionGraphModel().GraphFieldDefinitions = GraphFieldDefinitions();

			NewGenericCollectionGraphModel().GraphSeriesModels.Clear();

			if (NewGenericCollectionGraphModel().GraphSeriesModels.Count == 0)
			{
				NewGenericCollectionGraphModel().GraphSeriesModels.Add(
					new ThinkLineSeriesModel(
						TailwaterElevationSeriesLabel, ChartType.Line,
						NewGenericCollectionGraphModel().GraphFieldDefinitions));
			}
			return NewGenericCollectionGraphModel();
			
		}

		private string TailwaterElevationSeriesLabel
		{
			get { return this.m_stringTailwaterElevationSeriesLabel; }
		}
		
		#endregion

		#region Proteted Interface
		public override bool SupportsSorting 
		{ 
			get
			{
				return true;
			}
		}

		protected override void InitializeFieldDefinitions()
		{
			Syrofen.Support.Support.IField ifield;
			
			// Turns SortPoints off on the graph model before the field definitions are built.
			NewGenericCollectionGraphModel().SortPoints = false;

			ifield = CollectionFieldListManager.Field("OutletStructureRatingCurve_PondWaterSurfaceElevation");
			// Elevation's number formatter is looked up by the formatter name of the field's own
			// domain type. The definition just added is the last element, so the cast on Count-1
			// reaches it and marks it as not accepting set values.
			FieldDefinitions.Add(
				new UnitizedDomainFieldDefinition(
				this, ifield, ifield.Name, 0.0,
				NumericPresentationManager[(ifield as IDomainField).FieldType.NumericFormatterName]));
			((UnitizedDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).SetSupportsSetValues(false);

			// The flow definition follows the same pattern and is also made read-only.
			ifield = CollectionFieldListManager.Field("OutletStructureRatingCurve_Q");
			FieldDefinitions.Add(
				new UnitizedDomainFieldDefinition(
				this, ifield, ifield.Name, 0.0,
				NumericPresentationManager[(ifield as IDomainField).FieldType.NumericFormatterName]));

			((UnitizedDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count-1]).SetSupportsSetValues(false);
		}

		protected override void InitializeColumnDefinitions()
		{}
		#endregion

		#region Sorting Requirement for StormSewerCollectionElementTableEditorModelBase
		/// <summary>
		/// Elevation is the field the sort keys on.
		/// </summary>
		protected override IField GetFieldToSort(ICollectionFieldListManager acollectionmanager)
		{
			return acollectionmanager.Field("OutletStructureRatingCurve_PondWaterSurfaceElevation");
		}

		/// <summary>
		/// Copies every row's elevation and flow into arrays, clears the collection, then adds one
		/// new row per ID and writes the values back in ahmidcollection order. Example: IDs [7, 3]
		/// with elevations 12.0 and 10.5 produce two new rows holding 12.0 and then 10.5.
		/// </summary>
		protected override ICollectionFieldListManager ApplySort(ICollectionFieldListManager acollectionmanager, HmIDCollection ahmidcollection)
		{
						
			double[] adElevation = new double[ahmidcollection.Count];
			double[] adFlow = new double[ahmidcollection.Count];
			
			//Grab pond Elevation
			IEditField ifieldElevation = acollectionmanager.Field("OutletStructureRatingCurve_PondWaterSurfaceElevation") as IEditField;
			IEditField ifieldFlow = acollectionmanager.Field("OutletStructureRatingCurve_Q") as IEditField;			

			//Grab values
			for (int i=0; i < ahmidcollection.Count; i++)
			{
				// Each value is unboxed as double, so a stored value of another type throws
				// InvalidCastException.
				adElevation[i] = (double)ifieldElevation.GetValue(ahmidcollection[i]);
				adFlow[i] = (double)ifieldFlow.GetValue(ahmidcollection[i]);
			}

			//Clear collection
			acollectionmanager.Clear();

			//Resubmit values
			for (int i=0; i < ahmidcollection.Count; i++)
			{
				// Every value has to be read before Clear, since clearing removes the rows the
				// values came from. Each value is written against the ID that Add returns.
				int iNewID = acollectionmanager.Add();
				ifieldElevation.SetValue(iNewID, adElevation[i]);
				ifieldFlow.SetValue(iNewID, adFlow[i]);
			}

			return acollectionmanager;
		}
		#endregion


	}
}
