/*
 * Builds the table editor for a prismatic channel section list with station and elevation columns.
 * It uses the same IrregularChannelCollection field names as the channel editors, so it needs a
 * collection manager that exposes those fields. Field definitions are registered first, and the
 * columns and the elevation-over-station graph then look them up by name. ApplySort rewrites the
 * rows in the order of a given id list, and GetFieldToSort names station as the key.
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
	/// The class keeps no fields; every row value is read from and written to the collection
	/// manager held by the base class.
	/// </summary>
	public class PrismaticChannel_GenericChannelListCollectionTableEditorModel_NoManningsn : StormSewerProductCollectionElementTableEditorModelBase
	{
		#region Constructors				
		public PrismaticChannel_GenericChannelListCollectionTableEditorModel_NoManningsn(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs arguments) : base(aicflm, stringName, anpm, arguments)
		{
		}
		#endregion

		#region Properties 
		/// <summary>
		/// Sorting is reported as unsupported even though ApplySort and GetFieldToSort are
		/// overridden.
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
			// Both fields are unitized domain fields formatted with three decimals at full
			// precision.
			this.AddNewDomainFieldDefinition("IrregularChannelCollection_Station", FieldDefinitionType.UnitizedDomainFieldDefinition, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimal_3_FullPrecision)]);
			this.AddNewDomainFieldDefinition("IrregularChannelCollection_Elevation", FieldDefinitionType.UnitizedDomainFieldDefinition, this.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimal_3_FullPrecision)]);
			#endregion
		}

		protected override void InitializeColumnDefinitions()
		{
			#region Code
            // These lookups depend on InitializeFieldDefinitions having registered the same two
            // names; both columns get the value 10.
            this.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("IrregularChannelCollection_Station"), 10));
			this.ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("IrregularChannelCollection_Elevation"), 10));
			#endregion
		}

		protected override IGraphFieldDefinition[] GraphFieldDefinitions()
		{
			#region Code
			// Slot 0 is the left-axis series and slot 1 the bottom-axis series, each built on its
			// own NewGenericCollectionGraphModel.
			IGraphFieldDefinition[] definitions = new IGraphFieldDefinition[2];
			IGraphFieldDefinition igraphfielddefinition = null;
			// Elevation on the left axis against station on the bottom axis gives the section
			// profile; the cast requires an IUnitizedField behind this name.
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

            // One list per field holds the value for each id, in the order given by
            // ahmidcollection.
            IList arraylist1 = new ArrayList(ahmidcollection.Count);			
			IList arraylist2 = new ArrayList(ahmidcollection.Count);
			IEditField stationfield = (IEditField)acollectionmanager.Field("IrregularChannelCollection_Station");
			IEditField elevationfield = (IEditField)	acollectionmanager.Field("IrregularChannelCollection_Elevation"); 
			// Values are copied out before Clear. For ids [6, 0, 3], positions 0, 1 and 2 receive
			// the values of ids 6, 0 and 3.
			for (int index=0;index<ahmidcollection.Count;index++)
			{
				arraylist1.Add(stationfield.GetValue(ahmidcollection[index]));
				arraylist2.Add(elevationfield.GetValue(ahmidcollection[index]));
				}
			acollectionmanager.Clear();
			// Each Add makes one row, and SetValue writes with the loop index as the row key,
			// relying on rows numbered from 0. In the example, row 0 holds id 6's values, row 1 id
			// 0's and row 2 id 3's; an empty id list leaves no rows.
			for (int index=0;index<ahmidcollection.Count;index++)
			{
				acollectionmanager.Add();
				stationfield.SetValue(index, arraylist1[index]);
				elevationfield.SetValue(index, arraylist2[index]);
				}
			// The same manager instance is returned after the rebuild.
			return acollectionmanager;
			#endregion
		}
		protected override IField GetFieldToSort(ICollectionFieldListManager acollectionmanager)
		{
			#region Code
			// Station is the key for row order.
			return acollectionmanager.Field("IrregularChannelCollection_Station");
			#endregion
		}

		#endregion
		}

 
   
}
