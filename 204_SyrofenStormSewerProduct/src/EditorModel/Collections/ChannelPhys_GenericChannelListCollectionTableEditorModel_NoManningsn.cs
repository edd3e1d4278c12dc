/*
 * Builds the table editor for a channel cross-section list that holds only station and elevation,
 * with no ManningsN field. Field definitions are registered by name with the three-decimal
 * formatter, and columns and graph series then look those same names up. ApplySort copies both
 * values for each id in a given order, clears the collection manager and writes the values back as
 * new rows in that order. GetFieldToSort picks station as the key, so any change to a field name
 * must be made in every method that uses it.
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
	/// The constructor only forwards its arguments; the collection manager passed to it must expose
	/// the two IrregularChannelCollection fields named below.
	/// </summary>
	public class ChannelPhys_GenericChannelListCollectionTableEditorModel_NoManningsn : StormSewerProductCollectionElementTableEditorModelBase 
	{
		#region Constructors				
		public ChannelPhys_GenericChannelListCollectionTableEditorModel_NoManningsn(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs arguments) : base(aicflm, stringName, anpm, arguments)
		{
		}
		#endregion

		#region Properties 
		/// <summary>
		/// Sorting is reported as unsupported for this table, although the reorder overrides below
		/// are still defined.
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
			// Both fields share the three-decimal full-precision formatter; these names are what
			// FieldDefinitionNamed and the collection manager lookups below rely on.
			this.AddNewDomainFieldDefinition("IrregularChannelCollection_Station", FieldDefinitionType.UnitizedDomainFieldDefinition, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimal_3_FullPrecision)]);
			this.AddNewDomainFieldDefinition("IrregularChannelCollection_Elevation", FieldDefinitionType.UnitizedDomainFieldDefinition, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimal_3_FullPrecision)]);			
			#endregion
		}

		protected override void InitializeColumnDefinitions()
		{
			#region Code
		    // The columns resolve definitions registered in InitializeFieldDefinitions, so that
		    // method has to run first; both columns get the value 10.
		    this.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("IrregularChannelCollection_Station"), 10));
			this.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("IrregularChannelCollection_Elevation"), 10));
			#endregion
		}

		protected override IGraphFieldDefinition[] GraphFieldDefinitions()
		{
			#region Code
			// Element 0 is the left-axis elevation series and element 1 the bottom-axis station
			// series, giving a plot of elevation over station, each with its own graph model.
			IGraphFieldDefinition[] definitions = new IGraphFieldDefinition[2];
			IGraphFieldDefinition igraphfielddefinition = null;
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

			// The two lists keep station and elevation in the order of ahmidcollection, one entry
			// per id.
			IList arraylist1 = new ArrayList(ahmidcollection.Count);			
			IList arraylist2 = new ArrayList(ahmidcollection.Count);
			IEditField stationfield = (IEditField)acollectionmanager.Field("IrregularChannelCollection_Station");
			IEditField elevationfield = (IEditField)	acollectionmanager.Field("IrregularChannelCollection_Elevation");			
			// All values are captured before Clear runs. For ids [4, 0], this loop stores the
			// values of id 4 at position 0 and those of id 0 at position 1.
			for (int index=0;index<ahmidcollection.Count;index++)
			{
				arraylist1.Add(stationfield.GetValue(ahmidcollection[index]));
				arraylist2.Add(elevationfield.GetValue(ahmidcollection[index]));				
				}
			acollectionmanager.Clear();
			// Each Add creates one row, and SetValue uses the loop index as the row key, so the
			// code relies on new rows being numbered from 0. In the example, row 0 gets id 4's
			// values and row 1 gets id 0's values; an empty id list leaves no rows.
			for (int index=0;index<ahmidcollection.Count;index++)
			{
				acollectionmanager.Add();
				stationfield.SetValue(index, arraylist1[index]);
				elevationfield.SetValue(index, arraylist2[index]);				
				}
			// The caller gets back the same manager instance it passed in.
			return acollectionmanager;
			#endregion
		}
		protected override IField GetFieldToSort(ICollectionFieldListManager acollectionmanager)
		{
			#region Code
			// Rows are ordered by station.
			return acollectionmanager.Field("IrregularChannelCollection_Station");
			#endregion
		}

		#endregion
		}

 
   
}
