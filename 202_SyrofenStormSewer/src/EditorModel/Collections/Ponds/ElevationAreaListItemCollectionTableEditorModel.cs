/*
 * Editor model for a pond table of elevation, area and void space, shown in three columns of width
 * 15. It is graphed as elevation on the left axis against area on the bottom axis. Both Initialize
 * methods clear their lists first, so running them again rebuilds the definitions instead of
 * appending to them. Sorting is enabled and keyed on elevation, and ApplySort rebuilds the rows in
 * the order of the supplied IDs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.EditorModel.Collections.Ponds
{
	public class ElevationAreaListItemCollectionTableEditorModel : StormSewerCollectionElementTableEditorModelBase
	{
		/// <summary>
		/// Initializing Constructor
		/// </summary>
		public ElevationAreaListItemCollectionTableEditorModel(
			ICollectionFieldListManager aicflm, 
			string stringName, NumericPresentationManager anpm)
			: base(aicflm, stringName, anpm)
		{}

		public override bool SupportsSorting 
		{ 
			get {return true;}
		}

		protected override void InitializeFieldDefinitions()
		{
			FieldDefinitions.Clear();

			#region ***Fields and Columns***
			// Elevation uses Decimals2, area uses DecimalsSmartAccuracy and void space uses
			// Decimals0. GraphFieldDefinitions repeats the same formatters for elevation and area.
			AddNewDomainFieldDefinition(
				"ElevationAreaListItem_PondElevation", 
				FieldDefinitionType.UnitizedDomainFieldDefinition, 
				NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimals2)]);

			AddNewDomainFieldDefinition(
				"ElevationAreaListItem_PondArea", 
				FieldDefinitionType.UnitizedDomainFieldDefinition, 
				NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DecimalsSmartAccuracy)]);

			AddNewDomainFieldDefinition(
				"ElevationAreaListItem_VoidSpace", 
				FieldDefinitionType.UnitizedDomainFieldDefinition, 
				NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimals0)]);
			#endregion
		}

		protected override void InitializeColumnDefinitions()
		{
			ColumnDefinitions.Clear();

			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ElevationAreaListItem_PondElevation"), 15));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ElevationAreaListItem_PondArea"), 15));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ElevationAreaListItem_VoidSpace"), 15));

		}

		#region Graph Methods
		protected override IGraphFieldDefinition[] GraphFieldDefinitions()
		{	
			// The array has two slots, so void space appears in the table but is not graphed.
			IGraphFieldDefinition[] agfda = new IGraphFieldDefinition[2];
			IGraphFieldDefinition agfd = null;

			agfd = new UnitizedGraphFieldDefinition(
				AxisType.LeftAxis, 
				NewGenericCollectionGraphModel(), 
				(IUnitizedField)this.CollectionFieldListManager.Field("ElevationAreaListItem_PondElevation"), 
				NumericPresentationManager[
				NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimals2)]);
			agfda[0] = agfd;

			agfd = new UnitizedGraphFieldDefinition(
				AxisType.BottomAxis, 
				NewGenericCollectionGraphModel(), 
				(IUnitizedField)this.CollectionFieldListManager.Field("ElevationAreaListItem_PondArea"), 
				NumericPresentationManager[
				NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DecimalsSmartAccuracy)]);
			agfda[1] = agfd;

			return agfda;
		}
		#endregion

		#region Sorting Requirement for StormSewerCollectionElementTableEditorModelBase
		/// <summary>
		/// Reads all three values of each row, in ID order, into ArrayLists. It then clears the
		/// collection, adds one row per ID, and writes the values back by loop position. With IDs
		/// [4, 2], position 0 receives the values read from ID 4 and position 1 those from ID 2.
		/// </summary>
		protected override ICollectionFieldListManager ApplySort(ICollectionFieldListManager acollectionmanager, HmIDCollection ahmidcollection)
		{
			IList ialElevation = new ArrayList(ahmidcollection.Count);
			IList ialArea = new ArrayList(ahmidcollection.Count);
			IList ialVoidSpace = new ArrayList(ahmidcollection.Count);

			IEditField ifieldElevation = (IEditField)acollectionmanager.Field("ElevationAreaListItem_PondElevation");
			IEditField ifieldArea = (IEditField)acollectionmanager.Field("ElevationAreaListItem_PondArea");
			IEditField ifieldVoidSpace = (IEditField)acollectionmanager.Field("ElevationAreaListItem_VoidSpace");

			//Grab values
			for (int i=0; i < ahmidcollection.Count; i++)
			{
				// Values stay boxed as objects, so no type conversion happens between reading and
				// writing them back.
				ialElevation.Add(ifieldElevation.GetValue(ahmidcollection[i]));
				ialArea.Add(ifieldArea.GetValue(ahmidcollection[i]));
				ialVoidSpace.Add(ifieldVoidSpace.GetValue(ahmidcollection[i]));
			}

			//Clear collection
			acollectionmanager.Clear();

			//Resubmit values
			for (int i=0; i < ahmidcollection.Count; i++)
			{
				// The value returned by Add is not kept, and each SetValue receives the loop index
				// i as its row argument.
				acollectionmanager.Add();
				ifieldElevation.SetValue(i, ialElevation[i]);
				ifieldArea.SetValue(i, ialArea[i]);
				ifieldVoidSpace.SetValue(i, ialVoidSpace[i]);

			}

			return acollectionmanager;
		}
		/// <summary>
		/// Elevation is the field the sort keys on.
		/// </summary>
		protected override IField GetFieldToSort(ICollectionFieldListManager acollectionmanager)
		{
			return acollectionmanager.Field("ElevationAreaListItem_PondElevation");
		}
		#endregion

	}
}
