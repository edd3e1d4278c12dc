/*
 * Builds the table editor for a gutter cross-section with station and relative elevation columns.
 * InitializeFieldDefinitions registers both fields under the IrregularGutterCrossSection names
 * with the three-decimal formatter. The column and graph setup then refer back to those names, and
 * GraphFieldDefinitions plots relative elevation against station. ApplySort reorders rows by
 * copying both values out per id, clearing the collection manager and re-adding rows in the given
 * order. GetFieldToSort returns station as the ordering key.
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
	/// This class holds no state of its own; rows are stored in the collection manager handed
	/// through the constructor to the base class.
	/// </summary>
	public class GutterPhysical_GenericChannelListCollectionTableEditorModel : StormSewerProductCollectionElementTableEditorModelBase
	{
		#region Constructors				
		public GutterPhysical_GenericChannelListCollectionTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs arguments) : base(aicflm, stringName, anpm, arguments)
		{
		}
		#endregion

		#region Properties 
		/// <summary>
		/// Sorting is reported as unsupported here, while ApplySort and GetFieldToSort still
		/// describe how a station-ordered rebuild would run.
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
			// Relative elevation is registered as a unitized field just like station, so both
			// columns show converted units through the same formatter.
			this.AddNewDomainFieldDefinition("IrregularGutterCrossSection_Station", FieldDefinitionType.UnitizedDomainFieldDefinition, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimal_3_FullPrecision)]);
			this.AddNewDomainFieldDefinition("IrregularGutterCrossSection_RelativeElevation", FieldDefinitionType.UnitizedDomainFieldDefinition, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimal_3_FullPrecision)]);
			#endregion
		}

		protected override void InitializeColumnDefinitions()
		{
			#region Code
		    // Column lookups go through FieldDefinitionNamed, so they depend on the two names
		    // having been registered in InitializeFieldDefinitions; both columns use the value 10.
		    this.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("IrregularGutterCrossSection_Station"), 10));
			this.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("IrregularGutterCrossSection_RelativeElevation"), 10));
			#endregion
		}

		protected override IGraphFieldDefinition[] GraphFieldDefinitions()
		{
			#region Code
			// The returned array always has two entries: index 0 for the left axis and index 1 for
			// the bottom axis.
			IGraphFieldDefinition[] definitions = new IGraphFieldDefinition[2];
			IGraphFieldDefinition igraphfielddefinition = null;
			// Relative elevation is drawn on the left axis, and the cast requires the manager's
			// field with this name to be an IUnitizedField.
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

			// arraylist1 collects station and arraylist2 collects relative elevation for each id,
			// kept in the order of ahmidcollection.
			IList arraylist1 = new ArrayList(ahmidcollection.Count);			
			IList arraylist2 = new ArrayList(ahmidcollection.Count);            
            IList arraylist3 = new ArrayList(ahmidcollection.Count);
			IEditField stationfield = (IEditField)acollectionmanager.Field("IrregularGutterCrossSection_Station");
            IEditField relativeelevationfield = (IEditField)	acollectionmanager.Field("IrregularGutterCrossSection_RelativeElevation"); 
			// Values are read before the manager is cleared. For ids [3, 1, 2], this loop fills
			// positions 0, 1 and 2 with the values of ids 3, 1 and 2.
			for (int index=0;index<ahmidcollection.Count;index++)
			{
				arraylist1.Add(stationfield.GetValue(ahmidcollection[index]));
				arraylist2.Add(relativeelevationfield.GetValue(ahmidcollection[index]));
				}
			acollectionmanager.Clear();
			// Adding one row per entry and writing with index as the row key relies on the new
			// rows being addressed 0, 1, 2. In the example, row 0 takes id 3's values, row 1 id
			// 1's and row 2 id 2's; with no ids, the manager ends up empty.
			for (int index=0;index<ahmidcollection.Count;index++)
			{
				acollectionmanager.Add();
				stationfield.SetValue(index, arraylist1[index]);
				relativeelevationfield.SetValue(index, arraylist2[index]);
				}
			// The same manager instance is returned, now holding the rebuilt rows.
			return acollectionmanager;
			#endregion
		}
		protected override IField GetFieldToSort(ICollectionFieldListManager acollectionmanager)
		{
			#region Code
			// Station is the ordering key for gutter rows.
			return acollectionmanager.Field("IrregularGutterCrossSection_Station");
			#endregion
		}

		#endregion
		}
}
