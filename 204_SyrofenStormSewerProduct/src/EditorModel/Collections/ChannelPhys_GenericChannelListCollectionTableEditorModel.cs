/*
 * Builds the table editor for a channel cross-section list with three columns: station, elevation
 * and ManningsN. InitializeFieldDefinitions registers the three unitized fields with their number
 * formatters. InitializeColumnDefinitions looks those definitions up by the same names to build
 * the columns, and GraphFieldDefinitions plots elevation against station. ApplySort rebuilds the
 * collection manager's rows in the order of a given id list, and GetFieldToSort names station as
 * the key. The field name strings link all these methods to the collection manager, so they must
 * match exactly in every place.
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
	/// All row data lives in the ICollectionFieldListManager given to the constructor and passed to
	/// the base class; this class only supplies the field, column, graph and reorder overrides.
	/// </summary>
	public class ChannelPhys_GenericChannelListCollectionTableEditorModel : StormSewerProductCollectionElementTableEditorModelBase
	{
		#region Constructors				
		public ChannelPhys_GenericChannelListCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs arguments) : base(aicflm, stringName, anpm, arguments)
		{
		}
		#endregion

		#region Properties 
		/// <summary>
		/// This table reports sorting as unsupported, even though ApplySort and GetFieldToSort
		/// below define how rows would be reordered by station.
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
			// Station and elevation use the three-decimal full-precision formatter, while
			// ManningsN below uses the IntermediateCalculation formatter instead.
			this.AddNewDomainFieldDefinition("IrregularChannelCollection_Station", FieldDefinitionType.UnitizedDomainFieldDefinition, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimal_3_FullPrecision)]);
			this.AddNewDomainFieldDefinition("IrregularChannelCollection_Elevation", FieldDefinitionType.UnitizedDomainFieldDefinition, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimal_3_FullPrecision)]);
			this.AddNewDomainFieldDefinition("IrregularChannelCollection_ManningsN", FieldDefinitionType.UnitizedDomainFieldDefinition, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.IntermediateCalculation)]);  
			#endregion
		}

		protected override void InitializeColumnDefinitions()
		{
			#region Code
		    // Each column finds its field definition by name, so this relies on
		    // InitializeFieldDefinitions having registered these exact names first; all three
		    // columns get the same value 10.
		    this.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("IrregularChannelCollection_Station"), 10));
			this.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("IrregularChannelCollection_Elevation"), 10));
			this.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("IrregularChannelCollection_ManningsN"), 10));
			#endregion
		}

		protected override IGraphFieldDefinition[] GraphFieldDefinitions()
		{
			#region Code
			// Slot 0 holds the left-axis series and slot 1 the bottom-axis series, so the graph
			// draws elevation against station; each axis gets its own
			// NewGenericCollectionGraphModel instance.
			IGraphFieldDefinition[] definitions = new IGraphFieldDefinition[2];
			IGraphFieldDefinition igraphfielddefinition = null;
			// The field comes from the collection manager rather than from the field definitions,
			// and the cast requires that this name resolve to an IUnitizedField there.
			igraphfielddefinition = new UnitizedGraphFieldDefinition(AxisType.LeftAxis, NewGenericCollectionGraphModel(), (IUnitizedField)this.CollectionFieldListManager.Field("IrregularChannelCollection_Elevation"), this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimal_3_FullPrecision)]);
			definitions[0] = igraphfielddefinition	;
			igraphfielddefinition = new UnitizedGraphFieldDefinition(AxisType.BottomAxis, NewGenericCollectionGraphModel(), (IUnitizedField)this.CollectionFieldListManager.Field("IrregularChannelCollection_Station"), this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimal_3_FullPrecision)]);
			definitions[1] = igraphfielddefinition;
			return definitions;
			#endregion
		}
		
		protected override ICollectionFieldListManager ApplySort(ICollectionFieldListManager acollectionmanager, HmIDCollection ahmidcollection)
		{
			#region Code

            // Three parallel lists hold station, elevation and ManningsN, one entry per id, in the
            // order the ids appear in ahmidcollection.
            IList arraylist1 = new ArrayList(ahmidcollection.Count);			
			IList arraylist2 = new ArrayList(ahmidcollection.Count);
            IList arraylist3 = new ArrayList(ahmidcollection.Count);
			IEditField stationfield = (IEditField)acollectionmanager.Field("IrregularChannelCollection_Station");
			IEditField elevationfield = (IEditField)	acollectionmanager.Field("IrregularChannelCollection_Elevation");
            IEditField manningsnfield = (IEditField)acollectionmanager.Field("IrregularChannelCollection_ManningsN");
			// Every value is read out before the manager is cleared below. For ids [7, 2, 5], this
			// pass reads the row values for ids 7, 2 and 5 into list positions 0, 1 and 2.
			for (int index=0;index<ahmidcollection.Count;index++)
			{
				arraylist1.Add(stationfield.GetValue(ahmidcollection[index]));
				arraylist2.Add(elevationfield.GetValue(ahmidcollection[index]));
                arraylist3.Add(manningsnfield.GetValue(ahmidcollection[index]));
				}
			acollectionmanager.Clear();
			// One row is added per saved entry, and the value at list position index is written
			// with index as the row key, which relies on Add producing rows addressed 0, 1, 2 in
			// turn. Continuing the example, row 0 receives the values from id 7, row 1 those from
			// id 2, and row 2 those from id 5. An empty id list leaves the manager with no rows.
			for (int index=0;index<ahmidcollection.Count;index++)
			{
				acollectionmanager.Add();
				stationfield.SetValue(index, arraylist1[index]);
				elevationfield.SetValue(index, arraylist2[index]);
                manningsnfield.SetValue(index, arraylist3[index]);
				}
			// The same manager instance is returned, now holding the reordered rows.
			return acollectionmanager;
			#endregion
		}
		protected override IField GetFieldToSort(ICollectionFieldListManager acollectionmanager)
		{
			#region Code
			// Station is the key by which rows are ordered.
			return acollectionmanager.Field("IrregularChannelCollection_Station");
			#endregion
		}

		#endregion
		}

 
   
}
