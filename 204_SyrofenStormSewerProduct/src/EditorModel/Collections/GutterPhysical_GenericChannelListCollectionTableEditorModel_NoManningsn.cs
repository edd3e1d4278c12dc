/*
 * Builds the table editor for a gutter cross-section holding station and relative elevation, with
 * no ManningsN field. Its two fields are registered with the three-decimal formatter and then
 * reused by name for the table columns and for a graph of relative elevation against station.
 * ApplySort captures both values for each id in the requested order, clears the collection manager
 * and rewrites the values into new rows numbered from zero. GetFieldToSort points at station. The
 * field name strings must match the collection manager's fields exactly.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;

using Syrofen.Domain.StormSewer;
#region Using Directives

#endregion

namespace Syrofen.StormSewerProduct.EditorModel.Collections
{



	/// <summary>
	/// Row storage belongs to the collection manager passed to the base constructor; the overrides
	/// below only describe fields, columns, graph axes and reordering.
	/// </summary>
	public class GutterPhysical_GenericChannelListCollectionTableEditorModel_NoManningsn : StormSewerProductCollectionElementTableEditorModelBase
	{
		#region Constructors				
		public GutterPhysical_GenericChannelListCollectionTableEditorModel_NoManningsn(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs arguments) : base(aicflm, stringName, anpm, arguments)
		{
		}
		#endregion

		#region Properties
		/// <summary>
		/// The table tells its host that sorting is not supported, though the reorder logic below
		/// is present.
		/// </summary>
		public override bool SupportsSorting
		{
			get
			{
				return false;
			}
		}

		#endregion

		#region Methods 
		protected override void InitializeFieldDefinitions()
		{
			#region Code
			// Both gutter fields use the three-decimal full-precision formatter as unitized domain
			// fields.
			this.AddNewDomainFieldDefinition("IrregularGutterCrossSection_Station", FieldDefinitionType.UnitizedDomainFieldDefinition, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimal_3_FullPrecision)]);
			this.AddNewDomainFieldDefinition("IrregularGutterCrossSection_RelativeElevation", FieldDefinitionType.UnitizedDomainFieldDefinition, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimal_3_FullPrecision)]);
			#endregion
		}

		protected override void InitializeColumnDefinitions()
		{
			#region Code
		    // FieldDefinitionNamed finds the definitions registered above, so field registration
		    // must happen before column setup; each column is given the value 10.
		    this.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("IrregularGutterCrossSection_Station"), 10));
			this.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("IrregularGutterCrossSection_RelativeElevation"), 10));
			#endregion
		}

		protected override IGraphFieldDefinition[] GraphFieldDefinitions()
		{
			#region Code
			// Two series make up the graph: the left axis in slot 0 and the bottom axis in slot 1.
			IGraphFieldDefinition[] definitions = new IGraphFieldDefinition[2];
			IGraphFieldDefinition igraphfielddefinition = null;
			// The unitized cast means the manager's relative elevation field must implement
			// IUnitizedField, or graph setup fails here.
			igraphfielddefinition = new UnitizedGraphFieldDefinition(AxisType.LeftAxis, NewGenericCollectionGraphModel(), (IUnitizedField)this.CollectionFieldListManager.Field("IrregularGutterCrossSection_RelativeElevation"), this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimal_3_FullPrecision)]);
			definitions[0] = igraphfielddefinition	;
			igraphfielddefinition = new UnitizedGraphFieldDefinition(AxisType.BottomAxis, NewGenericCollectionGraphModel(), (IUnitizedField)this.CollectionFieldListManager.Field("IrregularGutterCrossSection_Station"), this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimal_3_FullPrecision)]);
			definitions[1] = igraphfielddefinition;
			return definitions;
			#endregion
		}
		
		protected override ICollectionFieldListManager ApplySort(ICollectionFieldListManager acollectionmanager, HmIDCollection ahmidcollection)
		{
			#region Code
			// Parallel lists keep station and relative elevation per id, in ahmidcollection order.
			IList arraylist1 = new ArrayList(ahmidcollection.Count);			
			IList arraylist2 = new ArrayList(ahmidcollection.Count);
			IEditField stationfield = (IEditField)acollectionmanager.Field("IrregularGutterCrossSection_Station");
			IEditField relativeelevationfield = (IEditField)	acollectionmanager.Field("IrregularGutterCrossSection_RelativeElevation"); 
			// Values are read out before Clear runs. For ids [5, 2], position 0 receives id 5's
			// values and position 1 receives id 2's values.
			for (int index=0;index<ahmidcollection.Count;index++)
			{
				arraylist1.Add(stationfield.GetValue(ahmidcollection[index]));
				arraylist2.Add(relativeelevationfield.GetValue(ahmidcollection[index]));
				}
			acollectionmanager.Clear();
			// New rows are addressed by the loop index, which relies on Add numbering rows from 0.
			// In the example, row 0 holds id 5's values and row 1 holds id 2's values; an empty id
			// list leaves no rows.
			for (int index=0;index<ahmidcollection.Count;index++)
			{
				acollectionmanager.Add();
				stationfield.SetValue(index, arraylist1[index]);
				relativeelevationfield.SetValue(index, arraylist2[index]);
				}
			// The caller receives back the same manager it passed in.
			return acollectionmanager;
			#endregion
		}
		protected override IField GetFieldToSort(ICollectionFieldListManager acollectionmanager)
		{
			#region Code
			// Station sets the row order.
			return acollectionmanager.Field("IrregularGutterCrossSection_Station");
			#endregion
		}

		#endregion
		}

 
   
}
